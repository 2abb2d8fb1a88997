using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the product production endpoints. It offers a batch post and a date-range
    /// listing.
    /// </summary>
    public class ProducaoProdutoProvider : Api
    {
        #region Constantes
        /// <summary>
        /// Both methods build their URI on this path.
        /// </summary>
        private const string ProducaoProdutoBridgeUriPath = "producaoProduto/bridge";
        #endregion

        #region Construtor
        public ProducaoProdutoProvider(string hostApplication, System.Guid publicToken) : base(hostApplication, publicToken)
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
            addUriPath(uri, ProducaoProdutoBridgeUriPath);
        }
        #endregion

        #region Metodos Http
        /// <summary>
        /// Incluir registro ProducaoProduto
        /// </summary>
        /// <param name="listProducoesProduto">Registro ProducaoProduto que será incluido</param>
        /// <returns>Registro ProducaoProduto incluído</returns>
        public BaseWebViewModel post(List<ProducaoProdutoWebInputModel> listProducoesProduto)
        {
            // Each call builds from the bare endpoint so the path is added only once.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // One request sends every record in the list and gets one result back.
            return requestPostList<BaseWebViewModel, ProducaoProdutoWebInputModel>(uri, listProducoesProduto, null);
        }

        /// <summary>
        /// Obter lista de ProducaoProdutos.
        /// </summary>
        /// <param name="periodo">Início e fim da listagem.</param>
        /// <returns>Lista ProducaoProdutos</returns>
        public List<ProducaoProdutoWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The range parameters follow the path, as a query string must.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<ProducaoProdutoWebViewModel>(uri);
        }
        #endregion
    }
}
