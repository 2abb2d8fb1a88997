using ApiIfood.Requests.Shipping;
using ApiIfood.Responses.Order;
using Entity;
using System.Linq;
using Util.Extensions;

namespace BLL.Ifood.Order
{
    /// <summary>
    /// iFood payment methods and the sale's payments, each way: an order's payments become the
    /// sale's payments in the forms configured on the Bridge, and the sale's payments become the
    /// methods of a delivery request.
    /// </summary>
    public class PaymentIfoodBLL
    {
        private const string ONLINE = "ONLINE", OFFLINE = "OFFLINE";
        private const string CASH = "CASH", CREDIT = "CREDIT", DEBIT = "DEBIT", PIX = "PIX", OTHER = "OTHER";

        /// <summary>
        /// A method already paid in the app (ONLINE) goes to the online form; one paid at the door
        /// goes to the form of its kind, and any other kind to the "others" form.
        /// </summary>
        public static void parsePaymentsToMovimentoFinanceiro(Movimento movimento, OrderPayments payments)
        {
            foreach (var metodo in payments.methods.Where(i => i.value.isGreaterThanZero()))
            {
                FormaPagamento forma = getFormaPagamento(metodo);
                MovimentoBLL.efetuaPagamento(movimento, getTipo(forma), false, false, false, forma, metodo.value, true, 0, false, true);
            }
        }

        private static FormaPagamento getFormaPagamento(OrderPaymentMethod metodo)
        {
            if (ONLINE.Equals(metodo.type)) return Login.get.Bridge.FormaPagamentoIfoodOnline;
            if (CASH.Equals(metodo.method)) return Login.get.Bridge.FormaPagamentoIfoodDinheiro;
            if (CREDIT.Equals(metodo.method)) return Login.get.Bridge.FormaPagamentoIfoodCredito;
            if (DEBIT.Equals(metodo.method)) return Login.get.Bridge.FormaPagamentoIfoodDebito;
            if (PIX.Equals(metodo.method)) return Login.get.Bridge.FormaPagamentoIfoodPix;
            return Login.get.Bridge.FormaPagamentoIfoodOutros;
        }

        private static Movimento_Financeiro.TIPO getTipo(FormaPagamento forma)
        {
            switch ((FormaPagamento.TIPO_FORMA_PAGAMENTO)forma.Tipo)
            {
                case FormaPagamento.TIPO_FORMA_PAGAMENTO.DINHEIRO: return Movimento_Financeiro.TIPO.DINHEIRO;
                case FormaPagamento.TIPO_FORMA_PAGAMENTO.CARTAO: return Movimento_Financeiro.TIPO.CARTAO;
                case FormaPagamento.TIPO_FORMA_PAGAMENTO.Pix: return Movimento_Financeiro.TIPO.Pix;
                case FormaPagamento.TIPO_FORMA_PAGAMENTO.CHEQUE: return Movimento_Financeiro.TIPO.CHEQUE;
                case FormaPagamento.TIPO_FORMA_PAGAMENTO.PARCELADO: return Movimento_Financeiro.TIPO.PARCELAMENTO;
                case FormaPagamento.TIPO_FORMA_PAGAMENTO.CREDITO_CLIENTE: return Movimento_Financeiro.TIPO.CREDITO_CLIENTE;
                case FormaPagamento.TIPO_FORMA_PAGAMENTO.CONTA_BANCARIA: return Movimento_Financeiro.TIPO.CONTA_BANCARIA;
                default: return Movimento_Financeiro.TIPO.OUTRO;
            }
        }

        /// <summary>
        /// Every payment of the sale is collected at the door (OFFLINE); cash carries the note
        /// the customer pays with, the value plus the change.
        /// </summary>
        public static ShippingPayment parseMovimentoFinanceiroToPayments(Movimento movimento)
        {
            var payments = new ShippingPayment();
            foreach (var financeiro in movimento.FinanceiroOnlyAtivos.Where(i => i.Valor.isGreaterThanZero()))
            {
                var forma = financeiro.Forma_Pagamento;
                string metodo = forma.Tipo.Equals(FormaPagamento.TIPO_FORMA_PAGAMENTO.DINHEIRO.toInt()) ? CASH
                              : forma.Tipo.Equals(FormaPagamento.TIPO_FORMA_PAGAMENTO.Pix.toInt()) ? PIX
                              : forma.isCartao() ? (forma.AdministradoraCartao.isDebito() ? DEBIT : CREDIT)
                              : OTHER;

                payments.methods.Add(new ShippingPaymentMethod
                {
                    method = metodo,
                    type = OFFLINE,
                    value = financeiro.Valor,
                    changeFor = CASH.Equals(metodo) && movimento.Recebido_Troco.isGreaterThanZero() ? financeiro.Valor + movimento.Recebido_Troco : (decimal?)null
                });
            }
            return payments;
        }
    }
}
