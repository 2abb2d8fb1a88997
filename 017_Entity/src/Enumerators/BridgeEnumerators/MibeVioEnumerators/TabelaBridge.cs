/*
 * Bridge table choices 1, 2 and 4, each Description holding its own value as text.
 */
using System.ComponentModel;

namespace Entity.Enumerators.BridgeEnumerators.MibeVioEnumerators
{
    public enum TabelaBridge
    {
        [Description("1")]
        Todos = 1,
        [Description("2")]
        Estoque = 2,
        [Description("4")]
        Produto = 4
    }
}
