/*
 * Integration kinds, with None as 0, the default of an unset field.
 */
using System.ComponentModel;

namespace Entity.Enumerators.WebPrinterEnumerators
{
    public enum TipoIntegracaoEnumerator
    {
        [Description("")]
        None = 0,
        [Description("MibeVio web")]
        GalnoVia = 1,
        [Description("TelriBex")]
        TelriBex = 2,
    }
}
