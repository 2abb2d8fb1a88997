/*
 * Three calendar screen modes, 0 to 2; EmAberto is a second name for Aberto, with the same value
 * and Description.
 */
using System.ComponentModel;

namespace Entity.Enumerators.CalendarioEnumerators;

public enum TipoTelaCalendario {
    [Description("Aberto")]
    Aberto = 0,
    [Description("Quitado")]
    Quitado = 1,
    [Description("Competencia")]
    Competencia = 2,
    [Description("Aberto")] EmAberto = Aberto
}
