/*
 * Maps one payment of a sale to the partner's numeric pay method, value, installments and card
 * number. fromMovimento classifies a Movimento_Financeiro through its own type checks, and
 * setPayMethod does the same from type strings. setBin relies on paymethod already being set.
 * coupon and formaPagamentoDesconto are JSON-ignored and are not set here.
 */
using Entity.Enumerators.CresceVendasEnumerators;
using Newtonsoft.Json;
using System;
using Util;
using Util.Extensions;
using static Entity.AdministradoraCartao;
using static Entity.Movimento_Financeiro;

namespace Entity.Models.Input.CresceVendasInputModels
{
    public class CresceVendasEnvioVendaFinalPayMethodsInputModel
    {
        public int paymethod { get; set; }//integer(11); obrigatório /Forma de pagamento. Este valor é um número inteiro definido segundo a tabela no documento.
        public decimal value { get; set; }//decimal(10,2); obrigatório / Valor deste pagamento
        public int? splits { get; set; }//integer(11) /Número de parcelas / splits (quando informado no cartão de crédito).
        public string bin { get; set; }//varchar(9) /Número do cartão (BIN + últimos 4 digitos) ou data UTC da atualização do saldo do cartão.
        [JsonIgnore]
        public string coupon { get; set; }

        [JsonIgnore]
        public decimal formaPagamentoDesconto { get; set; }

        /// <summary>
        /// Checks run in order and the first match wins. Debit and credit are caught before the
        /// general isCartao check, so only other card payments get the benefit/meal voucher code.
        /// Anything unmatched becomes Outros.
        /// </summary>
        private static int getPayMethod(Movimento_Financeiro financeiro)
        {
            if (financeiro.isDinheiro())
                return CresceVendasPayMethodEnumerator.Dinheiro.toInt();
            else if (financeiro.isCartaoDebito())
                return CresceVendasPayMethodEnumerator.CartaoDebito.toInt();
            else if (financeiro.isCartaoCredito())
                return CresceVendasPayMethodEnumerator.CartaoCredito.toInt();
            else if (financeiro.isCheque())
                return CresceVendasPayMethodEnumerator.Cheque.toInt();
            else if (financeiro.isCartao())
                return CresceVendasPayMethodEnumerator.CartaoBeneficioValeRefeicao.toInt();
            else if (financeiro.isPix())
                return CresceVendasPayMethodEnumerator.Pix.toInt();
            else
                return CresceVendasPayMethodEnumerator.Outros.toInt();
        }

        /// <summary>
        /// Compares the raw strings with each enum's description. AdministradoraCartao__Tipo is
        /// read only when the type is card. A card that is neither debit nor credit gets the
        /// voucher code only when voucher is true. Example: card, type not debit or credit, voucher
        /// false falls through cheque, voucher and Pix and gives Outros. A null
        /// movimentoFinanceiro__Tipo throws.
        /// </summary>
        public void setPayMethod(string movimentoFinanceiro__Tipo, string AdministradoraCartao__Tipo, bool voucher)
        {
            if (movimentoFinanceiro__Tipo.Equals(TIPO.DINHEIRO.toStringDescription()))
                paymethod = CresceVendasPayMethodEnumerator.Dinheiro.toInt();
            else if (movimentoFinanceiro__Tipo.Equals(TIPO.CARTAO.toStringDescription()) && AdministradoraCartao__Tipo.Equals(TIPO_CARTAO.DEBITO.toStringDescription()))
                paymethod = CresceVendasPayMethodEnumerator.CartaoDebito.toInt();
            else if (movimentoFinanceiro__Tipo.Equals(TIPO.CARTAO.toStringDescription()) && AdministradoraCartao__Tipo.Equals(TIPO_CARTAO.CREDITO.toStringDescription()))
                paymethod = CresceVendasPayMethodEnumerator.CartaoCredito.toInt();
            else if (movimentoFinanceiro__Tipo.Equals(TIPO.CHEQUE.toStringDescription()))
                paymethod = CresceVendasPayMethodEnumerator.Cheque.toInt();
            else if (movimentoFinanceiro__Tipo.Equals(TIPO.CARTAO.toStringDescription()) & voucher)
                paymethod = CresceVendasPayMethodEnumerator.CartaoBeneficioValeRefeicao.toInt();
            else if (movimentoFinanceiro__Tipo.Equals(TIPO.Pix.toStringDescription()))
                paymethod = CresceVendasPayMethodEnumerator.Pix.toInt();
            else
                paymethod = CresceVendasPayMethodEnumerator.Outros.toInt();
        }

        /// <summary>
        /// Only debit and credit payments get a bin, so call setPayMethod first; other methods keep
        /// whatever bin they had. A default card number is replaced by "123456", and the value is
        /// then passed through formatString with length 6 and '0'.
        /// </summary>
        public void setBin(string cartaoNumero)
        {
            if (paymethod.Equals(CresceVendasPayMethodEnumerator.CartaoDebito.toInt()) || paymethod.Equals(CresceVendasPayMethodEnumerator.CartaoCredito.toInt()))
                bin = cartaoNumero.whenDefaultReturn("123456").formatString(6, '0', false, true);
        }

        /// <summary>
        /// splits and bin are filled for any card payment, vouchers included, and are null
        /// otherwise. Unlike in setBin, the card number is not passed through formatString here.
        /// </summary>
        internal static CresceVendasEnvioVendaFinalPayMethodsInputModel fromMovimento(Movimento_Financeiro financeiro)
        {
            return new CresceVendasEnvioVendaFinalPayMethodsInputModel()
            {
                paymethod = getPayMethod(financeiro),
                value = financeiro.Valor,
                splits = financeiro.isCartao() ? financeiro.Cartao_Qtde : (int?)null,
                bin = financeiro.isCartao() ? financeiro.Cartao_Numero.whenDefaultReturn("123456") : (string)null
            };
        }
    }
}
