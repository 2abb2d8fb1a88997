/*
 * Uploads FinanceiroCaixaLinkWebInputModel lists to the financeiroCaixaLink/bridge route and reads
 * FinanceiroCaixaLinkWebViewModel lists for a date range. Every method seeds a new StringBuilder
 * with UrlEndPoint, so calls share no URL state.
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
    public class FinanceiroCaixaLinkProvider : Api
    {
        private const string FinanceiroCaixaLinkBridgeUriPath = "financeiroCaixaLink/bridge";

        public FinanceiroCaixaLinkProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, FinanceiroCaixaLinkBridgeUriPath);
        }

        public BaseWebViewModel post(List<FinanceiroCaixaLinkWebInputModel> listFinanceiroCaixaLink)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, FinanceiroCaixaLinkWebInputModel>(uri, listFinanceiroCaixaLink);
        }

        /// <summary>
        /// The route goes on before addUriParameterDataInicialFinal, so the date parameters follow
        /// it. requestGetList then sends the GET and returns the typed list.
        /// </summary>
        public List<FinanceiroCaixaLinkWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<FinanceiroCaixaLinkWebViewModel>(uri);
        }
    }
}
