/*
 * Represents one payment received at a cash register and derives display and sign values from two
 * string codes. getTipoRecebimentoDescricao translates TipoRecebimento into a
 * TipoRecebimentoMovimentoFinanceiroEnumerator label. TipoMovimentacao feeds isDevolucao, which
 * decides both the sign of ValorNegativandoEntrada and the operation label in
 * TipoMovVendaOrDevolucao. Every match is an exact string comparison against enum text, so the
 * stored codes must equal that text character for character.
 */
using System;
using Util.Extensions;
using Entity.Enumerators.FinanceiroContaEnumerators;
using Util;
using Entity.Enumerators;
using ConfiguracaoEnumerators = Entity.Enumerators.ConfiguracaoEnumerators;

namespace Entity.Models.View.CaixaResumoDeMovimentosViewModels
{
    public class ResumoDeMovimentosCaixaRecebimentoViewModel
    {
        public int FilialCodigo { get; set; }
        public int CaixaCodigo { get; set; }
        public string TipoMovimentacao { get; set; }
        public string TipoRecebimento { get; set; }
        public DateTime Data { get; set; }
        public string Cliente { get; set; }
        public decimal Valor { get; set; }

        public ResumoDeMovimentosCaixaRecebimentoViewModel()
        {
            this.FilialCodigo = this.CaixaCodigo = 0;
            // The three strings start empty so the Equals calls in the getters never run on null
            // for a new instance.
            this.TipoMovimentacao = this.TipoRecebimento = this.Cliente = string.Empty;
            this.Data = Tool.getDefaultDateTime();
            this.Valor = 0;
        }
        public string getTipoRecebimentoDescricao
        {
            get
            {
                // The checks run from top to bottom and the first match wins. Several source codes
                // lead to the same label: DINHEIRO, DINHEIRO_ENTRADA and
                // DINHEIRO_ENTRADA_GERADO_TROCA_MAIOR all give Dinheiro, while
                // CONTA_BANCARIA_ENTRADA gives DepositoBancario rather than ContaBancaria.
                if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.DINHEIRO.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.Dinheiro.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.CHEQUE.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.Cheque.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.CARTAO.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.Cartao.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.Parcelamento.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.TROCO.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.Troco.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.OUTRO.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.Outro.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.CONTA_BANCARIA.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.ContaBancaria.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.CONTA_BANCARIA_ENTRADA.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.DepositoBancario.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.GERAR_CREDITO.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.GeradoCredito.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.CREDITO_CLIENTE.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.UsadoCredito.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.CREDITO_DE_TROCA.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.CreditoTroca.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.CREDITO_DE_DEVOLUCAO.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.CreditoDevolucao.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.CONTA_PAGAR.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.ContaPagar.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.DINHEIRO_ENTRADA.toStringDescription()) || this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.DINHEIRO_ENTRADA_GERADO_TROCA_MAIOR.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.Dinheiro.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.TROCO_ENTRADA.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.TrocoEntrada.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.Pix.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.Pix.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.CREDITO_GERADO_TROCA_MAIOR.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.CreditoGeradoTrocaMaior.toStringDescription();
                // A code not listed above gives an empty string, not a fallback label.
                return string.Empty;
            }
        }

        public decimal ValorNegativandoEntrada
        {
            // Return entries are negated so that totals net them against sales. A Valor of 50 with
            // TipoMovimentacao equal to the Entrada text gives -50; any other type gives 50.
            get => this.isDevolucao() ? this.Valor * decimal.MinusOne : this.Valor;
        }

        public string TipoMovVendaOrDevolucao
        {
            // This uses the same isDevolucao test as the value above, so a row is labelled
            // DEVOLUCAO_CLIENTE exactly when its value is negated, and VENDA otherwise.
            get => this.isDevolucao() ? Operacao.TIPO.DEVOLUCAO_CLIENTE.toStringDescription() : Operacao.TIPO.VENDA.toStringDescription();
        }

        /// <summary>
        /// This compares against Entrada.toString(), not toStringDescription() like the other
        /// checks here, so TipoMovimentacao must hold that form of the Entrada value.
        /// </summary>
        public bool isDevolucao() => this.TipoMovimentacao.Equals(ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Entrada.toString());
    }
}
