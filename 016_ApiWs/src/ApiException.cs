/*
 * Root exception of the API layer; its constructors pass the message and inner exception straight
 * to Exception.
 */
using System;

namespace ApiWs
{
    public class ApiException : Exception
    {
        public ApiException()
        {
        }

        public ApiException(string message)
            : base(message)
        { }

        public ApiException(string message, Exception e)
            : base(message, e)
        { }
    }
}
