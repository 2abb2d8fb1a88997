/*
 * Describes a failed HTTP request by its status code and either the raw response body or a parsed
 * ErrorResponse, both folded into the message text.
 */
namespace ApiWs
{
    public class ApiRequestException : ApiException
    {
        public int HTTPStatusCode { get; protected set; }
        public ErrorResponse Error { get; private set; }

        /// <summary>
        /// Leaves HTTPStatusCode at 0 and Error null.
        /// </summary>
        public ApiRequestException(string message) : base(message)
        { }

        public ApiRequestException(int httpStatusCode, string responseBody)
            : base(string.Format("Erro na requisição (HTTP Code {0}): {1}", httpStatusCode, responseBody))
        {
            HTTPStatusCode = httpStatusCode;
        }

        public ApiRequestException(int httpStatusCode, ErrorResponse error)
            : base(string.Format("Erro na requisição (HTTP Code {0}): {1}", httpStatusCode, error.ErrorMessage))
        {
            HTTPStatusCode = httpStatusCode;
            // Only this constructor fills Error; the others leave it null.
            Error = error;
        }
    }
}
