using ApiDroid.Requests;
using ApiDroid.Responses;
using System;
using System.Text;

namespace ApiDroid.Providers
{
    /// <summary>
    /// Client for table and tab services, using legacy MesaWS.svc routes and web routes under
    /// "mesa".
    /// </summary>
    public class MesaProvider : Api
    {
        public const string pathBaseForWeb = "mesa";
        public MesaProvider() : base()
        {

        }

        public MesaProvider(Guid publicToken) : base(publicToken)
        {

        }

        /// <summary>
        /// Metodo ira listar as mesas que preenchem os parametros passados no objeto request, sejam eles livres: Mesa__Ide, Mesa__Numero e todas as outras propriedades que podem ser passadas na classe mesa request
        /// </summary>
        /// <returns>Retorna a listagem de mesas com as comandas de cada mesa</returns>
        public MesaResponseDroid listMesa(MesaRequest obj)
        {
            StringBuilder uri = new StringBuilder(URL + "/MesaWS.svc/listMesas");

            // Any Mesa filter can be combined, for example Mesa__Ide or Mesa__Numero, per the
            // summary.
            addRequestParameters(uri, RequestType.LISTA_MESAS, obj);

            return request<MesaResponseDroid>(uri);
        }

        public MesaResponseDroid listComandasAssociadas(MesaRequest obj)
        {
            StringBuilder uri = new StringBuilder(URL + "/MesaWS.svc/listComandasAssociadas");

            addRequestParameters(uri, RequestType.LISTA_COMANDAS_ASSOCIADAS, obj);

            return request<MesaResponseDroid>(uri);
        }

        public MesaResponseDroid getMesaByNumero(MesaRequest obj)
        {
            StringBuilder uri = new StringBuilder(URL + "/MesaWS.svc/getByNumero");

            addRequestParameters(uri, RequestType.GET_MESA_BY_NUMERO, obj);

            return request<MesaResponseDroid>(uri);
        }

        /// <summary>
        /// Deixa a chamada garcom flag como false na sua comanda
        /// </summary>
        /// <param name="obj">Deve ter dentro do request o objeto comanda com o ide</param>
        /// <returns>Retorna o success de confirmacao que foi salvo ou nao</returns>
        public MesaResponseDroid confirmarChamadaGarcom(MesaRequest obj)
        {
            // Per the summary, this sets the tab's waiter-call flag to false. The request needs
            // the tab's id.
            StringBuilder uri = new StringBuilder(URL + "/MesaWS.svc/confirmarChamadaGarcom");

            addRequestParameters(uri, RequestType.ConfirmarChamadaGarcom, obj);

            return request<MesaResponseDroid>(uri);
        }

        /// <summary>
        /// Abre uma mesa se ainda nao existir no banco de dados, cria uma comanda dentro dela e devolve a mesa com as comandas populadas
        /// </summary>
        /// <param name="obj">Deve ter dentro do request a mesa e a comanda com o numero que se deseja abrir</param>
        /// <returns>Retorna a mesa com o numero da comanda que foi aberta</returns>
        public MesaResponseDroid abrirMesaComanda(MesaRequest obj)
        {
            StringBuilder uri = new StringBuilder(URL + "/MesaWS.svc/abrirMesaComanda");

            // The server creates the table if it does not exist yet, then opens a tab in it. A GET
            // to this route is therefore not read-only.
            addRequestParameters(uri, RequestType.AbrirMesaComanda, obj);

            return request<MesaResponseDroid>(uri);
        }

        /// <summary>
        /// Ira informar o apelido da comanda que sera definito pelo funcAndroid que acabou de abrir a comanda
        /// </summary>
        /// <param name="obj">Deve ter dentro do request a mesa e a comanda com o numero que se deseja informar o apelido</param>
        /// <returns>Retorna sucesso ou nao de acordo com as pre condicoes</returns>
        public MesaResponseDroid informarApelidoComanda(MesaRequest obj)
        {
            StringBuilder uri = new StringBuilder(URL + "/MesaWS.svc/informarApelidoComanda");

            // The request is sent twice: once as query parameters and again in the POST body.
            addRequestParameters(uri, RequestType.InformarApelidoComanda, obj);

            return requestPost<MesaResponseDroid, MesaRequest>(uri, obj);
        }


        /// <summary>
        /// Ira fechar a comanda tornando seu campo ComandaStatus como fechado. O funcAndroid responsavel pelo fechamento
        /// da mesa fica armazenado no banco de dados
        /// </summary>
        /// <param name="obj">Deve ter dentro do request a mesa e a comanda com o numero que se deseja fechar</param>
        /// <returns>Retorna sucesso ou nao de acordo com as pre condicoes</returns>
        public MesaResponseDroid fecharMesaComanda(MesaRequest obj)
        {
            StringBuilder uri = new StringBuilder(URL + "/MesaWS.svc/fecharMesaComanda");

            // Like informarApelidoComanda, this sends the request both in the query and in the
            // body. Per the summary, the closing employee is recorded.
            addRequestParameters(uri, RequestType.FecharMesaComanda, obj);

            return requestPost<MesaResponseDroid, MesaRequest>(uri, obj);
        }

        /// <summary>
        /// Metodo ira listar as mesas que preenchem os parametros passados no objeto request, sejam eles livres: Mesa__Ide, Mesa__Numero e todas as outras propriedades que podem ser passadas na classe mesa request
        /// </summary>
        /// <returns>Retorna a listagem de mesas com as comandas de cada mesa</returns>
        public MesaResponseDroid listMesaForWeb(MesaRequest obj)
        {
            // The obj parameter is never sent: this issues a GET with no query parameters.
            StringBuilder uriPath = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(uriPath, "listMesasComandas");

            // This is the only web method in this class that uses request, not requestPost.
            return request<MesaResponseDroid>(uriPath);
        }
        public MesaResponseDroid getMesaByNumeroForWeb(MesaRequest request)
        {
            StringBuilder uriPath = createDefaultUriPathWeb(pathBaseForWeb);
            // The web action is "getMesaByNumero", without the "ForDroid" suffix the other web
            // actions have.
            addUriPath(uriPath, "getMesaByNumero");

            return requestPost<MesaResponseDroid, MesaRequest>(uriPath, request);
        }
        public MesaResponseDroid listComandasAssociadasForWeb(MesaRequest request)
        {
            StringBuilder uriPath = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(uriPath, "listComandasAssociadasForDroid");

            return requestPost<MesaResponseDroid, MesaRequest>(uriPath, request);
        }

    }
}
