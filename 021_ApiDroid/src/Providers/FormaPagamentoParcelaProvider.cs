using ApiDroid.Requests;
using ApiDroid.Responses;
using System.Text;

namespace ApiDroid.Providers
{
    /// <summary>
    /// Client for instalment options. It has only the parameterless constructor.
    /// </summary>
    public class FormaPagamentoParcelaProvider : Api
    {
        public FormaPagamentoParcelaProvider() : base()
        {

        }

        /// <summary>
        /// Metodo responsavel por trazer opcoes de parcelas para o cliente baseado em uma forma de pagamento escolhida.
        /// Obrigatorio enviar pelo menos 1 dos dois parametros
        /// </summary> 
        /// <param name="request">Deve conter as propriedades FormaPagamentoVinculo e/ou FormaPagamentoCondicao com o conteudo correto</param>
        /// <returns>Retorna a listagem de opcoes de parcela caso exista</returns> 
        public FormaPagamentoParcelaResponseDroid listParcelas(FormaPagamentoParcelaRequest request)
        {
            StringBuilder uri = new StringBuilder(URL + "/FormaPagamentoParcelaWS.svc/listParcelas");

            // The summary requires at least one of FormaPagamentoVinculo or
            // FormaPagamentoCondicao. ListFormaPagamentoParcela maps them into the query.
            addRequestParameters(uri, RequestType.ListFormaPagamentoParcela, request);

            return request<FormaPagamentoParcelaResponseDroid>(uri);
        }
    }
}
