/*
 * Wraps the "produtoPromocao/bridge" endpoint. post and postBulk both give a list of promotion
 * input models to requestPostList, differing only in the "bulk" segment that postBulk appends.
 * list adds a date range to the bridge path and reads promotion view models through
 * requestGetList, with no skip or take paging. Each call builds its URI from scratch off
 * UrlEndPoint.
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
    public class ProdutoPromocaoProvider : Api
    {
        private const string ProdutoPromocaoBridgeUriPath = "produtoPromocao/bridge";

        public ProdutoPromocaoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken) { }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ProdutoPromocaoBridgeUriPath);
        }

        public BaseWebViewModel post(List<ProdutoPromocaoWebInputModel> listProdutoPromocao)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, ProdutoPromocaoWebInputModel>(uri, listProdutoPromocao);
        }

        /// <summary>
        /// Appends "bulk" after the bridge path, so the order of the two addUriPath calls fixes the
        /// final route.
        /// </summary>
        public BaseWebViewModel postBulk(List<ProdutoPromocaoWebInputModel> listProdutoPromocao)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, ProdutoPromocaoWebInputModel>(uri, listProdutoPromocao);
        }

        /// <summary>
        /// Unlike the product and price lists, this takes no skip or take, so the whole date range
        /// comes back in one call.
        /// </summary>
        public List<ProdutoPromocaoWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<ProdutoPromocaoWebViewModel>(uri);
        }
    }
}
