/*
 * Holds the single Portuguese message used when the selected class cannot be identified.
 */
namespace ConstantManager.Exceptions
{
    public class ClasseExceptionConstant
    {
        public const string CLASSE_NAO_ENCONTRADA = "Não foi possível identificar a classe selecionada";
    }
}
