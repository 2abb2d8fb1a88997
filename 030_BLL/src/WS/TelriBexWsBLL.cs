/*
 * Checks the Android token and then Gourmet_ConfigBLL.validUserLogado, both before
 * PedidosBLL.importarPedido runs, and hands the import a reply already built on the caller's
 * token.
 */
using Entity;
using ApiWs.Responses;
using BLL.Configs;
using BLL.TelriBex;
using System;

namespace BLL.WS
{
    public class TelriBexWsBLL
    {
        /// <summary>
        /// Brings a web order into the table the waiter chose.
        /// </summary>
        public static TelriBexResponseWS importarPedidoWS(ParameterWS paramWS, string numeroPedido, int qtdePessoas, int numeroMesaAssociada, Guid ideFuncionario)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            Gourmet_ConfigBLL.validUserLogado();

            return PedidosBLL.importarPedido(numeroPedido, ideFuncionario, new TelriBexResponseWS(paramWS.Token), qtdePessoas, numeroMesaAssociada);
        }
    }
}
