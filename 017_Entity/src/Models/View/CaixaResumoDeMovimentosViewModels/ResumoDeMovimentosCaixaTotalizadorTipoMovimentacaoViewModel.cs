/*
 * Holds one total per cash movement type and gives it a display label and a chart value.
 * getTipoMovimentacaoString compares TipoMovimentacao with each Financeiro_Caixa.TIPO_MOVIMENTACAO
 * description and returns the matching TipoMovimentacaoFinanceiroCaixaEnumerator label.
 * TotalForGrafico makes negative totals positive for plotting and leaves Total itself unchanged.
 */
using Util.Extensions;
using Entity.Enumerators.FinanceiroContaEnumerators;

namespace Entity.Models.View.CaixaResumoDeMovimentosViewModels
{
    public class ResumoDeMovimentosCaixaTotalizadorTipoMovimentacaoViewModel
    {
        public decimal Total { get; set; }
        public string TipoMovimentacao { get; set; }

        public ResumoDeMovimentosCaixaTotalizadorTipoMovimentacaoViewModel()
        {
            this.Total = 0;
            this.TipoMovimentacao = string.Empty;
        }

        public string getTipoMovimentacaoString
        {
            get
            {
                // Eleven types are tested in turn, each by exact description text. Any other
                // value, including the empty default from the constructor, falls to the final else
                // and is labelled Outros. Unlike the receipt mappings, this getter has no
                // empty-string fallthrough.
                if (this.TipoMovimentacao.Equals(Financeiro_Caixa.TIPO_MOVIMENTACAO.ABERTURA_CAIXA.toStringDescription())) return TipoMovimentacaoFinanceiroCaixaEnumerator.AberturaCaixa.toStringDescription();
                else if (this.TipoMovimentacao.Equals(Financeiro_Caixa.TIPO_MOVIMENTACAO.MOVIMENTACAO_MANUAL.toStringDescription())) return TipoMovimentacaoFinanceiroCaixaEnumerator.MovimentacaoManual.toStringDescription();
                else if (this.TipoMovimentacao.Equals(Financeiro_Caixa.TIPO_MOVIMENTACAO.VENDA.toStringDescription())) return TipoMovimentacaoFinanceiroCaixaEnumerator.Venda.toStringDescription();
                else if (this.TipoMovimentacao.Equals(Financeiro_Caixa.TIPO_MOVIMENTACAO.FECHAMENTO_CAIXA.toStringDescription())) return TipoMovimentacaoFinanceiroCaixaEnumerator.FechamentoCaixa.toStringDescription();
                else if (this.TipoMovimentacao.Equals(Financeiro_Caixa.TIPO_MOVIMENTACAO.RECEBIMENTO.toStringDescription())) return TipoMovimentacaoFinanceiroCaixaEnumerator.Recebimento.toStringDescription();
                else if (this.TipoMovimentacao.Equals(Financeiro_Caixa.TIPO_MOVIMENTACAO.TRANSFERENCIA_SAIDA.toStringDescription())) return TipoMovimentacaoFinanceiroCaixaEnumerator.TransferenciaSaida.toStringDescription();
                else if (this.TipoMovimentacao.Equals(Financeiro_Caixa.TIPO_MOVIMENTACAO.TRANSFERENCIA_ENTRADA.toStringDescription())) return TipoMovimentacaoFinanceiroCaixaEnumerator.TransferenciaEntrada.toStringDescription();
                else if (this.TipoMovimentacao.Equals(Financeiro_Caixa.TIPO_MOVIMENTACAO.DEVOLUCAO.toStringDescription())) return TipoMovimentacaoFinanceiroCaixaEnumerator.Devolucao.toStringDescription();
                else if (this.TipoMovimentacao.Equals(Financeiro_Caixa.TIPO_MOVIMENTACAO.COMPRA.toStringDescription())) return TipoMovimentacaoFinanceiroCaixaEnumerator.Compra.toStringDescription();
                else if (this.TipoMovimentacao.Equals(Financeiro_Caixa.TIPO_MOVIMENTACAO.PAGAMENTO.toStringDescription())) return TipoMovimentacaoFinanceiroCaixaEnumerator.Pagamento.toStringDescription();
                else if (this.TipoMovimentacao.Equals(Financeiro_Caixa.TIPO_MOVIMENTACAO.RECEBIMENTO_FECHAMENTO.toStringDescription())) return TipoMovimentacaoFinanceiroCaixaEnumerator.RecebimentoFechamento.toStringDescription();
                else return TipoMovimentacaoFinanceiroCaixaEnumerator.Outros.toStringDescription();
            }
        }

        public decimal TotalForGrafico
        {
            // Chart values are never negative: a Total of -120.50 becomes 120.50 through
            // toPositiveValue, and 80 stays 80. The sign is kept in Total for tables.
            get => this.Total.isLessThanZero() ? this.Total.toPositiveValue() : this.Total;
        }
    }
}
