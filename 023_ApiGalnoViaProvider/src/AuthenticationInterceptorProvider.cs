using ApiGalnoVia.ViewModel;
using System;
using System.Text;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Asks the service whether a public token still holds for this version of the program. The
    /// host comes from the bridge settings and the token is given per call.
    /// </summary>
    public class AuthenticationInterceptorProvider : Api
    {
        private const string AuthenticationInterceptorBridgeUriPath = "authenticationInterceptor/bridge";

        public AuthenticationInterceptorProvider(string hostApplication) : base(hostApplication)
        {
        }

        /// <summary>
        /// An unknown or expired token comes back as ApiRequestException with status 404 or 403.
        /// </summary>
        public BaseWebViewModel validPublicToken(Guid publicToken, int majorVersion, int minorVersion)
        {
            PublicToken = publicToken;

            var uri = new StringBuilder(UrlEndPoint);
            addUriPath(uri, AuthenticationInterceptorBridgeUriPath);
            addUriParameter(uri, "MajorVersion", majorVersion.ToString());
            addUriParameter(uri, "MinorVersion", minorVersion.ToString());

            return requestGet<BaseWebViewModel, InputModel.BaseWebInputModel>(uri);
        }
    }
}
