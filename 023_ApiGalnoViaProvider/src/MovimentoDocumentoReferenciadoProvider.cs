/*
 * Client for the movimentoDocumentoReferenciado bridge route. post sends a list of
 * referenced-document input models, and list reads view models for a period. Both build a new URI
 * from UrlEndPoint and the route segment. Here configDefaultUriPath is public, so outside code can
 * also append this route to a builder of its own.
 */
using System.Collections.Generic;
using System.Text;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class MovimentoDocumentoReferenciadoProvider : Api
    {
        /// <summary>
        /// Public route segment; its constant name lacks the Bridge part used by the others, but
        /// the value still ends in /bridge.
        /// </summary>
        public const string MovimentoDocumentoReferenciadoUriPath = "movimentoDocumentoReferenciado/bridge";

        public MovimentoDocumentoReferenciadoProvider(string applicationHost, System.Guid publicToken)
            :
            base(
                applicationHost,
                publicToken
                )
        {
        }

        /// <summary>
        /// Public here, so a caller may pass any StringBuilder to it; it only appends the route
        /// segment.
        /// </summary>
        public void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, MovimentoDocumentoReferenciadoUriPath);
        }

        public BaseWebViewModel post(List<MovimentoDocumentoReferenciadoWebInputModel> listDocReferenciado)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, MovimentoDocumentoReferenciadoWebInputModel>(uri, listDocReferenciado, null);
        }

        public List<MovimentoDocumentoReferenciadoWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // The period is added after the route segment.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<MovimentoDocumentoReferenciadoWebViewModel>(uri);
        }
    }
}
