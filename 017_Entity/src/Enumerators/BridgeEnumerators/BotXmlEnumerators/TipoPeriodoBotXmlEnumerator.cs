using System.ComponentModel;

namespace Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators
{
    /// <summary>
    /// Schedule kind. InicioMes = 0 is the default, so an unset schedule runs at the start of each
    /// month.
    /// </summary>
    public enum TipoPeriodoBotXmlEnumerator
    {
        [Description("Todo início de mês")]
        InicioMes = 0,
        [Description("Periódico - data")]
        PeriodicoData = 1,
        [Description("Periódico - hora")]
        PeriodicoHora = 2,
        [Description("Nunca limpar")]
        NuncaLimpar = 3,
        // The name the Bridge settings use for the period counted in days.
        [Description("Periódico - data")]
        Dias = PeriodicoData
    }
}
