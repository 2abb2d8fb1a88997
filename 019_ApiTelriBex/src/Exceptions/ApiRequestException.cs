using ApiTelriBex.Models;

namespace ApiTelriBex.Exceptions
{
    /// <summary>
    /// A reply outside the success codes. The message starts with "HttpResponse:" and the status
    /// code, followed by the error text the service sent (its Mensagem when the body is JSON).
    /// </summary>
    public class ApiRequestException : ApiException
    {
        public int HTTPStatusCode { get; private set; }
        public ErrorResponse ErrorResponse { get; private set; }

        public ApiRequestException(int httpStatusCode, ErrorResponse errorResponse)
            : this(httpStatusCode, errorResponse?.Mensagem)
        {
            this.ErrorResponse = errorResponse;
        }

        public ApiRequestException(int httpStatusCode, string message)
            : base($"HttpResponse:{httpStatusCode} {message}")
        {
            this.HTTPStatusCode = httpStatusCode;
        }
    }
}
