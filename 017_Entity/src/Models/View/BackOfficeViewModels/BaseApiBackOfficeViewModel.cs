/*
 * Common response with a numeric status code and a message, inherited by the back-office result
 * models.
 */
namespace Entity.Models.View.BackOfficeViewModels
{
    public class BaseApiBackOfficeViewModel
    {
        public int Statuscode { get; set; }
        public string Message { get; set; }
    }
}
