using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the "adicional/bridge" resource: posts local records and lists those changed in a
    /// period.
    /// </summary>
    public class AdicionalProvider : Api
    {
        private const string AdicionalBridgeUriPath = "adicional/bridge";

        public AdicionalProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, AdicionalBridgeUriPath);
        }

        /// <summary>
        /// Sends the list in one request and returns the service's reply.
        /// </summary>
        public BaseWebViewModel post(List<AdicionalWebInputModel> listAdicional)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, AdicionalWebInputModel>(uri, listAdicional);
        }

        public List<AdicionalWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<AdicionalWebViewModel>(uri);
        }
    }
}
