/*
 * Records the view count of one screen on a given date.
 */
using System;

namespace Entity.Models.View.AnalyticsViewModels
{
    public class AnalyticsToBackOfficeViewModel
    {
        public AnalyticsTelaViewModel Tela { get; set; }
        public DateTime Data { get; set; }
        public int Views { get; set; }
    }
}
