/*
 * Client for the marca bridge route. post sends MarcaWebInputModel items through requestPostList,
 * and list reads MarcaWebViewModel items for a date range through requestGetList. Each call builds
 * its own URI from UrlEndPoint and the route segment.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class MarcaProvider : Api
    {
        /// <summary>
        /// Route segment placed after UrlEndPoint in both requests.
        /// </summary>
        private const string MarcaBridgeUriPath = "marca/bridge";

        public MarcaProvider(string hostAplication, System.Guid publicToken)
            :
            base(
                hostAplication,
                publicToken
                )
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, MarcaBridgeUriPath);
        }

        public BaseWebViewModel post(List<MarcaWebInputModel> listMarca)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // Returns whatever BaseWebViewModel the helper gives back; there is no handling of its
            // own here.
            return requestPostList<BaseWebViewModel, MarcaWebInputModel>(uri, listMarca, null);
        }

        public List<MarcaWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The range follows the route segment on the URI.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<MarcaWebViewModel>(uri);
        }
    }
}
