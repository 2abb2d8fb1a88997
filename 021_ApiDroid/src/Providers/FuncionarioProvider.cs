using ApiDroid.Requests;
using ApiDroid.Responses;
using System;
using System.Text;

namespace ApiDroid.Providers
{
    /// <summary>
    /// Client for employee services: waiters, permissions, cash register status and login through
    /// the web route.
    /// </summary>
    public class FuncionarioProvider : Api
    {
        public const string pathBaseForWeb = "funcionario";
        public FuncionarioProvider() : base()
        {

        }

        public FuncionarioProvider(Guid publicToken) : base(publicToken)
        {

        }

        /// <summary>
        /// Metodo ira listar os garcons ativos da filial a qual o computador pertence
        /// </summary>
        /// <returns>Retorna a lista de objetos Funcionario garcons</returns>
        public FuncionarioResponseDroid listGarcons(FuncionarioRequest obj)
        {
            // The route is the singular "listGarcom" while the method name is plural.
            StringBuilder uri = new StringBuilder(URL + "/FuncionarioWS.svc/listGarcom");

            // LIST_GARCONS is the mapping used for this query.
            addRequestParameters(uri, RequestType.LIST_GARCONS, obj);

            return request<FuncionarioResponseDroid>(uri);
        }

        /// <summary>
        /// Metodo ira checar se o funcionario em questao tem provilegio para cancelar o financeiro em questao
        /// </summary>
        /// <param name="obj">Deve conter a propriedade Funcionario e Financeiro na request</param>
        public FuncionarioResponseDroid checkPermissaoToCancelFinanceiro(FuncionarioRequest obj)
        {
            StringBuilder uri = new StringBuilder(URL + "/FuncionarioWS.svc/checkPermissaoToCancelFinanceiro");

            // Both Funcionario and Financeiro must be in the request for the permission check, per
            // the summary.
            addRequestParameters(uri, RequestType.CheckPermissaoToCancelFinanceiro, obj);

            return request<FuncionarioResponseDroid>(uri);
        }

        /// <summary>
        /// Verifica o caixa para ver se esta aberto no momento, caso contrario ira abrir um novo caixa para seguir o
        /// recebimento
        /// </summary>
        public FuncionarioResponseDroid VerificaCaixaIsAberto(FuncionarioRequest obj)
        {
            // This is not read-only: per the summary, the server opens a new register when none is
            // open.
            StringBuilder uri = new StringBuilder(URL + "/FuncionarioWS.svc/verificaCaixaIsAberto");

            addRequestParameters(uri, RequestType.VerificaCaixaIsAberto, obj);

            return request<FuncionarioResponseDroid>(uri);
        }

        public FuncionarioResponseDroid permiteAcessarMenuAdministrativo(FuncionarioRequest obj)
        {
            StringBuilder uri = new StringBuilder(URL + "/FuncionarioWS.svc/permiteAcessarMenuAdministrativo");

            addRequestParameters(uri, RequestType.PermiteAcessarMenuAdministrativo, obj);

            return request<FuncionarioResponseDroid>(uri);
        }

        /// <summary>
        /// Metodo ira listar os garcons ativos da filial a qual o computador pertence
        /// </summary>
        /// <returns>Retorna a lista de objetos Funcionario garcons</returns>
        public FuncionarioResponseDroid listGarconsFromWeb(FuncionarioRequest request)
        {
            StringBuilder uriPath = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(uriPath, "garconsForDroid");

            return requestPost<FuncionarioResponseDroid, FuncionarioRequest>(uriPath, request);
        }

        /// <summary>
        /// Login through the web route returns a FuncionarioResponseDroid, unlike
        /// LoginProvider.startLogin, which returns a LoginResponseDroid.
        /// </summary>
        public FuncionarioResponseDroid startLogin(LoginRequest obj)
        {
            StringBuilder uriPath = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(uriPath, "startLoginForDroid");

            return requestPost<FuncionarioResponseDroid, LoginRequest>(uriPath, obj);
        }

        public FuncionarioResponseDroid permiteReceberVendas(FuncionarioRequest obj)
        {
            StringBuilder uri = new StringBuilder(URL + "/FuncionarioWS.svc/permiteReceberVendas");

            // PermiteReceberVendas decides which request fields become query parameters.
            addRequestParameters(uri, RequestType.PermiteReceberVendas, obj);

            return request<FuncionarioResponseDroid>(uri);
        }

        public FuncionarioResponseDroid permiteReceberVendasForWeb(FuncionarioRequest request)
        {
            StringBuilder uriPath = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(uriPath, "permiteReceberVendasForDroid");

            return requestPost<FuncionarioResponseDroid, FuncionarioRequest>(uriPath, request);
        }

        public FuncionarioResponseDroid permiteAcessarMenuAdministrativoForWeb(FuncionarioRequest request)
        {
            StringBuilder uriPath = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(uriPath, "permiteAcessarMenuAdministrativoForDroid");

            return requestPost<FuncionarioResponseDroid, FuncionarioRequest>(uriPath, request);
        }

        public FuncionarioResponseDroid checkPermissaoToCancelFinanceiroForWeb(FuncionarioRequest request)
        {
            StringBuilder uriPath = createDefaultUriPathWeb(pathBaseForWeb);
            addUriPath(uriPath, "checkPermissaoToCancelFinanceiroForDroid");

            return requestPost<FuncionarioResponseDroid, FuncionarioRequest>(uriPath, request);
        }
    }
}
