/*
 * Lists six order stages, each with Portuguese display text in its Description, and gives every
 * stage a second name that holds the same number and the same text.
 */
using System.ComponentModel;

namespace ApiTelriBex.Enums
{
  public enum StatusPedidosEnumerator
  {
    /// <summary>
    /// Values 1 to 6 are the only distinct values, so the enum has twelve names but six values.
    /// </summary>
    [Description("Pedido recebido")]
    PedidoRecebido = 1,
    [Description("Pedido em preparo")]
    PedidoEmPreparo = 2,
    [Description("Saiu para entrega")]
    SaiuEntrega = 3,
    [Description("Pedido entregue")]
    PedidoEntregue = 4,
    [Description("Pronto para retirada")]
    PedidoProntoRetirada = 5,
    [Description("Pedido cancelado")]
    PedidoCancelado = 6,
    // The names the status posts use (PedidosBLL), one for each status above.
    [Description("Pedido recebido")]
    AceitandoPedidos = PedidoRecebido,
    /// <summary>
    /// Since each alias shares its value, ToString may return either name for such a value;
    /// repeating the Description keeps the display text the same whichever name is found.
    /// </summary>
    [Description("Pedido em preparo")]
    SendoPreparado = PedidoEmPreparo,
    [Description("Saiu para entrega")]
    DespachandoPedido = SaiuEntrega,
    [Description("Pedido entregue")]
    Recebendo = PedidoEntregue,
    [Description("Pronto para retirada")]
    PedidoPronto = PedidoProntoRetirada,
    [Description("Pedido cancelado")]
    CancelandoPedido = PedidoCancelado
  }
}
