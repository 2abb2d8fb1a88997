/*
 * Sends ContaBancariaMovWebInputModel lists to the contaBancariaMov/bridge route and fetches
 * ContaBancariaMovWebViewModel lists between two dates. No URL state survives a call, since each
 * method seeds a new StringBuilder with UrlEndPoint.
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
    public class ContaBancariaMovProvider : Api
    {
        private const string ContaBancariaMovBridgeUriPath = "contaBancariaMov/bridge";

        public ContaBancariaMovProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ContaBancariaMovBridgeUriPath);
        }

        /// <summary>
        /// The list is passed through unchanged. requestPostList is typed with BaseWebViewModel for
        /// the reply and ContaBancariaMovWebInputModel for the items.
        /// </summary>
        public BaseWebViewModel post(List<ContaBancariaMovWebInputModel> listContaBancariaMov)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, ContaBancariaMovWebInputModel>(uri, listContaBancariaMov);
        }

        /// <summary>
        /// dateRange becomes URI parameters through addUriParameterDataInicialFinal after the
        /// bridge path is added, and requestGetList sends the GET.
        /// </summary>
        public List<ContaBancariaMovWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<ContaBancariaMovWebViewModel>(uri);
        }
    }
}
