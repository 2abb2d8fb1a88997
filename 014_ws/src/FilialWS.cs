/*
 * Returns the Filial data that FilialWsBLL.get produces from the token and client version,
 * serialized to JSON, or a FilialResponseWs holding the error.
 */
using ApiWs.Responses;
using BLL.WS;
using Entity;
using System;
using System.ServiceModel;

namespace ws
{
    [ServiceBehaviorAttribute(InstanceContextMode = InstanceContextMode.Single)]
    public class FilialWS : IFilialWS
    {
        public string get(Guid token, string droidVersion)
        {
            try
            {
                // Set on the Login.get object before the business call.
                Login.get.isWebService = true;
                var result = FilialWsBLL.get(new ParameterWS(token, droidVersion));
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new FilialResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }
    }
}
