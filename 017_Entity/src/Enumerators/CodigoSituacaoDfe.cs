using System.ComponentModel;

namespace Entity.Enumerators
{
    /// <summary>
    /// Fiscal document status codes. Members have no explicit values, so they run 0 to 8 in the
    /// order written, from Regular = 0 to RegimeEspecial = 8. Reordering them changes the number
    /// each status maps to.
    /// </summary>
    public enum CodigoSituacaoDfe
    {
        [Description("Documento regular")]
        Regular,
        [Description("Escrituração extemporânea de documento regular")]
        RegularExtemporaneo,
        [Description("Documento cancelado")]
        Cancelado,
        [Description("Escrituração extemporânea de documento cancelado")]
        CanceladoExtemporaneo,
        [Description("NF-e, NFC-e ou CT-e - denegado")]
        Denegado,
        [Description("NF-e, NFC-e ou CT-e - Numeração inutilizada")]
        Inutilizado,
        [Description("Documento Fiscal Complementar")]
        Complementar,
        /// <summary>
        /// The label shown to the user comes from the Description, not from the member name.
        /// </summary>
        [Description("Escrituração extemporânea de documento complementar")]
        Desefetivado,
        [Description("Documento Fiscal emitido com base em Regime Especial ou Norma Específica")]
        RegimeEspecial
    }
}
