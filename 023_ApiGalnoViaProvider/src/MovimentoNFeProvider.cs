/*
 * Client for the movimentoNFe bridge route. post and postBulk both send MovimentoNfeWebInputModel
 * lists; postBulk adds a "bulk" segment after the route. list reads MovimentoNfeWebViewModel items
 * for a date range. Each method builds a new URI from UrlEndPoint, appends the route first, and
 * then hands it to a base-class helper.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class MovimentoNFeProvider : Api
    {
        /// <summary>
        /// Route segment written as movimentoNFe, with that casing, after UrlEndPoint.
        /// </summary>
        private const string MovimentoNFeBridgeUriPath = "movimentoNFe/bridge";

        public MovimentoNFeProvider(string hostApplication, System.Guid publicToken)
            :
            base(
                hostApplication,
                publicToken
                )
        {
        }

        /// <summary>
        /// Runs first in every request, so the bulk segment and date range parameters always come
        /// after the route.
        /// </summary>
        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, MovimentoNFeBridgeUriPath);
        }

        public BaseWebViewModel post(List<MovimentoNfeWebInputModel> listMovimentoNFe)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, MovimentoNfeWebInputModel>(uri, listMovimentoNFe, null);
        }

        public BaseWebViewModel postBulk(List<MovimentoNfeWebInputModel> listMovimentoNFe)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            // Appended after the route, giving UrlEndPoint, movimentoNFe/bridge, bulk.
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, MovimentoNfeWebInputModel>(uri, listMovimentoNFe, null);
        }

        public List<MovimentoNfeWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The range is added only after the path is complete.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<MovimentoNfeWebViewModel>(uri);
        }
    }
}
