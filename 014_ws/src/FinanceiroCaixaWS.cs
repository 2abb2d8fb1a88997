/*
 * Opens and closes a cash register for the mobile client. The two initialize calls fetch what the
 * opening and closing steps need, and the closing one runs a permission check first. The two Post
 * calls take a full input model and build a ParameterWS that also carries the string from
 * CommonBLL.getMibeVioVersionToDroid, the device MAC address and the host name. All four delegate
 * to FinanceiroCaixaWsBLL and answer in JSON, using FormaPagamentoResponseWs to carry any error.
 */
using ApiWs.Responses;
using BLL;
using BLL.WS;
using Entity;
using Entity.Models.Input.DroidInputModels;
using Entity.Models.Input.GalnoViaInputModels;
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace ws {
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class FinanceiroCaixaWS : IFinanceiroCaixaWS {
        public string initializeTelaAberturaCaixa(Guid token, string droidVersion, Guid User__Ide) {
            try {
                Login.get.isWebService = true;
                var result = FinanceiroCaixaWsBLL.initializeTelaAberturaCaixa(new ParameterWS(token, droidVersion) { User__Ide = User__Ide });
                return result.ToJson();
            } catch (Exception e) {
                return new FormaPagamentoResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }


        public string initializeTelaFechamentoCaixa(Guid token, string droidVersion, Guid User__Ide) {
            try {
                Login.get.isWebService = true;
                // Checks Acessar permission on Tela.Fechamento_Caixa before loading anything; if
                // the check throws, the business call is skipped and the catch below returns its
                // message.
                PermissionValidatorBLL.valPermissao(Tela.Fechamento_Caixa, TipoPermissionEnumerator.Acessar, null);


                var result = FinanceiroCaixaWsBLL.initializeTelaFechamentoCaixa(new ParameterWS(token, droidVersion) { User__Ide = User__Ide });
                return result.ToJson();

            } catch (Exception e) {
                return new FormaPagamentoResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

        public string abrirCaixaPost(AbrirCaixaDroidInputModel parameter) {
            try {
                Login.get.isWebService = true;
                // User__Ide is copied from the body separately, after the five-argument
                // ParameterWS is built.
                var result = FinanceiroCaixaWsBLL.abrirCaixa(new ParameterWS(parameter.Token, parameter.DroidVersion, CommonBLL.getMibeVioVersionToDroid(), parameter.getMacAddress(), parameter.HostName) { User__Ide = parameter.User__Ide }, parameter); ;



                return result.ToJson();
            } catch (Exception e) {
                // The error response reads the token from the same input model.
                return new FormaPagamentoResponseWs(parameter.Token, e.getExceptionMessage()).ToJson();
            }
        }


        public string fecharCaixaPost(FecharCaixaDroidInputModel parameter) {
            try {
                Login.get.isWebService = true;
                var result = FinanceiroCaixaWsBLL.fecharCaixa(new ParameterWS(parameter.Token, parameter.DroidVersion, CommonBLL.getMibeVioVersionToDroid(), parameter.getMacAddress(), parameter.HostName) { User__Ide = parameter.User__Ide }, parameter); ;



                return result.ToJson();
            } catch (Exception e) {
                return new FormaPagamentoResponseWs(parameter.Token, e.getExceptionMessage()).ToJson();
            }
        }
    }
}
