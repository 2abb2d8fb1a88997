using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the service order movement endpoints. It sends batches to the bridge path and
    /// reads back the records in a date range. The host and token go to the base class.
    /// </summary>
    public class MovimentoOsProvider : Api
    {
        #region Constantes
        /// <summary>
        /// All calls in this class start from this path, so changing it moves every call at once.
        /// </summary>
        private const string MovimentoOsBridgeUriPath = "movimentoOs/bridge";
        #endregion

        #region Construtor
        public MovimentoOsProvider(string hostApplication, System.Guid publicToken) : base(hostApplication, publicToken)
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
            addUriPath(uri, MovimentoOsBridgeUriPath);
        }
        #endregion

        #region Metodos Http
        /// <summary>
        /// Incluir registro MovimentoOs
        /// </summary>
        /// <param name="listMovimentoOs">Registro MovimentoOs que será incluido</param>
        /// <returns>Registro MovimentoOs incluído</returns>
        public BaseWebViewModel post(List<MovimentoOsWebInputModel> listMovimentoOs)
        {
            // A new builder on each call keeps paths from earlier calls off this request.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            // The resource path has to be added before anything else is appended to the endpoint.
            configDefaultUriPath(uri);

            // The whole list goes in one request, and a single result comes back for the batch
            // rather than one per record.
            return requestPostList<BaseWebViewModel, MovimentoOsWebInputModel>(uri, listMovimentoOs, null);
        }

        /// <summary>
        /// Lista de Movimento OS de acordo com o periodo solicitado.
        /// </summary>
        /// <param name="dateRange">Início e fim da listagem.</param>
        /// <returns>Lista de Movimento OS</returns>
        public List<MovimentoOsWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The date range goes after the path because it is added as query parameters, and
            // those must follow the path.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<MovimentoOsWebViewModel>(uri);
        }
        #endregion
    }
}
