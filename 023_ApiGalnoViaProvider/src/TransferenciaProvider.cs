/*
 * Wraps the "transferencia/bridge" endpoint. post sends a list of transfer input models to the
 * bridge path, and postBulk sends the same list to the "bulk" sub-path; both use requestPostList.
 * list adds a date range to the bridge path and returns transfer view models from requestGetList.
 * Each call builds its URI from scratch off UrlEndPoint.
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
    public class TransferenciaProvider : Api
    {
        public const string TransferenciaBridgeUriPath = "transferencia/bridge";

        public TransferenciaProvider(string hostAplication, Guid publicToken) : base(hostAplication, publicToken) { }
        /// <summary>
        /// Private helper shared by all three request methods so they start from one route.
        /// </summary>
        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, TransferenciaBridgeUriPath);
        }

        public BaseWebViewModel post(List<TransferenciaWebInputModel> listTransferencia)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, TransferenciaWebInputModel>(uri, listTransferencia);
        }

        public BaseWebViewModel postBulk(List<TransferenciaWebInputModel> listTransferencia)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // Appended after the bridge path; the call order fixes where "bulk" appears.
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, TransferenciaWebInputModel>(uri, listTransferencia);
        }

        public List<TransferenciaWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // Added once the path is complete; the whole period comes back without skip or take.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<TransferenciaWebViewModel>(uri);
        }
    }
}
