using ApiNuvemShop.Response;
using System;

namespace ApiNuvemShop.Exceptions
{
    /// <summary>
    /// A reply the store rejected (400, 404, 422 or an error object in the body). The message is
    /// the body the store sent.
    /// </summary>
    public class ApiRequestException : Exception
    {
        public int HTTPStatusCode { get; private set; }
        public ErrorResponse Error { get; private set; }

        public ApiRequestException(int httpStatusCode, ErrorResponse error)
            : base(error.message)
        {
            HTTPStatusCode = httpStatusCode;
            Error = error;
        }
    }
}
