/*
 * Talks to the "servidorEmail/bridge" endpoint through the Api base class. post sends a list of
 * mail server input models to the bridge path with requestPostList. list adds a date range and
 * returns the matching view models from requestGetList. There is no bulk variant, and every call
 * builds a fresh URI from UrlEndPoint.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using Util.Collections;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using System.Net.Http;
using ApiGalnoVia.ViewModel;

namespace ApiGalnoVia.Provider
{
    public class ServidorEmailProvider : Api
    {
        /// <summary>
        /// Public constant, unlike in most providers here, so other code can read the path.
        /// </summary>
        public const string ServidorEmailUriPath = "servidorEmail/bridge";

        public ServidorEmailProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken) { }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ServidorEmailUriPath);
        }

        public BaseWebViewModel post(List<ServidorEmailWebInputModel> listServidorEmail)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, ServidorEmailWebInputModel>(uri, listServidorEmail);
        }
        /// <summary>
        /// Returns whatever requestGetList yields for the period; no paging parameters are added.
        /// </summary>
        public List<ServidorEmailWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // Added after the path so the date parameters come behind the route.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<ServidorEmailWebViewModel>(uri);
        }
    }
}
