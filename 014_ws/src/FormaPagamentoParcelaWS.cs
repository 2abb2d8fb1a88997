/*
 * Lists FormaPagamentoParcela entries for a given FormaPagamento, Movimento and received amount,
 * returning JSON from the business layer or a FormaPagamentoResponseWs with the error.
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
    public class FormaPagamentoParcelaWS : IFormaPagamentoParcelaWS
    {
        public string listParcelas(Guid token, string droidVersion, Guid formaPagamentoIde, Guid movimentoIde, decimal valorRecebimento)
        {
            try
            {
                Login.get.isWebService = true;
                // Loose arguments are packed into a RecebimentoDroidInputModel, the model the
                // other payment calls also use; its unset properties keep their defaults.
                var result = FormaPagamentoParcelaWsBLL.listParcelas(new ParameterWS(token, droidVersion), new RecebimentoDroidInputModel() { FormaPagamentoIde = formaPagamentoIde, MovimentoIde = movimentoIde, ValorRecebimento = valorRecebimento });
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new FormaPagamentoResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }
    }
}
