/*
 * Wraps an array of DadoViewModel entries in a single dados property.
 */
namespace Entity.Models.View.ApiPlacasViewModels
{
    public class FipeViewModel
    {
        public DadoViewModel[] dados { get; set; }
    }
}
