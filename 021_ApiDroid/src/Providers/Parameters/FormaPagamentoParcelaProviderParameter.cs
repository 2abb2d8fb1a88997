/*
 * Adds formaPagamentoIde, movimentoIde and valorRecebimento from a FormaPagamentoParcelaRequest to
 * the ListFormaPagamentoParcela URI.
 */
using ApiDroid.Requests;
using EntityDroid.Util;
using System.Text;

namespace ApiDroid.Providers.Parameters
{
    public class FormaPagamentoParcelaProviderParameter
    {
        public static void addListParcelas(StringBuilder requestUri, ModelBaseDroid entity)
        {
            FormaPagamentoParcelaRequest request = entity as FormaPagamentoParcelaRequest;

            Api.addUriParameter(requestUri, "formaPagamentoIde", request.FormaPagamentoIde.ToString());
            Api.addUriParameter(requestUri, "movimentoIde", request.MovimentoIde.ToString());
            // The amount goes through the toInvariantString extension from EntityDroid.Util rather
            // than ToString, as every valorRecebimento in these builders does.
            Api.addUriParameter(requestUri, "valorRecebimento", request.ValorRecebimento.toInvariantString());
        }
    }
}
