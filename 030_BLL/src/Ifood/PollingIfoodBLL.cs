/*
 * Fetches pending iFood events for the logged-in store through PollingProvider and logs how many
 * came back. When there are any, it hands them, with the caller's status list, to
 * AcknowledgmentIfoodBLL.makeAcknowledgmentAndSavePedido. Whatever that call returns is stored in
 * a static field and returned.
 */
using ApiIfood;
using ApiIfood.Abstracts;
using ApiIfood.Providers;
using ApiIfood.Requests;
using ApiIfood.Responses;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL.Ifood
{
    public class PollingIfoodBLL
    {
        /// <summary>
        /// This list is shared by every call, and each poll replaces it whole, so it holds only the
        /// last poll's result.
        /// </summary>
        private static List<MovimentoDeliveryIfoodConhecimento> listaMovimentos = new List<MovimentoDeliveryIfoodConhecimento>();

        #region POLLING

        public static List<MovimentoDeliveryIfoodConhecimento> eventPolling(List<Movimento_Delivery_Status> listDeliveryStatus)
        {
            IfoodBLL.insertLog("> Buscando eventos pendentes... - Loja: " + ConnectionIfoodCore.get.UsernameRestaurante, true);

            PollingProvider provider = new PollingProvider();
            PollingRequest _pollingRequest = new PollingRequest();

            List<PollingResponse> pollingResponse = provider.getPolling(_pollingRequest);

            // A null response and an empty response are handled the same way: each resets the
            // field to a fresh empty list, so the previous poll's movements are never returned
            // again.
            if (pollingResponse == null || !(pollingResponse.Any()) )
            {
                IfoodBLL.insertLog(">------ Não foram encontrados eventos pendentes.", false);

                listaMovimentos = new List<MovimentoDeliveryIfoodConhecimento>();
            }
            else
            {
                IfoodBLL.insertLog($">------ Foram encontrados {pollingResponse.Count()} eventos pendentes.", false);

                // The caller's status list passes straight through to the acknowledgment step.
                listaMovimentos = AcknowledgmentIfoodBLL.makeAcknowledgmentAndSavePedido(pollingResponse, listDeliveryStatus);
            }

            return listaMovimentos;
        }

        #endregion
    }
}
