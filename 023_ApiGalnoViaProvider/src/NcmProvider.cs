using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the Ncm endpoints. It has a plain post, a bulk post and a date-range listing.
    /// </summary>
    public class NcmProvider : Api
    {
        #region Constantes
        /// <summary>
        /// Every method's URI starts with this path. The bulk call adds one more segment to it.
        /// </summary>
        private const string NcmBridgeUriPath = "ncm/bridge";
        #endregion

        #region Construtor
        public NcmProvider(string hostApplication, System.Guid publicToken) : base(hostApplication, publicToken)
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
            addUriPath(uri, NcmBridgeUriPath);
        }
        #endregion

        #region Metodos Http
        /// <summary>
        /// Adicionar um registro de Ncm
        /// </summary>
        /// <param name="listNcm">Registros de Ncm que serão adicionados</param>
        /// <returns>Registro adicionado</returns>
        public BaseWebViewModel post(List<NcmWebInputModel> listNcm)
        {
            // A new builder per request keeps each call's URI independent.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // The list goes in a single request, and one result describes the whole batch.
            return requestPostList<BaseWebViewModel, NcmWebInputModel>(uri, listNcm, null);
        }

        /// <summary>
        /// Post para registro de Ncm na Bridge
        /// </summary>
        /// <param name="listNcm">Representa a lista de Ncm, como a coleção de dados para persistência na Bridge</param>
        /// <returns>Retorna a lista de Ncm com os IDs no data base</returns>
        public BaseWebViewModel postBulk(List<NcmWebInputModel> listNcm)
        {
            // The bulk call starts from a clean builder so its extra segment stays out of other
            // calls.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The path becomes "ncm/bridge/bulk". This is the only difference from post.
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, NcmWebInputModel>(uri, listNcm, null);
        }

        /// <summary>
        /// Consulta lista de Ncm
        /// </summary>
        /// <param name="dateRange">Começo e Fim do periodo filtrado.</param>
        /// <returns>Lista de Ncm</returns>
        public List<NcmWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The range becomes query parameters and has to follow the full path.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<NcmWebViewModel>(uri);
        }
        #endregion
    }
}
