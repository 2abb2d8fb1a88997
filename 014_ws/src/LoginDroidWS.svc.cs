/*
 * Handles device login and a server check, each setting Login.get.isWebService before delegating
 * to LoginWsBLL. The two Droid-facing operations return JSON strings and turn errors into
 * LoginResponseWs JSON. startLoginMobile instead returns a view model and reports errors as an
 * HTTP fault.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using BLL.WS;
using Entity;
using ApiWs;
using ApiWs.Responses;
using ApiWs.ViewModel;
using System.Net;

namespace ws
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class LoginDroidWS : ILoginDroidWS
    {
        public string startLogin(Guid token, string droidVersion, string ide, string senha)
        {
            try
            {
                Login.get.isWebService = true;

                // The third ParameterWS argument adds the value from
                // CommonBLL.getMibeVioVersionToDroid to the request context.
                return LoginWsBLL.loginWS(new ParameterWS(token, droidVersion, BLL.CommonBLL.getMibeVioVersionToDroid()), ide, senha).ToJson();
            }
            catch (Exception e)
            {
                return new LoginResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

        public string checkServidor()
        {
            try
            {
                Login.get.isWebService = true;

                return LoginWsBLL.listFilialWs().ToJson();
            }
            catch (Exception e)
            {
                // No token is taken by this operation, so the error response uses the
                // LoginResponseWs constructor without one.
                return new LoginResponseWs(e.getExceptionMessage()).ToJson();
            }
        }

        public SessionMobileViewModel startLoginMobile(string ide, string senha)
        {
            try
            {
                Login.get.isWebService = true;
                return LoginWsBLL.loginMobileWS(ide, senha);
            }
            catch (Exception e)
            {
                // Failures reach the client as HTTP 400 with an ErrorDetailsMobile body carrying
                // the complete exception message, rather than a normal reply with an error
                // payload.
                throw new WebFaultException<ErrorDetailsMobile>(new ErrorDetailsMobile(e.getCompleteExceptionMessage()), HttpStatusCode.BadRequest);
            }
        }
    }

}
