/*
 * Starts a login against the LoginDroidWS.svc service: startLogin builds the URL, has
 * addRequestParameters add the LoginRequest under RequestType.START_LOGIN, and returns the
 * LoginResponseDroid from request.
 */
using ApiDroid.Requests;
using ApiDroid.Responses;
using System;
using System.Text;

namespace ApiDroid.Providers
{
    public class LoginProvider : Api
    {
        public LoginProvider() : base()
        {

        }

        public LoginProvider(Guid publicToken) : base(publicToken)
        {

        }

        public LoginResponseDroid startLogin(LoginRequest obj)
        {
            StringBuilder uri = new StringBuilder(URL + "/LoginDroidWS.svc/startLogin");

            addRequestParameters(uri, RequestType.START_LOGIN, obj);

            return request<LoginResponseDroid>(uri);
        }
    }
}
