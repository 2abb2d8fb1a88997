/*
 * Attaches one payment record to a movement built from a NuvemShop order. The order's payment
 * method selects one of the payment forms configured on the logged-in bridge. A
 * Movimento_Financeiro covering the movement's whole final total is then built from that form,
 * saved and added to the movement. setOrderPaymentDetails reads movimento's Ide, Total_Final and
 * Filial__Codigo, so these must be set before the call.
 */
using ApiNuvemShop.Response;
using DAL;
using System;
using Util.Extensions;
using Entity;
using Entity.Enumerators.BridgeEnumerators.NuvemShopEnumerators;

namespace BLL.NuvemShop
{
    public class PaymentDetailsNuvemShopBLL
    {
        public static Movimento setOrderPaymentDetails(OrderResponse orderResponse, Movimento movimento)
        {
            Movimento_Financeiro financeiroPai = new Movimento_Financeiro();
            FormaPagamento formaPagamento = new FormaPagamento();
            formaPagamento = getFormaPagamentoNuvemShopByOrderResponse(orderResponse);
            financeiroPai.Ide = financeiroPai.Ide.genGuidIfEmpty();
            financeiroPai.Movimento__Ide = movimento.Ide;
            financeiroPai.Valor = movimento.Total_Final;
            financeiroPai.Linha = 1;
            financeiroPai.Filial = movimento.Filial__Codigo;
            // Data_Alteracao keeps only the date, while Vencimento below keeps the full current
            // time.
            financeiroPai.Data_Alteracao = DateTime.Now.Date;
            // Tipo and Tipo_Recebimento both come from casting the form's Tipo to
            // TIPO_FORMA_PAGAMENTO and taking its description.
            financeiroPai.Tipo = ((Entity.FormaPagamento.TIPO_FORMA_PAGAMENTO)formaPagamento.Tipo.toInt()).toStringDescription();
            financeiroPai.Tipo_Parcelamento = formaPagamento.TipoParcelamento;
            financeiroPai.Tipo_Recebimento = ((Entity.FormaPagamento.TIPO_FORMA_PAGAMENTO)formaPagamento.Tipo.toInt()).toStringDescription();
            financeiroPai.Forma_Pagamento = formaPagamento;
            financeiroPai.AdministradoraCartao = formaPagamento.AdministradoraCartao;
            financeiroPai.Cartao_Qtde = 1;
            financeiroPai.Conta_Corrente_Carteira__Ide = formaPagamento.ContaBancariaCarteira__Ide;
            financeiroPai.Conta_Corrente__Ide = formaPagamento.ContaBancaria__Ide;
            financeiroPai.Banco__Codigo = formaPagamento.Banco__Codigo;
            financeiroPai.Vencimento = DateTime.Now;
            // The record is saved by this call, then also added to movimento.Financeiro. The same
            // movimento instance is returned.
            Movimento_FinanceiroBLL.save(financeiroPai);
            movimento.Financeiro.Add(financeiroPai);
            return movimento;
        }
        /// <summary>
        /// Maps payment_details.method by exact, case-sensitive string comparison. Cash maps to the
        /// cash form; WireTransfer or BankDebit map to the bank account form; CreditCard, DebitCard
        /// and Ticket map to their own forms. An empty or unknown method falls to
        /// FormaPagamentoNuvemShopOutros.
        /// </summary>
        private static FormaPagamento getFormaPagamentoNuvemShopByOrderResponse(OrderResponse orderResponse)
        {
            FormaPagamento formaPagamento = new FormaPagamento();

            if (orderResponse.payment_details.method.isNotEmpty()
                && orderResponse.payment_details.method.Equals(TypesPaymentMethodNuvemShop.Cash.toStringDescription()))
                formaPagamento = Login.get.Bridge.FormaPagamentoNuvemShopDinheiro;

            else if (orderResponse.payment_details.method.isNotEmpty()
                && (orderResponse.payment_details.method.Equals(TypesPaymentMethodNuvemShop.WireTransfer.toStringDescription())
                    || orderResponse.payment_details.method.Equals(TypesPaymentMethodNuvemShop.BankDebit.toStringDescription())
                ))
                formaPagamento = Login.get.Bridge.FormaPagamentoNuvemShopContaBancaria;

            else if (orderResponse.payment_details.method.isNotEmpty()
                && orderResponse.payment_details.method.Equals(TypesPaymentMethodNuvemShop.CreditCard.toStringDescription()))
                formaPagamento = Login.get.Bridge.FormaPagamentoNuvemShopCartaoCredito;

            else if (orderResponse.payment_details.method.isNotEmpty()
                && orderResponse.payment_details.method.Equals(TypesPaymentMethodNuvemShop.DebitCard.toStringDescription()))
                formaPagamento = Login.get.Bridge.FormaPagamentoNuvemShopCartaoDebito;

            else if (orderResponse.payment_details.method.isNotEmpty()
                && orderResponse.payment_details.method.Equals(TypesPaymentMethodNuvemShop.Ticket.toStringDescription()))
                formaPagamento = Login.get.Bridge.FormaPagamentoNuvemShopBoleto;

            else
                formaPagamento = Login.get.Bridge.FormaPagamentoNuvemShopOutros;

            return formaPagamento;
        }
    }
}
