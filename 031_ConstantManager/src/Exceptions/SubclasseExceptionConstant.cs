/*
 * Holds the single message for a selected subclass that cannot be identified.
 */
namespace ConstantManager.Exceptions
{
    public class SubclasseExceptionConstant
    {
        public const string SUBCLASSE_NAO_ENCONTRADA = "Não foi possível identificar a subclasse selecionada";
    }
}
