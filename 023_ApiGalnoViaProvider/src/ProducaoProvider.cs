using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the production order endpoints. The class name says Producao, but the path it
    /// targets is ordemProducao.
    /// </summary>
    public class ProducaoProvider : Api
    {
        #region Constantes
        /// <summary>
        /// Every call in this class goes to this path, whatever the class name suggests.
        /// </summary>
        private const string ProducaoBridgeUriPath = "ordemProducao/bridge";
        #endregion

        #region Construtor
        public ProducaoProvider(string hostApplication, System.Guid publicToken) : base(hostApplication, publicToken)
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
            addUriPath(uri, ProducaoBridgeUriPath);
        }
        #endregion

        #region Metodos Http
        /// <summary>
        /// Incluir registro Producao
        /// </summary>
        /// <param name="listProducoes">Registro Producao que será incluido</param>
        /// <returns>Registro Producao incluído</returns>
        public BaseWebViewModel post(List<ProducaoWebInputModel> listProducoes)
        {
            // A new builder per request keeps this URI independent of other calls.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // The whole list goes in one request and gets back one result.
            return requestPostList<BaseWebViewModel, ProducaoWebInputModel>(uri, listProducoes, null);
        }

        /// <summary>
        /// Obter lista de Producaos.
        /// </summary>
        /// <param name="periodo">Início e fim da listagem.</param>
        /// <returns>Lista Producaos</returns>
        public List<ProducaoWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The range is appended after the path as query parameters.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<ProducaoWebViewModel>(uri);
        }
        #endregion
    }
}
