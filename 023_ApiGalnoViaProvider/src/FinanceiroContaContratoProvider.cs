/*
 * Client for the financeiroContaContrato bridge route. post sends a list of input models through
 * requestPostList and returns a BaseWebViewModel. list reads view models for a period through
 * requestGetList. Each call builds its own URI from UrlEndPoint plus the bridge segment, so no
 * state is shared between calls.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class FinanceiroContaContratoProvider : Api
    {
        /// <summary>
        /// Public, so code outside this class can read the route segment this provider writes into
        /// its URIs.
        /// </summary>
        public const string FinanceiroContaContratoBridgeUriPath = "financeiroContaContrato/bridge";

        public FinanceiroContaContratoProvider(string hostApplication, System.Guid publicToken)
            :
            base(
                hostApplication,
                publicToken
                )
        {
        }

        /// <summary>
        /// Called first in both requests, so the route always precedes any period parameters.
        /// </summary>
        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, FinanceiroContaContratoBridgeUriPath);
        }

        public BaseWebViewModel post(List<FinanceiroContaContratoWebInputModel> listFinanceiroContaContrato)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, FinanceiroContaContratoWebInputModel>(uri, listFinanceiroContaContrato, null);
        }

        public List<FinanceiroContaContratoWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The period goes onto a URI that already carries the route segment.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<FinanceiroContaContratoWebViewModel>(uri);
        }
    }
}
