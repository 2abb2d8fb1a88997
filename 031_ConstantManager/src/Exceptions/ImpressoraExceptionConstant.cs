/*
 * Holds the single message asking the user to select a printer.
 */
namespace ConstantManager.Exceptions
{
    public class ImpressoraExceptionConstant
    {
        public const string SELECIONE_UMA_IMPRESSORA = "Selecione uma impressora!";
    }
}
