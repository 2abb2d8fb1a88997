/*
 * Returns the Adicional entries for the product code given, as JSON from the business layer, with
 * any exception turned into an AdicionalResponseWs carrying the token and message.
 */
using ApiWs.Responses;
using BLL.WS;
using Entity;
using System;
using System.ServiceModel;

namespace ws
{
    [ServiceBehaviorAttribute(InstanceContextMode = InstanceContextMode.Single)]
    public class AdicionalWS : IAdicionalWS
    {
        public string listAdicionaisByProduto(Guid token, string droidVersion, string codProduto)
        {
            try
            {
                // Set on the Login.get object before every business call in these services.
                Login.get.isWebService = true;
                var result = AdicionalWsBLL.listAdicionaisByProdutoWS(new ParameterWS(token, droidVersion), codProduto);
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new AdicionalResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }
    }
}
