using Entity.Models.View.AnalyticsViewModels;
using System.Collections.Generic;

namespace Entity.Models.Input.AnalyticsInputModels
{
    /// <summary>
    /// Analytics imput model
    /// </summary>
    public class AnalyticsImputModel
    {
        /// <summary>
        /// Serial dataset
        /// </summary>
        public string Serial { get; set; }

        /// <summary>
        /// stats dataset
        /// </summary>
        public List<AnalyticsToBackOfficeViewModel> Stats { get; set; }
    }
}
