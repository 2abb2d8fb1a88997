/*
 * Client operations for the mobile app: search by name, read by ide, register a new client, change
 * the client on a Movimento, and tie a client to a table number with a seller. Each goes through
 * CliForWsBLL with a ParameterWS built from token and client version. Every failure is returned as
 * a ClienteResponseWS JSON body rather than thrown.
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
    public class ClienteWS : IClienteWS
    {
        /// <summary>
        /// nome is passed untouched; the search itself is done in CliForWsBLL.listClienteByNome.
        /// </summary>
        public string listCliente(Guid token, string droidVersion, string nome)
        {
            try
            {
                Login.get.isWebService = true;
                var result = CliForWsBLL.listClienteByNome(new ParameterWS(token, droidVersion), nome);
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new ClienteResponseWS(token, e.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Asks the business layer to change the client of Movimento ideMovimento to the one with
        /// code clienteCodigo.
        /// </summary>
        public string changeClienteMovimento(Guid token, string droidVersion, long clienteCodigo, Guid ideMovimento)
        {
            try
            {
                Login.get.isWebService = true;
                var result = CliForWsBLL.changeClienteMovimento(new ParameterWS(token, droidVersion), clienteCodigo, ideMovimento);
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new ClienteResponseWS(token, e.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// The ClienteDroidInputModel is handed on as received, with no checks in this method.
        /// </summary>
        public string cadastrarCliente(Guid token, string droidVersion, ClienteDroidInputModel clienteInputModel)
        {
            try
            {
                Login.get.isWebService = true;
                var result = CliForWsBLL.cadastrarCliente(new ParameterWS(token, droidVersion), clienteInputModel) ;
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new ClienteResponseWS(token, e.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Reads one client by its ide.
        /// </summary>
        public string getCliente(Guid token, string droidVersion, Guid ide)
        {
            try
            {
                Login.get.isWebService = true;
                var result = CliForWsBLL.getCliente(new ParameterWS(token, droidVersion), ide);
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new ClienteResponseWS(token, e.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Ties the client clienteCodigo to the comanda of table numeroMesa for seller ideVendedor.
        /// </summary>
        public string atrelaClienteComanda(Guid token, string droidVersion, long clienteCodigo, int numeroMesa, Guid ideVendedor)
        {
            try
            {
                Login.get.isWebService = true;
                var result = CliForWsBLL.atrelaClienteComanda(new ParameterWS(token, droidVersion), clienteCodigo, numeroMesa, ideVendedor);
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new ClienteResponseWS(token, e.getExceptionMessage()).ToJson();
            }
        }
    }
}
