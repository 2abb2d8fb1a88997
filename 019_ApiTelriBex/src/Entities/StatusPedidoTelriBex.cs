/*
 * Pairs an order number with a numeric status; both start at zero.
 */
using ApiTelriBex.Models;

namespace ApiTelriBex.Entities
{
  public class StatusPedidoTelriBex : BaseEntity
  {
    public int Pedido { get; set; }
    public int Status { get; set; }

    public StatusPedidoTelriBex()
    {
    }
  }
}
