/*
 * Asks the business layer whether a cash register is open for the user in User__Ide and returns
 * its result, or the error text, as JSON.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using ApiWs;
using ApiWs.Responses;
using Entity;
using Entity.Models.Input.DroidInputModels;
using BLL.WS;
using Entity.Models;
using BLL;

namespace ws {
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class AbrirCaixaMenuAdminWS : IAbrirCaixaMenuAdminWS {
        public string verificarCaixaAberto(Guid token, string droidVersion, Guid User__Ide) {
            try {
                Login.get.isWebService = true;
                var result = AbrirCaixaMenuAdminWsBLL.verificarCaixaAberto(new ParameterWS(token, droidVersion) { User__Ide = User__Ide });

                return result.ToJson();

            } catch (Exception e) {
                // Errors come back as an ordinary JSON body carrying the token, not as a service
                // fault.
                return new AbrirCaixaMenuAdminResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }
    }
}
