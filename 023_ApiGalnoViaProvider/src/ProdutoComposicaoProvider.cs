using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the product composition endpoints. It offers a batch post and a date-range
    /// listing.
    /// </summary>
    public class ProdutoComposicaoProvider : Api
    {
        #region Constantes
        /// <summary>
        /// Both methods build on this path, so one change here moves both.
        /// </summary>
        private const string ProdutoComposicaoBridgeUriPath = "produtoComposicao/bridge";
        #endregion

        #region Construtor
        public ProdutoComposicaoProvider(string hostApplication, System.Guid publicToken) : base(hostApplication, publicToken)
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
            addUriPath(uri, ProdutoComposicaoBridgeUriPath);
        }
        #endregion

        #region Metodos Http
        /// <summary>
        /// Incluir registro ProdutoComposicao
        /// </summary>
        /// <param name="listProdutoComposicao">Registro ProdutoComposicao que será incluido</param>
        /// <returns>Registro ProdutoComposicao incluído</returns>
        public BaseWebViewModel post(List<ProdutoComposicaoWebInputModel> listProdutoComposicao)
        {
            // A fresh builder per call keeps the path from being appended more than once.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // The list is sent whole in one request and gets one result.
            return requestPostList<BaseWebViewModel, ProdutoComposicaoWebInputModel>(uri, listProdutoComposicao, null);
        }

        /// <summary>
        /// Obter lista de ProdutoComposicaos
        /// </summary>
        /// <param name="dateRange">Periodo que será utilizado para filtrar os registros</param>
        /// <returns>Lista de ProdutoComposicaos</returns>
        public List<ProdutoComposicaoWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The query parameters for the range come after the path.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<ProdutoComposicaoWebViewModel>(uri);
        }
        #endregion
    }
}
