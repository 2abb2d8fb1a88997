/*
 * Posts ContaBancariaWebInputModel lists to the contaBancaria/bridge route and reads
 * ContaBancariaWebViewModel lists for a date range. Each request URL is built from scratch on
 * UrlEndPoint plus the route.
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
    public class ContaBancariaProvider : Api
    {
        private const string ContaBancariaBridgeUriPath = "contaBancaria/bridge";

        /// <summary>
        /// Both arguments go straight to the Api base constructor; this class adds nothing at
        /// construction, so the connection settings live in the base.
        /// </summary>
        public ContaBancariaProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ContaBancariaBridgeUriPath);
        }

        public BaseWebViewModel post(List<ContaBancariaWebInputModel> listContaBancaria)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, ContaBancariaWebInputModel>(uri, listContaBancaria);
        }

        /// <summary>
        /// Date parameters are added only after configDefaultUriPath, which keeps them behind the
        /// route on the shared builder.
        /// </summary>
        public List<ContaBancariaWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<ContaBancariaWebViewModel>(uri);
        }
    }
}
