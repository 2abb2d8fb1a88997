/*
 * Client for the financeiroConta bridge route. Each method builds a fresh URI from UrlEndPoint and
 * the route segment and then calls a base-class helper. post and postBulk both send a list of
 * FinanceiroContaWebInputModel and differ only in the trailing "bulk" segment. list fetches
 * records inside a date range.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class FinanceiroContaProvider : Api
    {
        /// <summary>
        /// Route segment that every URI in this class carries right after UrlEndPoint.
        /// </summary>
        private const string FinanceiroContaBridgeUriPath = "financeiroConta/bridge";

        public FinanceiroContaProvider(string hostApplication, System.Guid publicToken)
            :
            base(
                hostApplication,
                publicToken
                )
        {
        }

        /// <summary>
        /// Keeps the route in one place; both post variants and list call it before adding anything
        /// else.
        /// </summary>
        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, FinanceiroContaBridgeUriPath);
        }

        public BaseWebViewModel post(List<FinanceiroContaWebInputModel> listFinanceiroConta)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, FinanceiroContaWebInputModel>(uri, listFinanceiroConta, null);
        }

        public BaseWebViewModel postBulk(List<FinanceiroContaWebInputModel> listFinanceiroConta)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            // Must follow configDefaultUriPath; reversing the two calls would put "bulk" ahead of
            // the route segment.
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, FinanceiroContaWebInputModel>(uri, listFinanceiroConta, null);
        }

        public List<FinanceiroContaWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // Added once the path is complete, so the range applies to the route just built.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<FinanceiroContaWebViewModel>(uri);
        }
    }
}
