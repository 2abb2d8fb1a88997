/*
 * Sends CstWebInputModel lists to the cst/bridge route and fetches CstWebViewModel lists for a
 * period. Every call starts a new builder from UrlEndPoint, so calls do not affect each other.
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
    public class CstProvider : Api
    {
        /// <summary>
        /// Public, so code outside the class can read the route text.
        /// </summary>
        public const string CstBridgeUriPath = "cst/bridge";

        public CstProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, CstBridgeUriPath);
        }

        public BaseWebViewModel post(List<CstWebInputModel> listCst)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, CstWebInputModel>(uri, listCst);
        }

        /// <summary>
        /// The period parameters are appended after the route, and requestGetList returns the typed
        /// list.
        /// </summary>
        public List<CstWebViewModel> list(DateRangeVr periodo)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<CstWebViewModel>(uri);
        }
    }
}
