/*
 * Talks to the "produtoInsumo/bridge" endpoint through the Api base class. post adds the bridge
 * path to a builder started from UrlEndPoint and passes the input list to requestPostList. list
 * adds the same path plus a date range and returns the view models from requestGetList. Every call
 * builds its own local URI, so calls do not affect each other's paths.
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
    public class ProdutoInsumoProvider : Api
    {
        private const string ProdutoInsumoBridgeUriPath = "produtoInsumo/bridge";

        public ProdutoInsumoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken) { }

        /// <summary>
        /// Private, and the only place the path constant is used, so changing the endpoint means
        /// changing one line.
        /// </summary>
        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ProdutoInsumoBridgeUriPath);
        }

        public BaseWebViewModel post(List<ProdutoInsumoWebInputModel> listProdutoInsumo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, ProdutoInsumoWebInputModel>(uri, listProdutoInsumo);
        }

        public List<ProdutoInsumoWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The date range goes on only after the path is complete, which keeps parameters
            // behind the path segments.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<ProdutoInsumoWebViewModel>(uri);
        }
    }
}
