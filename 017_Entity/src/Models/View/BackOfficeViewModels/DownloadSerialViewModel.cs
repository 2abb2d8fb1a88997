/*
 * Pairs a FilialDownladSerialViewModel with an array of serial strings.
 */
using Entity.Models.View.FilialViewModels;

namespace Entity.Models.View.BackOfficeViewModels
{
    public class DownloadSerialViewModel
    {
        public FilialDownladSerialViewModel Filial { get; set; }
        public string[] Series { get; set; }
    }
}
