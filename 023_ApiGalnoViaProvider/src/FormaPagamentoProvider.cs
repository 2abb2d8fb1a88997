/*
 * Client for the formaPagamento bridge route. post sends a list of FormaPagamentoWebInputModel and
 * returns a BaseWebViewModel. list reads FormaPagamentoWebViewModel items for a date range. Each
 * call builds a new URI from UrlEndPoint and the constant's segment.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class FormaPagamentoProvider : Api
    {
        /// <summary>
        /// Holds the formaPagamento/bridge segment that prefixes every request in this class,
        /// whatever the identifier suggests.
        /// </summary>
        private const string CestBridgeUriPath = "formaPagamento/bridge";

        public FormaPagamentoProvider(string hostApplication, System.Guid publicToken)
            :
            base(
                hostApplication,
                publicToken
                )
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, CestBridgeUriPath);
        }

        public BaseWebViewModel post(List<FormaPagamentoWebInputModel> listFormaPagamento)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, FormaPagamentoWebInputModel>(uri, listFormaPagamento, null);
        }

        public List<FormaPagamentoWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The date range is added after the route, so the GET targets the bridge path.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<FormaPagamentoWebViewModel>(uri);
        }
    }
}
