/*
 * Uploads ContaBancariaCarteiraWebInputModel lists to the contaBancariaCarteira/bridge route and
 * reads ContaBancariaCarteiraWebViewModel lists for a date range. Both methods build the URL from
 * UrlEndPoint and the route on a fresh builder, then delegate the HTTP work to inherited helpers.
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
    public class ContaBancariaCarteiraProvider : Api
    {
        private const string ContaBancariaCarteiraBridgeUriPath = "contaBancariaCarteira/bridge";

        public ContaBancariaCarteiraProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ContaBancariaCarteiraBridgeUriPath);
        }

        public BaseWebViewModel post(List<ContaBancariaCarteiraWebInputModel> listContaBancaria)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, ContaBancariaCarteiraWebInputModel>(uri, listContaBancaria);
        }

        /// <summary>
        /// The route goes on first and addUriParameterDataInicialFinal second, so the date
        /// parameters follow the path. The GET is then sent by requestGetList with the view-model
        /// type as its only type argument.
        /// </summary>
        public List<ContaBancariaCarteiraWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<ContaBancariaCarteiraWebViewModel>(uri);
        }
    }
}
