/*
 * Print document kinds: None at 0, then Dav at 1 and Etiqueta at 2.
 */
using System.ComponentModel;

namespace Entity.Enumerators.ConfiguracaoEnumerators.ImpressaoEmailEnumerators;

public enum TipoDavEnumerator {
    [Description("")]
    None = 0,
    [Description("DAV")]
    Dav = 1,
    [Description("Etiqueta")]
    Etiqueta = 2
}
