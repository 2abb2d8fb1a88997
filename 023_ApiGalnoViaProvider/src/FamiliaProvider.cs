/*
 * Uploads FamiliaWebInputModel lists to the familia/bridge route and reads FamiliaWebViewModel
 * lists for a date range. Each call builds its URL from UrlEndPoint on a new builder.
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
    public class FamiliaProvider : Api
    {
        private const string FamiliaBridgeUriPath = "familia/bridge";



        /// <summary>
        /// modDebug runs once per instance, after the base constructor has stored the host and
        /// token and before any request method can run.
        /// </summary>
        public FamiliaProvider(string hostAplication, Guid publicToken) : base(hostAplication, publicToken)
        {
            modDebug();
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, FamiliaBridgeUriPath);
        }

        public BaseWebViewModel post(List<FamiliaWebInputModel> familias)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, FamiliaWebInputModel>(uri, familias);
        }

        /// <summary>
        /// The date parameters follow the route on the builder, then requestGetList performs the
        /// GET.
        /// </summary>
        public List<FamiliaWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<FamiliaWebViewModel>(uri);
        }
    }
}
