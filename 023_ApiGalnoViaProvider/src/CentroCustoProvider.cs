using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the "centroCusto/bridge" resource: posts local records and lists those changed in a
    /// period.
    /// </summary>
    public class CentroCustoProvider : Api
    {
        private const string CentroCustoBridgeUriPath = "centroCusto/bridge";

        public CentroCustoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, CentroCustoBridgeUriPath);
        }

        /// <summary>
        /// Sends the list in one request and returns the service's reply.
        /// </summary>
        public BaseWebViewModel post(List<CentroCustoWebInputModel> listCentroCusto)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, CentroCustoWebInputModel>(uri, listCentroCusto);
        }

        public List<CentroCustoWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<CentroCustoWebViewModel>(uri);
        }
    }
}
