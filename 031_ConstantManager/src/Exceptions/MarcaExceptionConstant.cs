/*
 * Holds one brand deletion message. It ends with a space, so text appended to it stays separated.
 */
namespace ConstantManager.Exceptions
{
    public class MarcaExceptionConstant
    {
        public const string NaoPodeSerExcluido = "A Marca não pode ser excluida pois está em uso no produto ";
    }
}
