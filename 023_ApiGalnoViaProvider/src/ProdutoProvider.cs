/*
 * Client for the "produto/bridge" endpoint, built on the Api base class. Product lists go out
 * through post to the bridge path or through postBulk to its "bulk" sub-path. list reads products
 * for a date range in pages, adding skip and take after the date parameters. All three methods
 * build a local URI from UrlEndPoint, so no path state is shared between calls.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using Util.Collections;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using System.Net.Http;
using ApiGalnoVia.ViewModel;

namespace ApiGalnoVia.Provider
{
    public class ProdutoProvider : Api
    {
        private const string ProdutoBridgeUriPath = "produto/bridge";

        public ProdutoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken) { }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ProdutoBridgeUriPath);
        }

        public BaseWebViewModel post(List<ProdutoWebInputModel> listProdutoWebInputModel)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, ProdutoWebInputModel>(uri, listProdutoWebInputModel);
        }

        /// <summary>
        /// The only difference from post is the "bulk" segment; both pass the list unchanged to
        /// requestPostList.
        /// </summary>
        public BaseWebViewModel postBulk(List<ProdutoWebInputModel> listProdutoWebInputModel)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, ProdutoWebInputModel>(uri, listProdutoWebInputModel);
        }

        /// <summary>
        /// skip and take are passed as given, with no range check here; whether zero or negative
        /// values are accepted is left to the base class.
        /// </summary>
        public List<ProdutoWebViewModel> list(DateRangeVr dateRange, int skip, int take)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            addUriParameterDataInicialFinal(uri, dateRange);
            // Added after the date range, so paging parameters come last in the URI.
            addUriParameterSkipTake(uri, skip, take);

            return requestGetList<ProdutoWebViewModel>(uri);
        }
    }
}
