/*
 * Client for the "subclasse/bridge" endpoint. The constructor calls modDebug on every new
 * instance. post sends a list of subclass input models to the bridge path through requestPostList.
 * list adds a date range and returns subclass view models from requestGetList. Each call builds a
 * new URI from UrlEndPoint with the same private path helper.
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
    public class SubclasseProvider : Api
    {
        private const string SubClasseBridgeUriPath = "subclasse/bridge";

        public SubclasseProvider(string hostAplication, Guid publicToken) : base(hostAplication, publicToken)
        {
            // Runs once per instance, after the base constructor, before any request method.
            modDebug();
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, SubClasseBridgeUriPath);
        }

        /// <summary>
        /// The list is passed unchanged to requestPostList; there is no bulk variant here.
        /// </summary>
        public BaseWebViewModel post(List<SubclasseWebInputModel> subclasses)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, SubclasseWebInputModel>(uri, subclasses);
        }

        public List<SubclasseWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            // Date parameters follow the path and are the only filter on the returned list.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<SubclasseWebViewModel>(uri);
        }
    }
}
