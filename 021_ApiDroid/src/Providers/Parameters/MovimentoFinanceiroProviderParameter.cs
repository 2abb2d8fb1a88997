/*
 * Builds the ListRecebimentos, ListResumoPagamentoParcelado and GetMovimentoFinanceiroByIde
 * queries from a MovimentoFinanceiroRequest. The entity must be that class, or the as cast yields
 * null and the first property read throws.
 */
using ApiDroid.Requests;
using EntityDroid.Util;
using System.Text;

namespace ApiDroid.Providers.Parameters
{
    public class MovimentoFinanceiroProviderParameter
    {
        public static void addListRecebimentos(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoFinanceiroRequest request = entity as MovimentoFinanceiroRequest;
            // Only movimentoIde is sent.
            Api.addUriParameter(requestUri, "movimentoIde", request.MovimentoIde.ToString());
        }

        public static void addListResumoPagamentoParcelado(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoFinanceiroRequest request = entity as MovimentoFinanceiroRequest;

            // The four keys go out in the order movimentoIde, formaPagamentoIde, valorRecebimento,
            // formaPagamentoParcelaIde. The amount is formatted with toInvariantString.
            Api.addUriParameter(requestUri, "movimentoIde", request.MovimentoIde.ToString());
            Api.addUriParameter(requestUri, "formaPagamentoIde", request.FormaPagamentoIde.ToString());
            Api.addUriParameter(requestUri, "valorRecebimento", request.ValorRecebimento.toInvariantString());
            Api.addUriParameter(requestUri, "formaPagamentoParcelaIde", request.FormaPagamentoParcelaIde.ToString());
        }
        public static void addGetMovimentoFinanceiroByIde(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoFinanceiroRequest request = entity as MovimentoFinanceiroRequest;
            // The request's Ide is sent as movimentoFinanceiroIde. It is a different property from
            // MovimentoIde, which the two methods above send as movimentoIde.
            Api.addUriParameter(requestUri, "movimentoFinanceiroIde", request.Ide.ToString());
        }

    }
}
