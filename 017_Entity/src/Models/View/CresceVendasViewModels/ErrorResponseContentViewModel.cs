/*
 * Error body with a numeric code, a summary error text and a list of individual errors.
 */
using System.Collections.Generic;

namespace Entity.Models.View.CresceVendasViewModels
{
    public class ErrorResponseContentViewModel
    {
        public int code { get; set; }
        public string error { get; set; }

        public List<ErrorsContentResponseViewModel> errors { get; set; }
    }
}
