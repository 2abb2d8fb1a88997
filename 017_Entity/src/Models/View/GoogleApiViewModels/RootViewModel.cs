/*
 * Top-level reply with a Results list and a Status; both start non-null, as an empty list and an
 * empty string.
 */
using System.Collections.Generic;

namespace Entity.Models.View.GoogleApiViewModels
{
    public class RootViewModel
    {
        public List<ResultViewModel> Results { get; set; }

        public string Status { get; set; }

        public RootViewModel()
        {
            Results = new List<ResultViewModel>();
            Status = string.Empty;
        }
    }
}
