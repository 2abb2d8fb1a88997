/*
 * Turns events polled from iFood into stored records and local order changes, then confirms the
 * successful ones back to iFood. makeAcknowledgmentAndSavePedido first runs saveAcknowledgmets,
 * which applies address, courier and drop-code events at once and stores each event. It then
 * reloads the stored events and passes each to processPollings, which maps the event type to a
 * status change or a DeliveryBLL action. Successful events are acknowledged in one call through
 * enviaAcknowLegmentEAtualizaStatus, and the pending delivery statuses they answer are cleared.
 * Orders are found by correlation id, either through getMovimentoByCorrelationId or with the two
 * MovimentoBLL lookups directly.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using ApiIfood.Providers;
using ApiIfood.Requests;
using ApiIfood.Responses;
using Entity.Enumerators;
using Entity.Models.View;
using Util.Extensions;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL.Ifood
{
    public class AcknowledgmentIfoodBLL
    {
        /// <summary>
        /// Returns only the events that failed and belong to this polling batch. The caller's
        /// listDeliveryStatus is also extended in place with the pending statuses from
        /// listMovimentosPendenteIfood.
        /// </summary>
        public static List<MovimentoDeliveryIfoodConhecimento> makeAcknowledgmentAndSavePedido(List<PollingResponse> listPolling, List<Movimento_Delivery_Status> listDeliveryStatus)
        {
            saveAcknowledgmets(listPolling);
            // Processing walks what list() returns rather than listPolling, so it can include
            // stored events that are not in this batch; the catch below tells the two apart.
            List<MovimentoDeliveryIfoodConhecimento> listAcknowledgment = MovimentoDeliveryIfoodConhecimentoBLL.list();
            List<MovimentoDeliveryIfoodConhecimento> listAcknowledgmentComErro = new List<MovimentoDeliveryIfoodConhecimento>();
            foreach (MovimentoDeliveryIfoodConhecimento ack in listAcknowledgment)
            {
                try
                {
                    processPollings(ack);
                }
                catch (Exception err)
                {
                    // Only a failed event from the current batch is marked with an error and
                    // returned. A failing event that is not in listPolling is just logged, so it
                    // stays out of the error list and is acknowledged below like a success. The id
                    // is compared as text because IdIfood is stored as a string.
                    if (listPolling.Any(i => i.id.ToString().Equals(ack.IdIfood)))
                    {
                        IfoodBLL.preparaMovimentoDeliveryIfoodConhecimentoComErro(ack);
                        listAcknowledgmentComErro.Add(ack);
                    }
                    // Each message gets a trailing newline before it is added to both IfoodBLL
                    // histories, so errors from several events pile up line by line.
                    string message = err.getExceptionMessage() + Environment.NewLine;
                    IfoodBLL.logHistory += message;
                    IfoodBLL.errorHistory += message;
                }
                
            }

            // The statuses are appended to the caller's list, so the caller still sees them after
            // this method returns.
            listDeliveryStatus.AddRange(Movimento_Delivery_StatusBLL.listMovimentosPendenteIfood());
            // Except uses default equality, and the error list holds the same instances taken from
            // listAcknowledgment, so the failed events drop out. Example: three stored events with
            // one failure from this batch leave two ids to acknowledge.
            var ids = listAcknowledgment.Except(listAcknowledgmentComErro).Select(i => i.IdIfood.toGuid()).ToList();
            // The acknowledgment is posted before any status is cleared. If posting throws, the
            // exception leaves this method and no pending status below is cleared.
            if (ids.Any())
                enviaAcknowLegmentEAtualizaStatus(ids);
            // A status is kept when its order's ReferenceIfood equals the CorrelationId of a
            // successful event, and the type it waits for, from acknowledgmetIfoodWaiting, is
            // among those events' Tipo values. Example: a status for order A waiting for type 7 is
            // picked only if a successful event for A has Tipo 7. Distinct collapses a status that
            // is listed twice.
            var idesComReenvioEPendencia = listDeliveryStatus.Where(i => listAcknowledgment.Except(listAcknowledgmentComErro).Where(j => i.Movimento.ReferenceIfood.Equals(j.CorrelationId)).Select(k => k.Tipo).Contains(i.acknowledgmetIfoodWaiting()))
                .Select(i => (Guid)i.Ide).Distinct().ToList();
            if (idesComReenvioEPendencia.Any())
                Movimento_Delivery_StatusBLL.updateToNotPendenteIfood(idesComReenvioEPendencia);

            return listAcknowledgmentComErro;
        }

        /// <summary>
        /// Events are applied oldest first by createdAt, so the events of one order take effect in
        /// the order they were created. Any exception for one event skips it: it is not saved, and
        /// the loop moves on.
        /// </summary>
        private static void saveAcknowledgmets(List<PollingResponse> listPedidos)
        {
            foreach (var acknowledgment in listPedidos.OrderBy(i => i.createdAt.ToLocalTime()))
            {
                try
                {
                    // Tipo is stored as the enum's int value, which is what processPollings and
                    // the filters above compare against.
                    TIPO_EVENTO tipo = acknowledgment.fullCode.getValueFromDescription<TIPO_EVENTO>();
                    MovimentoDeliveryIfoodConhecimento movimentoDeliveryIfoodConhecimento = new MovimentoDeliveryIfoodConhecimento
                    {
                        IdIfood = acknowledgment.id.ToString(),
                        CorrelationId = acknowledgment.orderId,
                        Tipo = tipo.toInt(),
                        DataCriacao = acknowledgment.createdAt.ToLocalTime(),
                        DataAlteracao = DateTime.Now,
                        NomeEntregadorIfood = acknowledgment.metadata.WorkerName,
                        CodigoEntrega = acknowledgment.metadata.CODE
                    };

                    // An address-change request is applied at once. A new address is saved for the
                    // order's customer and made the delivery address, and the current one is first
                    // passed to DeliveryBLL.updateEnderecoAntigo__Ide so that the later accepted
                    // or denied event can clear it or restore it.
                    if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.DeliveryAddressChangeRequested.toInt()))
                    {
                        EnderecoPessoa enderecoPessoa = new EnderecoPessoa();
                        Movimento mov = MovimentoBLL.getByReferenceIfoodInDelivery(movimentoDeliveryIfoodConhecimento.CorrelationId);
                        enderecoPessoa.Pessoa__Ide = mov.Cli_For__Ide;
                        enderecoPessoa.Complemento = acknowledgment.metadata.Address.complement;
                        enderecoPessoa.Cep = acknowledgment.metadata.Address.postalCode;
                        enderecoPessoa.Logradouro = acknowledgment.metadata.Address.streetName;
                        enderecoPessoa.Numero = acknowledgment.metadata.Address.streetNumber;
                        enderecoPessoa.PontoReferencia = acknowledgment.metadata.Address.reference;
                        enderecoPessoa.Bairro = acknowledgment.metadata.Address.neighborhood;
                        enderecoPessoa.Cidade = acknowledgment.metadata.Address.city;
                        enderecoPessoa.Uf = acknowledgment.metadata.Address.state;

                        EnderecoPessoaBLL.save(enderecoPessoa);
                        // This must run before the assignment below, while EntregaEndereco__Ide
                        // still holds the current address. An order with no address skips it.
                        if (mov.EntregaEndereco__Ide.isNotEmpty())
                            DeliveryBLL.updateEnderecoAntigo__Ide(mov);
                        mov.EntregaEndereco__Ide = enderecoPessoa.Ide;
                        MovimentoBLL.updateEnderecoEntregaIde(mov);

                    }
                    else if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.AssignDriver.toInt()))
                    {
                        // The lookup works like getMovimentoByCorrelationId: by order reference
                        // when verifyIdIfoodinMovimento finds one, otherwise among delivery
                        // orders.
                        Movimento mov = new Movimento();
                        if (MovimentoBLL.verifyIdIfoodinMovimento(movimentoDeliveryIfoodConhecimento.CorrelationId).isNotEmpty())
                            mov = MovimentoBLL.getByReferenceIfood(movimentoDeliveryIfoodConhecimento.CorrelationId);
                        else
                            mov = MovimentoBLL.getByReferenceIfoodInDelivery(movimentoDeliveryIfoodConhecimento.CorrelationId);
                        // The courier name from the event's metadata is set on this single order.
                        DeliveryBLL.setEntregadorForPedidoTransaction(mov.singleItemAsList(), null, false, true, movimentoDeliveryIfoodConhecimento.NomeEntregadorIfood, false);
                    }
                    else if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.DeliveryDropCodeRequested.toInt()))
                    {
                        // The drop code is written to the loaded Delivery and persisted with
                        // updateCodigoEntrega.
                        Movimento mov = MovimentoBLL.getByReferenceIfoodInDelivery(movimentoDeliveryIfoodConhecimento.CorrelationId);
                        mov.Delivery.CodigoEntrega = movimentoDeliveryIfoodConhecimento.CodigoEntrega;
                        DeliveryBLL.updateCodigoEntrega(mov.Delivery__Ide, mov.Delivery.CodigoEntrega);
                    }


                    // The record is saved only after the branch above succeeds. If an address,
                    // courier or drop-code step throws, this event is not stored.
                    MovimentoDeliveryIfoodConhecimentoBLL.save(movimentoDeliveryIfoodConhecimento);
                }
                catch
                {
                    continue;
                }

            }
        }

        /// <summary>
        /// Handles one stored event by its Tipo. A type with no branch does nothing, and any
        /// exception is left to makeAcknowledgmentAndSavePedido to log. Every status change passes
        /// Login.get.isNotModoBridge as updateInIfood. Several branches skip the change when the
        /// order has an empty Ide or is already in the target status.
        /// </summary>
        private static void processPollings(MovimentoDeliveryIfoodConhecimento movimentoDeliveryIfoodConhecimento)
        {
            // Confirmed creates the local order from the iFood order through OrderIfoodBLL; no
            // status is set here.
            if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.Confirmed.toInt()))
                OrderIfoodBLL.createMovimentoByOrder(movimentoDeliveryIfoodConhecimento.CorrelationId);
            else if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.Delivered.toInt()))
            {
                // Delivered moves the order to SAIU_PARA_ENTREGA unless it is already there, then
                // clears the order's pending iFood statuses.
                Movimento mov = getMovimentoByCorrelationId(movimentoDeliveryIfoodConhecimento.CorrelationId);
                if (mov.Ide.isNotEmpty() && !mov.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA.toInt()))
                    MovimentoBLL.updateDeliveryStatus(mov, Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA, updateInIfood: Login.get.isNotModoBridge);
                Movimento_Delivery_StatusBLL.updateToNotPendenteIfoodByIdeMovimento(mov.Ide);
            }
            else if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.Placed.toInt()))
            {
                Movimento mov = MovimentoBLL.getByReferenceIfood(movimentoDeliveryIfoodConhecimento.CorrelationId);
                // Placed never moves an order that is already accepted back to AGUARDANDO_CONFIRMACAO.
                if (mov.Ide.isNotEmpty() && !mov.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_CONFIRMACAO.toInt())
                    && !mov.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.PREPARACAO.toInt()))
                    MovimentoBLL.updateDeliveryStatus(mov, Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_CONFIRMACAO, updateInIfood: Login.get.isNotModoBridge);
            }

            else if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.Concluded.toInt()))
            {
                Movimento mov = MovimentoBLL.getByReferenceIfood(movimentoDeliveryIfoodConhecimento.CorrelationId);
                // Concluded never moves an order that is already dispatched back to PRONTO_PARA_ENTREGA.
                if (mov.Ide.isNotEmpty() && !mov.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.PRONTO_PARA_ENTREGA.toInt())
                    && !mov.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA.toInt()))
                    MovimentoBLL.updateDeliveryStatus(mov, Movimento_Delivery_Status.DELIVERY_STATUS.PRONTO_PARA_ENTREGA, updateInIfood: Login.get.isNotModoBridge);
            }
            else if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.ReadyToPickup.toInt()))
            {
                Movimento mov = MovimentoBLL.getByReferenceIfood(movimentoDeliveryIfoodConhecimento.CorrelationId);
                // ReadyToPickup sets AGUARDANDO_RETIRADA once; a repeat of the event leaves the
                // status alone.
                if (mov.Ide.isNotEmpty() && !mov.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_RETIRADA.toInt()))
                    MovimentoBLL.updateDeliveryStatus(mov, Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_RETIRADA, updateInIfood: Login.get.isNotModoBridge);
            }

            else if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.Cancelled.toInt()))
            {
                Movimento movimento = new Movimento();
                // A correlation id known as an order reference is cancelled as an order, and its
                // pending statuses are cleared. Otherwise it is cancelled as a shipping, and only
                // the status changes.
                if(MovimentoBLL.verifyIdIfoodinMovimento(movimentoDeliveryIfoodConhecimento.CorrelationId).isNotEmpty())
                {
                    OrderIfoodBLL.cancelaMovimentoByOrder(movimentoDeliveryIfoodConhecimento.CorrelationId);
                    // The order is re-read after cancelaMovimentoByOrder, so the CANCELADO check
                    // sees the status as that call left it.
                    movimento = MovimentoBLL.getByReferenceIfood(movimentoDeliveryIfoodConhecimento.CorrelationId);
                    if (movimento.Ide.isNotEmpty() && !movimento.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.CANCELADO.toInt()))
                        MovimentoBLL.updateDeliveryStatus(movimento, Movimento_Delivery_Status.DELIVERY_STATUS.CANCELADO, updateInIfood: Login.get.isNotModoBridge);
                    Movimento_Delivery_StatusBLL.updateToNotPendenteIfoodByIdeMovimento(movimento.Ide);
                }
                else
                {
                    ShippingIfoodBLL.cancelaMovimentoByShipping(movimentoDeliveryIfoodConhecimento.CorrelationId);
                    movimento = MovimentoBLL.getByReferenceIfoodInDelivery(movimentoDeliveryIfoodConhecimento.CorrelationId);
                    if (movimento.Ide.isNotEmpty() && !movimento.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.CANCELADO.toInt()))
                        MovimentoBLL.updateDeliveryStatus(movimento, Movimento_Delivery_Status.DELIVERY_STATUS.CANCELADO, updateInIfood: Login.get.isNotModoBridge);
                }
                
            }
            else if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.RequestDriverFailed.toInt()))
            {
                // The failed courier request is handled entirely by
                // DeliveryBLL.requestDriverIfoodFailed.
                Movimento mov = MovimentoBLL.getByReferenceIfoodInDelivery(movimentoDeliveryIfoodConhecimento.CorrelationId);
                DeliveryBLL.requestDriverIfoodFailed(mov);

            }
            else if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.DeliveryAddressChangeRequested.toInt()))
            {
                Movimento mov = MovimentoBLL.getByReferenceIfoodInDelivery(movimentoDeliveryIfoodConhecimento.CorrelationId);
                // The new address was already applied when the event was saved, so only the status
                // changes here. There is no guard, so a repeated event sets the status again.
                MovimentoBLL.updateDeliveryStatus(mov, Movimento_Delivery_Status.DELIVERY_STATUS.AlteracaoEnderecoPendente, updateInIfood: Login.get.isNotModoBridge);
            }
            else if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.DeliveryAddressChangeAccepted.toInt()))
            {
                Movimento mov = MovimentoBLL.getByReferenceIfoodInDelivery(movimentoDeliveryIfoodConhecimento.CorrelationId);
                // The log records the old and new address ids before the old id is cleared below.
                string message = string.Format("Alterado endereço de entrega do movimento {0}. Antigo: {1} Novo: {2}",mov.Sequencia, mov.Delivery.EnderecoAntigo__Ide, mov.EntregaEndereco__Ide);
                Log log = new Log(Login.get.Filial, Login.get.User, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar.ToString(), "Monitor Delivery",
                message, Login.get.AppVersion);
                LogBLL.save(log);
                // Clearing EnderecoAntigo__Ide once the change is accepted leaves a later denial
                // with nothing to restore.
                if (mov.Delivery.EnderecoAntigo__Ide.isNotEmpty())
                {
                    mov.Delivery.EnderecoAntigo__Ide = Guid.Empty;
                    DeliveryBLL.save(mov.Delivery, false, false, true);
                }
                // Status returns to SAIU_PARA_ENTREGA if a courier is already assigned,
                // otherwise to PREPARACAO.
                if (mov.Delivery.hasEntregador())
                    MovimentoBLL.updateDeliveryStatus(mov, Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA, updateInIfood: Login.get.isNotModoBridge);
                else
                    MovimentoBLL.updateDeliveryStatus(mov, Movimento_Delivery_Status.DELIVERY_STATUS.PREPARACAO, updateInIfood: Login.get.isNotModoBridge);
            }

            else if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.DeliveryAddressChangeDenied.toInt()))
            {
                Movimento mov = MovimentoBLL.getByReferenceIfoodInDelivery(movimentoDeliveryIfoodConhecimento.CorrelationId);
                // The new address id is kept before the overwrite, so that address can be deleted
                // once the old one is restored.
                Guid idEndereco = mov.EntregaEndereco__Ide;
                // Restores the address saved at DeliveryAddressChangeRequested; if none is kept (the
                // event was already applied), the order keeps its current address.
                if (mov.Delivery.EnderecoAntigo__Ide.isNotEmpty())
                {
                    mov.EntregaEndereco__Ide = mov.Delivery.EnderecoAntigo__Ide;
                    MovimentoBLL.updateEnderecoEntregaIde(mov);
                    mov.Delivery.EnderecoAntigo__Ide = Guid.Empty;
                    DeliveryBLL.save(mov.Delivery, false, false, true);
                    // The new address is deleted only after the order points back to the old one.
                    EnderecoPessoaBLL.apagarEndereco(idEndereco);
                }
                if (mov.Delivery.hasEntregador())
                    MovimentoBLL.updateDeliveryStatus(mov, Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA, updateInIfood: Login.get.isNotModoBridge);
                else
                    MovimentoBLL.updateDeliveryStatus(mov, Movimento_Delivery_Status.DELIVERY_STATUS.PREPARACAO, updateInIfood: Login.get.isNotModoBridge);
                
            }

            else if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.DeliveryCancellationRequested.toInt()))
            {
                Movimento mov = getMovimentoByCorrelationId(movimentoDeliveryIfoodConhecimento.CorrelationId);
                // The courier cancellation request is handed to DeliveryBLL with the order found
                // by correlation id.
                DeliveryBLL.setSolicitandoCancelamentoEntregador(mov);
            }
            else if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.DeliveryCancellationRequestAccepted.toInt()))
            {
                Movimento mov = getMovimentoByCorrelationId(movimentoDeliveryIfoodConhecimento.CorrelationId);
                DeliveryBLL.cancelSolicitacaoEntregadorTransaction(mov);
            }
            else if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.Dispatched.toInt()))
            {

                Movimento mov = getMovimentoByCorrelationId(movimentoDeliveryIfoodConhecimento.CorrelationId);
                // Dispatched calls setAguardandoEntregador, except when the order is missing or is
                // already SAIU_PARA_ENTREGA.
                if (mov.Ide.isNotEmpty() && !mov.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA.toInt()))
                    DeliveryBLL.setAguardandoEntregador(mov);

            }
            else if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.DeliveryDriverDeallocated.toInt()))
            {
                // A deallocated courier is undone the same way as an accepted courier-cancellation
                // request.
                Movimento mov = MovimentoBLL.getByReferenceIfoodInDelivery(movimentoDeliveryIfoodConhecimento.CorrelationId);
                DeliveryBLL.cancelSolicitacaoEntregadorTransaction(mov);
            }
            else if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.PreparationStarted.toInt()))
            {
                Movimento mov = getMovimentoByCorrelationId(movimentoDeliveryIfoodConhecimento.CorrelationId);
                // PreparationStarted sets PRONTO_PARA_ENTREGA without checking the Ide or the
                // current status.
                MovimentoBLL.updateDeliveryStatus(mov, Movimento_Delivery_Status.DELIVERY_STATUS.PRONTO_PARA_ENTREGA, updateInIfood: Login.get.isNotModoBridge);
            }
            else if (movimentoDeliveryIfoodConhecimento.Tipo.Equals(TIPO_EVENTO.Collected.toInt()))
            {
                // Collected is looked up only among delivery orders.
                Movimento mov = MovimentoBLL.getByReferenceIfoodInDelivery(movimentoDeliveryIfoodConhecimento.CorrelationId);

                // The handling then matches Delivered: the order moves to SAIU_PARA_ENTREGA unless
                // it is already there, and its pending statuses are cleared.
                if (mov.Ide.isNotEmpty() && !mov.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA.toInt()))
                    MovimentoBLL.updateDeliveryStatus(mov, Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA, updateInIfood: Login.get.isNotModoBridge);
                Movimento_Delivery_StatusBLL.updateToNotPendenteIfoodByIdeMovimento(mov.Ide);
            }
        }

        /// <summary>
        /// All ids go in one request, and the local records are then marked with updateStatus. A
        /// failed post throws before the local update, so the records keep their previous status.
        /// </summary>
        public static void enviaAcknowLegmentEAtualizaStatus(List<Guid> listIdes)
        {
            new AcknowledgmentProvider().postAcknowledgment(new AcknowledgmentRequest().createRequest(listIdes));
            MovimentoDeliveryIfoodConhecimentoBLL.updateStatus(listIdes);
        }

        private static Movimento getMovimentoByCorrelationId(string correlationId)
        {
            // A non-empty result from verifyIdIfoodinMovimento selects the order-reference lookup;
            // otherwise the order is taken from getByReferenceIfoodInDelivery.
            if (MovimentoBLL.verifyIdIfoodinMovimento(correlationId).isNotEmpty())
                return MovimentoBLL.getByReferenceIfood(correlationId);
            else
                return MovimentoBLL.getByReferenceIfoodInDelivery(correlationId);
        }
    } 
}
