/*
 * Declares the WCF REST contract for tables and their tickets, keyed by table number or, for
 * associated tickets, by the associated table's id. Every operation takes token and droidVersion
 * first and returns a string sent as a JSON string literal. The first five are GETs and the last
 * two are POSTs.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ConstantManager.Requests.Ws;

namespace ws
{
    [ServiceContract]
    public interface IMesaWS
    {
        [OperationContract]
        [WebGet(UriTemplate = MesaWsRequestConstant.ListMesasUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listMesas(Guid token, string droidVersion, int filtroTipoMesa);

        [OperationContract]
        [WebGet(UriTemplate = MesaWsRequestConstant.ListComandasAssociadasUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listComandasAssociadas(Guid token, string droidVersion, Guid ideMesaAssociada);

        [OperationContract]
        [WebGet(UriTemplate = MesaWsRequestConstant.GetByNumeroUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string getByNumero(Guid token, string droidVersion, int numeroMesa);

        [OperationContract]
        [WebGet(UriTemplate = MesaWsRequestConstant.ConfirmarChamadaGarcomUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string confirmarChamadaGarcom(Guid token, string droidVersion, int numeroMesa, Guid ideFuncionario);

        [OperationContract]
        [WebGet(UriTemplate = MesaWsRequestConstant.AbrirMesaComandaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string abrirMesaComanda(Guid token, string droidVersion, int numeroMesa);

        /// <summary>
        /// As a POST, whichever of numeroMesa and apelidoComanda the template does not name is read
        /// from the JSON body rather than the URI.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = MesaWsRequestConstant.InformarApelidoComandaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string informarApelidoComanda(Guid token, string droidVersion, int numeroMesa, string apelidoComanda);

        /// <summary>
        /// This is a POST even though it has only scalar arguments, so clients must use that
        /// method; a GET to the same address does not match the operation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = MesaWsRequestConstant.FecharMesaComandaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string fecharMesaComanda(Guid token, string droidVersion, int numeroMesa);
    }
}
