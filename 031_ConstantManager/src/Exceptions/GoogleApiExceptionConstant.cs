/*
 * Geocoding messages for Google Maps. ApiError wraps a detail in {0}, and the upper-case values
 * are API status codes that must match exactly. Each status code has a paired user message.
 */
namespace ConstantManager.Exceptions
{
    public class GoogleApiExceptionConstant 
    {
        public const string ApiError = "Erro ao retornar latitude e longitude do google maps: {0}";

        public const string ZeroResults = "ZERO_RESULTS";

        public const string ZeroResultsMessage = "Endereço não existente.";

        public const string OverQueryLimit = "OVER_QUERY_LIMIT";

        public const string OverQueryLimitMessage = "O limite de requisições foi excedido.";

        public const string InvalidRequest = "INVALID_REQUEST";

        public const string InvalidRequestMessage = "Endereço incompleto/vazio.";

        /// <summary>
        /// Only this status code has no message constant of its own.
        /// </summary>
        public const string UnknownError = "UNKNOWN_ERROR";

        public const string Error = "ERROR";

        public const string ErrorMessage = "houve um erro, tente novamente em alguns instanes.";
    }
}
