using ApiDroid.Requests;
using ApiDroid.Responses;
using System;
using System.Text;

namespace ApiDroid.Providers
{
    /// <summary>
    /// Targets the fixed gateway address from LoadBalanceUri instead of the default URL.
    /// </summary>
    public class LoadBalancerDroidProvider : Api
    {
        public const string LoadBalanceUri = "https://gateway.example/api";
        /// <summary>
        /// Only this constructor exists, so every instance goes to the gateway.
        /// </summary>
        public LoadBalancerDroidProvider() : base(LoadBalanceUri)
        {

        }

        /// <summary>
        /// Generate temporary public token with expiration time default 1 day
        /// </summary>
        /// <param name="privateTokenIde">You must inform the private token uniqueid</param>
        /// <returns>Returns the token for use in next requests. This token has validity for <b>1 day</b></returns>
        public PrivateTokenResponseDroid generatePublicToken(Guid privateTokenIde)
        {
            // Builds on UrlForWeb directly, without createDefaultUriPathWeb, so no provider base
            // segment is added.
            StringBuilder uriPath = new StringBuilder(this.UrlForWeb);
            addUriPath(uriPath, "publicToken");

            // The private token is sent in the POST body. Per the summary, the token returned is
            // valid for one day.
            PrivateTokenRequest request = new PrivateTokenRequest(){ PrivateToken = privateTokenIde };
            return requestPost<PrivateTokenResponseDroid, PrivateTokenRequest>(uriPath, request);
        }
    }
}
