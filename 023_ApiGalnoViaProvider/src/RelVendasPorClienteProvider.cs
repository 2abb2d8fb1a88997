/*
 * Wraps the "relVendasPorCliente/bridge" endpoint on top of Api. post sends a list of per-client
 * sales input models to the bridge path, and postBulk sends the same list to its "bulk" sub-path;
 * both use requestPostList. list adds a date range to the bridge path and reads per-client sales
 * view models with requestGetList. No state is held between calls apart from what the base class
 * keeps.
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
    public class RelVendasPorClienteProvider : Api
    {
        public const string RelVendasPorClienteBridgeUriPath = "relVendasPorCliente/bridge";

        /// <summary>
        /// Both arguments go straight to the base constructor; nothing else is set up here.
        /// </summary>
        public RelVendasPorClienteProvider(string hostApplication, Guid publciToken) : base(hostApplication, publciToken) { }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, RelVendasPorClienteBridgeUriPath);
        }

        public BaseWebViewModel post(List<RelVendasPorClienteWebInputModel> listRelVendasPorCliente)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, RelVendasPorClienteWebInputModel>(uri, listRelVendasPorCliente);
        }

        /// <summary>
        /// Same payload type as post; only the extra segment changes the target.
        /// </summary>
        public BaseWebViewModel postBulk(List<RelVendasPorClienteWebInputModel> listRelVendasPorCliente)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, RelVendasPorClienteWebInputModel>(uri, listRelVendasPorCliente);
        }

        public List<RelVendasPorClienteWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // Added after the full path, and it is the only query input for this list.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<RelVendasPorClienteWebViewModel>(uri);
        }
    }
}
