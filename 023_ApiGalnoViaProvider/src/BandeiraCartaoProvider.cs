using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the "bandeiraCartao/bridge" resource: posts local records and lists those changed in a
    /// period.
    /// </summary>
    public class BandeiraCartaoProvider : Api
    {
        private const string BandeiraCartaoBridgeUriPath = "bandeiraCartao/bridge";

        public BandeiraCartaoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, BandeiraCartaoBridgeUriPath);
        }

        /// <summary>
        /// Sends the list in one request and returns the service's reply.
        /// </summary>
        public BaseWebViewModel post(List<BandeiraCartaoWebInputModel> listBandeiraCartao)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, BandeiraCartaoWebInputModel>(uri, listBandeiraCartao);
        }

        public List<BandeiraCartaoWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<BandeiraCartaoWebViewModel>(uri);
        }
    }
}
