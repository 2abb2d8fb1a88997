using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the "banco/bridge" resource: posts local records and lists those changed in a
    /// period.
    /// </summary>
    public class BancoProvider : Api
    {
        private const string BancoBridgeUriPath = "banco/bridge";

        public BancoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, BancoBridgeUriPath);
        }

        /// <summary>
        /// Sends the list in one request and returns the service's reply.
        /// </summary>
        public BaseWebViewModel post(List<BancoWebInputModel> listBanco)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, BancoWebInputModel>(uri, listBanco);
        }

        public List<BancoWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<BancoWebViewModel>(uri);
        }
    }
}
