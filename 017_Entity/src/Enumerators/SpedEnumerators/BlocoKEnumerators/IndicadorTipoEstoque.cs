using System.ComponentModel;

namespace Entity.Enumerators.SpedEnumerators.BlocoKEnumerators
{
    /// <summary>
    /// tipo de estoque informado no registro registroK200 do Sped
    /// </summary>
    public enum IndicadorTipoEstoque
    {
        /// <summary>
        /// The numbers are the stock-type indicator of the K200 record; Propria is 0, so the
        /// default is own stock.
        /// </summary>
        [Description("Própria")]
        Propria = 0,
        [Description("Terceiros")]
        Terceiros = 1,
        [Description("Informante")]
        Informante = 2,
        // The names the SPED and SINTEGRA code uses for the same values.
        [Description("Própria")]
        PropriedadeInformante = Propria,
    }
}
