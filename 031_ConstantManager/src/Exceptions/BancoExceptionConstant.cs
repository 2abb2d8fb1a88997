/*
 * Holds the one message for refusing to delete the bank with code 9999.
 */
namespace ConstantManager.Exceptions
{
    public class BancoExceptionConstant
    {
        public const string    CodigoBanco9999Apagado = "O Banco 9999 não pode ser apagada.";
    }
}
