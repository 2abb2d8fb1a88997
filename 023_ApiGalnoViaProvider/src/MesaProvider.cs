/*
 * Client for the mesa bridge route. post sends MesaWebInputModel items, and list fetches
 * MesaWebViewModel items for a date range. Both rebuild the URI from UrlEndPoint on every call and
 * append the route segment before anything else.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class MesaProvider : Api
    {
        /// <summary>
        /// Route segment shared by both requests.
        /// </summary>
        private const string MesaBridgeUriPath = "mesa/bridge";

        public MesaProvider(string hostApplication, System.Guid publicToken)
            :
            base(
                hostApplication,
                publicToken
                )
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, MesaBridgeUriPath);
        }

        public BaseWebViewModel post(List<MesaWebInputModel> listMesa)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The null third argument matches every other post in this class.
            return requestPostList<BaseWebViewModel, MesaWebInputModel>(uri, listMesa, null);
        }

        public List<MesaWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The date range is applied after the route segment.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<MesaWebViewModel>(uri);
        }
    }
}
