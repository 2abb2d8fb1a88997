/*
 * Holds last-purchase messages: a manually edited row with no movement, invalid data, and a
 * duplicate record for a branch.
 */
namespace ConstantManager.Exceptions
{
    public class ProdutoUltimaCompraExceptionConstant
    {
        public const string LinhaEditadaMovimento = "Registro editado manualmente, não há movimento relacionado";

        public const string DadosUltimaCompraInvalidos = "Dados de última compra inválidos";

        public const string RegistroJaExistente = "Já existe um registro com essa filial!";
    }
}
