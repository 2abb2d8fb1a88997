/*
 * Client for the manifestoDestinatarioEvento bridge route. post sends a list of input models with
 * requestPostList and returns a BaseWebViewModel. list reads view models for a period with
 * requestGetList. Each call builds a new URI from UrlEndPoint followed by the route segment, so no
 * state is carried between calls.
 */
using System.Collections.Generic;
using System.Text;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class ManifestoDestinatarioEventoProvider : Api
    {
        /// <summary>
        /// Public, so other code can see which route this provider targets.
        /// </summary>
        public const string ManifestoDestinatarioEventoBridgeUriPath = "manifestoDestinatarioEvento/bridge";

        public ManifestoDestinatarioEventoProvider(string hostApplication, System.Guid publicToken)
            :
            base(
                hostApplication,
                publicToken
                )
        {
        }

        /// <summary>
        /// Both requests call this first, so the route always follows UrlEndPoint directly.
        /// </summary>
        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ManifestoDestinatarioEventoBridgeUriPath);
        }

        public BaseWebViewModel post(List<ManifestoDestinatarioEventoWebInputModel> listManifestoDestinatarioEvento)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, ManifestoDestinatarioEventoWebInputModel>(uri, listManifestoDestinatarioEvento, null);
        }


        public List<ManifestoDestinatarioEventoWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The period is appended to a URI that already has the route.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<ManifestoDestinatarioEventoWebViewModel>(uri);
        }
    }
}
