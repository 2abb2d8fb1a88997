/*
 * Reply that lists orders. The default constructor starts with an empty list, and the other wraps
 * one Pedido in a one-item list.
 */
using ApiTelriBex.Entities;
using ApiTelriBex.Models;
using System.Collections.Generic;

namespace ApiTelriBex.Response
{
    public class PedidoResponse : BaseResponse
    {
        public List<Pedido> pedidos { get; set; }

        public PedidoResponse()
        {
            this.pedidos = new List<Pedido>();
        }

        public PedidoResponse(Pedido pedido)
        {
            this.pedidos = new List<Pedido>() { pedido };
        }
    }
}
