/*
 * Client for the movimentoMesa bridge route. post sends MovimentoMesaWebInputModel items and
 * returns a BaseWebViewModel. list reads MovimentoMesaWebViewModel items for a period. Each call
 * builds its URI from UrlEndPoint plus the route segment on a new StringBuilder.
 */
using System.Collections.Generic;
using System.Text;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class MovimentoMesaProvider : Api
    {
        /// <summary>
        /// Public route segment, so outside code can read the path this provider targets.
        /// </summary>
        public const string MovimentoMesaBridgeUriPath = "movimentoMesa/bridge";

        public MovimentoMesaProvider(string hostApplication, System.Guid publicToken)
            :
            base(
                hostApplication,
                publicToken
                )
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, MovimentoMesaBridgeUriPath);
        }

        public BaseWebViewModel post(List<MovimentoMesaWebInputModel> listMovimentoMesa)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The list goes to requestPostList unchanged, with null as the third argument.
            return requestPostList<BaseWebViewModel, MovimentoMesaWebInputModel>(uri, listMovimentoMesa, null);
        }

        public List<MovimentoMesaWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The period is appended after the route segment.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<MovimentoMesaWebViewModel>(uri);
        }
    }
}
