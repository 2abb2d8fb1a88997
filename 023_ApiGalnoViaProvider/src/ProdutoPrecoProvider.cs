/*
 * Serves the "produtoPreco/bridge" endpoint with three calls that share one path helper. post
 * sends a price list to the bridge path. postBulk sends the same list type to a "bulk" sub-path.
 * list reads prices for a date range one page at a time using skip and take. Each method starts a
 * fresh builder from UrlEndPoint, so segments never carry over between calls.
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
    public class ProdutoPrecoProvider : Api
    {
        private const string ProdutoPrecoBridgeUriPath = "produtoPreco/bridge";

        public ProdutoPrecoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken) { }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ProdutoPrecoBridgeUriPath);
        }

        public BaseWebViewModel post(List<ProdutoPrecoWebInputModel> listProdutoPrecoWebInputModel)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, ProdutoPrecoWebInputModel>(uri, listProdutoPrecoWebInputModel);
        }

        /// <summary>
        /// Same input and result types as post; only the extra "bulk" segment tells the two
        /// requests apart.
        /// </summary>
        public BaseWebViewModel postBulk(List<ProdutoPrecoWebInputModel> listProdutoPrecoWebInputModel)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // Must come after configDefaultUriPath so the segments read bridge path, then "bulk".
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, ProdutoPrecoWebInputModel>(uri, listProdutoPrecoWebInputModel);
        }

        public List<ProdutoPrecoWebViewModel> list(DateRangeVr dateRange, int skip, int take)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            addUriParameterDataInicialFinal(uri, dateRange);
            // Paging values pass through unchanged after the date range; a caller reading in pages
            // of 100 would send skip 0, 100, 200 with take 100.
            addUriParameterSkipTake(uri, skip, take);

            return requestGetList<ProdutoPrecoWebViewModel>(uri);
        }
    }
}
