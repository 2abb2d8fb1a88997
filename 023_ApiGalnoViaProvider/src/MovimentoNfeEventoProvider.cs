/*
 * Client for the movimentoNfeEvento bridge route. post and postBulk send the same
 * MovimentoNfeEventoWebInputModel list; the bulk variant adds a "bulk" segment after the route.
 * list reads event view models for a period. Every call starts a new StringBuilder at UrlEndPoint,
 * so URIs never carry segments left over from earlier calls.
 */
using System.Collections.Generic;
using System.Text;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class MovimentoNfeEventoProvider : Api
    {
        /// <summary>
        /// Public route segment, readable from outside the class.
        /// </summary>
        public const string MovimentoNfeEventoBridgeUriPath = "movimentoNfeEvento/bridge";

        public MovimentoNfeEventoProvider(string hostApplication, System.Guid publicToken)
            :
            base(
                hostApplication,
                publicToken
                )
        {
        }

        /// <summary>
        /// Shared first step of all three requests; anything appended later follows the route.
        /// </summary>
        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, MovimentoNfeEventoBridgeUriPath);
        }

        public BaseWebViewModel post(List<MovimentoNfeEventoWebInputModel> listMovimentoNfeEvento)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, MovimentoNfeEventoWebInputModel>(uri, listMovimentoNfeEvento, null);
        }

        public BaseWebViewModel postBulk(List<MovimentoNfeEventoWebInputModel> listMovimentoNfeEvento)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            // Must follow configDefaultUriPath, so the path reads UrlEndPoint,
            // movimentoNfeEvento/bridge, bulk.
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, MovimentoNfeEventoWebInputModel>(uri, listMovimentoNfeEvento, null);
        }

        public List<MovimentoNfeEventoWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The period is added after the route segment.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<MovimentoNfeEventoWebViewModel>(uri);
        }
    }
}
