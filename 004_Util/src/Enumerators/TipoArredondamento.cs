using System.ComponentModel;

namespace Util.Enumerators
{
    /// <summary>
    /// Rounding rule of DecimalExtensions.getRound. The stored values are those of the app's
    /// TipoArredondamentoEnumerator (3 is not used).
    /// </summary>
    public enum TipoArredondamento
    {
        [Description("Padrão")]
        Padrao = 0,
        [Description("Arredondar para cima")]
        ParaCima = 1,
        [Description("Arredondar para baixo")]
        ParaBaixoOuTruncar = 2,
        [Description("Regra ABNT")]
        Abnt = 4,

        // The names the callers also use for these rules.
        ARREDONDAMENTO_NORMAL = Padrao,
        Normal = Padrao,
        Round = Padrao,
        ARREDONDAR = Padrao,
        Compra = Padrao,
        TRUNCAR = ParaBaixoOuTruncar,
        Truncar = ParaBaixoOuTruncar,
        ABNT = Abnt,
    }
}
