using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the PlanoConta2 endpoints, with the same shape as the other PlanoConta providers.
    /// </summary>
    public class PlanoConta2Provider : Api
    {
        #region Constantes
        /// <summary>
        /// Only the second-level path. Posting here does not touch the other levels.
        /// </summary>
        private const string PlanoConta2BridgeUriPath = "planoConta2/bridge";
        #endregion

        #region Construtor
        public PlanoConta2Provider(string hostAplication, System.Guid publicToken) : base(hostAplication, publicToken)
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
            addUriPath(uri, PlanoConta2BridgeUriPath);
        }
        #endregion

        #region Metodos Http
        /// <summary>
        /// Incluir registro PlanoConta2
        /// </summary>
        /// <param name="listPlanoConta2">Registro PlanoConta2 que será incluido</param>
        /// <returns>Registro PlanoConta2 incluído</returns>
        public BaseWebViewModel post(List<PlanoConta2WebInputModel> listPlanoConta2)
        {
            // Each call starts from the bare endpoint so segments do not pile up.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // One request carries the list, and one result comes back for it.
            return requestPostList<BaseWebViewModel, PlanoConta2WebInputModel>(uri, listPlanoConta2, null);
        }

        /// <summary>
        /// Obter lista dos registros PlanoConta2
        /// </summary>
        /// <param name="dateRange">Começo e Fim da periodo selecionado.</param>
        /// <returns>Lista PlanoConta2 registrados</returns>
        public List<PlanoConta2WebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The query parameters for the range must come after the path.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<PlanoConta2WebViewModel>(uri);
        }
        #endregion
    }
}
