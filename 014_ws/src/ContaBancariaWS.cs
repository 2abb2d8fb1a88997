/*
 * Lists ContaBancaria records through ContaBancariaWsBLL.list, with token and client version
 * wrapped in a ParameterWS, and returns them as JSON.
 */
using ApiWs.Responses;
using BLL.WS;
using Entity;
using System;
using System.ServiceModel;

namespace ws
{
    [ServiceBehaviorAttribute(InstanceContextMode = InstanceContextMode.Single)]
    public class ContaBancariaWS : IContaBancariaWS
    {
        public string list(Guid token, string droidVersion)
        {
            try
            {
                Login.get.isWebService = true;
                var result = ContaBancariaWsBLL.list(new ParameterWS(token, droidVersion));
                return result.ToJson();
            }
            catch (Exception e)
            {
                // An exception is returned as a FormaPagamentoResponseWs JSON body, not thrown.
                return new FormaPagamentoResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }
    }
}
