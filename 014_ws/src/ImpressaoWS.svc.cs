/*
 * Exposes two kitchen-printing operations: sending a message for a table to a print area, and
 * listing print areas. Both set Login.get.isWebService and hand the token and droid version to
 * ImpressaoWsBLL in a ParameterWS. They return the result as JSON, and any exception comes back as
 * an AreaImpressaoResponseWS JSON string instead of a fault.
 */
using System;
using System.Linq;
using System.ServiceModel;
using Entity;
using BLL;
using BLL.WS;
using ApiWs.Responses;

namespace ws
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ImpressaoWS : IImpressaoWS
    {
        public string printMensagemCozinha(Guid token, string droidVersion, string mensagem, int numeroMesa, Guid ideArea, Guid ideFuncionario)
        {
            try
            {
                Login.get.isWebService = true;

                // The employee travels inside ParameterWS as User__Ide rather than as its own
                // argument to the BLL.
                return ImpressaoWsBLL.printMensagemCozinhaWS(new ParameterWS(token, droidVersion)
                { User__Ide = ideFuncionario }, mensagem, numeroMesa, ideArea).ToJson();
            }
            catch (Exception e)
            {
                return new AreaImpressaoResponseWS(token, e.getExceptionMessage()).ToJson();
            }
        }

        public string listAreasImpressao(Guid token, string droidVersion)
        {
            try
            {
                Login.get.isWebService = true;
                return ImpressaoWsBLL.listAreasImpressaoWS(new ParameterWS(token, droidVersion)).ToJson();

            }
            catch (Exception e)
            {
                return new AreaImpressaoResponseWS(token, e.getExceptionMessage()).ToJson();
            }
        }
    }
}
