/*
 * Work schedule periodicity and break type, each with None at 0. IntervaloFlexivel (2) and
 * Flexivel (3) are separate values, not aliases.
 */
namespace Entity.Enumerators.ConfiguracaoEnumerators.JornadaTrabalhoEnumerators;

public enum TipoPeriodicidade {
    None 	                = 0,
    SegundaDomingo 	        = 1,
    DozeTrintaSeis 	        = 2,
    Mensal			        = 3,
    Irregular		        = 4
}

public enum IntervaloTipo {
    None                    = 0,
    Fixo                    = 1,
    IntervaloFlexivel       = 2,
    Flexivel                = 3,
}
