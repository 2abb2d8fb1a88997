/*
 * Client for the "relComissaoResumoPorVendedor/bridge" endpoint. post and postBulk each send a
 * list of commission summary input models through requestPostList; postBulk also adds a "bulk"
 * segment after the bridge path. list adds a date range and returns the summary view models from
 * requestGetList. Every method starts a fresh builder from UrlEndPoint and adds the bridge path
 * first.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class RelComissaoResumoPorVendedorProvider : Api
    {
        /// <summary>
        /// Public constant, so other code can refer to the same path.
        /// </summary>
        public const string RelComissaoResumoPorVendedorBridgeUriPath = "relComissaoResumoPorVendedor/bridge";

        public RelComissaoResumoPorVendedorProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken) { }

        /// <summary>
        /// Public, so a caller can add this report's bridge path to its own builder; the three
        /// request methods here all rely on it.
        /// </summary>
        public void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, RelComissaoResumoPorVendedorBridgeUriPath);
        }

        public BaseWebViewModel post(List<RelComissaoResumoPorVendedorWebInputModel> listRelComissaoResumoPorVendedor)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, RelComissaoResumoPorVendedorWebInputModel>(uri, listRelComissaoResumoPorVendedor);
        }

        public BaseWebViewModel postBulk(List<RelComissaoResumoPorVendedorWebInputModel> listRelComissaoResumoPorVendedor)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // Comes after the bridge path; swapping the two calls would put "bulk" before it.
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, RelComissaoResumoPorVendedorWebInputModel>(uri, listRelComissaoResumoPorVendedor);
        }

        public List<RelComissaoResumoPorVendedorWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The date range is the only filter; there is no skip or take, so the whole period
            // comes back in one list.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<RelComissaoResumoPorVendedorWebViewModel>(uri);
        }
    }
}
