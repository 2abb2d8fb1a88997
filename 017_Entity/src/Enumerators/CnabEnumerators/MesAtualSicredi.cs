/*
 * Maps each month, valued 1 to 12 like DateTime.Month, to a one-character Description: digits for
 * January to September, then O, N and D. For example, October casts from 10 to Outubro and yields
 * O.
 */
using System.ComponentModel;

namespace Entity.Enumerators.CnabEnumerators;

public enum MesAtualSicredi {
    [Description("1")]
    Janeiro        = 1,
    [Description("2")]
    Fevereiro      = 2,
    [Description("3")]
    Marco          = 3,
    [Description("4")]
    Abril          = 4,
    [Description("5")]
    Maio           = 5,
    [Description("6")]
    Junho          = 6,
    [Description("7")]
    Julho          = 7,
    [Description("8")]
    Agosto         = 8,
    [Description("9")]
    Setembro       = 9,
    [Description("O")]
    Outubro        = 10,
    [Description("N")]
    Novembro       = 11,
    [Description("D")]
    Dezembro       = 12
}
