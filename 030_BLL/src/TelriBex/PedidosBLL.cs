/*
 * Handles TelriBex orders: it fetches pending orders into local movements, imports a single order
 * onto a table's open movement, and posts status changes back. An import first makes sure the host
 * and token are loaded, then checks the order and the table. It may return early with flags asking
 * for the number of people or the comanda's location instead of saving. Each status method posts
 * one StatusPedidosEnumerator value for an order number and, except confirmIntegracao, returns the
 * service's message.
 */
using ApiTelriBex.Enums;
using ApiTelriBex.Providers;
using ApiTelriBex.Response;
using Entity;
using System;
using System.Linq;
using Util.Extensions;

namespace BLL.TelriBex
{
    public class PedidosBLL
    {
        public static void getTelriBex()
        {
            TelriBexBLL.insertLog("> Buscando pedidos pendentes...");

            PedidoResponse response = new PedidoProvider().getPedidos();

            // A null list and an empty list both count as no pending orders, so saving runs only
            // when at least one order came back.
            if (response.pedidos != null && response.pedidos.Any())
                MovimentoTelriBexBLL.saveMovimentoMibevio(response);
            else
                TelriBexBLL.insertLog("> Não foram encontrados pedidos pendentes.");
        }

        public static ApiWs.Responses.TelriBexResponseWS importarPedido(string numeroPedido, Guid ideFuncionario, ApiWs.Responses.TelriBexResponseWS responseTelriBex, int qtdePessoas, int numeroMesaAssociada)
        {
            // Configuration is reloaded only when the cached token is empty; fillHostAndToken then
            // pushes it into the shared connection that the next check reads.
            if (TelriBexBLL.configTelriBex.TokenTelriBex.isEmpty())
                TelriBexBLL.configTelriBex = Configs.Bridge_ConfigBLL.get();

            TelriBexBLL.fillHostAndToken(TelriBexBLL.configTelriBex);

            if (ApiTelriBex.ConnectionTelriBexCore.get.Host.isEmpty() || ApiTelriBex.ConnectionTelriBexCore.get.TokenTelriBex.isEmpty())
                throw new Exception("A configuração do TelriBex está incompleta");

            // This check runs before the order is fetched from the service, so a rejected order
            // number never reaches the import call.
            Movimento_Delivery_StatusBLL.isValidImportar(numeroPedido.toInt());

            ApiTelriBex.Entities.Pedido pedido = new PedidoProvider().importarPedido(numeroPedido);

            responseTelriBex.NumeroMesa = pedido.Mesa;

            Mesa mesaPedido = MesaBLL.getByNumero(pedido.Mesa);
            Movimento movimento = MovimentoBLL.getLastByMesaOnlyIfOpen(mesaPedido, true);

            if (movimento.Movimento_Mesa.isConferencia())
                throw new Exception("Não é possível mover itens para uma mesa em conferência");

            // Example: a qtdePessoas of 0, with the Gourmet setting requiring a count and a
            // movement whose Data_Abertura is still the default date, sets the flag; any non-zero
            // count skips it.
            if (qtdePessoas.isZero() && Login.get.Gourmet.ObrigaQtde_Pessoas && movimento.Movimento_Mesa.Data_Abertura.isDefaultDate())
                responseTelriBex.IsObrigatorioInformarQtdePessoasNaMesa = true;

            if (numeroMesaAssociada.isZero() && mesaPedido.isComanda() && Login.get.Gourmet.Obriga_Associar_Mesa && movimento.Movimento_Mesa.Mesa_Associada__Ide.isEmpty())
                responseTelriBex.ObrigaInformarLocalizacaoDaComanda = true;

            // Returning here, before the reserved-table check and the save, means nothing is
            // persisted while either flag is set; the response carries the flags out to the
            // caller.
            if (responseTelriBex.IsObrigatorioInformarQtdePessoasNaMesa || responseTelriBex.ObrigaInformarLocalizacaoDaComanda)
                return responseTelriBex;

            Movimento_MesaBLL.validMesaReservada(mesaPedido, movimento);

            Funcionario funcionario = FuncionarioBLL.get(ideFuncionario);

            // A zero numeroMesaAssociada passes an empty Mesa rather than null; a non-zero one is
            // looked up and validated first.
            MovimentoTelriBexBLL.saveMovimentoFromPedidoTransaction(pedido, movimento, qtdePessoas, funcionario, numeroMesaAssociada.isNotZero() ? MesaBLL.getAndValidMesa(numeroMesaAssociada) : new Mesa());

            return responseTelriBex;
        }

        public static void confirmIntegracao(int nroPedido)
        {
            // Unlike the other status methods, this one discards the provider's response.
            new StatusPedidoProvider().postStatus(nroPedido, StatusPedidosEnumerator.AceitandoPedidos.toInt());
        }

        public static string confirmPreparacao(int nroPedido)
        {
            CommonResponse response = new StatusPedidoProvider().postStatus(nroPedido, StatusPedidosEnumerator.SendoPreparado.toInt());

            return response.mensagem;
        }

        public static string confirmDespacho(int nroPedido)
        {
            CommonResponse response = new StatusPedidoProvider().postStatus(nroPedido, StatusPedidosEnumerator.DespachandoPedido.toInt());

            return response.mensagem;
        }

        public static string confirmRecebimento(int nroPedido)
        {
            CommonResponse response = new StatusPedidoProvider().postStatus(nroPedido, StatusPedidosEnumerator.Recebendo.toInt());

            return response.mensagem;
        }

        public static string confirmPedidoPronto(int nroPedido)
        {
            CommonResponse response = new StatusPedidoProvider().postStatus(nroPedido, StatusPedidosEnumerator.PedidoPronto.toInt());

            return response.mensagem;
        }

        public static string cancelPedido(int nroPedido)
        {
            CommonResponse response = new StatusPedidoProvider().postStatus(nroPedido, StatusPedidosEnumerator.CancelandoPedido.toInt());

            return response.mensagem;
        }
    }
}
