/*
 * Sends FilialWebInputModel lists to the filial/bridge route and reads FilialWebViewModel lists
 * for a date range. Unlike the other list methods here, it names the DataInicial and DataFinal
 * parameters itself and formats each date with toStringUrlSafe. Each call builds its URL fresh
 * from UrlEndPoint.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Util.Collections;
using ApiGalnoVia.Exceptions;
using Util.Extensions;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;

namespace ApiGalnoVia.Provider
{
    public class FilialProvider : Api
    {
        private const string FilialBridgeUriPath = "filial/bridge";

        public FilialProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, FilialBridgeUriPath);
        }

        public BaseWebViewModel post(List<FilialWebInputModel> filiais)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, FilialWebInputModel>(uri, filiais);
        }

        public List<FilialWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The two dates are added one by one, start first, each converted with
            // toStringUrlSafe. Renaming either key string changes the parameter name the server
            // receives.
            addUriParameter(uri, "DataInicial", dateRange.StartDate.toStringUrlSafe());
            addUriParameter(uri, "DataFinal", dateRange.EndDate.toStringUrlSafe());

            return requestGetList<FilialWebViewModel>(uri);
        }
    }
}
