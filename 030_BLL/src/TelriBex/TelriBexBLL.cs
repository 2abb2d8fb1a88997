/*
 * Runs one full integration cycle and keeps its progress log. runSyncTelriBex stores the worker
 * and config in static fields, points the remote client at its host and token, and validates the
 * setup. It then pushes new orders, order status changes, products and waiter calls, in that
 * order. insertLog numbers each message, appends it to a shared history and reports progress
 * through the stored worker, so every step's output flows back to the caller. The run's start time
 * is saved as the last sync only when errorHistory is empty and the log contains no "Erro".
 */
using ApiTelriBex;
using BLL.Configs;
using Entity;
using Entity.Configs;
using static Entity.Keys;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.TelriBex
{
    public class TelriBexBLL
    {
        /// <summary>
        /// These static fields hold one run's shared state, and runSyncTelriBex resets or replaces
        /// them at the start. Two overlapping runs would therefore overwrite each other's step
        /// counter, log and worker.
        /// </summary>
        public static int step = 0;
        public static string logHistory = string.Empty;
        public static string errorHistory = string.Empty;
        public static string ping = string.Empty;
        public static BackgroundWorker worker = new BackgroundWorker();
        public static Bridge_Config configTelriBex = new Bridge_Config();
        public static DateTime DateToSync;

        #region Métodos : 
        /// <summary>
        /// The checks run in order, and the first failure throws ExceptionFP: integration disabled,
        /// then no serial for the current Filial, then an empty token.
        /// </summary>
        private static void isValidForRunTelriBex(Bridge_Config config)
        {
            if (!config.isTelriBex)
                throw new ExceptionFP($@"{"> A cydaro do TelriBex está desativada."}");

            if (KeysBLL.getSerial(TIPO.TelriBex, Login.get.Filial).Serie.isEmpty())
                throw new ExceptionFP($@"{"Não foi encontrado serial para o módulo do TelriBex, verifique!"}");

            if (config.TokenTelriBex.isEmpty())
                throw new ExceptionFP($@"{"Deve configurar um Token válido."}");
        }

        public static void runSyncTelriBex(Bridge_Config config, BackgroundWorker workerTelriBex, DateTime initialDateToSync)
        {
            Connection.Instance.changeToLocal();
            // Captured before any work, this is the value saved as the last sync when the run ends
            // cleanly.
            var runTelriBexDate = DateTime.Now;
            step = 0;
            logHistory = errorHistory = string.Empty;

            DateToSync = initialDateToSync;
            worker = workerTelriBex;
            configTelriBex = config;

            insertLog($@"{"> Validando as credenciais..."}");
            // Host and token are set before validation, so they are changed even if a check below
            // then throws.
            fillHostAndToken(config);
            /*Validações de serviços*/
            isValidForRunTelriBex(config);
            /*Validações de serviços*/
            BridgeBLL.fillCaixaMovForIntegracoes();
            /*Referente aos movimentos necessários*/
            if (workerTelriBex.CancellationPending) return;

            ping = PingBLL.eventPing();

            /*1-Enviar pedidos novos do TelriBex | Registro-Uber*/
            PedidosBLL.getTelriBex();
            syncStatusMovimentoPendende();

            /*2-Enviar produtos*/
            ProdutoElneMexBLL.sync();

            /*3-Chamadas de garçom*/
            NotificacaoGarcomBLL.syncWaiter();

            // A non-empty errorHistory ends the run without saving the sync date or writing the
            // final log line.
            if (errorHistory.Any()) return;

            if (!logHistory.Contains("Erro"))
                Bridge_ConfigBLL.saveLastSyncTelriBex(runTelriBexDate);

            insertLog($@"{"> Finalizada cydaro dos pedidos no TelriBex"}");
        }

        /// <summary>
        /// Sends one remote confirmation per pending order, chosen by Delivery_Status in branch
        /// order, then clears the order's pending flag. For example, a store-pickup order at
        /// SAIU_PARA_ENTREGA skips the dispatch branch and is confirmed as ready. An order that
        /// matches no branch is still cleared.
        /// </summary>
        private static void syncStatusMovimentoPendende()
        {
            var pedidosTelriBexPendentes = MovimentoBLL.listPedidosTelriBexPendentes();
            var retiradaProntoDeliveryStatus = new List<int>
            {
                Movimento_Delivery_Status.DELIVERY_STATUS.PRONTO_PARA_ENTREGA.toInt(),
                Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA.toInt(),
                Movimento_Delivery_Status.DELIVERY_STATUS.AguardandoEntregador.toInt()
            };
            foreach (var pedido in pedidosTelriBexPendentes)
            {
                try
                {
                    if (pedido.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.PREPARACAO.toInt()))
                        insertLog($@">------ Pedido: {pedido.NroPedidoTelriBex}{Environment.NewLine} Sequência: {pedido.getSeqOrIde}{Environment.NewLine} Confirmação: {PedidosBLL.confirmPreparacao(pedido.NroPedidoTelriBex)}");

                    else if (!pedido.RetiradaLoja && pedido.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA.toInt()))
                        insertLog($@">------ Pedido: {pedido.NroPedidoTelriBex}{Environment.NewLine} Sequência: {pedido.getSeqOrIde}{Environment.NewLine} Saiu para entrega: {PedidosBLL.confirmDespacho(pedido.NroPedidoTelriBex)}");

                    else if (pedido.RetiradaLoja && retiradaProntoDeliveryStatus.Contains(pedido.Delivery_Status))
                        insertLog($@">------ Pedido: {pedido.NroPedidoTelriBex}{Environment.NewLine} Sequência: {pedido.getSeqOrIde}{Environment.NewLine} Pronto: {PedidosBLL.confirmPedidoPronto(pedido.NroPedidoTelriBex)}");

                    else if (pedido.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.BAIXA.toInt()))
                        insertLog($@">------ Pedido: {pedido.NroPedidoTelriBex}{Environment.NewLine} Sequência: {pedido.getSeqOrIde}{Environment.NewLine} Recebido: {PedidosBLL.confirmRecebimento(pedido.NroPedidoTelriBex)}");

                    else if (pedido.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.CANCELADO.toInt()))
                        insertLog($@">------ Pedido: {pedido.NroPedidoTelriBex}{Environment.NewLine} Sequência: {pedido.getSeqOrIde}{Environment.NewLine} Cancelado: {PedidosBLL.cancelPedido(pedido.NroPedidoTelriBex)}");

                    MovimentoBLL.updateToNotPendenteTelriBex(pedido);
                }
                catch (Exception ex)
                {
                    // A failure is logged and the loop moves on to the next order. The failed
                    // order stays pending for a later run unless the message contains 400 or 404.
                    insertLog($@">------ Pedido: {pedido.NroPedidoTelriBex} - {pedido.getSeqOrIde}{Environment.NewLine} {ex.getExceptionMessage()}");
                    if (ex.getExceptionMessage().Contains("404") || ex.getExceptionMessage().Contains("400"))
                    {
                        MovimentoBLL.updateToNotPendenteTelriBex(pedido);
                    }
                }
            }
        }

        /// <summary>
        /// Pass addStep false to log under the current step number. ReportProgress throws
        /// InvalidOperationException unless the stored worker has WorkerReportsProgress set.
        /// </summary>
        public static void insertLog(string log, bool addStep = true)
        {
            if (addStep) step++;

            logHistory += $"{step}{log}{Environment.NewLine}";
            worker.ReportProgress(10);
        }

        public static void fillHostAndToken(Bridge_Config config)
        {
            // In debug mode a fixed host replaces the configured base URL; the token always comes
            // from config.
            ConnectionTelriBexCore.get.Host = Login.get.DebugMode ? "https://apihomo.telribex.com.br/Api/TelriBex/" : config.getUrlBaseIntegracaoTelriBex();
            ConnectionTelriBexCore.get.TokenTelriBex = config.TokenTelriBex;
        }
        #endregion
    }
}
