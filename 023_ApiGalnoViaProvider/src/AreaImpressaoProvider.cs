using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the "areaImpressao/bridge" resource: posts local records and lists those changed in a
    /// period.
    /// </summary>
    public class AreaImpressaoProvider : Api
    {
        private const string AreaImpressaoBridgeUriPath = "areaImpressao/bridge";

        public AreaImpressaoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, AreaImpressaoBridgeUriPath);
        }

        /// <summary>
        /// Sends the list in one request and returns the service's reply.
        /// </summary>
        public BaseWebViewModel post(List<AreaImpressaoWebInputModel> listAreaImpressao)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, AreaImpressaoWebInputModel>(uri, listAreaImpressao);
        }

        public List<AreaImpressaoWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<AreaImpressaoWebViewModel>(uri);
        }
    }
}
