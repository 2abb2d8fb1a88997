/*
 * Fiscal document situation codes with their Portuguese labels. The nine main members take
 * implicit values 0 to 8 in declaration order, so Regular is 0 and the default. Every later member
 * except Emitida_DPEC is a second name for one of them. Each carries the same Description as the
 * member it names, so a label read through either name agrees.
 */
using System.ComponentModel;

namespace Entity.Enumerators
{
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
        [Description("Escrituração extemporânea de documento complementar")]
        Desefetivado,
        /// <summary>
        /// RegimeEspecial closes the implicit run at 8. A member inserted above it would renumber
        /// it and every main member after the insert; the second names follow by reference, but
        /// stored numbers would change.
        /// </summary>
        [Description("Documento Fiscal emitido com base em Regime Especial ou Norma Específica")]
        RegimeEspecial,
        // The names the SPED and SINTEGRA code uses for the same values.
        [Description("Documento regular")]
        NFeRegular = Regular,
        [Description("Documento regular")]
        NFeAutorizada = Regular,
        [Description("Documento cancelado")]
        Cancelada = Cancelado,
        [Description("Documento cancelado")]
        CANCELADO = Cancelado,
        [Description("Documento cancelado")]
        NFeRegularCancelada = Cancelado,
        [Description("Escrituração extemporânea de documento cancelado")]
        CanceladaExtemporanea = CanceladoExtemporaneo,
        [Description("Escrituração extemporânea de documento cancelado")]
        CANCELADO_EXTEMPORANEO = CanceladoExtemporaneo,
        [Description("Escrituração extemporânea de documento cancelado")]
        CanceladaFora24horas = CanceladoExtemporaneo,
        [Description("NF-e, NFC-e ou CT-e - denegado")]
        Denegada = Denegado,
        [Description("NF-e, NFC-e ou CT-e - denegado")]
        DENEGADO = Denegado,
        [Description("NF-e, NFC-e ou CT-e - Numeração inutilizada")]
        Inutilizada = Inutilizado,
        [Description("NF-e, NFC-e ou CT-e - Numeração inutilizada")]
        INUTILIZADO = Inutilizado,
        [Description("NF-e, NFC-e ou CT-e - Numeração inutilizada")]
        NFeInutilizacao = Inutilizado,
        /// <summary>
        /// NFeFinalidadeDevolucao and NFeMercadoriasNaoRecebida are both Regular, 0, the same as
        /// any regular document.
        /// </summary>
        [Description("Documento regular")]
        NFeFinalidadeDevolucao = Regular,
        [Description("Documento regular")]
        NFeMercadoriasNaoRecebida = Regular,
        // DPEC-issued documents have no situation code of their own; no document is given this one.
        [Description("Emitida em DPEC")]
        Emitida_DPEC = 9,
    }
}
