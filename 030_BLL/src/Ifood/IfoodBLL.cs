/*
 * Coordinates the iFood synchronisation run and keeps its progress in static fields shared by the
 * iFood BLL classes. runSyncIfood resets that state and validates the module. Then, for each
 * active store configuration, it gets a token, pushes pending delivery status changes and polls
 * events, collecting the resulting movements. Log text builds up in logHistory through insertLog,
 * which numbers each line and reports progress on the shared BackgroundWorker. Failures also
 * accumulate in errorHistory and errorSkipHistory, which saveLogAllErrorIfood writes out;
 * syncTabelas separately pushes categories, products and complement groups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using ApiIfood;
using ApiIfood.Responses;
using BLL.Configs;
using DALCore.Databases.SqlRecords;
using ApiIfood.Abstracts;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Ifood
{
    public class IfoodBLL
    {
        /// <summary>
        /// Counter put in front of each log line; insertLog increments it unless told not to.
        /// </summary>
        public static int step = 0;
        public static string logHistory = string.Empty;
        public static string errorHistory = string.Empty;
        public static string errorSkipHistory = string.Empty;
        public static BackgroundWorker worker = new BackgroundWorker();
        public static string oauthToken = string.Empty;
        /// <summary>
        /// Lower bound for change queries such as the DataAlteracao filters in CategoriaIfoodBLL;
        /// assigned at the start of runSyncIfood.
        /// </summary>
        public static DateTime DateToSync;
        public static List<MovimentoDeliveryIfoodConhecimento> listaMovimento = new List<MovimentoDeliveryIfoodConhecimento>();

        /// <summary>
        /// The checks run in order, and the first failure throws ExceptionFP. The order is: iFood
        /// enabled on the bridge, then a non-empty serial for the branch, then
        /// Bridge_ConfigBLL.validIfood.
        /// </summary>
        public static void isValidRunIfood()
        {
            if (!Login.get.Bridge.isIfood)
                throw new ExceptionFP("A cydaro do IFood está desativada.");

            if (KeysBLL.getSerial(Keys.TIPO.IFOOD, Login.get.Filial).Serie.isEmpty())
                throw new ExceptionFP("Não foi encontrado serial para o módulo do IFood, verifique!");

            Bridge_ConfigBLL.validIfood(Login.get.Bridge);
        }

        public static List<MovimentoDeliveryIfoodConhecimento> runSyncIfood(BackgroundWorker workerIfood, DateTime initialDateToSync, Bridge_Config configBridge)
        {
            // Switches to the local connection before any database work of the run.
            Connection.Instance.changeToLocal();

            step = 0;
            // errorSkipHistory is cleared here too, so skipped-record messages from earlier
            // runs are not logged again.
            logHistory = errorHistory = errorSkipHistory = string.Empty;
            listaMovimento = new List<MovimentoDeliveryIfoodConhecimento>();
            DateToSync = initialDateToSync;
            worker = workerIfood;

            insertLog("> Validando as credenciais...");
            // Called outside the per-store try, so a validation failure leaves this method before
            // any store is processed.
            isValidRunIfood();

            BridgeBLL.fillCaixaMovForIntegracoes();

            foreach (BridgeConfigIFood configIfood in configBridge.listBridgeConfigIFoodsOnlyAtivo())
            {
                try
                {
                    TokenIfoodBLL.generateAccessToken(configIfood);

                    List<Movimento_Delivery_Status> listMovDeliveryPendente = uploadDeliverysPendentes();
                    // Accumulated per store, so the events of every successful store are
                    // returned.
                    listaMovimento.AddRange(PollingIfoodBLL.eventPolling(listMovDeliveryPendente));
                }
                catch (Exception e)
                {
                    string erro = e.getExceptionMessage() + Environment.NewLine;
                    logHistory += erro;
                    errorHistory += erro;

                    LogBLL.save(TipoPermissionEnumerator.Permitir, erro, Tela.TelaErroIfood, false);
                }
            }

            // The last-sync mark is saved only if the text Erro appears nowhere in the accumulated
            // log. Any line containing it holds the mark back, including exception messages logged
            // per movement.
            if (!logHistory.Contains("Erro"))
                Bridge_ConfigBLL.saveLastSyncIfood();

            insertLog("> Finalizada cydaro dos registros do IFood.");
            return listaMovimento;
        }

        /// <summary>
        /// Sends pending delivery status changes, oldest first. It returns the full pending list
        /// for event polling, including entries that failed; with nothing pending it returns an
        /// empty list.
        /// </summary>
        private static List<Movimento_Delivery_Status> uploadDeliverysPendentes()
        {
            insertLog("> Iniciando a cydaro dos pedidos... - Loja: " + ConnectionIfoodCore.get.UsernameRestaurante);

            List<Movimento_Delivery_Status> listMovimentoDeliveryPendente = Movimento_Delivery_StatusBLL.listMovimentosPendenteIfood();

            if (listMovimentoDeliveryPendente.isEmpty())
            {
                insertLog(">------ Não foram encontrados registros para serem sincronizados.", false);
                return new List<Movimento_Delivery_Status>();
            }

            foreach (Movimento_Delivery_Status movimentoDeliveryPendente in listMovimentoDeliveryPendente.OrderBy(i => i.Data))
            {
                try
                {
                    if (movimentoDeliveryPendente.isPreparacao())
                        OrderIfoodBLL.confirmPreparacao(movimentoDeliveryPendente.Movimento.ReferenceIfood);
                    else if (movimentoDeliveryPendente.isAguardandoRetirada())
                        OrderIfoodBLL.notifyProntoParaRetirada(movimentoDeliveryPendente.Movimento.ReferenceIfood);
                    else if (movimentoDeliveryPendente.isSaiuPraEntrega())
                        OrderIfoodBLL.confirmDespacho(movimentoDeliveryPendente.Movimento.ReferenceIfood);
                    else if (movimentoDeliveryPendente.isSolicitandoCancelamento())
                    {
                        // A cancellation request also clears the pending flag and adds a new
                        // SOLICITANDO_CANCELAMENTO status for the movement.
                        CancellationIfoodBLL.requestCancellation(movimentoDeliveryPendente.Movimento.ReferenceIfood, movimentoDeliveryPendente.Movimento.MotivoCancelamento__Codigo);
                        Movimento_Delivery_StatusBLL.updateToNotPendenteIfoodByIdeMovimento(movimentoDeliveryPendente.Movimento.Ide);
                        Movimento_Delivery_StatusBLL.genNewDeliveryStatus(movimentoDeliveryPendente.Movimento.Ide, Movimento_Delivery_Status.DELIVERY_STATUS.SOLICITANDO_CANCELAMENTO, false);
                    }

                    // This line is logged after any handled branch, and also for statuses that
                    // match none of them.
                    insertLog($">------ Mov. {movimentoDeliveryPendente.Movimento.getSeqOrIde} - {movimentoDeliveryPendente.Status_Delivery.toEnum<Movimento_Delivery_Status.DELIVERY_STATUS>().toStringDescription()}...");
                }
                catch (APIRequestException e)
                {
                    // A 404 from iFood clears the pending flag of a movement that has an Ide.
                    // Other API status codes are caught here without a log line, and the status
                    // stays pending.
                    if (e.HTTPStatusCode.Equals(HttpStatusCode.NotFound.toInt()) && movimentoDeliveryPendente.Movimento.Ide.isNotEmpty())
                        Movimento_Delivery_StatusBLL.updateToNotPendenteIfoodByIdeMovimento(movimentoDeliveryPendente.Movimento.Ide);
                }
                catch (Exception e)
                {
                    // Any other failure is logged with the movement's number and the loop
                    // continues; the status stays pending.
                    insertLog($">------ Movimento: {movimentoDeliveryPendente.Movimento.getSeqOrIde} - {e.getExceptionMessage()}");
                }
            }

            insertLog($">------ Pedidos sincronizados com sucesso! ({listMovimentoDeliveryPendente.Count} registros) - Loja: {ConnectionIfoodCore.get.UsernameRestaurante}", false);
            return listMovimentoDeliveryPendente;
        }

        /// <summary>
        /// Categories are synced from non-Adicional products only, and before the products. The
        /// complements and the final product field update also use the adicional list.
        /// </summary>
        public static void syncTabelas()
        {
            insertLog("> Cydaro dos registros...");

            List<Produto> listProduto = ProdutoBLL.listJoinForIfood();
            List<Adicional> listAdicional = AdicionalBLL.listAdicionaisForIfood();

            CategoriaIfoodBLL.syncCategorias(listProduto.Where(i => !i.Adicional).ToList());
            ProdutoIfoodBLL.syncProdutos(listProduto);

            OptionGroupIfoodBLL.syncComplementos(listAdicional);
            ProdutoIfoodBLL.updateProdutoFields(listProduto, listAdicional);
        }

        public static void insertLog(string log, bool addStep = true, bool skipErro = false)
        {
            if (addStep)
                step++;

            logHistory += $"{step}{log}{Environment.NewLine}";

            if (skipErro)
                errorSkipHistory += $"{step}{log}{Environment.NewLine}";

            // BackgroundWorker.ReportProgress throws InvalidOperationException when
            // WorkerReportsProgress is false. That is the default for the worker created in the
            // field initializer, so a worker that reports progress must be assigned first.
            worker.ReportProgress(10);
        }

        /// <summary>
        /// Fetches the order by CorrelationId and fills display fields. The customer cast throws
        /// InvalidCastException if the response holds another type.
        /// </summary>
        public static void preparaMovimentoDeliveryIfoodConhecimentoComErro(MovimentoDeliveryIfoodConhecimento movimentoDeliveryIfoodConhecimento)
        {
            OrderResponse orderIfood = OrderIfoodBLL.getOrder(movimentoDeliveryIfoodConhecimento.CorrelationId);

            movimentoDeliveryIfoodConhecimento.getTipoEventoDescription = movimentoDeliveryIfoodConhecimento.Tipo.toEnum<TIPO_EVENTO>().toStringDescription();
            movimentoDeliveryIfoodConhecimento.NumPedidoIFood = orderIfood.displayId;
            movimentoDeliveryIfoodConhecimento.ValorPedido = orderIfood.total.orderAmount;
            movimentoDeliveryIfoodConhecimento.NomeCliente = ((ModelBaseCustomer)orderIfood.customer).name;
        }

        /// <summary>
        /// Writes one combined entry, with the two histories joined by a space, only when at least
        /// one of them is non-empty.
        /// </summary>
        public static void saveLogAllErrorIfood()
        {
            if (errorHistory.isNotEmpty() || errorSkipHistory.isNotEmpty())
                LogBLL.save(TipoPermissionEnumerator.Permitir, errorHistory + " " + errorSkipHistory, Tela.TelaErroIfood, false);
        }
    }
}
