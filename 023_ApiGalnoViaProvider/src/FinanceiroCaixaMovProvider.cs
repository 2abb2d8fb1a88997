/*
 * Sends FinanceiroCaixaMovWebInputModel lists to the financeiroCaixaMov/bridge route and reads
 * FinanceiroCaixaMovWebViewModel lists for a date range. Each method starts a fresh builder from
 * UrlEndPoint and adds the route first.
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
    public class FinanceiroCaixaMovProvider : Api
    {
        private const string FinanceiroCaixaMovBridgeUriPath = "financeiroCaixaMov/bridge";

        public FinanceiroCaixaMovProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, FinanceiroCaixaMovBridgeUriPath);
        }

        /// <summary>
        /// The list is forwarded unchanged. requestPostList is typed with BaseWebViewModel for the
        /// reply and FinanceiroCaixaMovWebInputModel for the items.
        /// </summary>
        public BaseWebViewModel post(List<FinanceiroCaixaMovWebInputModel> listFinanceiroCaixaMov)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, FinanceiroCaixaMovWebInputModel>(uri, listFinanceiroCaixaMov);
        }

        /// <summary>
        /// dateRange turns into URI parameters through addUriParameterDataInicialFinal once the
        /// route is on the builder, and requestGetList returns the typed list.
        /// </summary>
        public List<FinanceiroCaixaMovWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<FinanceiroCaixaMovWebViewModel>(uri);
        }
    }
}
