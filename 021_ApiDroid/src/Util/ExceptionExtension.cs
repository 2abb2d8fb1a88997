/*
 * Follows InnerException recursively and returns the innermost exception's message, or the
 * exception's own message when it has no inner one.
 */
using System;

namespace ApiDroid.Util {
    public static class ExceptionExtension {
        public static string getExceptionCustomMessage(this Exception ex) {
            return (ex.InnerException == null ? ex.Message : getExceptionCustomMessage(ex.InnerException));
        }
    }
}
