/*
 * Drives order integration with the CcmPedido API. It fetches pending orders and saves them when
 * any of them belongs to the logged-in branch. For each later order stage (import, preparation,
 * dispatch and receipt) it first reports the status to the API and then messages the customer
 * through the messenger provider. Messaging failures are swallowed, so they cannot stop the status
 * result from being returned.
 */
using ApiCcmPedido.Providers;
using Entity;
using System;
using System.Linq;
using Util.Extensions;

namespace BLL.CcmPedido
{
    public class PedidosBLL
    {
        public static void getCcmPedido()
        {
            CcmPedidoBLL.insertLog("> Buscando pedidos pendentes...", true);
            ApiCcmPedido.Response.PedidoResponse pedidos = new PedidoProvider().getPedidos();
            // The branch code is converted to a string for the comparison. If no order matches,
            // nothing is saved and only a log line is written. If at least one matches, the whole
            // response goes to saveMovimentoMibevio, including orders from other branches.
            if (pedidos.pedidos.Where(i => i.CodigoFilial.Equals(Login.get.Filial.Codigo.ToString())).Any())
                MovimentoCcmPedidoBLL.saveMovimentoMibevio(pedidos);
            else
                CcmPedidoBLL.insertLog("> Não foram encontrados pedidos pendentes.", true);
        }

        public static void confirmIntegracao(int nroPedido, int filial, int codigoCliente)
        {
            // The import runs outside the try, so if it fails the exception propagates before any
            // message is sent.
            new PedidoProvider().importPedido(nroPedido);
            try
            {
                string msg = string.Format("O pedido nº {0} foi confirmado", nroPedido);
                new MensageiroProvider().send(filial, codigoCliente, msg);
            }
            catch { }
        }

        public static string confirmPreparacao(int nroPedido, int filial, int codigoCliente)
        {
            // Preparation posts to the StatusPedido endpoint with a function description, while
            // dispatch and receipt post to StatusAcompanhamento with an integer value.
            string integrado = new StatusPedidoProvider().postStatusPedido(new ApiCcmPedido.Entities.StatusPedido() { pedido = nroPedido, funcao = ApiCcmPedido.Entities.StatusPedido.FUNCAO_STATUS_PEDIDO.PREPARACAO.toStringDescription() });

            try
            {
                string msg = string.Format("O pedido nº {0} está em preparo", nroPedido);
                new MensageiroProvider().send(filial, codigoCliente, msg);
            }
            catch { }

            // Returns the provider's response string as it came back, whether or not the customer
            // message went out.
            return integrado;
        }

        public static string confirmDespacho(int nroPedido, int filial, int codigoCliente)
        {
            string integrado = new StatusAcompanhamentoProvider().postStatusAcompanhamento(new ApiCcmPedido.Entities.StatusAcompanhamento() { pedido = nroPedido, valor = ApiCcmPedido.Entities.StatusAcompanhamento.VALOR_STATUS.DESPACHO.toInt() });

            try
            {
                string msg = string.Format("O pedido nº {0} saiu para entrega", nroPedido);
                new MensageiroProvider().send(filial, codigoCliente, msg);
            }
            catch { }

            return integrado;
        }

        public static string confirmRecebimento(int nroPedido, int filial, int codigoCliente)
        {
            // Follows the same pattern as dispatch, but with the RECEBIDO value and the completion
            // message.
            string integrado = new StatusAcompanhamentoProvider().postStatusAcompanhamento(new ApiCcmPedido.Entities.StatusAcompanhamento() { pedido = nroPedido, valor = ApiCcmPedido.Entities.StatusAcompanhamento.VALOR_STATUS.RECEBIDO.toInt() });

            try
            {
                string msg = string.Format("O pedido nº {0} foi concluído", nroPedido);
                new MensageiroProvider().send(filial, codigoCliente, msg);
            }
            catch { }

            return integrado;
        }
    }
}
