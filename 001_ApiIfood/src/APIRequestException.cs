using System;

namespace ApiIfood
{
    /// <summary>
    /// A reply outside 2xx. The message is "HttpResponse:" with the status code and the body, which
    /// the callers search (for "HttpResponse:404", "409", "is already cancelled").
    /// </summary>
    public class APIRequestException : Exception
    {
        public int HTTPStatusCode { get; private set; }
        public string ResponseBody { get; private set; }

        public APIRequestException(int httpStatusCode, string responseBody)
            : base($"HttpResponse:{httpStatusCode} {responseBody}")
        {
            HTTPStatusCode = httpStatusCode;
            ResponseBody = responseBody;
        }
    }
}
