namespace Entity.Models.View.DfeViewModels
{
    /// <summary>
    /// Totals section of the NFS-e document, held as display strings.
    /// </summary>
    public class ValoresTotaisViewModel
    {
        public string ValorOperacao { get; set; }

        public string DescontoIncondicionado { get; set; }

        public string DescontoCondicionado { get; set; }

        public string TotalRetencoes { get; set; }

        public string ValorLiquidoNfse { get; set; }

        public string ValorLiquidoNfseIbsCbs { get; set; }

        public string TotalIbsCbs { get; set; }
    }
}
