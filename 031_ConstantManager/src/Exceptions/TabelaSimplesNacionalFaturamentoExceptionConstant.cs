/*
 * Holds revenue-entry messages, with accented constant names: an invalid or duplicate date, and no
 * record selected.
 */
namespace ConstantManager.Exceptions
{
    public class TabelaSimplesNacionalFaturamentoExceptionConstant
    {
        public const string DATA_INVÁLIDA = "Data inválida.";
        public const string DATA_DUPLICADA = "Data duplicada.";
        public const string DELETE_FATURAMENTO = "Selecione um registro para deletar.";
    }
}
