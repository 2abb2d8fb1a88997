using ApiCcmPedido.Entities;
using ApiCcmPedido.Response;

namespace ApiCcmPedido.Providers
{
    public class PedidoProvider : Api
    {
        public PedidoResponse getPedidos() => post<PedidoResponse>(ConnectionCcmPedidosCore.singleton.UrlBase, new { funcao = "getPedidos" });

        /// <summary>
        /// Marks the order as imported, so it is not listed again.
        /// </summary>
        public string importPedido(int nroPedido) => post(ConnectionCcmPedidosCore.singleton.UrlBase, new { funcao = "importarPedido", pedido = nroPedido });
    }

    public class PingProvider : Api
    {
        public Ping getPing(Ping ping) => post<Ping>(ConnectionCcmPedidosCore.singleton.UrlBase, ping);
    }

    public class StatusPedidoProvider : Api
    {
        public string postStatusPedido(StatusPedido status) => post(ConnectionCcmPedidosCore.singleton.UrlBase, status);
    }

    public class StatusAcompanhamentoProvider : Api
    {
        public string postStatusAcompanhamento(StatusAcompanhamento status) => post(ConnectionCcmPedidosCore.singleton.UrlBase, status);
    }

    /// <summary>
    /// Sends a message to the customer's app, through the messenger address.
    /// </summary>
    public class MensageiroProvider : Api
    {
        public string send(int filial, int codigoCliente, string msg) => post(ConnectionCcmPedidosCore.singleton.UrlMesageiro, new { filial, cliente = codigoCliente, msg });
    }
}
