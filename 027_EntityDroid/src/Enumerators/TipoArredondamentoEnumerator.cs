/*
 * Rounding mode with Portuguese display texts.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators
{
    public enum TipoArredondamentoEnumerator
    {
        [Description("Padrão")]
        Padrao = 0   ,
        [Description("Arredondar para cima")]
        ParaCima = 1,
        [Description("Arredondar para baixo")]
        ParaBaixoOuTruncar = 2,
        /// <summary>
        /// Values are 0, 1, 2 and 4, so casting 3 gives a value no member defines.
        /// </summary>
        [Description("Regra ABNT")]
        Abnt = 4,
    }
}
