using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the product commission endpoints. It offers a batch post and a date-range
    /// listing.
    /// </summary>
    public class ProdutoComissaoProvider : Api
    {
        #region Constantes
        /// <summary>
        /// Both post and list start from this path, so changing it moves both.
        /// </summary>
        private const string ProdutoComissaoBridgeUriPath = "produtoComissao/bridge";
        #endregion

        #region Construtor
        public ProdutoComissaoProvider(string hostApplication, System.Guid publicToken) : base(hostApplication, publicToken)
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
            addUriPath(uri, ProdutoComissaoBridgeUriPath);
        }
        #endregion

        #region Metodos Http
        /// <summary>
        /// Incluir registro ProdutoComissao
        /// </summary>
        /// <param name="listProdutoComissao">Registro ProdutoComissao que será incluido</param>
        /// <returns>Registro ProdutoComissao incluído</returns>
        public BaseWebViewModel post(List<ProdutoComissaoWebInputModel> listProdutoComissao)
        {
            // Each call starts from the bare endpoint so no previous segments remain.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // One request carries every record, and one result comes back for the batch.
            return requestPostList<BaseWebViewModel, ProdutoComissaoWebInputModel>(uri, listProdutoComissao, null);
        }

        /// <summary>
        /// Obter lista de ProdutoComissaos
        /// </summary>
        /// <param name="dateRange">Periodo que será utilizado para filtrar os registros</param>
        /// <returns>Lista de ProdutoComissaos</returns>
        public List<ProdutoComissaoWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The range must follow the path because it forms the query string.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<ProdutoComissaoWebViewModel>(uri);
        }
        #endregion
    }
}
