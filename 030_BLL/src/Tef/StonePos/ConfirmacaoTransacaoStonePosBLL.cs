/*
 * Checks whether a terminal order has been paid and, if so, books the payment in the sale and
 * closes the order as CONFIRMADO. It queries the payment list and rejects it when any entry is
 * cancelled. It then takes the first paid entry, stores its JSON and authorization code on
 * Movimento_TEF, optionally records the payment through MovimentoBLL, and patches the order. Any
 * exception along the way patches the order as IGNORADO and is rethrown.
 */
using ApiStonePos.Enums;
using ApiStonePos.Provider;
using ApiStonePos.Request;
using ApiStonePos.Response;
using Entity;
using Util.Exceptions;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using ConstantManager.Messages;

namespace BLL.Tef.StonePos
{
    public class ConfirmacaoTransacaoStonePosBLL
    {
        /// <summary>
        /// Returns false with nothing changed when no entry is paid yet. It returns true only after
        /// the payment is booked, if requested, and the order has been patched as CONFIRMADO.
        /// </summary>
        public static bool checkPagamento(Movimento movimento, Movimento_Financeiro financeiro, bool efetuarPagamento, decimal troco)
        {
            try
            {
                var response = new VerificaPagamentoPedidoProvider().getList(new VerificaPagamentoPedidoRequest()
                {
                    PosIdOrder = financeiro.Movimento_TEF.PosIdOrder,
                    CompanyId = Login.get.Filial.getFormatCNPJ(false)
                });

                // A cancelled entry aborts with ExceptionFP even when a paid entry also exists,
                // and the catch below then marks the order IGNORADO.
                validPedido(response);

                if (existsAnyPagamento(response))
                {                    
                    // The payment is booked before the order is confirmed, so a failure while
                    // booking sends only IGNORADO.
                    var pago = response.FirstOrDefault(i => i.isPago());
                    financeiro.Movimento_TEF.Arq_Confirmacao_Venda = pago.ToJson();
                    // When the paid entry has no metadata, the authorization code falls back to an
                    // empty string.
                    financeiro.Movimento_TEF.Codigo_Autorizacao = pago.data.metadata?.authorization_code.toString() ?? string.Empty;
                    efetuaPagamento(movimento, financeiro, efetuarPagamento, troco);
                    closePedido(financeiro, pago);

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The IGNORADO patch runs for any failure, including the cancelled-order rejection
                // and errors while booking or confirming. If this patch itself throws, its
                // exception replaces the original one.
                cancelaPedido(financeiro);
                throw ex;
            }
        }

        private static bool existsAnyPagamento(List<VerificaPagamentoPedidoResponse> movimentacoesPedido)
        {
            // An empty list returns false without evaluating Any.
            return movimentacoesPedido.isNotEmpty() && movimentacoesPedido.Any(i => i.isPago());
        }

        private static void validPedido(List<VerificaPagamentoPedidoResponse> movimentacoesPedido)
        {
            if (movimentacoesPedido.Any(i => i.isCancelado())) throw new ExceptionFP(StonePosMessageConstant.PedidoCanceladoOrAlteradoPos); 
        }

        private static void efetuaPagamento(Movimento movimento, Movimento_Financeiro financeiro, bool efetuaPagamento, decimal troco)
        {
            if(efetuaPagamento)
            {
                // Change is booked as customer credit or as cash, depending on the TrocoEmCredito
                // setting in Login.get.Gourmet.
                var tipoTroco = Login.get.Gourmet.TrocoEmCredito ? Movimento_Financeiro.TIPO.CREDITO_CLIENTE : Movimento_Financeiro.TIPO.DINHEIRO;

                // Booking uses financeiro.Valor, the troco passed in and the Movimento_TEF that
                // already holds the confirmation JSON and authorization code.
                MovimentoBLL.efetuaPagamento(movimento, tipoTroco, Login.get.Gourmet.ClienteAtraso, 
                    Login.get.Gourmet.VerificarLimiteCredito, Login.get.Gourmet.NaoVenderSemLimite, 
                    financeiro.Forma_Pagamento, financeiro.Valor, true, troco, true, true, financeiro.Movimento_TEF);
            }
        }

        private static void closePedido(Movimento_Financeiro financeiro, VerificaPagamentoPedidoResponse responseBackOffice)
        {
            financeiro.Movimento_TEF.Arq_Confirmacao_Venda = responseBackOffice.ToJson();
            financeiro.Movimento_TEF.Codigo_Autorizacao = responseBackOffice.data.metadata?.authorization_code.toString() ?? string.Empty;

            var request = new FechamentoPedidoRequest(StatusPedidoStoneEnumerator.CONFIRMADO,  financeiro.Movimento_TEF.PosIdOrder);

            new FechamentoPedidoProvider(financeiro.getChavePosAssociada()).patch(request);
        }

        private static void cancelaPedido(Movimento_Financeiro financeiro)
        {
            var request = new FechamentoPedidoRequest(StatusPedidoStoneEnumerator.IGNORADO, financeiro.Movimento_TEF.PosIdOrder);

            new FechamentoPedidoProvider(financeiro.getChavePosAssociada()).patch(request);
        }
    }
}
