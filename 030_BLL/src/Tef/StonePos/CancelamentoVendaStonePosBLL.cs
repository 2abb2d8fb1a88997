/*
 * Decides how to close a terminal order when its sale is cancelled. An order that was never
 * created needs no call. An order already paid is reported with true. An unpaid order is patched
 * as CANCELADO through the order-closing provider using the POS key tied to the payment. The
 * result is true only in the paid case.
 */
using ApiStonePos.Enums;
using ApiStonePos.Provider;
using ApiStonePos.Request;
using ApiStonePos.Response;
using Entity;
using Util.Exceptions;
using Util.Extensions;
using System.Linq;
using ConstantManager.Messages;

namespace BLL.Tef.StonePos
{
    public class CancelamentoVendaStonePosBLL
    {
        /// <summary>
        /// The payment query runs only when PosIdOrder is present, and the CANCELADO patch is sent
        /// only after that query finds no paid entry.
        /// </summary>
        public static bool closePedido(Movimento_Financeiro financeiro)
        {
            var isClosePedidoGerenciador = false;

            if (financeiro.Movimento_TEF.PosIdOrder.isEmpty()) isClosePedidoGerenciador = false; //Cancelou antes do pedido ser gerado no gerenciador
            else if (isPedidoPago(financeiro)) isClosePedidoGerenciador = true;
            else
            {
                var request = new FechamentoPedidoRequest(StatusPedidoStoneEnumerator.CANCELADO, financeiro.Movimento_TEF.PosIdOrder);

                new FechamentoPedidoProvider(financeiro.getChavePosAssociada()).patch(request);

                isClosePedidoGerenciador = false;
            }

            return isClosePedidoGerenciador;
        }

        /// <summary>
        /// Queries payment entries by order id and branch CNPJ. A single paid entry is enough for
        /// true, even if other entries are not paid.
        /// </summary>
        private static bool isPedidoPago(Movimento_Financeiro financeiro)
        {
            var response = new VerificaPagamentoPedidoProvider().getList(new VerificaPagamentoPedidoRequest()
            {
                PosIdOrder = financeiro.Movimento_TEF.PosIdOrder,
                CompanyId = Login.get.Filial.getFormatCNPJ(false)
            });

            return response.Any(i => i.isPago());
        }
    }
}
