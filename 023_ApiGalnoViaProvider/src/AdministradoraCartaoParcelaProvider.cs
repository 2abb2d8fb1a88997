/*
 * Each method builds a fresh URI from UrlEndPoint plus the bridge path, so query parameters never
 * carry over between calls. post sends the list as camelCase JSON in one request; list adds the
 * period as DataInicial and DataFinal and reads back a JSON array.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the "administradoraCartaoParcela/bridge" resource: posts local records and lists those changed in a
    /// period.
    /// </summary>
    public class AdministradoraCartaoParcelaProvider : Api
    {
        private const string AdministradoraCartaoParcelaBridgeUriPath = "administradoraCartaoParcela/bridge";

        public AdministradoraCartaoParcelaProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, AdministradoraCartaoParcelaBridgeUriPath);
        }

        /// <summary>
        /// Sends the list in one request and returns the service's reply.
        /// </summary>
        public BaseWebViewModel post(List<AdministradoraCartaoParcelaWebInputModel> listAdministradoraCartaoParcela)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, AdministradoraCartaoParcelaWebInputModel>(uri, listAdministradoraCartaoParcela);
        }

        public List<AdministradoraCartaoParcelaWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            // addUriPath adds a slash only when UrlEndPoint lacks one, so "host/" and "host" both
            // give "host/administradoraCartaoParcela/bridge".
            configDefaultUriPath(uri);

            // The URI has no "?" yet, so DataInicial opens the query with "?" and DataFinal
            // follows with "&".
            addUriParameterDataInicialFinal(uri, dateRange);

            // An empty reply body gives an empty list rather than null.
            return requestGetList<AdministradoraCartaoParcelaWebViewModel>(uri);
        }
    }
}
