/*
 * Rounding modes, each with a Description attribute holding its display label.
 */
using System.ComponentModel;

namespace EntityDroid.Util.Enumerators
{
    public enum TipoArredondamentoEnumerator
    {
        [Description("Padrão")]
        Padrao = 0,

        [Description("Arredondar para cima")]
        ParaCima = 1,

        [Description("Arredondar para baixo")]
        ParaBaixoOuTruncar = 2,

        [Description("Regra ABNT")]
        Abnt = 4
    }
}
