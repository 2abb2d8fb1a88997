/*
 * Three document types, 0 to 2, each described by one character; None's Description is a single
 * space.
 */
using System.ComponentModel;

namespace Entity.Enumerators.CnabEnumerators.SegmentoPEnumerators;

public enum TipoDocumento {
    [Description(" ")]
    None = 0,
    [Description("1")]
    Tradicional = 1,
    [Description("2")]
    Escritural = 2
}
