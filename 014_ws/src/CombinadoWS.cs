/*
 * Lists the Combinado entries for a product ide, forwarding the combinado flag, and returns the
 * business result or a CombinadoResponseWs error as JSON.
 */
using ApiWs.Responses;
using BLL.WS;
using Entity;
using System;
using System.ServiceModel;

namespace ws
{
    [ServiceBehaviorAttribute(InstanceContextMode = InstanceContextMode.Single)]
    public class CombinadoWS : ICombinadoWS
    {
        public string listCombinadosByProduto(Guid token, string droidVersion, Guid ide, bool combinado)
        {
            try
            {
                // Set on the Login.get object before the business call runs.
                Login.get.isWebService = true;
                var result = CombinadoWsBLL.listCombinadosByProdutoWs(new ParameterWS(token, droidVersion), ide, combinado);
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new CombinadoResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }
    }
}
