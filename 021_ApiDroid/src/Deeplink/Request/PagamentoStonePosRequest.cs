/*
 * Translates a chosen payment form into a POS payment request. The constructor takes the amount
 * from ValorCondicao and the transaction type from getTypeTransactionType. The installment count
 * and type come from FormaPagamentoParcela and the card administrator. order_id stays 0 unless the
 * caller sets it, and construction throws when the payment form matches none of the handled types.
 */
using EntityDroid;
using EntityDroid.Enumerators.StonePosEnumerators;
using EntityDroid.Util;
using System;

namespace ApiDroid.Deeplink.Request
{
    public class PagamentoStonePosRequest
    {
        public string amount { get; set; }
        public string transaction_type { get; set; }
        public string installment_type { get; private set; }
        public int installment_count { get; set; }
        public int order_id { get; set; }
        public int editable_amount { get => 0; }
        public string return_scheme { get => "melletiagourmetdroid"; }

        public PagamentoStonePosRequest(FormaPagamentoWrapperDroid formaPagamento)
        {
            this.amount = formaPagamento.ValorCondicao.convertDecimalToBaseInt().toString();
            this.transaction_type = getTypeTransactionType(formaPagamento);
            installment_count = formaPagamento.FormaPagamentoParcela.Parcela;
            // This is None when isPagamentoAvista holds or the administrator is a voucher, and
            // Comerciante otherwise. For example, a credit card with Parcela 3 gives Comerciante,
            // while a voucher with Parcela 3 still gives None.
            installment_type = formaPagamento.FormaPagamentoParcela.isPagamentoAvista() || formaPagamento.AdministradoraCartao.Voucher ? TipoParcelamentoStonePosEnumerator.None.toStringDescription() : TipoParcelamentoStonePosEnumerator.Comerciante.toStringDescription();
        }

        /// <summary>
        /// Pix is checked before voucher, and voucher before card, so a voucher card maps to
        /// Voucher rather than to Credito or Debito.
        /// </summary>
        private string getTypeTransactionType(FormaPagamentoWrapperDroid formaPagamento)
        {
            if (formaPagamento.isPix())
                return FormaDePagamentoStonePosEnumerator.Pix.toStringDescription();

            if (formaPagamento.AdministradoraCartao.Voucher)
                return FormaDePagamentoStonePosEnumerator.Voucher.toStringDescription();

            if (formaPagamento.isCartao())
                return formaPagamento.AdministradoraCartao.isCredito() ? FormaDePagamentoStonePosEnumerator.Credito.toStringDescription() : FormaDePagamentoStonePosEnumerator.Debito.toStringDescription();

            throw new Exception("Tipo de transação não identificado");

        }
    }
}
