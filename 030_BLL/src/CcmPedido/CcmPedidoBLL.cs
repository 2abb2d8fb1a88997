/*
 * Runs one synchronization pass of orders against the Ccm Pedido service and keeps its progress in
 * static fields shared by every call. runSyncCcmPedido resets the step counter and the two history
 * strings, then stores the worker and config. Next it pushes the token and URLs into the
 * connection singleton and validates. Only after that does it import orders, then push back status
 * changes for pending movements. insertLog appends numbered lines and reports progress through the
 * stored worker, so the worker must be assigned before any logging.
 */
using ApiCcmPedido;
using Entity;
using Entity.Configs;
using System;
using System.ComponentModel;
using System.Linq;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.CcmPedido
{
    public class CcmPedidoBLL
    {
        /// <summary>
        /// Set from the caller's initial date at the start of every run.
        /// </summary>
        public static DateTime DateToSync = new DateTime();

        /// <summary>
        /// Numbers the log lines; insertLog increments it, and it is reset to zero per run.
        /// </summary>
        public static int step = 0;
        public static string logHistory = string.Empty;
        public static string errorHistory = string.Empty;
        public static string ping = string.Empty;
        public static BackgroundWorker worker = new BackgroundWorker();
        public static Bridge_Config configCcm = new Bridge_Config();

        /// <summary>
        /// Checks run in order and each throws ExceptionFP, so the first failing condition is the
        /// one reported.
        /// </summary>
        static void isValidForRunCcmPedido(Bridge_Config config)
        {
            if (!config.isCcmPedido)
                throw new ExceptionFP("> A cydaro do Ccm Pedido está desativada.");

            if (KeysBLL.getSerial(Keys.TIPO.CCM_PEDIDO, Login.get.Filial).Serie.isEmpty())
                throw new ExceptionFP("Não foi encontrado serial para o módulo do Ccm Pedido, verifique!");

            if (config.TokenCcmPedido.isEmpty())
                throw new ExceptionFP("Deve configurar um Token válido.");
        }

        public static void runSyncCcmPedido(Bridge_Config config, BackgroundWorker workerCcmPedido, DateTime initialDateToSync)
        {
            Connection.Instance.changeToLocal();
            step = 0;
            logHistory = errorHistory = string.Empty;
            DateToSync = initialDateToSync;

            // This assignment has to come before the first insertLog, which reports through this
            // field.
            worker = workerCcmPedido;
            configCcm = config;
            insertLog("> Validando as credenciais...", true);
            // The token and URLs are copied to the singleton before validation, so they are
            // replaced even when validation then rejects the run.
            fillTokenAndUrl(config);
            isValidForRunCcmPedido(config);
            BridgeBLL.fillCaixaMovForIntegracoes();

            if (workerCcmPedido.CancellationPending) return;
            ping = PingBLL.eventPing();

            PedidosBLL.getCcmPedido();

            syncStatusMovimentoPendende();

            // A non-empty error history ends the run without saving the last-sync mark and without
            // the closing log line.
            if (errorHistory.Any()) return;

            // Any log line containing "Erro" also prevents the last-sync mark from being saved, so
            // the next run covers the same period again.
            if (!logHistory.Contains("Erro"))
                Configs.Bridge_ConfigBLL.saveLastSyncCcmPedido();

            insertLog("> Finalizada cydaro dos pedidos no Ccm Pedido", true);
        }

        static void syncStatusMovimentoPendende()
        {
            var movimentos = MovimentoBLL.listPedidosCcmPedidoPendentes();
            foreach (var movimento in movimentos)
            {
                try
                {
                    if (movimento.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.PREPARACAO.toInt()))
                        insertLog($">------ Pedido: {movimento.NroPedidoCcm}{Environment.NewLine} Sequência: {movimento.getSeqOrIde}{Environment.NewLine} Confirmação: {PedidosBLL.confirmPreparacao(movimento.NroPedidoCcm, Login.get.Bridge.FilialPadrao, movimento.Cli_For.CodigoCcmPedido)}");

                    else if (movimento.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA.toInt()))
                        insertLog($">------ Pedido: {movimento.NroPedidoCcm}{Environment.NewLine} Sequência: {movimento.getSeqOrIde}{Environment.NewLine} Saiu para entrega: {PedidosBLL.confirmDespacho(movimento.NroPedidoCcm, Login.get.Bridge.FilialPadrao, movimento.Cli_For.CodigoCcmPedido)}");

                    else if (movimento.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.BAIXA.toInt()))
                        insertLog($">------ Pedido: {movimento.NroPedidoCcm}{Environment.NewLine} Sequência: {movimento.getSeqOrIde}{Environment.NewLine} Recebido: {PedidosBLL.confirmRecebimento(movimento.NroPedidoCcm, Login.get.Bridge.FilialPadrao, movimento.Cli_For.CodigoCcmPedido)}");

                    // Runs even when the status matched none of the three branches, so such
                    // movements stop being pending without any confirmation sent.
                    MovimentoBLL.updateToNotPendenteCcmPedido(movimento);
                }
                catch (Exception ex)
                {
                    insertLog($">------ Pedido: {movimento.NroPedidoCcm} - {movimento.getSeqOrIde}{Environment.NewLine} {ex.getExceptionMessage()}");

                    // A 404 still clears the pending flag so the order is not retried; other
                    // failures leave it pending for the next run.
                    if (ex.getExceptionMessage().Contains("404"))
                        MovimentoBLL.updateToNotPendenteCcmPedido(movimento);
                }
            }
        }

        /// <summary>
        /// For example, with step at 0 the first call writes "1&gt; Validando as credenciais...".
        /// With addStep false, the line repeats the current step number.
        /// </summary>
        public static void insertLog(string log, bool addStep = true)
        {
            if (addStep)
                step++;

            logHistory += $"{step}{log}{Environment.NewLine}";
            worker.ReportProgress(10);
        }

        static void fillTokenAndUrl(Bridge_Config config)
        {
            ConnectionCcmPedidosCore.singleton.TokenCcmPedido = config.TokenCcmPedido;
            ConnectionCcmPedidosCore.singleton.UrlBase = config.getUrlBaseIntegracaoCcmPedido();
            ConnectionCcmPedidosCore.singleton.UrlMesageiro = config.getUrlMensageiroCcmPedido();
        }
    }
}
