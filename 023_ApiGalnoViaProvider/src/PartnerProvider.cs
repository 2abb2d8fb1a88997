using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the partner endpoints. Its constructor parameter is named urlEndPoint but goes to
    /// the same base argument as the host in the other providers.
    /// </summary>
    public class PartnerProvider : Api
    {
        #region Constantes
        /// <summary>
        /// This path is public, so code outside the class may use it.
        /// </summary>
        public const string partnerBridgeUriPath = "partner/bridge";
        #endregion

        #region Variáveis
        #endregion

        #region Construtor
        public PartnerProvider
        (
            string urlEndPoint,
            System.Guid publicToken
        )
            : base(urlEndPoint, publicToken)
        { }
        #endregion

        #region Configurar variáveis da URI
        /// <summary>
        /// Define o caminho padrão (a maioria das chamdas das methodos partilha do mesmo caminho, com 
        /// isso facilita a modificação do caminho para todos methodos.
        /// </summary>
        /// <param name="uri">Uri que será compartilhado por todas chamadas</param>
        public void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, partnerBridgeUriPath);
        }
        #endregion

        #region Metodos Http
        public BaseWebViewModel post(List<PartnerWebInputModel> listPartner)
        {
            // A new builder per call keeps the partner path from being appended twice.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // The list goes in one request and gets back one result for the batch.
            return requestPostList<BaseWebViewModel, PartnerWebInputModel>(uri, listPartner, null);
        }

        public List<PartnerWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The range is appended after the path as query parameters.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<PartnerWebViewModel>(uri);
        }
        #endregion
    }
}
