/*
 * Sales search sources with explicit numbers up to 3 and None at 0, each carrying a Description.
 */
using System.ComponentModel;

namespace Entity.Enumerators.ComercialEnumerators.SaidaEnumerators;

public enum TipoBuscaVendasEnumerator {
    [Description("")]
    None            = 0,
    [Description("Pdv")]
    Pdv             = 1,
    [Description("Gourmet")]
    Gourmet         = 2,
    [Description("NFC-e")]
    NFC_E           = 3,
    [Description("Venda")]
    Venda           = 3
}
