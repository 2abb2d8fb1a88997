/*
 * Payload for answering an order: funcao carries the Description text of the chosen enum member,
 * pedido the order number, and msg and resultado free text.
 */
using ApiTelriBex.Models;
using System.ComponentModel;
using Util.Extensions;

namespace ApiTelriBex.Entities
{
  public class StatusPedido : BaseResponse
  {
    public enum FUNCAO_STATUS_PEDIDO
    {
      [Description("aceitarPedido")]
      ACEITAR_PEDIDO = 1,
      [Description("recusarPedido")]
      RECUSAR_PEDIDO = 2
    }

    public string funcao { get; set; }
    public int pedido { get; set; }
    public string msg { get; set; }
    public string resultado { get; set; }

    /// <summary>
    /// A new instance defaults to accepting, with order 0 and both texts empty.
    /// </summary>
    public StatusPedido()
    {
      funcao = FUNCAO_STATUS_PEDIDO.ACEITAR_PEDIDO.toStringDescription();
      pedido = 0;
      msg = resultado = string.Empty;
    }
  }
}
