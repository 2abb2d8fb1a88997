/*
 * Holds the summed value of one cash register, identified by code and name. It defaults to zero
 * and an empty name.
 */
namespace Entity.Models.View.CaixaResumoDeMovimentosViewModels
{
    public class ResumoDeMovimentosTotalizadoresCaixaViewModel
    {
        public int CaixaCodigo { get; set; }
        public string CaixaNome { get; set; }
        public decimal ValorTotal { get; set; }

        public ResumoDeMovimentosTotalizadoresCaixaViewModel()
        {
            this.CaixaCodigo = 0;
            this.CaixaNome = string.Empty;
            this.ValorTotal = 0;
        }
    }
}
