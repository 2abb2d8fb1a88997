/*
 * Holds the error text for a start sequence above the end sequence.
 */
namespace EntityDroid.Constants.Exceptions
{
    public class MovimentoExceptionConstant
    {        
        public const string SequenciaInicialMaiorQueSequenciaFinal = "Sequência inicial maior que sequência final";
    }
}
