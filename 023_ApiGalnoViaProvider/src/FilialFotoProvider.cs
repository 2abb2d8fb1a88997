/*
 * Posts FilialFotoWebInputModel lists to the filialFoto/bridge route and reads
 * FilialFotoWebViewModel lists for a date range. Both methods build a fresh URL from UrlEndPoint
 * and the route before calling an inherited request helper.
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
    public class FilialFotoProvider : Api
    {
        private const string FilialFotoBridgeUriPath = "filialFoto/bridge";

        public FilialFotoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, FilialFotoBridgeUriPath);
        }

        public BaseWebViewModel post(List<FilialFotoWebInputModel> filiais)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, FilialFotoWebInputModel>(uri, filiais);
        }

        /// <summary>
        /// The date bounds are added through addUriParameterDataInicialFinal after
        /// configDefaultUriPath, so they come behind the route.
        /// </summary>
        public List<FilialFotoWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<FilialFotoWebViewModel>(uri);
        }
    }
}
