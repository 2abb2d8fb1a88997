using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the Operacao endpoints. It offers a batch post and a date-range listing.
    /// </summary>
    public class OperacaoProvider : Api
    {
        #region Constantes
        /// <summary>
        /// Both methods here start from this path, so changing it moves both.
        /// </summary>
        private const string OperacaoUriPath = "operacao/bridge";
        #endregion

        #region Construtor
        public OperacaoProvider(string hostApplication, System.Guid publicToken) : base(hostApplication, publicToken)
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
            addUriPath(uri, OperacaoUriPath);
        }
        #endregion

        #region Metodos Http
        /// <summary>
        /// Adicionar uma Operação
        /// </summary>
        /// <param name="listOperacao">Operação que será adicionada</param>
        /// <returns>Operação registrada</returns>
        public BaseWebViewModel post(List<OperacaoWebInputModel> listOperacao)
        {
            // A fresh builder per call keeps the URI free of other calls' segments.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // The whole list is sent in one request and answered with one result.
            return requestPostList<BaseWebViewModel, OperacaoWebInputModel>(uri, listOperacao, null);
        }

        /// <summary>
        /// Obtém a lista Operacaos
        /// </summary>
        /// <param name="dateRange">Início e fim da listagem.</param>
        /// <returns>Lista de Operacaos</returns>
        public List<OperacaoWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The range must be appended after the path, because it becomes the query string.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<OperacaoWebViewModel>(uri);
        }
        #endregion
    }
}
