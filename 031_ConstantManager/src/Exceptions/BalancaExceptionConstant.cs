/*
 * Collects the messages for failed weighing-scale readings and missing or faulty scale setup.
 * Every entry is a plain const string with no format slots, whatever its naming style.
 */
namespace ConstantManager.Exceptions
{
    public class BalancaExceptionConstant
    {
        public const string MSG_ERRO_PESO_ZERADO = "Peso zerado.";
        public const string MSG_ERRO_NAO_CONFIGURADA = "Balança não configurada";
        public const string MSG_ERRO_NAO_RESPONDE = "A Balança não responde.";
        public const string MSG_ERRO_NAO_ESTABILIZADO = "A Balança não está estabilizada.";
        public const string CONFIRMACAO_PESO_OBRIGATORIA = "A confirmação de peso é obrigatória.";
        public const string ErroConfiguracao = "Erro de configuração da balança";
    }
}
