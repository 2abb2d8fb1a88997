/*
 * Checks whether a sale sent to the card machine has been paid and, once it has, records its
 * authorization data. getStatus authenticates, queries open payments by transaction id and stores
 * the raw reply on the TEF record. checkPagamento treats an empty receipt as not yet paid;
 * otherwise it copies the authorization code and id and, when asked, posts the payment through
 * MovimentoBLL.efetuaPagamento.
 */
using Entity;
using Entity.Enumerators;
using Entity.Models.View.SmartTefViewModels;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using Util.Extensions;

namespace BLL.Tef.SmartTef
{
    public class ConfirmacaoTransacaoSmartTefBLL
    {
        public static bool checkPagamento(Movimento movimento, Movimento_Financeiro financeiro, bool efetuarPagamento, decimal troco)
        {
            var viewModel = getStatus(financeiro.Movimento_TEF.PosIdOrder, financeiro.Movimento_TEF);
            // With no receipt, the method returns false and leaves the authorization code and NSU
            // unchanged; only the raw response has been stored.
            if (viewModel.data.comprovante.isEmpty()) return false;

            closePedido(financeiro, viewModel);
            // The payment is posted only after closePedido, so efetuaPagamento receives a
            // Movimento_TEF that already carries the authorization code and NSU.
            if (efetuarPagamento)
                MovimentoBLL.efetuaPagamento(movimento, Movimento_Financeiro.TIPO.TEF, Login.get.Gourmet.ClienteAtraso, Login.get.Gourmet.VerificarLimiteCredito, Login.get.Gourmet.NaoVenderSemLimite,
                    formaPagamento: financeiro.Forma_Pagamento, valor: financeiro.Valor, ocultarDescricao: true, troco: troco, ocultarJuro: true, ocultarExcedente: true, movimentoTef: financeiro.Movimento_TEF);

            return true;
        }

        internal static SmartTefConfirmacaoPagamentoViewModel getStatus(string transactionId, Movimento_TEF movimentoTef)
        {
            SmartTefBLL.auth();
            using (var client = new HttpClient())
            try
            {
                string url = SmartTefBLL.getUrlComplete("Payment/GetAllOpenPaymentsByTransactionIdAsync?" + "transactionId=" + transactionId);

                client.BaseAddress = new Uri(url);
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + SmartTefBLL.authViewModel.access_token);

                using (var response = client.GetAsync(url).Result)
                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    // The raw JSON is saved on the TEF record before parsing, and a null parse
                    // result becomes an empty view model.
                    movimentoTef.Arq_Resposta_Venda = result;
                    return JsonConvert.DeserializeObject<SmartTefConfirmacaoPagamentoViewModel>(result) ?? new SmartTefConfirmacaoPagamentoViewModel();
                }
                // A failed status gives back an empty view model instead of throwing.
                return new SmartTefConfirmacaoPagamentoViewModel();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private static void closePedido(Movimento_Financeiro financeiro, SmartTefConfirmacaoPagamentoViewModel viewModel)
        {
            financeiro.Movimento_TEF.Codigo_Autorizacao = viewModel.data.codigoAutorizacao;
            // The service's payment id is stored as the NSU.
            financeiro.Movimento_TEF.NSU = viewModel.data.id.ToString();
        }
    }
}
