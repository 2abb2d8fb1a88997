/*
 * Status-update payload with the fixed function name updateStatus, an order number, a numeric
 * status value and a message; a new instance starts with order 0 and status 5.
 */
using ApiTelriBex.Models;
using Util.Extensions;

namespace ApiTelriBex.Entities
{
  public class StatusAcompanhamento : BaseResponse
  {
    public enum VALOR_STATUS
    {
      PEDIDO_PRONTO = 5,
      PEDIDO_ENTREGUE = 6
    }
    public const string funcao = "updateStatus";
    public int pedido { get; set; }
    public int valor { get; set; }
    public string mensagem { get; set; }

    public StatusAcompanhamento()
    {
      pedido = 0;
      valor = VALOR_STATUS.PEDIDO_PRONTO.toInt();
      mensagem = string.Empty;
    }
  }
}
