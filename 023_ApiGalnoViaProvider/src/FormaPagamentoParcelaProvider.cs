/*
 * Client for the formaPagamentoParcela bridge route. post submits a list of input models with
 * requestPostList and returns its BaseWebViewModel. list gets the view models for a date range
 * with requestGetList. Both start from UrlEndPoint and append the same route segment, each on its
 * own StringBuilder.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class FormaPagamentoParcelaProvider : Api
    {
        /// <summary>
        /// Route segment appended after UrlEndPoint for both post and list.
        /// </summary>
        private const string FormaPagamentoParcelaBridgeUriPath = "formaPagamentoParcela/bridge";

        public FormaPagamentoParcelaProvider(string hostApplication, System.Guid publicToken)
            :
            base(
                hostApplication,
                publicToken
                )
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, FormaPagamentoParcelaBridgeUriPath);
        }

        /// <summary>
        /// Passes null as the last helper argument, as every post in this class does.
        /// </summary>
        public BaseWebViewModel post(List<FormaPagamentoParcelaWebInputModel> listFormaPagamentoParcela)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, FormaPagamentoParcelaWebInputModel>(uri, listFormaPagamentoParcela, null);
        }

        public List<FormaPagamentoParcelaWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The range is appended after the route segment, never before it.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<FormaPagamentoParcelaWebViewModel>(uri);
        }
    }
}
