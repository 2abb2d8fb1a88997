/*
 * Holds the messages for work schedules. Deletion is refused while employees or schedule types
 * still use the schedule, and an invalid time is rejected.
 */
namespace ConstantManager.Exceptions
{
    public class JornadaTrabalhoExceptionConstant
    {
        public const string FuncionarioTemJornadaAtribuiada = "Não é possível excluir a jornada! Ela está sendo utilizada por um ou mais funcionários.";
        public const string TemTipoJornadaAtribuiada = "Não é possível excluir a jornada! Ela está sendo utilizada por um ou mais tipos de jornadas.";
        public const string HorarioInvalido = "Horário inválido.";
    }
}
