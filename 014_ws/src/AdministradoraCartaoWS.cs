/*
 * Returns the active AdministradoraCartao records as JSON, with the isPix filter passed through to
 * the business layer.
 */
using ApiWs.Responses;
using BLL.WS;
using Entity;
using Entity.Models.Input.DroidInputModels;
using System;
using System.ServiceModel;

namespace ws
{
    [ServiceBehaviorAttribute(InstanceContextMode = InstanceContextMode.Single)]
    public class AdministradoraCartaoWS : IAdministradoraCartaoWS
    {
        public string listAtivos(Guid token, string droidVersion, bool isPix)
        {
            try
            {
                Login.get.isWebService = true;
                // isPix travels inside a new RecebimentoDroidInputModel; its other properties keep
                // their default values.
                var result = AdministradoraCartaoWsBLL.listAtivos(new ParameterWS(token, droidVersion), new RecebimentoDroidInputModel() { IsPix = isPix });
                return result.ToJson();
            }
            catch (Exception e)
            {
                // The error is wrapped in a FormaPagamentoResponseWs with the token.
                return new FormaPagamentoResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }
    }
}
