using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the "areaEntrega/bridge" resource: posts local records and lists those changed in a
    /// period.
    /// </summary>
    public class AreaEntregaProvider : Api
    {
        private const string AreaEntregaBridgeUriPath = "areaEntrega/bridge";

        public AreaEntregaProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, AreaEntregaBridgeUriPath);
        }

        /// <summary>
        /// Sends the list in one request and returns the service's reply.
        /// </summary>
        public BaseWebViewModel post(List<AreaEntregaWebInputModel> listAreaEntrega)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, AreaEntregaWebInputModel>(uri, listAreaEntrega);
        }

        public List<AreaEntregaWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<AreaEntregaWebViewModel>(uri);
        }
    }
}
