/*
 * Holds TEF totals for one cash register. ModeloTef is stored as an int and shown as its enum
 * description, and ValorTotal is recomputed from the three payment values each time it is read.
 */
using Util.Extensions;
using static Entity.Enumerators.Tef.ModeloTef;

namespace Entity.Models.View.CaixaResumoDeMovimentosViewModels
{
    public class RelatorioTotalizadorTefViewModel
    {
        public int CaixaCodigo { get; set; }
        public string CaixaNome { get; set; }
        public int MovCaixa { get; set; }
        public int ModeloTef { get; set; }
        public string ModeloTefDescricao
        {
            // The int is resolved against the ModeloTef enum on every read, not stored as text.
            get => this.ModeloTef.toStringDescriptionByEnumerator<Entity.Enumerators.Tef.ModeloTef>();
        }
        public decimal ValorDebito { get; set; }
        public decimal ValorCredito { get; set; }
        public decimal ValorPix { get; set; }
        /// <summary>
        /// Computed and never stored: debit 10.00 plus credit 5.50 plus pix 2.50 gives 18.00.
        /// </summary>
        public decimal ValorTotal { get => this.ValorDebito + this.ValorCredito + this.ValorPix; }


        public RelatorioTotalizadorTefViewModel()
        {
            this.CaixaCodigo = 0;
            this.CaixaNome = string.Empty;
            this.MovCaixa = 0;
            this.ModeloTef = 0;
            this.ValorDebito = 0;
            this.ValorCredito = 0;
            this.ValorPix = 0;
        }
    }
}
