/*
 * Four hour kinds numbered 1 to 4, with no member for 0.
 */
namespace Entity.Enumerators.ConfiguracaoEnumerators.TipoJornadaTrabalhoEnumerators;

public enum TipoHora {
    HoraTrabalhada      = 1,
    HoraAbonada         = 2,
    HoraCompensada      = 3,
    HoraQuitada          = 4
}
