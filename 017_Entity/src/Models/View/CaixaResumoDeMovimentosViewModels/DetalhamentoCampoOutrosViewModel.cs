/*
 * Represents one line of the "outros" detail of a cash summary, with a movement type Tipo, a
 * receipt type TipoRecebimento and an amount. The static lists and the predicates work only on
 * enum description strings, so Tipo and TipoRecebimento must hold exactly the text that
 * toStringDescription returns. getTipoRecebimentoAsDescription turns the receipt type, sometimes
 * together with Tipo, into a display label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Enumerators.FinanceiroContaEnumerators;
using Entity.Enumerators;

namespace Entity.Models.View.CaixaResumoDeMovimentosViewModels
{
    public class DetalhamentoCampoOutrosViewModel
    {
        public string Tipo { get; set; }
        public string TipoRecebimento { get; set; }
        public decimal Valor { get; set; }
        public DetalhamentoCampoOutrosViewModel()
        {
            // Both strings start empty rather than null, so the Equals calls in the predicates and
            // the getter work on a new instance; if null is assigned later, those calls throw.
            this.Tipo = TipoRecebimento = string.Empty;
            this.Valor = 0;
        }

        /// <summary>
        /// Builds a new list on every call, holding the descriptions of four Financeiro_Conta.TIPO
        /// credit values.
        /// </summary>
        public static List<string> getCamposOutros() => new List<string>()
        {
            Financeiro_Conta.TIPO.CREDITO_CLIENTE.toStringDescription(),
            Financeiro_Conta.TIPO.GERAR_CREDITO.toStringDescription(),
            Financeiro_Conta.TIPO.CREDITO_DE_TROCA.toStringDescription(),
            Financeiro_Conta.TIPO.CREDITO_DE_DEVOLUCAO.toStringDescription()
        };

        public static List<string> getCamposRecebimentoAndRetirada() => new List<string>()
        {
            Financeiro_Caixa.TIPO_MOVIMENTACAO.RECEBIMENTO.toStringDescription(),
            Financeiro_Caixa.TIPO_MOVIMENTACAO.MOVIMENTACAO_MANUAL.toStringDescription()
        };
        /// <summary>
        /// Tipo is looked up in the strings returned by Movimento.tipoOperacaoVendaOuDevolucao, so
        /// only an exact text match counts.
        /// </summary>
        public bool isVendaAndDevolucao() => Movimento.tipoOperacaoVendaOuDevolucao().Contains(Tipo);
        public bool isRecebimento() => Tipo.Equals(Financeiro_Caixa.TIPO_MOVIMENTACAO.RECEBIMENTO.toStringDescription());
        public bool isMovimentoManual() => Tipo.Equals(Financeiro_Caixa.TIPO_MOVIMENTACAO.MOVIMENTACAO_MANUAL.toStringDescription());
        public string getTipoRecebimentoAsDescription
        {
            get
            {
                // The order of these checks matters: the CREDITO_CLIENTE and GERAR_CREDITO tests
                // that also look at Tipo come before their plain forms. So CREDITO_CLIENTE with
                // Tipo COMPRA gives "Crédito entrada", and with any other Tipo it gives
                // UsadoCredito. Likewise GERAR_CREDITO with DEVOLUCAO_CLIENTE gives "Devolução
                // produtos", and otherwise GeradoCredito.
                if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.CREDITO_CLIENTE.toStringDescription()) && this.Tipo.Equals(Operacao.TIPO.COMPRA.toStringDescription())) return "Crédito entrada";
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.CREDITO_DE_TROCA.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.CreditoTroca.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.GERAR_CREDITO.toStringDescription()) && this.Tipo.Equals(Operacao.TIPO.DEVOLUCAO_CLIENTE.toStringDescription())) return "Devolução produtos";
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.CREDITO_CLIENTE.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.UsadoCredito.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.GERAR_CREDITO.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.GeradoCredito.toStringDescription();
                else if (this.TipoRecebimento.Equals(Financeiro_Conta.TIPO.CREDITO_DE_DEVOLUCAO.toStringDescription())) return TipoRecebimentoMovimentoFinanceiroEnumerator.CreditoDevolucao.toStringDescription();
                // A receipt type outside the four credit values gives an empty string.
                return string.Empty;
            }
        }
    }
}
