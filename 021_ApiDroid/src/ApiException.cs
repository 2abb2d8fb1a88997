/*
 * Base exception type for this library's API errors, exposing the three standard Exception
 * constructors.
 */
using System;

namespace ApiDroid {
    public class ApiException : Exception {
        public ApiException() { }
        public ApiException(string message) : base(message) { }
        public ApiException(string message, Exception e) : base(message, e) { }
    }
}
