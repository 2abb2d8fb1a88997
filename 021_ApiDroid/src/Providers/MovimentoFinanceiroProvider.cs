using ApiDroid.Requests;
using ApiDroid.Responses;
using System;
using System.Text;

namespace ApiDroid.Providers
{
    /// <summary>
    /// Client for financial movements, meaning payments received.
    /// </summary>
    public class MovimentoFinanceiroProvider : Api
    {
        public const string pathBaseForWeb = "movimentoFinanceiro";
        public MovimentoFinanceiroProvider() : base()
        {

        }

        public MovimentoFinanceiroProvider(Guid publictoken) : base(publictoken)
        {

        }

        /// <summary>
        /// Esta rota ira listar todos os financeiros/recebimentos baseado nos parametros passado na request.
        /// </summary>
        /// <param name="request">Deve conter o objeto MovimentoFinanceiro como propriedade e ser populado de acordo com os ides disponiveis em propriedades no objeto</param>
        /// <returns>Retorna todos os objetos do tipo Financeiro encontrados</returns>
        public MovimentoFinanceiroResponseDroid listRecebimentos(MovimentoFinanceiroRequest request)
        {
            StringBuilder uri = new StringBuilder(URL + "/MovimentoFinanceiroWS.svc/listRecebimentos");
            // MovimentoFinanceiro ids in the request choose the filter through the
            // ListRecebimentos mapping.
            addRequestParameters(uri, RequestType.ListRecebimentos, request);

            return request<MovimentoFinanceiroResponseDroid>(uri);
        }

        /// <summary>
        /// Esta rota ira listar todos os financeiros/recebimentos parcelados de uma venda baseado nos parametros passado na request.
        /// </summary>
        /// <param name="request">Deve conter o objeto MovimentoFinanceiro como propriedade e ser populado de acordo com os ides disponiveis em propriedades no objeto</param>
        /// <returns>Retorna todos os objetos do tipo Financeiro encontrados</returns>
        public MovimentoFinanceiroResponseDroid listResumoPagamentoParcelado(MovimentoFinanceiroRequest request)
        {
            StringBuilder uri = new StringBuilder(URL + "/MovimentoFinanceiroWS.svc/listResumoPagamentoParcelado");
            addRequestParameters(uri, RequestType.ListResumoPagamentoParcelado, request);

            return request<MovimentoFinanceiroResponseDroid>(uri);
        }

        /// <summary>
        /// Esta rota ira remover um movimento financeiro baseado no ide informado no objeto MovimentoFinanceiro na request.
        /// </summary>
        /// <param name="request">Deve conter o objeto MovimentoFinanceiro como propriedade e ser populado de acordo com os ides disponiveis em propriedades no objeto</param>
        public MovimentoFinanceiroResponseDroid removeMovimentoFinanceiro(MovimentoFinanceiroRequest request)
        {
            StringBuilder uri = new StringBuilder(URL + "/MovimentoFinanceiroWS.svc/removeMovimentoFinanceiroByIde");
            // Removal is a POST. The id travels in the body, and only the common parameters go on
            // the URI.
            addCommonUriParameter(uri);
            return requestPost<MovimentoFinanceiroResponseDroid, MovimentoFinanceiroRequest>(uri, request);
        }

        /// <summary>
        /// Esta rota ira retornar o objeto do tipo MovimentoFinanceiro baseado no ide
        /// </summary>
        /// <param name="request">Deve conter o objeto MovimentoFinanceiro como propriedade e ser populado de acordo com os ides disponiveis em propriedades no objeto</param>
        public MovimentoFinanceiroResponseDroid getMovimentoFinanceiroByIde(MovimentoFinanceiroRequest request)
        {
            StringBuilder uri = new StringBuilder(URL + "/MovimentoFinanceiroWS.svc/getMovimentoFinanceiroByIde");
            addRequestParameters(uri, RequestType.GetMovimentoFinanceiroByIde, request);

            return request<MovimentoFinanceiroResponseDroid>(uri);
        }

        /// <summary>
        /// Metodo responsavel por desefetivar um recebimento(MovimentoFinanceiro CaixaMovimento) deixando o status como provisorio. Sempre remove as transacoes de rede pois suporta apenas desefetivar provisorios
        /// </summary>
        /// <param name="request">Deve conter o objeto com o Ide do MovimentoFinanceiro desejado</param>
        /// <returns>Retorna um objeto de MovimentoFinanceiro equivalente a CaixaMovimento atualizado</returns>
        public MovimentoFinanceiroResponseDroid desefetivaMovimentoFinanceiro(MovimentoFinanceiroRequest request)
        {
            // Per the summary, network transactions are always removed, since only provisional
            // movements are supported.
            StringBuilder uri = new StringBuilder(URL + "/MovimentoFinanceiroWS.svc/desefetivaMovimentoFinanceiro");

            addCommonUriParameter(uri);

            // Returns the updated movement, so callers should replace their copy with it.
            return requestPost<MovimentoFinanceiroResponseDroid, MovimentoFinanceiroRequest>(uri, request);
        }

        /// <summary>
        /// Esta rota ira listar todos os financeiros/recebimentos baseado nos parametros passado na request.
        /// </summary>
        /// <param name="request">Deve conter o objeto MovimentoFinanceiro como propriedade e ser populado de acordo com os ides disponiveis em propriedades no objeto</param>
        /// <returns>Retorna todos os objetos do tipo Financeiro encontrados</returns>
        public MovimentoFinanceiroResponseDroid listRecebimentosForWeb(MovimentoFinanceiroRequest request)
        {
            StringBuilder uriPath = createDefaultUriPathWeb(pathBaseForWeb);
            // The web action is the singular "listRecebimentoForDroid".
            addUriPath(uriPath, "listRecebimentoForDroid");

            return requestPost<MovimentoFinanceiroResponseDroid, MovimentoFinanceiroRequest>(uriPath, request);
        }
    }
}
