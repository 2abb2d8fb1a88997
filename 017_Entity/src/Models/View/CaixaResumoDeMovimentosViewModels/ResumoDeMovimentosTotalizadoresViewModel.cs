/*
 * Carries the sales summary figures of the movement report. None of them is computed here; whoever
 * fills the object sets them all. The constructor starts them at zero, so a period with no sales
 * shows zeros instead of unset values.
 */
namespace Entity.Models.View.CaixaResumoDeMovimentosViewModels
{
    public class ResumoDeMovimentosTotalizadoresViewModel
    {
        public decimal ValorTotalDeVendas { get; set; }
        public int QuantidadeVendas { get; set; }
        public decimal MediaVendas { get; set; }
        public decimal CustoTotalVendas { get; set; }
        public decimal LucroBruto { get; set; } 
        public decimal MarkupDeLucroBruto { get; set; }
        public decimal MargemDeLucroBruto { get; set; }
        public decimal TotalAcrescimos{ get; set; }
        public decimal TotalDesconto { get; set; }
        public decimal MediaDescontoPorVenda { get; set; }
        public decimal MediaAcrescimosPorVenda { get; set; }

        public ResumoDeMovimentosTotalizadoresViewModel()
        {
            this.QuantidadeVendas = 0;
            // This chained assignment sets all ten decimal figures to zero in one statement.
            this.ValorTotalDeVendas = this.MediaVendas = this.CustoTotalVendas = this.LucroBruto = this.MarkupDeLucroBruto = this.MargemDeLucroBruto = this.TotalAcrescimos = this.TotalDesconto = this.MediaDescontoPorVenda = this.MediaAcrescimosPorVenda = 0;
        }
    }
}
