/*
 * Client for the icmsUfs bridge route. post forwards a list of IcmsUfsWebInputModel to
 * requestPostList and returns a BaseWebViewModel. list gets IcmsUfsWebViewModel items for a date
 * range from requestGetList. Each call builds its URI from scratch, starting at UrlEndPoint.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class IcmsUfsProvider : Api
    {
        /// <summary>
        /// Route segment that prefixes every path this class builds after UrlEndPoint.
        /// </summary>
        private const string IcmsUfsBridgeUriPath = "icmsUfs/bridge";

        public IcmsUfsProvider(string hostApplication, System.Guid publicToken)
            :
            base(
                hostApplication,
                publicToken
                )
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, IcmsUfsBridgeUriPath);
        }

        public BaseWebViewModel post(List<IcmsUfsWebInputModel> listIcmsUfs)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The third helper argument is null here, as in every post in this class.
            return requestPostList<BaseWebViewModel, IcmsUfsWebInputModel>(uri, listIcmsUfs, null);
        }

        public List<IcmsUfsWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The range is applied after the route segment is in place.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<IcmsUfsWebViewModel>(uri);
        }
    }
}
