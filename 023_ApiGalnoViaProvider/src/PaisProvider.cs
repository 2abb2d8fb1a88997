using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the country endpoints. It offers a batch post and a date-range listing.
    /// </summary>
    public class PaisProvider : Api
    {
        #region Constantes
        /// <summary>
        /// Both methods build on this path, so one change here moves both.
        /// </summary>
        private const string PaisBridgeUriPath = "pais/bridge";
        #endregion

        #region Construtor
        public PaisProvider(string hostApplication, System.Guid publicToken) : base(hostApplication, publicToken)
        { }
        #endregion

        #region Configurar variáveis da URI
        /// <summary>
        /// Define o caminho padrão (a maioria das chamdas das methodos partilha do mesmo caminho, com
        /// isso facilita a modificação do caminho para todos methodos.
        /// </summary>
        /// <param name="uri">Uri que será compartilhado por todas chamadas</param>
        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, PaisBridgeUriPath);
        }
        #endregion

        #region Metodos Http
        /// <summary>
        /// Incluir registro Pais
        /// </summary>
        /// <param name="listPaisWebInputModel">Registro Pais que será incluido</param>
        /// <returns>Registro Pais incluído</returns>
        public BaseWebViewModel post(List<PaisWebInputModel> listPaisWebInputModel)
        {
            // A fresh builder per call keeps the URI from carrying segments from another call.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // One request carries every record in the list, and one result comes back.
            return requestPostList<BaseWebViewModel, PaisWebInputModel>(uri, listPaisWebInputModel, null);
        }

        /// <summary>
        /// Obter lista de Pais.
        /// </summary>
        /// <param name="dateRange">Start e End de consulta.</param>
        /// <returns>Lista Pais</returns>
        public List<PaisWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The range parameters must follow the path because they form the query string.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<PaisWebViewModel>(uri);
        }
        #endregion
    }
}
