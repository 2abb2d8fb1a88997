using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the movement endpoints. It has a plain post, a bulk post and a date-range
    /// listing.
    /// </summary>
    public class MovimentoProvider : Api
    {
        #region Constantes
        /// <summary>
        /// This base path is shared by every method here, including the bulk variant.
        /// </summary>
        private const string MovimentoBridgeUriPath = "movimento/bridge";
        #endregion

        #region Construtor
        public MovimentoProvider(string hostApplication, System.Guid publicToken) : base(hostApplication, publicToken)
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
            addUriPath(uri, MovimentoBridgeUriPath);
        }
        #endregion

        #region Metodos Http
        /// <summary>
        /// Incluir registro Movimento
        /// </summary>
        /// <param name="listMovimentos">Registro Movimento que será incluido</param>
        /// <returns>Registro Movimento incluído</returns>
        public BaseWebViewModel post(List<MovimentoWebInputModel> listMovimentos)
        {
            // Each call starts from the bare endpoint, so no path from another call can leak in.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // One request carries the whole list and returns one result for the batch.
            return requestPostList<BaseWebViewModel, MovimentoWebInputModel>(uri, listMovimentos, null);
        }

        /// <summary>
        /// Post para registro de venda de Movimentos na Bridge
        /// </summary>
        /// <param name="listMovimentos">Representa a lista de vendas de Movimentos, como a coleção de dados para persistência na Bridge</param>
        /// <returns>Retorna as vendas de Movimentos com os IDs no data base</returns>
        public BaseWebViewModel postBulk(List<MovimentoWebInputModel> listMovimentos)
        {
            // The bulk call needs its own builder because it adds a segment after the base path.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The path becomes "movimento/bridge/bulk". This segment must come after the base path
            // and before any query string.
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, MovimentoWebInputModel>(uri, listMovimentos, null);
        }

        /// <summary>
        /// Consulta lista de Movimentos
        /// </summary>
        /// <param name="dateRange">Começo e Fim do periodo filtrado.</param>
        /// <returns>Lista de Movimentos</returns>
        public List<MovimentoWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The date range is appended as query parameters, so it must come after the path.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<MovimentoWebViewModel>(uri);
        }
        #endregion
    }
}
