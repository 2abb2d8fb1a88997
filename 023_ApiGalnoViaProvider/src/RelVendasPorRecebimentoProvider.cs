/*
 * Handles the "relVendasPorRecebimento/bridge" endpoint. Lists of input models grouped by receipt
 * go out through post to the bridge path, or through postBulk with an added "bulk" segment. list
 * adds a date range and reads the matching view models. Each call creates its own URI from
 * UrlEndPoint, so repeated calls never stack up segments.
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
    public class RelVendasPorRecebimentoProvider : Api
    {
        /// <summary>
        /// Private, although configDefaultUriPath is public, so outside code reaches this path only
        /// through that method.
        /// </summary>
        private const string RelVendasPorRecebimentoBridgeUriPath = "relVendasPorRecebimento/bridge";

        public RelVendasPorRecebimentoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken) { }

        /// <summary>
        /// Public wrapper around the private path constant; all three request methods call it
        /// before adding anything else.
        /// </summary>
        public void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, RelVendasPorRecebimentoBridgeUriPath);
        }

        public BaseWebViewModel post(List<RelVendasPorRecebimentoWebInputModel> listVendasPorRecebimento)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, RelVendasPorRecebimentoWebInputModel>(uri, listVendasPorRecebimento);
        }

        public BaseWebViewModel postBulk(List<RelVendasPorRecebimentoWebInputModel> listVendasPorRecebimento)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The "bulk" segment goes after the bridge path; both methods pass the list to
            // requestPostList unchanged.
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, RelVendasPorRecebimentoWebInputModel>(uri, listVendasPorRecebimento);
        }

        public List<RelVendasPorRecebimentoWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The date parameters follow the path, and no paging is applied to the result.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<RelVendasPorRecebimentoWebViewModel>(uri);
        }
    }
}
