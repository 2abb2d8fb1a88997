using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the "administradoraCartao/bridge" resource: posts local records and lists those changed in a
    /// period.
    /// </summary>
    public class AdministradoraCartaoProvider : Api
    {
        private const string AdministradoraCartaoBridgeUriPath = "administradoraCartao/bridge";

        public AdministradoraCartaoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, AdministradoraCartaoBridgeUriPath);
        }

        /// <summary>
        /// Sends the list in one request and returns the service's reply.
        /// </summary>
        public BaseWebViewModel post(List<AdministradoraCartaoWebInputModel> listAdministradoraCartao)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, AdministradoraCartaoWebInputModel>(uri, listAdministradoraCartao);
        }

        public List<AdministradoraCartaoWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<AdministradoraCartaoWebViewModel>(uri);
        }
    }
}
