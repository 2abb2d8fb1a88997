/*
 * Routes the tax-service calls to endpoints under urlBase. Both tax versions post to
 * SaneamentoGrades and login posts to Login. The four exchange calls share EnviaRecebeDados and
 * differ only in the request's nomeServico and the reply type they parse.
 */
using ApiImendes.Requests;
using ApiImendes.Requests.Tributos;
using ApiImendes.Responses;
using ApiImendes.Responses.HistoricoAcesso;
using ApiImendes.Responses.Tributos;

namespace ApiImendes.Providers
{
    public class TributosProvider : Api
    {
        public TributosResponse postTributos(TributosRequest request) => post<TributosResponse>(urlBase + "SaneamentoGrades", request);

        public TributosResponseV30 postTributosV30(TributosRequestV30 request) => post<TributosResponseV30>(urlBase + "SaneamentoGrades", request);
    }

    public class LoginProvider : Api
    {
        /// <summary>
        /// Logs the branch in and keeps the token for the calls that follow.
        /// </summary>
        public LoginResponseV30 postLoginV30(LoginRequestV30 request)
        {
            // This login itself carries any token kept from an earlier login.
            var response = post<LoginResponseV30>(urlBase + "Login", request);
            // The static Token is shared, so every later post from any provider sends it as a
            // bearer. A reply without a token empties it, which drops the header.
            Token = response.token ?? string.Empty;
            return response;
        }
    }

    public class EnviaRecebeDadosProvider : Api
    {
        public HistoricoAcessoResponse postHistoricoAcesso(EnviaRecebeDadosRequest request) => post<HistoricoAcessoResponse>(urlBase + "EnviaRecebeDados", request);

        public AlteradosResponse postAlterados(EnviaRecebeDadosRequest request) => post<AlteradosResponse>(urlBase + "EnviaRecebeDados", request);

        public DescrProdutosResponse postDescrProdutos(EnviaRecebeDadosRequest request) => post<DescrProdutosResponse>(urlBase + "EnviaRecebeDados", request);

        public RemoveDevolvidosResponse postRemoveDevolvidos(EnviaRecebeDadosRequest request) => post<RemoveDevolvidosResponse>(urlBase + "EnviaRecebeDados", request);
    }
}
