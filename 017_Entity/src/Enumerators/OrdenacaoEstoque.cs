/*
 * Stock sort orders, implicit 0 to 2: Qtde ranking, Codigo, Nome.
 */
using System.ComponentModel;

namespace Entity.Enumerators
{
    public enum OrdenacaoEstoque
    {
        [Description("Ranking Qtde")]
        Qtde,
        [Description("Código")]
        Codigo,
        [Description("Nome")]
        Nome
    }
}
