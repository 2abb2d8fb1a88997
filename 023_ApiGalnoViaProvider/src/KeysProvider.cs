/*
 * Client for the keys bridge route. post sends KeysWebInputModel items and returns a
 * BaseWebViewModel. list reads KeysWebViewModel items for a date range. Both build a new URI from
 * UrlEndPoint plus the route segment, so calls do not affect one another.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class KeysProvider : Api
    {
        /// <summary>
        /// Route segment written after UrlEndPoint for both requests.
        /// </summary>
        private const string KeysBridgeUriPath = "keys/bridge";

        public KeysProvider(string hostAplication, System.Guid publicToken)
            :
            base(
                hostAplication,
                publicToken
                )
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, KeysBridgeUriPath);
        }

        public BaseWebViewModel post(List<KeysWebInputModel> listKeys)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            // The route is set before the list is sent, so the POST goes to keys/bridge.
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, KeysWebInputModel>(uri, listKeys, null);
        }

        public List<KeysWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The date range is appended after the route segment.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<KeysWebViewModel>(uri);
        }
    }
}
