/*
 * Client for the movimentoFinanceiro bridge route. post and postBulk send the same list of
 * MovimentoFinanceiroWebInputModel; postBulk differs only by a "bulk" segment after the route.
 * list reads view models for a date range. Every method starts a new StringBuilder at UrlEndPoint,
 * so there is no URI state between calls.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class MovimentoFinanceiroProvider : Api
    {
        /// <summary>
        /// Route segment that each request places right after UrlEndPoint.
        /// </summary>
        private const string MovimentoFinanceiroBridgeUriPath = "movimentoFinanceiro/bridge";

        public MovimentoFinanceiroProvider(string hostApplication, System.Guid publicToken)
            :
            base(
                hostApplication,
                publicToken
                )
        {
        }

        /// <summary>
        /// Called first in all three requests, so later segments and parameters always follow the
        /// route.
        /// </summary>
        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, MovimentoFinanceiroBridgeUriPath);
        }

        public BaseWebViewModel post(List<MovimentoFinanceiroWebInputModel> listmovimentoFinanceiro)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, MovimentoFinanceiroWebInputModel>(uri, listmovimentoFinanceiro, null);
        }

        public BaseWebViewModel postBulk(List<MovimentoFinanceiroWebInputModel> listmovimentoFinanceiro)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            // Must come after configDefaultUriPath; the path reads UrlEndPoint,
            // movimentoFinanceiro/bridge, bulk.
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, MovimentoFinanceiroWebInputModel>(uri, listmovimentoFinanceiro, null);
        }

        public List<MovimentoFinanceiroWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The date range is appended once the path is complete.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<MovimentoFinanceiroWebViewModel>(uri);
        }
    }
}
