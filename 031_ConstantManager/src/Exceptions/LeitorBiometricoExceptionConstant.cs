/*
 * Holds the one Portuguese message for failing to access the biometric scanner's memory.
 */
namespace ConstantManager.Exceptions
{
    public class LeitorBiometricoExceptionConstant
    {
        public const string IMPOSSIVEL_ACESSAR_MEMORIA = "Não foi possivel acessar memoria do scanner.";
    }
}
