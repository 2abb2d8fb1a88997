/*
 * Wraps the "setor/bridge" endpoint. post adds the bridge path to a builder started from
 * UrlEndPoint and sends a list of sector input models through requestPostList. list adds the same
 * path and a date range, then reads sector view models with requestGetList. The path helper is
 * public, so callers can build the same route themselves.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using Util.Collections;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using System.Net.Http;
using ApiGalnoVia.ViewModel;

namespace ApiGalnoVia.Provider
{
    public class SetorProvider : Api
    {
        public const string SetorBridgePathUri = "setor/bridge";
        public SetorProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken) { }
        /// <summary>
        /// Public, so a caller's own builder can receive the sector path; both request methods call
        /// it first.
        /// </summary>
        public void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, SetorBridgePathUri);
        }
        public BaseWebViewModel post(List<SetorWebInputModel> listSetor)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, SetorWebInputModel>(uri, listSetor);
        }
        /// <summary>
        /// Only the date range filters the result; there is no skip or take.
        /// </summary>
        public List<SetorWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<SetorWebViewModel>(uri);
        }
    }
}
