/*
 * Error-shaped reply with a message, a status and results; the constructor leaves no null, setting
 * empty strings and an empty Results list.
 */
using System.Collections.Generic;

namespace Entity.Models.View.GoogleApiViewModels
{
    public class ErrorViewModel
    {
        public string Error_message { get; set; }

        public List<ResultViewModel> Results { get; set; }  

        public string Status { get; set; }

        public ErrorViewModel()
        {
            Error_message = Status = string.Empty;
            Results = new List<ResultViewModel>();
        }
    }
}
