/*
 * Choices for filtering a comanda list, each with its display text in a Description attribute.
 */
using System.ComponentModel;

namespace Util.Enumerators;

public enum TipoListaComanda
{
    [Description("Todas")] Todas = 0,
    [Description("Em aberto")] EmAberto = 1,
    [Description("Nenhuma")] Nenhum = 2,
    [Description("Comanda de novo pedido")] ComandaNovoPedido = 3
}
