using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the "tamanho/bridge" resource: posts local records and lists those changed in a
    /// period.
    /// </summary>
    public class TamanhoProvider : Api
    {
        private const string TamanhoBridgeUriPath = "tamanho/bridge";

        public TamanhoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, TamanhoBridgeUriPath);
        }

        /// <summary>
        /// Sends the list in one request and returns the service's reply.
        /// </summary>
        public BaseWebViewModel post(List<TamanhoWebInputModel> listTamanho)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, TamanhoWebInputModel>(uri, listTamanho);
        }

        public List<TamanhoWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<TamanhoWebViewModel>(uri);
        }
    }
}
