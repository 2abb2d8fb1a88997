/*
 * Sends lists of CidadesWebInputModel to the cidades/bridge route and reads CidadesWebViewModel
 * lists back for a date range. Each public method seeds a fresh StringBuilder with the inherited
 * UrlEndPoint, so no URL text carries over between calls. It adds the bridge path through
 * configDefaultUriPath, then any extra segment or date parameters, and passes the builder to an
 * inherited request helper.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Util.Collections;
using ApiGalnoVia.Exceptions;

namespace ApiGalnoVia.Provider
{
    public class CidadeProvider : Api
    {
        private const string CidadeBridgeUriPath = "cidades/bridge";

        public CidadeProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, CidadeBridgeUriPath);
        }

        public BaseWebViewModel post(List<CidadesWebInputModel> cidades)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, CidadesWebInputModel>(uri, cidades);
        }

        /// <summary>
        /// Same request as post except for the extra bulk segment. That segment is added after
        /// configDefaultUriPath, so it follows the bridge path on the shared builder. The list is
        /// forwarded unchanged.
        /// </summary>
        public BaseWebViewModel postBulk(List<CidadesWebInputModel> cidades)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, CidadesWebInputModel>(uri, cidades);
        }

        public List<CidadesWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<CidadesWebViewModel>(uri);
        }
    }
}
