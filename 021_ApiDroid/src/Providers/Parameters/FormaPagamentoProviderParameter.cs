/*
 * Builds the queries of ListFormasPagamentoForRecebimento, ListEntradasForRecebimento and
 * ValidPagamento from a FormaPagamentoRequest. All three send valorRecebimento through
 * toInvariantString. The entries list and the validation also share movimentoIde and
 * formaPagamentoIde, in opposite order. Each needs a FormaPagamentoRequest, or the cast gives null
 * and the first property read throws.
 */
using ApiDroid.Requests;
using EntityDroid.Util;
using System.Text;

namespace ApiDroid.Providers.Parameters
{
    public class FormaPagamentoProviderParameter
    {
        public static void addListFormaPagamentoForRecebimento(StringBuilder requestUri, ModelBaseDroid entity)
        {
            FormaPagamentoRequest request = entity as FormaPagamentoRequest;

            Api.addUriParameter(requestUri, "valorRecebimento", request.ValorRecebimento.toInvariantString());
            // modeloDroid is sent only by this method; the other two never send it.
            Api.addUriParameter(requestUri, "modeloDroid", request.ModeloDroid.ToString());
        }
        public static void addListEntradasForRecebimento(StringBuilder requestUri, ModelBaseDroid entity)
        {
            FormaPagamentoRequest request = entity as FormaPagamentoRequest;

            Api.addUriParameter(requestUri, "movimentoIde", request.MovimentoIde.ToString());
            Api.addUriParameter(requestUri, "formaPagamentoIde", request.FormaPagamentoIde.ToString());
            Api.addUriParameter(requestUri, "valorRecebimento", request.ValorRecebimento.toInvariantString());
            // This sends the same four keys, in the same order, as
            // MovimentoFinanceiroProviderParameter.addListResumoPagamentoParcelado, with
            // formaPagamentoParcelaIde last.
            Api.addUriParameter(requestUri, "formaPagamentoParcelaIde", request.FormaPagamentoParcelaIde.ToString());
        }

        public static void addValidPagamento(StringBuilder requestUri, ModelBaseDroid entity)
        {
            FormaPagamentoRequest request = entity as FormaPagamentoRequest;
            // This uses the same keys and order as
            // FormaPagamentoParcelaProviderParameter.addListParcelas: formaPagamentoIde,
            // movimentoIde, valorRecebimento.
            Api.addUriParameter(requestUri, "formaPagamentoIde", request.FormaPagamentoIde.ToString());
            Api.addUriParameter(requestUri, "movimentoIde", request.MovimentoIde.ToString());
            Api.addUriParameter(requestUri, "valorRecebimento", request.ValorRecebimento.toInvariantString());
        }
    }
}
