/*
 * Holds three totals for a sale search: all movements, movements whose note was sent, and
 * movements whose note was cancelled.
 */
namespace Entity.Models.View.MovimentoViewModels
{
    public class TotalizadoresMovimentoForBuscaVendaViewModel
    {
        public decimal ValorTotalMovimentos { get; set; }
        public decimal ValorMovimentosComNotaEnviada { get; set; }
        public decimal ValorMovimentosComNotaCancelada { get; set; }

        public TotalizadoresMovimentoForBuscaVendaViewModel()
        {
            // All three start as zero with a scale of 2, which prints as 0.00 rather than 0.
            ValorTotalMovimentos = ValorMovimentosComNotaEnviada = ValorMovimentosComNotaCancelada = new decimal(0, 0, 0, false, 2);
        }
    }
}
