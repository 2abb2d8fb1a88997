/*
 * Error payload carried by ApiRequestException. makeRequest fills only message, with the raw
 * response body, so code, description and name keep the empty defaults set here.
 */
using System.Collections.Generic;

namespace ApiNuvemShop.Response
{
    public class ErrorResponse
    {
        #region Properties

        public string code { get; set; }
        public string message { get; set; }
        public string description { get; set; }
        public List<string> name { get; set; }

        #endregion Properties

        #region Constructor

        public ErrorResponse()
        {
            code = string.Empty;
            message = string.Empty;
            description = string.Empty;
            name = new List<string>();
        }

        #endregion Constructor
    }
}
