/*
 * Handles iFood order events for a sale: it creates a sale from a fetched order, cancels the sale
 * tied to an order, and posts status changes back to iFood. Creation fetches the order into a
 * shared static field and skips orders that are already imported or whose delivery record has an
 * IdIfoodSolicitacaoEntregador. It then builds the sale from the bridge configuration and fills it
 * through the customer, item, benefit, fee and payment steps before saving. Both creation and
 * cancellation swallow HTTP 409, 500 and 404 errors, matched in the exception message, and rethrow
 * the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Exceptions;
using Util.Extensions;
using System.Net;
using ApiIfood.Responses;
using ApiIfood.Requests;
using ApiIfood.Providers;
using Entity;

namespace BLL.Ifood
{
    public class OrderIfoodBLL
    {
        /// <summary>
        /// Shared static field: it holds the last fetched order, so concurrent calls overwrite each
        /// other; it is cleared before each fetch, so a failed fetch logs no display id.
        /// </summary>
        private static OrderResponse orderIfood = new OrderResponse();

        public static void createMovimentoByOrder(String correlationId)
        {
            try
            {
                orderIfood = new OrderResponse();
                orderIfood = getOrder(correlationId);

                // Imports only when no sale carries this order's id as ReferenceIfood and the
                // delivery record for the correlation id has an empty
                // IdIfoodSolicitacaoEntregador, so a repeated event adds no duplicate.
                if (MovimentoBLL.notExistByReferenceIfood(orderIfood.id.ToString()) && DeliveryBLL.getIdIfood(correlationId.toGuid()).IdIfoodSolicitacaoEntregador.isEmpty())
                {
                    // RetiradaLoja is true for CONSUMPTION and TAKEOUT orders, and dates are
                    // converted from UTC to local time. Observacao starts with the schedule window
                    // for scheduled orders or with the table for indoor orders, followed by the
                    // delivery observations.
                    Movimento movimento = new Movimento()
                    {
                        Ide = Guid.NewGuid(),
                        Tipo = Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription(),
                        Filial = Login.get.Bridge.FilialPadraoObj,
                        Vendedor = Login.get.Bridge.FuncionarioIfood,
                        Operacao = Login.get.Bridge.OperacaoIfood,
                        TabelaPreco = Login.get.Bridge.TabelaPrecoIfood,
                        Tipo_Operacao = Login.get.Bridge.OperacaoIfood.Tipo,
                        IdIfood = orderIfood.id,
                        Ref_Interna = orderIfood.displayId.ToString(),
                        ReferenceIfood = orderIfood.id.ToString(),
                        RetiradaLoja = orderIfood.orderType.Equals(OrderResponse.OrderType.CONSUMPTION.toStringDescription()) || orderIfood.orderType.Equals(OrderResponse.OrderType.TAKEOUT.toStringDescription()),
                        Caixa = Login.get.CaixaMov.CaixaObj,
                        Caixa_MovIde = Login.get.CaixaMov.Ide,
                        Data = TimeZoneInfo.ConvertTimeFromUtc(orderIfood.createdAt, TimeZoneInfo.Local),
                        Observacao = $"{(orderIfood.isScheduled() ? $"Agendado:{TimeZoneInfo.ConvertTimeFromUtc(orderIfood.schedule.deliveryDateTimeStart, TimeZoneInfo.Local).toStringDataHoraSimplificada()}-{TimeZoneInfo.ConvertTimeFromUtc(orderIfood.schedule.deliveryDateTimeEnd, TimeZoneInfo.Local).toStringDataHoraSimplificada()} - " :
                           (orderIfood.isIndoor() ? $"{orderIfood.indoor.table}" : string.Empty))} {orderIfood.delivery.observations}",
                        Data_Alteracao = DateTime.Now,
                        Save_Machine_Name = Login.get.Machine_Name,
                        Save_Machine_Mac = Login.get.Machine_Mac,
                        TokenBridge = Login.get.TokenBridge,
                        Machine_Name_Alteracao = Login.get.Machine_Name,
                        Machine_Mac_Alteracao = Login.get.Machine_Mac,
                        Save_Versao = Login.get.AppVersion,
                    };

                    // Benefits look up products by Linha and divide by Total_Produtos, so they run
                    // after the items are parsed; payments run last, after the discounts and fees.
                    Order.CustomerIfoodBLL.parseCustomerToCliForTransaction(movimento, orderIfood.customer, orderIfood.delivery.deliveryAddress);
                    Order.ItemIfoodBLL.parseItemsToMovimentoProduto(movimento, orderIfood.items);
                    Order.BenefitIfoodBLL.parseBenefits(movimento, orderIfood.benefits);
                    Order.TaxaAdicionalIFoodBLL.inserirTaxas(movimento, orderIfood.additionalFees);
                    Order.PaymentIfoodBLL.parsePaymentsToMovimentoFinanceiro(movimento, orderIfood.payments);

                    movimento.Data_Alteracao = DateTime.Now;

                    // Pickup orders are saved with a zero delivery fee.
                    DeliveryBLL.saveMovimentoForDeliveryTransaction(movimento, movimento.RetiradaLoja ? 0 : orderIfood.total.deliveryFee.toDecimal());
                }
            }
            catch (Exception e)
            {
                IfoodBLL.insertLog(">------ Foram encontrados erros na criação do movimento, erro ao consultar informações do pedido.", false);
                IfoodBLL.insertLog($">------ ReferenceIfood: {correlationId}, Pedido: {orderIfood.displayId}.", false, true);

                // A message containing HttpResponse:409, 500 or 404 ends the call quietly after
                // the log; anything else is rethrown with its stack.
                var listAllowedErrors = new List<String> { $"HttpResponse:{HttpStatusCode.Conflict.toInt()}", $"HttpResponse:{HttpStatusCode.InternalServerError.toInt()}", $"HttpResponse:{HttpStatusCode.NotFound.toInt()}" };

                if (listAllowedErrors.Any(i => e.Message.Contains(i)))
                    return;

                throw;
            }            
        }

        public static void cancelaMovimentoByOrder(String correlationId)
        {
            try
            {
                // Finds the sale by the order's reference; an empty Ide means no sale was
                // imported, and nothing happens.
                Movimento movimento = MovimentoBLL.getByReferenceIfoodWithFill(correlationId);

                if (movimento.Ide.isNotEmpty())
                {
                    MovimentoBLL.updateDeliveryStatus(movimento, Movimento_Delivery_Status.DELIVERY_STATUS.CANCELADO, true, Login.get.isNotModoBridge);

                    // Only an effectivated sale that is not already undone is reversed, after its
                    // delivery status is set to CANCELADO.
                    if (movimento.isEfetivado() && !movimento.Desefetivado)
                        MovimentoBLL.desefetivarSaidaTransaction(movimento, Tela.Configuracao_Bridge, false);
                }
            }
            catch (Exception e)
            {
                // Uses the same tolerated HTTP codes as creation, but without logging.
                var listAllowedErrors = new List<String> { $"HttpResponse:{HttpStatusCode.Conflict.toInt()}", $"HttpResponse:{HttpStatusCode.InternalServerError.toInt()}", $"HttpResponse:{HttpStatusCode.NotFound.toInt()}" };

                if (listAllowedErrors.Any(i => e.Message.Contains(i)))
                    return;

                throw;
            }
        }

        /// <summary>
        /// These wrappers post the confirmation, dispatch and ready-to-deliver events for the
        /// correlation id through OrderProvider.
        /// </summary>
        public static void confirmPreparacao(String correlationId)
        {
            new OrderProvider().postConfirmation(correlationId);
        }

        public static void confirmDespacho(String correlationId)
        {
            new OrderProvider().postDispatch(correlationId);
        }

        public static void notifyProntoParaRetirada(String correlationId)
        {
            new OrderProvider().postReadyToDeliver(correlationId);
        }

        public static OrderResponse getOrder(String correlationId)
        {
            return new OrderProvider().get(correlationId);
        }
    }
}
