/*
 * Cancels a sale at the card service by deleting the payment whose transaction id is stored on the
 * TEF record. It authenticates first and raises an error when the server does not answer with a
 * success status.
 */
using Entity;
using System;
using System.Net.Http;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Tef.SmartTef
{
    public class CancelamentoVendaSmartTefBLL
    {
        /// <summary>
        /// PosIdOrder holds the id as text, and it is turned into a Guid before it goes into the
        /// query string.
        /// </summary>
        public static void cancelarPedido(Movimento_Financeiro financeiro) => deletePedido(financeiro.Movimento_TEF.PosIdOrder.toGuidObject());

        private static void deletePedido(Guid transactionId)
        {
            SmartTefBLL.auth();
            var client = new HttpClient();
            HttpResponseMessage response = null;
            try
            {
                string url = SmartTefBLL.getUrlComplete(string.Format("Payment/DeletePaymentByTransactionId?transactionId={0}", transactionId));
                client.BaseAddress = new Uri(url);
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + SmartTefBLL.authViewModel.access_token);

                // This call blocks until the delete finishes, and only the status code decides the
                // outcome.
                response = client.DeleteAsync(url).Result;
                var result = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode)
                    throw new ExceptionFP("Erro ao cancelar operação TEF da Smart TEF");
            }
            catch (Exception ex)
            {
                throw;
            }
            finally
            {
                response?.Dispose();
                client.Dispose();
            }
        }
    }
}
