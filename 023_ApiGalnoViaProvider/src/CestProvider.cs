using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the "cest/bridge" resource: posts local records and lists those changed in a
    /// period.
    /// </summary>
    public class CestProvider : Api
    {
        private const string CestBridgeUriPath = "cest/bridge";

        public CestProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, CestBridgeUriPath);
        }

        /// <summary>
        /// Sends the list in one request and returns the service's reply.
        /// </summary>
        public BaseWebViewModel post(List<CestWebInputModel> listCest)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, CestWebInputModel>(uri, listCest);
        }

        public List<CestWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<CestWebViewModel>(uri);
        }
    }
}
