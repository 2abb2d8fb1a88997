/*
 * Client for the manifestoDestinatario bridge route. post and postBulk send the same
 * ManifestoDestinatarioWebInputModel list and differ only by a trailing "bulk" segment. list reads
 * view models for a period. Every method starts a new StringBuilder at UrlEndPoint and calls
 * configDefaultUriPath before anything else.
 */
using System.Collections.Generic;
using System.Text;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class ManifestoDestinatarioProvider : Api
    {
        /// <summary>
        /// Public route segment, readable from outside the class, placed right after UrlEndPoint.
        /// </summary>
        public const string ManifestoDestinatarioBridgeUriPath = "manifestoDestinatario/bridge";

        public ManifestoDestinatarioProvider(string hostApplication, System.Guid publicToken)
            :
            base(
                hostApplication,
                publicToken
                )
        {
        }

        /// <summary>
        /// Holds the one step every request shares; any extra segment must come after it.
        /// </summary>
        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ManifestoDestinatarioBridgeUriPath);
        }

        public BaseWebViewModel post(List<ManifestoDestinatarioWebInputModel> listManifestoDestinatario)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, ManifestoDestinatarioWebInputModel>(uri, listManifestoDestinatario, null);
        }

        public BaseWebViewModel postBulk(List<ManifestoDestinatarioWebInputModel> listManifestoDestinatario)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            // Appended after the route, so the path reads UrlEndPoint,
            // manifestoDestinatario/bridge, bulk; swapping the calls would break that order.
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, ManifestoDestinatarioWebInputModel>(uri, listManifestoDestinatario, null);
        }

        public List<ManifestoDestinatarioWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // Period parameters are added only once the path is complete.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<ManifestoDestinatarioWebViewModel>(uri);
        }
    }
}
