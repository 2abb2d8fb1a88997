/*
 * Provides table and comanda operations for the handheld client: listing tables by a type filter,
 * listing comandas linked to a table, fetching a table by number, confirming a waiter call, and
 * opening, naming and closing a comanda. Every method follows the same order. It sets
 * Login.get.isWebService, wraps the token and droid version in a fresh ParameterWS, delegates to
 * MesaWsBLL and serializes the result with ToJson. Any exception is converted into a
 * MesaResponseWS carrying the token and message, so the client always receives a JSON string.
 */
using System;
using System.Linq;
using System.ServiceModel;
using BLL;
using BLL.WS;
using Entity;
using ApiWs.Responses;
using Entity.Models;

namespace ws
{
    /// <summary>
    /// One instance serves every call; the class keeps no fields, so requests share nothing through
    /// it except static state such as Login.get.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class MesaWS : IMesaWS
    {
        /// <summary>
        /// filtroTipoMesa is passed to the BLL unchanged; its allowed values are not checked here.
        /// </summary>
        public string listMesas(Guid token, string droidVersion, int filtroTipoMesa)
        {
            try
            {
                // The flag is set before each delegation and is not reset afterwards anywhere in
                // this file.
                Login.get.isWebService = true;
                return MesaWsBLL.listMesasWS(new ParameterWS(token, droidVersion), filtroTipoMesa).ToJson();
            }
            catch (Exception e)
            {
                return new MesaResponseWS(token, e.getExceptionMessage()).ToJson();
            }
        }

        public string listComandasAssociadas(Guid token, string droidVersion, Guid ideMesaAssociada)
        {
            try
            {
                Login.get.isWebService = true;

                return MesaWsBLL.listComandasAssociadasWS(new ParameterWS(token, droidVersion), ideMesaAssociada).ToJson();
            }
            catch (Exception e)
            {
                return new MesaResponseWS(token, e.getExceptionMessage()).ToJson();
            }
        }

        public string getByNumero(Guid token, string droidVersion, int numeroMesa)
        {
            try
            {
                Login.get.isWebService = true;
                return MesaWsBLL.getByNumeroWS(new ParameterWS(token, droidVersion), numeroMesa).ToJson();
            }
            catch (Exception e)
            {
                return new MesaResponseWS(token, e.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// The waiter is identified by ideFuncionario as a separate argument, unlike ImpressaoWS,
        /// which places it in ParameterWS.User__Ide.
        /// </summary>
        public string confirmarChamadaGarcom(Guid token, string droidVersion, int numeroMesa, Guid ideFuncionario)
        {
            try
            {
                Login.get.isWebService = true;
                return MesaWsBLL.confirmarChamadaGarcomWS(new ParameterWS(token, droidVersion), numeroMesa, ideFuncionario).ToJson();
            }
            catch (Exception e)
            {
                return new MesaResponseWS(token, e.getExceptionMessage()).ToJson();
            }
        }

        public string abrirMesaComanda(Guid token, string droidVersion, int numeroMesa)
        {
            try
            {
                Login.get.isWebService = true;
                return MesaWsBLL.abrirMesaComanda(new ParameterWS(token, droidVersion), numeroMesa).ToJson();
            }
            catch (Exception e)
            {
                return new MesaResponseWS(token, e.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// apelidoComanda is forwarded as received, with no null or length check at this layer.
        /// </summary>
        public string informarApelidoComanda(Guid token, string droidVersion, int numeroMesa, string apelidoComanda)
        {
            try
            {
                Login.get.isWebService = true;
                return MesaWsBLL.informarApelidoComanda(new ParameterWS(token, droidVersion), numeroMesa, apelidoComanda).ToJson();
            }
            catch (Exception e)
            {
                return new MesaResponseWS(token, e.getExceptionMessage()).ToJson();
            }
        }

        public string fecharMesaComanda(Guid token, string droidVersion, int numeroMesa)
        {
            try
            {
                Login.get.isWebService = true;
                return MesaWsBLL.fecharMesaComanda(new ParameterWS(token, droidVersion), numeroMesa).ToJson();
            }
            catch (Exception e)
            {
                return new MesaResponseWS(token, e.getExceptionMessage()).ToJson();
            }
        }
    }
}
