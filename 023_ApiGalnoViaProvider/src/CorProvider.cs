/*
 * Uploads CorWebInputModel lists to the cor/bridge route and reads CorWebViewModel lists for a
 * period. Both methods build a fresh URL from UrlEndPoint and the public route constant, then hand
 * it to an inherited request helper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using ApiGalnoVia.Exceptions;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class CorProvider : Api
    {
        public const string CorBridgeUriPath = "cor/bridge";

        public CorProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, CorBridgeUriPath);
        }

        /// <summary>
        /// The list is forwarded unchanged. requestPostList is typed with BaseWebViewModel for the
        /// reply and CorWebInputModel for the items.
        /// </summary>
        public BaseWebViewModel post(List<CorWebInputModel> listCor)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, CorWebInputModel>(uri, listCor);
        }

        /// <summary>
        /// periodo is turned into URI parameters by addUriParameterDataInicialFinal once the route
        /// is in place.
        /// </summary>
        public List<CorWebViewModel> list(DateRangeVr periodo)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<CorWebViewModel>(uri);
        }
    }
}
