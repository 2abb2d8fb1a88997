using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the PlanoConta1 endpoints. PlanoConta2 and PlanoConta3 have their own providers
    /// with matching shapes.
    /// </summary>
    public class PlanoConta1Provider : Api
    {
        #region Constantes
        /// <summary>
        /// Only the first-level path. The other levels use their own paths in separate providers.
        /// </summary>
        private const string PlanoConta1BridgeUriPath = "planoConta1/bridge";
        #endregion

        #region Construtor
        public PlanoConta1Provider(string hostAplication, System.Guid publicToken) : base(hostAplication, publicToken)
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
            addUriPath(uri, PlanoConta1BridgeUriPath);
        }
        #endregion

        #region Metodos Http
        /// <summary>
        /// Incluir registro PlanoConta1
        /// </summary>
        /// <param name="listPlanoConta1">Registro PlanoConta1 que será incluido</param>
        /// <returns>Registro PlanoConta1 incluído</returns>
        public BaseWebViewModel post(List<PlanoConta1WebInputModel> listPlanoConta1)
        {
            // A new builder per call keeps this URI free of other segments.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // The whole list goes in one request, and the result covers the batch.
            return requestPostList<BaseWebViewModel, PlanoConta1WebInputModel>(uri, listPlanoConta1, null);
        }

        /// <summary>
        /// Obter lista dos registros PlanoConta1
        /// </summary>
        /// <param name="dateRange">Começo e Fim da periodo selecionado.</param>
        /// <returns>Lista PlanoConta1 registrados</returns>
        public List<PlanoConta1WebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The range follows the path because it becomes the query string.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<PlanoConta1WebViewModel>(uri);
        }
        #endregion
    }
}
