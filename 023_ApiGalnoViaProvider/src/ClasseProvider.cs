/*
 * Uploads ClasseWebInputModel lists to the classe/bridge route and fetches ClasseWebViewModel
 * lists by date range. Each call builds its own URL from UrlEndPoint plus the route.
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
    public class ClasseProvider : Api
    {
        private const string ClasseBridgeUriPath = "classe/bridge";

        /// <summary>
        /// modDebug runs on every instance, after the base constructor has received the host and
        /// token and before any request method can be called.
        /// </summary>
        public ClasseProvider(string hostAplication, Guid publicToken) : base(hostAplication, publicToken)
        {
            modDebug();
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ClasseBridgeUriPath);
        }

        public BaseWebViewModel post(List<ClasseWebInputModel> classes)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, ClasseWebInputModel>(uri, classes);
        }

        public List<ClasseWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<ClasseWebViewModel>(uri);
        }
    }
}
