using ApiCcmPedido.Entities;
using System.Collections.Generic;

namespace ApiCcmPedido.Response
{
    /// <summary>
    /// The orders waiting to be imported.
    /// </summary>
    public class PedidoResponse
    {
        public List<Pedido> pedidos { get; set; }

        public PedidoResponse()
        {
            pedidos = new List<Pedido>();
        }
    }
}
