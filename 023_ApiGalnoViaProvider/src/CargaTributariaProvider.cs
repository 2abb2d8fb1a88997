using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the "cargaTributaria/bridge" resource: posts local records and lists those changed in a
    /// period.
    /// </summary>
    public class CargaTributariaProvider : Api
    {
        private const string CargaTributariaBridgeUriPath = "cargaTributaria/bridge";

        public CargaTributariaProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, CargaTributariaBridgeUriPath);
        }

        /// <summary>
        /// Sends the list in one request to the bulk route and returns the service's reply.
        /// </summary>
        public BaseWebViewModel postBulk(List<CargaTributariaWebInputModel> listCargaTributaria)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, CargaTributariaWebInputModel>(uri, listCargaTributaria);
        }

        public List<CargaTributariaWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<CargaTributariaWebViewModel>(uri);
        }
    }
}
