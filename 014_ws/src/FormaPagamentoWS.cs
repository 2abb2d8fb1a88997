/*
 * Payment operations for a Movimento: listing FormaPagamento options with values for an amount,
 * listing entries for a receipt, validating a payment and adding it through addFinanceiro. The
 * read and check calls rebuild a RecebimentoDroidInputModel from loose query arguments.
 * addFinanceiro instead takes the model whole and adds device details to the ParameterWS. Every
 * failure becomes a FormaPagamentoResponseWs JSON body carrying the token.
 */
using ApiWs.Responses;
using BLL.WS;
using Entity;
using Entity.Models.Input.DroidInputModels;
using System;
using System.ServiceModel;

namespace ws
{
    [ServiceBehaviorAttribute(InstanceContextMode = InstanceContextMode.Single)]
    public class FormaPagamentoWS : IFormaPagamentoWS
    {
        public string addFinanceiro(Guid token, string droidVersion, RecebimentoDroidInputModel parameter)
        {
            try
            {
                Login.get.isWebService = true;
                // Unlike the other calls here, the ParameterWS also gets the CommonBLL version
                // string and the MacAddress and HostName read from the body.
                var result = FormaPagamentoWsBLL.addFinanceiro(new ParameterWS(token, droidVersion, BLL.CommonBLL.getMibeVioVersionToDroid(), parameter.MacAddress, parameter.HostName), parameter);
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new FormaPagamentoResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

        public string listWithValoresByRecebimento(Guid token, string droidVersion, decimal valorRecebimento, int modeloDroid)
        {
            try
            {
                Login.get.isWebService = true;
                // modeloDroid is forwarded as a plain int beside the amount.
                var result = FormaPagamentoWsBLL.listFormaPagamentoWithValoresByRecebimento(new ParameterWS(token, droidVersion), valorRecebimento, modeloDroid);
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new FormaPagamentoResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

        public string listEntradasForRecebimento(Guid token, string droidVersion, Guid formaPagamentoIde, Guid movimentoIde, Guid formaPagamentoParcelaIde, decimal valorRecebimento)
        {
            try
            {
                Login.get.isWebService = true;
                // Adds FormaPagamentoParcelaIde to the fields listParcelas sends, so entries are
                // requested for a chosen FormaPagamentoParcela.
                var result = FormaPagamentoWsBLL.listEntradasForRecebimento(new ParameterWS(token, droidVersion), new RecebimentoDroidInputModel() { FormaPagamentoIde = formaPagamentoIde, MovimentoIde = movimentoIde, FormaPagamentoParcelaIde = formaPagamentoParcelaIde, ValorRecebimento = valorRecebimento });
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new FormaPagamentoResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

        public string validPagamento(Guid token, string droidVersion, Guid formaPagamentoIde, Guid movimentoIde, decimal valorRecebimento)
        {
            try
            {
                Login.get.isWebService = true;
                // Sends the same three fields as listParcelas; any acceptance or rejection comes
                // from the business layer's response.
                var result = FormaPagamentoWsBLL.validPagamento(new ParameterWS(token, droidVersion), new RecebimentoDroidInputModel() { FormaPagamentoIde = formaPagamentoIde, MovimentoIde = movimentoIde, ValorRecebimento = valorRecebimento });
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new FormaPagamentoResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }
    }
}
