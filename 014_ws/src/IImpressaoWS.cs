/*
 * Declares two WCF REST GETs. One takes a message, a table number, an area id and a staff id; the
 * other lists print areas. Both return a string that WCF sends as a JSON string literal.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ConstantManager.Requests.Ws;

namespace ws
{
    [ServiceContract]
    public interface IImpressaoWS
    {
        [OperationContract]
        [WebGet(UriTemplate = AreaImpressaoWsRequestConstant.PrintMensagemCozinhaUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string printMensagemCozinha(Guid token, string droidVersion, string mensagem, int numeroMesa, Guid ideArea, Guid ideFuncionario);

        [OperationContract]
        [WebGet(UriTemplate = AreaImpressaoWsRequestConstant.ListAreasImpressaoUriTemplate, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string listAreasImpressao(Guid token, string droidVersion);
    }
}
