using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the product movement endpoints. It offers a plain post, a bulk post and a
    /// date-range listing.
    /// </summary>
    public class MovimentoProdutoProvider : Api
    {
        #region Constantes
        /// <summary>
        /// This base path is shared by post, postBulk and list, so changing it moves all three.
        /// </summary>
        private const string MovimentoProdutoBridgeUriPath = "movimentoProduto/bridge";
        #endregion

        #region Construtor
        public MovimentoProdutoProvider(string hostApplication, System.Guid publicToken) : base(hostApplication, publicToken)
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
            addUriPath(uri, MovimentoProdutoBridgeUriPath);
        }
        #endregion

        #region Metodos Http
        /// <summary>
        /// Incluir registro MovimentoProduto
        /// </summary>
        /// <param name="listMovimentoProduto">Registro MovimentoProduto que será incluido</param>
        /// <returns>Registro MovimentoProduto incluído</returns>
        public BaseWebViewModel post(List<MovimentoProdutoWebInputModel> listMovimentoProduto)
        {
            // A fresh builder per call keeps segments from another call out of this request.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // The list is sent as one request. The caller gets one result for the whole batch.
            return requestPostList<BaseWebViewModel, MovimentoProdutoWebInputModel>(uri, listMovimentoProduto, null);
        }

        /// <summary>
        /// Post para registro de venda de produtos na Bridge
        /// </summary>
        /// <param name="listMovimentoProduto">Representa a lista de vendas de produtos, como a coleção de dados para persistência na Bridge</param>
        /// <returns>Retorna as vendas de produtos com os IDs no data base</returns>
        public BaseWebViewModel postBulk(List<MovimentoProdutoWebInputModel> listMovimentoProduto)
        {
            // postBulk must build its own builder, because it appends an extra segment that the
            // plain post must not carry.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The bulk segment goes after the base path, giving "movimentoProduto/bridge/bulk". If
            // the order is swapped, the call goes to a different path.
            addUriPath(uri, "bulk");

            // The body and call are the same as post. Only the path differs, so the server decides
            // how the two are handled.
            return requestPostList<BaseWebViewModel, MovimentoProdutoWebInputModel>(uri, listMovimentoProduto, null);
        }

        /// <summary>
        /// Obter lista de MovimentoProdutos.
        /// </summary>
        /// <param name="dateRange">Início e fim da listagem.</param>
        /// <returns>Lista MovimentoProdutos</returns>
        public List<MovimentoProdutoWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The query parameters for the range go last, after every path segment has been added.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<MovimentoProdutoWebViewModel>(uri);
        }
        #endregion
    }
}
