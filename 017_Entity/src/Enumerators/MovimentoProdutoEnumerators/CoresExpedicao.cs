/*
 * Shipping states whose Description holds a one-letter code (C, P, Z or E). No member is 0, so
 * default(CoresExpedicao) matches none.
 */
using System.ComponentModel;

namespace Entity.Enumerators.MovimentoProdutoEnumerators
{
    public enum CoresExpedicao
    {
        [Description("C")]
        Completa = 1,
        [Description("P")]
        Parcial = 2,
        [Description("Z")]
        Zerada = 3,
        [Description("E")]
        Excedida = 4
    }
}
