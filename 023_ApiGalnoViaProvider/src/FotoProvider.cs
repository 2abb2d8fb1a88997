/*
 * Client for the foto bridge route. post sends a list of FotoWebInputModel through
 * requestPostList. list fetches FotoWebViewModel items for a period through requestGetList. Each
 * method starts a new StringBuilder from UrlEndPoint and appends the route segment first.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class FotoProvider : Api
    {
        /// <summary>
        /// Route segment that follows UrlEndPoint in both requests.
        /// </summary>
        private const string FotoBridgeUriPath = "foto/bridge";

        public FotoProvider(string hostApplication, System.Guid publicToken)
            :
            base(
                hostApplication,
                publicToken
                )
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, FotoBridgeUriPath);
        }

        public BaseWebViewModel post(List<FotoWebInputModel> listFoto)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The list is handed to the helper as given; this method does no checks of its own.
            return requestPostList<BaseWebViewModel, FotoWebInputModel>(uri, listFoto, null);
        }

        public List<FotoWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // Added after the route segment, so the period applies to the foto bridge path.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<FotoWebViewModel>(uri);
        }
    }
}
