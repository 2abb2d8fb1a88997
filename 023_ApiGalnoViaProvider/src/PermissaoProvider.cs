using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the permission endpoints. It offers a batch post and a date-range listing.
    /// </summary>
    public class PermissaoProvider : Api
    {
        #region Constantes
        /// <summary>
        /// Changing this path moves both post and list, since both build on it.
        /// </summary>
        private const string PermissaoBridgeUriPath = "permissao/bridge";
        #endregion

        #region Variáveis

        #endregion

        #region Construtor
        public PermissaoProvider(string hostApplication, System.Guid publicToken) : base(hostApplication, publicToken)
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
            addUriPath(uri, PermissaoBridgeUriPath);
        }
        #endregion

        #region Metodos Http
        /// <summary>
        /// Incluir registro Permissao
        /// </summary>
        /// <param name="listPermissao">Registro Permissao que será incluido</param>
        /// <returns>Registro Permissao incluído</returns>
        public BaseWebViewModel post(List<PermissaoWebInputModel> listPermissao)
        {
            // Each request starts from the bare endpoint so no earlier path remains.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // The list is sent whole in one request and answered with one result.
            return requestPostList<BaseWebViewModel, PermissaoWebInputModel>(uri, listPermissao, null);
        }

        /// <summary>
        /// Lista de permissoes de acordo com o periodo da consulta.
        /// </summary>
        /// <param name="dateRange">Periodo da pesquisa das permissões</param>
        /// <returns>Lista de permissões</returns>
        public List<PermissaoWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The range is added after the path, as query parameters must be.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<PermissaoWebViewModel>(uri);
        }
        #endregion
    }
}
