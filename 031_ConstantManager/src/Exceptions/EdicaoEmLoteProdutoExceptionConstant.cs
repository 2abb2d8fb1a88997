/*
 * Single message for a bulk product edit that failed.
 */
namespace ConstantManager.Exceptions
{
    public class EdicaoEmLoteProdutoExceptionConstant
    {
        public const string ImpossivelFazerEdicaoEmLote = "Não foi possível fazer a edição em lote";
    }
}
