/*
 * Client for the grupo bridge route. post sends GrupoWebInputModel items and list reads
 * GrupoWebViewModel items for a date range, both through base-class helpers. Unlike the other
 * providers with a host and token constructor, this one also calls modDebug during construction.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class GrupoProvider : Api
    {
        /// <summary>
        /// Route segment appended after UrlEndPoint in each request.
        /// </summary>
        private const string GrupoBridgeUriPath = "grupo/bridge";

        public GrupoProvider(string hostAplication, System.Guid publicToken)
            :
            base(
                hostAplication,
                publicToken
                )
        {
            // Runs once per instance, after the base constructor and before any request method can
            // be called on the object.
            modDebug();
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, GrupoBridgeUriPath);
        }

        public BaseWebViewModel post(List<GrupoWebInputModel> grupos)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, GrupoWebInputModel>(uri, grupos, null);
        }

        public List<GrupoWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The date range is added after the route segment is in place.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<GrupoWebViewModel>(uri);
        }
    }
}
