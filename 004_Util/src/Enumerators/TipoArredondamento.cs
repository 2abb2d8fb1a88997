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
        [Description("Padrão")] ARREDONDAMENTO_NORMAL = Padrao,
        [Description("Padrão")] Normal = Padrao,
        [Description("Padrão")] Round = Padrao,
        [Description("Padrão")] ARREDONDAR = Padrao,
        [Description("Padrão")] Compra = Padrao,
        [Description("Padrão")] Proximo = Padrao,
        [Description("Padrão")] Arred = Padrao,
        [Description("Arredondar para baixo")] TRUNCAR = ParaBaixoOuTruncar,
        [Description("Arredondar para baixo")] Truncar = ParaBaixoOuTruncar,
        [Description("Regra ABNT")] ABNT = Abnt,
        [System.ComponentModel.Description("Padrão")] Aritmetico = Padrao,
        [System.ComponentModel.Description("Padrão")] SemArredondamento = Padrao,
        [System.ComponentModel.Description("Padrão")] Customizado = Padrao,
        [System.ComponentModel.Description("Arredondar para cima")] Inteligente = ParaCima,
        // The names the Estoque screens use for the same values.
        [System.ComponentModel.Description("Arredondar para cima")] Acima = ParaCima,
        [System.ComponentModel.Description("Arredondar para cima")] Diante = ParaCima,
        [System.ComponentModel.Description("Padrão")] Off = Padrao,
        [System.ComponentModel.Description("Padrão")] Inteiro = Padrao,
        // The names the Gourmet's callers use
        ARREDONDAMENTO_AUTOMATICO = 5,
        [Description("Padrão")] Matematico = Padrao,
        [Description("Padrão")] REGRAS_ANTIGA = Padrao,
        [Description("Padrão")] MidpointAwayFromZero = Padrao

    }
}
