using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the product supplier endpoints. It offers a plain post, a bulk post and a
    /// date-range listing.
    /// </summary>
    public class ProdutoFornecedoresProvider : Api
    {
        #region Constantes
        /// <summary>
        /// This base path is shared by all three methods, including the bulk one.
        /// </summary>
        private const string ProdutoFornecedoresBridgeUriPath = "produtoFornecedores/bridge";
        #endregion

        #region Construtor
        public ProdutoFornecedoresProvider(string hostApplication, System.Guid publicToken) : base(hostApplication, publicToken)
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
            addUriPath(uri, ProdutoFornecedoresBridgeUriPath);
        }
        #endregion

        #region Metodos Http
        /// <summary>
        /// Incluir registro ProdutoFornecedores
        /// </summary>
        /// <param name="listProdutoFornecedores">Registro ProdutoFornecedores que será incluido</param>
        /// <returns>Registro ProdutoFornecedores incluído</returns>
        public BaseWebViewModel post(List<ProdutoFornecedoresWebInputModel> listProdutoFornecedores)
        {
            // Each call builds its own URI from the bare endpoint.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // One request carries the whole list, and one result comes back for the batch.
            return requestPostList<BaseWebViewModel, ProdutoFornecedoresWebInputModel>(uri, listProdutoFornecedores, null);
        }

        /// <summary>
        /// Post para registro de ProdutoFornecedores na Bridge
        /// </summary>
        /// <param name="listProdutoFornecedores">Representa a lista de ProdutoFornecedores, como a coleção de dados para persistência na Bridge</param>
        /// <returns>Retorna os ProdutoFornecedores com os IDs no data base</returns>
        public BaseWebViewModel postBulk(List<ProdutoFornecedoresWebInputModel> listProdutoFornecedores)
        {
            // The bulk call needs its own builder so its extra segment stays out of post and list.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The path becomes "produtoFornecedores/bridge/bulk". This segment must follow the
            // base path and come before any query string.
            addUriPath(uri, "bulk");

            // The body and call match post. Only the path differs, so the server decides how bulk
            // is handled.
            return requestPostList<BaseWebViewModel, ProdutoFornecedoresWebInputModel>(uri, listProdutoFornecedores, null);
        }

        /// <summary>
        /// Obter lista de ProdutoFornecedoress.
        /// </summary>
        /// <param name="periodo">Inicio e final para consulta de registros</param>
        /// <returns>Lista ProdutoFornecedoress</returns>
        public List<ProdutoFornecedoresWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The range is added as query parameters and must therefore follow the full path.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<ProdutoFornecedoresWebViewModel>(uri);
        }
        #endregion
    }
}
