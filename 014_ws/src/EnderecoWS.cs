/*
 * Looks up an address by the cep string through EnderecoWsBLL and returns it as JSON; the cep goes
 * on without formatting or checks here.
 */
using ApiWs.Responses;
using BLL.WS;
using Entity;
using System;
using System.ServiceModel;

namespace ws
{
    [ServiceBehaviorAttribute(InstanceContextMode = InstanceContextMode.Single)]
    public class EnderecoWS : IEnderecoWS
    {
        public string getEndereco(Guid token, string droidVersion, string cep)
        {
            try
            {
                Login.get.isWebService = true;
                var result = EnderecoWsBLL.getEndereco(new ParameterWS(token, droidVersion), cep);
                return result.ToJson();
            }
            catch (Exception e)
            {
                // Errors return as an EnderecoResponseWs with the token.
                return new EnderecoResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }
    }
}
