/*
 * Common base for replies: an empty appErrorCode means success, and validResponse turns a
 * non-empty code into an ExceptionFP.
 */
using ApiScanntech.Enums;
using ApiScanntech.Models;
using Util.Exceptions;
using Util.Extensions;

namespace ApiScanntech.Response
{
    public class BaseResponseScanntech : ModelBaseScanntech
    {
        public string HttpRequest { get; set; }
        public string JsonResponse { get; set; }
        public string appErrorCode { get; set; }

        public BaseResponseScanntech()
        {
            HttpRequest = string.Empty;
            JsonResponse = string.Empty;
            appErrorCode = string.Empty;
        }

        public void validResponse()
        {
            if (hasError())
                throw new ExceptionFP(getErrorMessage());
        }

        public bool hasError() => appErrorCode.isNotEmpty();

        /// <summary>
        /// Drops everything up to the first period, so X.CODE becomes CODE; if that names an
        /// ERROR_MESSAGE_400 member its description is returned, otherwise the remaining text
        /// itself.
        /// </summary>
        public string getErrorMessage()
        {
            var error = appErrorCode.Contains(".") ?appErrorCode.Substring(appErrorCode.IndexOf('.') + 1) : appErrorCode;
            return System.Enum.TryParse<ERROR_MESSAGE_400>(error, out var err) ? err.toStringDescription() : error;
        }
    }
}
