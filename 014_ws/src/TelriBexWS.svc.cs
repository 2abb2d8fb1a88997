/*
 * Imports an order identified by numeroPedido, together with its headcount, associated table
 * number and employee, by delegating to TelriBexWsBLL. It returns the BLL result as JSON, or on
 * any exception a TelriBexResponseWS JSON with the token and message.
 */
using System;
using System.Linq;
using System.ServiceModel;
using BLL;
using BLL.WS;
using Entity;
using ApiWs.Responses;
using ApiWs;

namespace ws
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class TelriBexWS : ITelriBexWS
    {
        public string importarPedido(Guid token, string droidVersion, string numeroPedido, int qtdePessoas, int numeroMesaAssociada, Guid ideFuncionario)
        {
            try
            {
                Login.get.isWebService = true;

                return TelriBexWsBLL.importarPedidoWS(new ParameterWS(token, droidVersion), numeroPedido, qtdePessoas, numeroMesaAssociada, ideFuncionario).ToJson();
            }
            catch (Exception e)
            {
                return new TelriBexResponseWS(token, e.getExceptionMessage()).ToJson();
            }
        }
    }
}
