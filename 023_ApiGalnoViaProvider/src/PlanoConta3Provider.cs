using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the PlanoConta3 endpoints, with the same shape as the other PlanoConta providers.
    /// </summary>
    public class PlanoConta3Provider : Api
    {
        #region Constantes
        /// <summary>
        /// Only the third-level path. The other levels use separate providers.
        /// </summary>
        private const string PlanoConta3BridgeUriPath = "planoConta3/bridge";
        #endregion

        #region Construtor
        public PlanoConta3Provider(string hostAplication, System.Guid publicToken) : base(hostAplication, publicToken)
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
            addUriPath(uri, PlanoConta3BridgeUriPath);
        }
        #endregion

        #region Metodos Http
        /// <summary>
        /// Incluir registro PlanoConta3
        /// </summary>
        /// <param name="listPlanoConta3">Registro PlanoConta3 que será incluido</param>
        /// <returns>Registro PlanoConta3 incluído</returns>
        public BaseWebViewModel post(List<PlanoConta3WebInputModel> listPlanoConta3)
        {
            // A fresh builder per call keeps each request's path separate.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // The list is posted as one batch and answered with one result.
            return requestPostList<BaseWebViewModel, PlanoConta3WebInputModel>(uri, listPlanoConta3, null);
        }

        /// <summary>
        /// Obter lista dos registros PlanoConta3
        /// </summary>
        /// <param name="dateRange">Começo e Fim da periodo selecionado.</param>
        /// <returns>Lista PlanoConta3 registrados</returns>
        public List<PlanoConta3WebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The range becomes the query string and so goes after the path.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<PlanoConta3WebViewModel>(uri);
        }
        #endregion
    }
}
