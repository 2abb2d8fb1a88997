/*
 * Holds one message that blocks deleting a schedule type still used by schedules.
 */
namespace ConstantManager.Exceptions
{
    public class TipoJornadaTrabalhoExceptionConstant
    {
        public const string TemJornadaAtribuiada = "Não é possível excluir o tipo de jornada! Ela está sendo utilizada por um ou mais jornadas.";
    }
}
