/*
 * Lists active ContaBancariaCarteira records through the business layer, passing token and client
 * version, and returns the result as JSON.
 */
using ApiWs.Responses;
using BLL.WS;
using Entity;
using System;
using System.ServiceModel;

namespace ws
{
    [ServiceBehaviorAttribute(InstanceContextMode = InstanceContextMode.Single)]
    public class ContaBancariaCarteiraWS : IContaBancariaCarteiraWS
    {
        public string listAtivos(Guid token, string droidVersion)
        {
            try
            {
                Login.get.isWebService = true;
                var result = ContaBancariaCarteiraWsBLL.listAtivos(new ParameterWS(token, droidVersion));
                return result.ToJson();
            }
            catch (Exception e)
            {
                // Failures reuse FormaPagamentoResponseWs to carry the token and message.
                return new FormaPagamentoResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }
    }
}
