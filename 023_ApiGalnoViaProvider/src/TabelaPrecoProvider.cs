/*
 * Wraps the "tabelaPreco/Bridge" endpoint with one post and one list call. post adds the path to a
 * builder from UrlEndPoint and sends the price table input models through requestPostList. list
 * adds the same path plus a date range and returns price table view models from requestGetList.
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
    public class TabelaPrecoProvider : Api
    {
        /// <summary>
        /// The segment is sent exactly as written here, including its letter case.
        /// </summary>
        private const string TabelaPrecoBridgeUriPath = "tabelaPreco/Bridge";

        public TabelaPrecoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken) { }

        /// <summary>
        /// Private helper; post and list both call it before anything else is added.
        /// </summary>
        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, TabelaPrecoBridgeUriPath);
        }

        public BaseWebViewModel post(List<TabelaPrecoWebInputModel> listTabelaPrecoWebInputModel)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, TabelaPrecoWebInputModel>(uri, listTabelaPrecoWebInputModel);
        }

        public List<TabelaPrecoWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // Added after the path; no paging, so the full period comes back in one list.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<TabelaPrecoWebViewModel>(uri);
        }
    }
}
