/*
 * Client for the funcionario bridge route. post submits a list of FuncionarioWebInputModel and
 * returns the helper's BaseWebViewModel. list reads FuncionarioWebViewModel items for a date
 * range. URIs are rebuilt from UrlEndPoint on every call.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class FuncionarioProvider : Api
    {
        /// <summary>
        /// Route segment used by both requests, placed right after UrlEndPoint.
        /// </summary>
        private const string FuncionarioBridgeUriPath = "funcionario/bridge";

        public FuncionarioProvider(string hostApplication, System.Guid publicToken)
            :
            base(
                hostApplication,
                publicToken
                )
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, FuncionarioBridgeUriPath);
        }

        /// <summary>
        /// The parameter filiais carries FuncionarioWebInputModel items, which are passed unchanged
        /// to requestPostList.
        /// </summary>
        public BaseWebViewModel post(List<FuncionarioWebInputModel> filiais)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, FuncionarioWebInputModel>(uri, filiais, null);
        }

        public List<FuncionarioWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The date range follows the route segment on the URI.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<FuncionarioWebViewModel>(uri);
        }
    }
}
