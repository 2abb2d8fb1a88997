/*
 * Keeps the Portuguese messages for postal-code (CEP) lookup: a bad format, a code that is not
 * found, and the lookup service being unavailable.
 */
namespace ConstantManager.Exceptions
{
    public class EnderecoExceptionConstant
    {
        public const string FORMATO_CEP_INCORRETO = "Formato de CEP incorreto";
        public const string CEP_NAO_ENCONTRADO = "CEP não encontrado";
        public const string ServicoNaoDisponivel = "Serviço de consulta de CEP não disponível no momento";
    }
}
