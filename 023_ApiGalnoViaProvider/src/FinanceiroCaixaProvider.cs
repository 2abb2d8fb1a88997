/*
 * Client for the financeiroCaixa bridge route. Every call starts a new URI from the base class's
 * UrlEndPoint, appends the bridge segment, and hands the URI to a base-class request helper. post
 * and postBulk send the same list type and differ only by an extra "bulk" segment. list issues a
 * GET narrowed by a date range. No URI is kept between calls, so the methods can run in any order.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class FinanceiroCaixaProvider : Api
    {
        /// <summary>
        /// Route segment placed directly after UrlEndPoint in every request this class builds.
        /// </summary>
        private const string FinanceiroCaixaBridgeUriPath = "financeiroCaixa/bridge";

        public FinanceiroCaixaProvider(string hostApplication, System.Guid publicToken)
            :
            base(
                hostApplication,
                publicToken
                )
        {
        }

        /// <summary>
        /// Shared by all three requests so the route is written once; it has to run before any
        /// later segment or parameter, or those would come before the route.
        /// </summary>
        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, FinanceiroCaixaBridgeUriPath);
        }

        public BaseWebViewModel post(List<FinanceiroCaixaWebInputModel> listFinanceiroCaixa)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, FinanceiroCaixaWebInputModel>(uri, listFinanceiroCaixa, null);
        }

        public BaseWebViewModel postBulk(List<FinanceiroCaixaWebInputModel> listFinanceiroCaixa)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            // Appended after the bridge segment, so the path reads UrlEndPoint,
            // financeiroCaixa/bridge, bulk in that order.
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, FinanceiroCaixaWebInputModel>(uri, listFinanceiroCaixa, null);
        }

        public List<FinanceiroCaixaWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The date range is added only after the path is complete.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<FinanceiroCaixaWebViewModel>(uri);
        }
    }
}
