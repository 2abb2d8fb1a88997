/*
 * Client for the "transferenciaProduto/bridge" endpoint. Lists of product transfer input models go
 * out through post to the bridge path, or through postBulk with a "bulk" segment added; both use
 * requestPostList. list adds a date range and reads transfer view models with requestGetList.
 * Every method starts a new local builder from UrlEndPoint, so routes never carry over between
 * calls.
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
    public class TransferenciaProdutoProvider : Api
    {
        /// <summary>
        /// Public constant, so other code can refer to the same route.
        /// </summary>
        public const string TransferenciaProdutoBridgeUriPath = "transferenciaProduto/bridge";

        public TransferenciaProdutoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken) { }
        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, TransferenciaProdutoBridgeUriPath);
        }

        public BaseWebViewModel post(List<TransferenciaProdutoWebInputModel> listTransferenciaProduto)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, TransferenciaProdutoWebInputModel>(uri, listTransferenciaProduto);
        }

        /// <summary>
        /// Same payload type and result as post; only the extra segment changes the target.
        /// </summary>
        public BaseWebViewModel postBulk(List<TransferenciaProdutoWebInputModel> listTransferenciaProduto)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // Must follow configDefaultUriPath so the segments read bridge path, then "bulk".
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, TransferenciaProdutoWebInputModel>(uri, listTransferenciaProduto);
        }

        public List<TransferenciaProdutoWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The date range is the only query input, and no paging is applied.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<TransferenciaProdutoWebViewModel>(uri);
        }
    }
}
