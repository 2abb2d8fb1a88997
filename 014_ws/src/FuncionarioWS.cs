/*
 * Employee queries for the mobile client: a listGarcom list, three permission checks named by
 * their methods, and whether a cash register is open. The permission and cash-register checks pass
 * funcionarioIde as User__Ide. These return JSON built by FuncionarioWsBLL, or a
 * FuncionarioResponseWs carrying the error. listForMobile follows the other style: it returns a
 * typed view model for the WCF host to serialize and turns failures into HTTP 400 faults.
 */
using ApiWs.Responses;
using BLL.WS;
using Entity;
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ApiWs.ViewModel;
using ApiWs.InputModel;



namespace ws
{
    [ServiceBehaviorAttribute(InstanceContextMode = InstanceContextMode.Single)]
    public class FuncionarioWS : IFuncionarioWS
    {

        /// <summary>
        /// The only call here that builds ParameterWS with macAddress and hostName, using the
        /// four-argument form without the CommonBLL version string.
        /// </summary>
        public string listGarcom(Guid token, string droidVersion, string macAddress, string hostName)
        {
            try
            {
                Login.get.isWebService = true;
                var result = FuncionarioWsBLL.listGarcomWS(new ParameterWS(token, droidVersion, macAddress, hostName));
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new FuncionarioResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

        public string checkPermissaoToCancelFinanceiro(Guid token, string droidVersion, Guid funcionarioIde)
        {
            try
            {
                Login.get.isWebService = true;
                // funcionarioIde goes into ParameterWS.User__Ide, the property the cash-register
                // services fill from their own User__Ide argument.
                var result = FuncionarioWsBLL.checkPermissaoToCancelFinanceiro(new ParameterWS(token, droidVersion) { User__Ide = funcionarioIde });
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new FuncionarioResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

        public string verificaCaixaIsAberto(Guid token, string droidVersion, Guid funcionarioIde)
        {
            try
            {
                Login.get.isWebService = true;
                // Same pattern as the permission checks; the cash-register test itself is in
                // FuncionarioWsBLL.
                var result = FuncionarioWsBLL.verificaCaixaIsAberto(new ParameterWS(token, droidVersion) { User__Ide = funcionarioIde });
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new FuncionarioResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

        public string permiteAcessarMenuAdministrativo(Guid token, string droidVersion, Guid funcionarioIde)
        {
            try
            {
                Login.get.isWebService = true;
                var result = FuncionarioWsBLL.permiteAcessarMenuAdministrativo(new ParameterWS(token, droidVersion) { User__Ide = funcionarioIde });
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new FuncionarioResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

        public string permiteReceberVendas(Guid token, string droidVersion, Guid funcionarioIde)
        {
            try
            {
                Login.get.isWebService = true;
                var result = FuncionarioWsBLL.permiteReceberVendas(new ParameterWS(token, droidVersion) { User__Ide = funcionarioIde });
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new FuncionarioResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

        public FuncionarioWebSearchViewModel listForMobile(FuncionarioWebSearchInputModel inputModel)
        {
            try
            {
                Login.get.isWebService = true;
                // Returns the view model unchanged; serialization is left to the WCF host.
                return FuncionarioWsBLL.listForMobile(inputModel);
            }
            catch (Exception e)
            {
                // Failures surface as HTTP 400 with the complete exception message, not as a JSON
                // body.
                throw new WebFaultException<ErrorDetailsMobile>(new ErrorDetailsMobile(e.getCompleteExceptionMessage()), System.Net.HttpStatusCode.BadRequest);
            }
        }
    }

}
