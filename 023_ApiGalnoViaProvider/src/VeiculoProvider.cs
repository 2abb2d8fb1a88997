using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the "veiculo/bridge" resource: posts local records and lists those changed in a
    /// period.
    /// </summary>
    public class VeiculoProvider : Api
    {
        private const string VeiculoBridgeUriPath = "veiculo/bridge";

        public VeiculoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, VeiculoBridgeUriPath);
        }

        /// <summary>
        /// Sends the list in one request and returns the service's reply.
        /// </summary>
        public BaseWebViewModel post(List<VeiculoWebInputModel> listVeiculo)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, VeiculoWebInputModel>(uri, listVeiculo);
        }

        public List<VeiculoWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<VeiculoWebViewModel>(uri);
        }
    }
}
