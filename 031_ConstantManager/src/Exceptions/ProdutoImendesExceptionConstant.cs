/*
 * Holds one message for a record without a related product Ide.
 */
namespace ConstantManager.Exceptions
{
    public class ProdutoImendesExceptionConstant
    {
        public const string SemIdeProduto = "Sem Ide do produto relacionada";
    }
}
