/*
 * Sends a sale to the card machine service. sendPedidoPos turns the payment into an input model,
 * and postPedido authenticates and posts it as a one-item JSON list. The returned ids, together
 * with the request JSON, become a new Movimento_TEF that replaces the payment's current one.
 * getPaymentMethod maps the payment form to the service's method codes.
 */
using Entity;
using Entity.Enumerators.TefEnumerators.SmartTefEnumerators;
using Entity.Models.Input.SmartTefInputModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Tef.SmartTef
{
    public class TransacaoVendaSmartTefBLL
    {
        /// <summary>
        /// This value is computed once, when the class is first used, from the logged-in branch's
        /// formatted CNPJ. A later branch change in the same session is not picked up.
        /// </summary>
        private static readonly string companyId = Login.get.Filial.getFormatCNPJ(true).formatString(14, '0', false, true);

        public static void sendPedidoPos(Movimento movimento, Movimento_Financeiro financeiro)
        {
            var inputModel = new SmartTefEnvioPagamentoInputModel(financeiro.Valor, getPaymentMethod(financeiro.Forma_Pagamento), financeiro.Cartao_Qtde.atLeastOne(), companyId);
            var orderIds = postPedido(inputModel, financeiro.Movimento_TEF);
            financeiro.Movimento_TEF = MovimentoTEFBLL.createMovimentoTefForSmartTef(financeiro, orderIds, inputModel.toJson());
        }

        private static List<Guid> postPedido(SmartTefEnvioPagamentoInputModel inputModel, Movimento_TEF movimentoTef)
        {
            SmartTefBLL.auth();
            var client = new HttpClient();
            try
            {
                string url = SmartTefBLL.getUrlComplete("Payment/PayWithCardMachineAsync");
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + SmartTefBLL.authViewModel.access_token);

                // The service takes a list, so the single payment is wrapped in one, and the reply
                // is parsed as a list of Guids.
                var jsonContent = JsonConvert.SerializeObject(new List<SmartTefEnvioPagamentoInputModel> { inputModel });
                using (var content = new StringContent(jsonContent, Encoding.UTF8, ContentType.ApplicationJson.toStringDescription()))
                using (var response = client.PostAsync(url, content).Result)
                {
                    var result = response.Content.ReadAsStringAsync().Result;

                    if (!response.IsSuccessStatusCode)
                        throw new ExceptionFP(result);

                    return JsonConvert.DeserializeObject<List<Guid>>(result);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                client.Dispose();
            }
        }

        public static PaymentMethodEnumerator getPaymentMethod(FormaPagamento formaPagamento)
        {
            // Pix is checked before card. A card maps to credit only when its administrator is
            // credit and to debit otherwise, and any other payment form throws with its type name.
            if (formaPagamento.isPix()) return PaymentMethodEnumerator.PagamentoInstantaneoPIX;
            else if (formaPagamento.isCartao()) return formaPagamento.AdministradoraCartao.isCredito() ? PaymentMethodEnumerator.CartaoCredito : PaymentMethodEnumerator.CartaoDebito;
            else throw new ExceptionFP($"Tipo de pagamento não encontrado: {formaPagamento.getNomeTipo()}");
        }
    }
}
