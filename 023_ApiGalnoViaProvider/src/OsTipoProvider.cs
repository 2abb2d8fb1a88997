using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the service order type endpoints. Its constant and path method are public.
    /// </summary>
    public class OsTipoProvider : Api
    {
        #region Constantes
        /// <summary>
        /// This path is public, so code outside the class may depend on it as well as both methods
        /// here.
        /// </summary>
        public const string OsTipoBridgeUriPath = "osTipo/bridge";
        #endregion

        #region Variáveis
        #endregion

        #region Construtor
        public OsTipoProvider
        (
            string hostApplication,
            System.Guid publicToken
        )
            : base(hostApplication, publicToken)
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
            addUriPath(uri, OsTipoBridgeUriPath);
        }
        #endregion

        #region Metodos Http
        public BaseWebViewModel post(List<OsTipoWebInputModel> listOsTipo)
        {
            // Each call starts from the bare endpoint so no earlier path stays in the URI.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // The whole list is posted at once and answered with a single result.
            return requestPostList<BaseWebViewModel, OsTipoWebInputModel>(uri, listOsTipo, null);
        }

        /// <summary>
        /// Obtém a lista de ordem de tipo
        /// </summary>
        /// <param name="periodo">Start e End de data</param>
        /// <returns>Lista de tipo das ordens de serviço</returns>
        public List<OsTipoWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The date range comes last, as query parameters after the path.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<OsTipoWebViewModel>(uri);
        }
        #endregion
    }
}
