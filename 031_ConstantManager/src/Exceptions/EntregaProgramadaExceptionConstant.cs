/*
 * One message: no units of this product remain to be delivered.
 */
namespace ConstantManager.Exceptions
{
    public class EntregaProgramadaExceptionConstant
    {
        public const string ProdutoEntregue = "Não existem mais unidades deste produto a entregar";
    }
}
