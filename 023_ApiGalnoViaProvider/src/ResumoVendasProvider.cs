/*
 * Client for the "resumoVendas/bridge" endpoint. Like ProviderUpdateTable and SubclasseProvider,
 * its constructor calls modDebug on each new instance. post sends a list of sales summary input
 * models to the bridge path through requestPostList. list adds a date range and reads the summary
 * view models through requestGetList. Both methods build their URI locally from UrlEndPoint.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class ResumoVendasProvider : Api
    {
        private const string ResumoVendasBridgeUriPath = "resumoVendas/bridge";

        public ResumoVendasProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
            // Called right after the base constructor, so it takes effect before post or list can
            // run.
            modDebug();
        }
        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ResumoVendasBridgeUriPath);
        }
        public BaseWebViewModel post(List<ResumoVendasWebInputModel> listResumoVendas)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, ResumoVendasWebInputModel>(uri, listResumoVendas);
        }

        public List<ResumoVendasWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The date range is the only filter, added after the bridge path.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<ResumoVendasWebViewModel>(uri);
        }
    }
}
