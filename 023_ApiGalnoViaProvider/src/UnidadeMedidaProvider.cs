using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the "unidadeMedida/bridge" resource: posts local records and lists those changed in a
    /// period.
    /// </summary>
    public class UnidadeMedidaProvider : Api
    {
        private const string UnidadeMedidaBridgeUriPath = "unidadeMedida/bridge";

        public UnidadeMedidaProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, UnidadeMedidaBridgeUriPath);
        }

        /// <summary>
        /// Sends the list in one request and returns the service's reply.
        /// </summary>
        public BaseWebViewModel post(List<UnidadeMedidaWebInputModel> listUnidadeMedida)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, UnidadeMedidaWebInputModel>(uri, listUnidadeMedida);
        }

        public List<UnidadeMedidaWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<UnidadeMedidaWebViewModel>(uri);
        }
    }
}
