/*
 * Top-level wrapper that holds the error content under response.
 */
namespace Entity.Models.View.CresceVendasViewModels
{
    public class ErrorResponseViewModel
    {
        public ErrorResponseContentViewModel response { get; set; }
    }
}
