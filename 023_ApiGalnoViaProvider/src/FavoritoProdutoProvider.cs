/*
 * Sends FavoritoProdutoWebInputModel lists to the favoritoProduto/bridge route and fetches
 * FavoritoProdutoWebViewModel lists for a date range. Each method rebuilds its URL from
 * UrlEndPoint, so the provider holds no URL state between calls.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class FavoritoProdutoProvider : Api
    {
        private const string FavoritoProdutoUriPath = "favoritoProduto/bridge";

        public FavoritoProdutoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, FavoritoProdutoUriPath);
        }

        /// <summary>
        /// The caller's list goes out unchanged. requestPostList uses BaseWebViewModel as the reply
        /// type and FavoritoProdutoWebInputModel as the item type.
        /// </summary>
        public BaseWebViewModel post(List<FavoritoProdutoWebInputModel> listFavoritoProduto)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, FavoritoProdutoWebInputModel>(uri, listFavoritoProduto);
        }

        /// <summary>
        /// dateRange is added as URI parameters only after the route is on the builder.
        /// </summary>
        public List<FavoritoProdutoWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<FavoritoProdutoWebViewModel>(uri);
        }
    }
}
