/*
 * Client for the "relVendasProdutos/bridge" endpoint. post and postBulk send lists of product
 * sales input models through requestPostList, postBulk adding a "bulk" segment. list adds a date
 * range and returns the view models from requestGetList. A private helper adds the bridge path
 * first in every method, so all three share one base route built fresh from UrlEndPoint on each
 * call.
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
    public class RelVendasProdutosProvider : Api
    {
        private const string RelVendasProdutosBridgeUriPath = "relVendasProdutos/bridge";

        public RelVendasProdutosProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken) { }

        /// <summary>
        /// Private, and the only place the path constant is read.
        /// </summary>
        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, RelVendasProdutosBridgeUriPath);
        }

        public BaseWebViewModel post(List<RelVendasProdutosWebInputModel> listVendasProdutos)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, RelVendasProdutosWebInputModel>(uri, listVendasProdutos);
        }

        /// <summary>
        /// Differs from post only by the "bulk" segment, which must follow the bridge path.
        /// </summary>
        public BaseWebViewModel postBulk(List<RelVendasProdutosWebInputModel> listVendasProdutos)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, RelVendasProdutosWebInputModel>(uri, listVendasProdutos);
        }

        public List<RelVendasProdutosWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The date range is added last and is the only filter; the full period is returned as
            // one list.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<RelVendasProdutosWebViewModel>(uri);
        }
    }
}
