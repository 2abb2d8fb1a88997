/*
 * Thrown by makeRequest when the HTTP client times out, carrying the message of the inner
 * cancellation.
 */
using ApiTelriBex.Exceptions;

namespace ApiGalnoVia.Exceptions
{
    public class TimeoutApiRequestTelriBexException : ApiException
    {
        public TimeoutApiRequestTelriBexException(string message)
            : base(message)
        {
        }
    }
}
