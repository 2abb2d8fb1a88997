/*
 * Uploads FeriadoWebInputModel lists to the feriado/bridge route and reads FeriadoWebViewModel
 * lists for a period. Each call starts a fresh builder from UrlEndPoint plus the public route
 * constant.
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
    public class FeriadoProvider : Api
    {
        public const string FeriadoBridgeUriPath = "feriado/bridge";

        public FeriadoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, FeriadoBridgeUriPath);
        }

        /// <summary>
        /// The list is forwarded unchanged. The reply is read as BaseWebViewModel.
        /// </summary>
        public BaseWebViewModel post(List<FeriadoWebInputModel> listFeriado)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, FeriadoWebInputModel>(uri, listFeriado);
        }

        /// <summary>
        /// periodo becomes URI parameters after the route, and requestGetList returns the typed
        /// list.
        /// </summary>
        public List<FeriadoWebViewModel> list(DateRangeVr periodo)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<FeriadoWebViewModel>(uri);
        }
    }
}
