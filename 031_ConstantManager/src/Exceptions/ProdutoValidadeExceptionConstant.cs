/*
 * Two near-identical expiry-date messages: one for a date already registered and one for a date
 * already inserted.
 */
namespace ConstantManager.Exceptions
{
    public class ProdutoValidadeExceptionConstant
    {
        public const string DATA_CADASTRADA = "Essa data de validade já foi cadastrada.";
        public const string DATA_INSERIDA = "Essa data de validade já foi inserida.";
    }
}
