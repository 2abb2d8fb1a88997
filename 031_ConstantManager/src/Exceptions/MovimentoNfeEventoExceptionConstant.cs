/*
 * Holds the NFe event messages: no identifier was generated for the event, and the access key is
 * required.
 */
namespace ConstantManager.Exceptions
{
    public class MovimentoNfeEventoExceptionConstant
    {
        public const string NaoFoiGeradoIdentificador = "Não foi gerado o identificador para o evento da NFe.";
        public const string ChaveAcessoObrigatorio = "Chave de acesso é obrigatório.";
    }
}
