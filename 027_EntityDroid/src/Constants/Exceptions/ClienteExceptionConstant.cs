/*
 * Holds the error text used when a customer is rejected as invalid.
 */
namespace EntityDroid.Constants.Exceptions
{
    public class ClienteExceptionConstant
    {
        public const string ClienteInvalido = "Cliente inválido";
    }
}
