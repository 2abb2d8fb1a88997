/*
 * Client calls for the pessoa/bridge route. post and postBulk send the same CliForWebInputModel
 * list to the route and to its bulk sub-route. list reads CliForWebViewModel records filtered by a
 * date range. Each method starts from UrlEndPoint on a new builder and adds the route before
 * anything else.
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
    public class CliForProvider : Api
    {
        /// <summary>
        /// The route text is pessoa/bridge rather than something built from the class name, so
        /// search for pessoa when tracing these requests.
        /// </summary>
        private const string CliForBridgeUriPath = "pessoa/bridge";

        public CliForProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, CliForBridgeUriPath);
        }

        public BaseWebViewModel post(List<CliForWebInputModel> clientes)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, CliForWebInputModel>(uri, clientes);
        }

        /// <summary>
        /// Differs from post only by the bulk segment added after the bridge path. The caller's
        /// list goes out as is.
        /// </summary>
        public BaseWebViewModel postBulk(List<CliForWebInputModel> clientes)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, CliForWebInputModel>(uri, clientes);
        }

        public List<CliForWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<CliForWebViewModel>(uri);
        }
    }
}
