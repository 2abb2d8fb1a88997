/*
 * Sends EstoqueAtualWebInputModel lists to the estoqueAtual/bridge route or its bulk sub-route,
 * and reads EstoqueAtualWebViewModel lists for a date range. Each method seeds a fresh
 * StringBuilder with UrlEndPoint, adds the route, then its own extra segment or parameters, before
 * calling an inherited request helper.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class EstoqueAtualProvider : Api
    {
        private const string EstoqueAtualBridgeUriPath = "estoqueAtual/bridge";

        public EstoqueAtualProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, EstoqueAtualBridgeUriPath);
        }

        public BaseWebViewModel post(List<EstoqueAtualWebInputModel> listEstoqueAtualWebInputModel)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, EstoqueAtualWebInputModel>(uri, listEstoqueAtualWebInputModel);
        }

        /// <summary>
        /// Identical to post apart from the bulk segment. That segment has to be added after
        /// configDefaultUriPath so it lands behind the bridge path.
        /// </summary>
        public BaseWebViewModel postBulk(List<EstoqueAtualWebInputModel> listEstoqueAtualWebInputModel)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            addUriPath(uri, "bulk");
            return requestPostList<BaseWebViewModel, EstoqueAtualWebInputModel>(uri, listEstoqueAtualWebInputModel);
        }

        /// <summary>
        /// addUriParameterDataInicialFinal runs after the route, and requestGetList sends the GET
        /// for the given bounds.
        /// </summary>
        public List<EstoqueAtualWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<EstoqueAtualWebViewModel>(uri);
        }
    }
}
