/*
 * Base exception for this library's API errors; its three standard constructors forward the
 * message and inner exception to Exception.
 */
using System;

namespace ApiTelriBex.Exceptions
{
    /// <summary>
    /// Base of ApiInvalidException and TimeoutApiRequestTelriBexException.
    /// </summary>
    public class ApiException : Exception
    {
        public ApiException()
        {
        }

        public ApiException(string message)
            : base(message)
        {
        }

        public ApiException(string message, Exception e)
            : base(message, e)
        {
        }
    }
}
