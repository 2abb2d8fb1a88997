/*
 * Tab states 0 to 3 each carry a one-letter Description: L, C, B and P. The second enum, which has
 * no Descriptions, chooses whether a collected tab goes back to free or stays blocked.
 */
using System.ComponentModel;

namespace Entity.Enumerators.CatracaEnumerators.SolidTicketGate;

public enum EstadoComandaEnumerator {
    [Description("L")]
    ComandaLivre = 0,
    [Description("C")]
    ComandaComConsumo = 1,
    [Description("B")]
    ComandaBloqueada = 2,
    [Description("P")]
    ComandaPaga = 3
}
public enum ComportamentoComandaAposRecolhimentoEnumerator {
    ComandaSempreLivre = 0,
    ComandaBloqueada = 1
}
