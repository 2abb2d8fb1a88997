/*
 * Two turnstile brand lists: the first has a single member at 1 and no member for 0, while the
 * PDV-integrated list reserves 0 for None.
 */
using System.ComponentModel;

namespace Entity.Enumerators.CatracaEnumerators;

public enum MarcaCatracaEnumerator {
    [Description("TopData")]
    TopData = 1,
}

public enum MarcaCatracaIntegradaPdvEnumerator {
    [Description("")]
    None = 0,
    [Description("Solid Ticket Gate")]
    SolidTicketGate = 1,
}
