using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the group permission endpoints. It offers a batch post and a date-range listing.
    /// </summary>
    public class PermissaoGrupoProvider : Api
    {
        #region constantes
        /// <summary>
        /// Both methods start their URI from this path.
        /// </summary>
        private const string PermissaoGrupoBridgeUriPath = "permissaoGrupo/bridge";
        #endregion

        #region Variáveis
        #endregion

        #region Construtor
        public PermissaoGrupoProvider(string hostApplication, System.Guid publicToken) : base(hostApplication, publicToken)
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
            addUriPath(uri, PermissaoGrupoBridgeUriPath);
        }
        #endregion

        #region Metodos Http
        /// <summary>
        /// Incluir registro PermissaoGrupo
        /// </summary>
        /// <param name="listPermissaoGrupo">Registros de permissões de grupo que serão incluidos</param>
        public BaseWebViewModel post(List<PermissaoGrupoWebInputModel> listPermissaoGrupo)
        {
            // A fresh builder per call. Reusing one would append the path a second time.
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            // One request carries every record in the list, and one result comes back for the
            // batch.
            return requestPostList<BaseWebViewModel, PermissaoGrupoWebInputModel>(uri, listPermissaoGrupo, null);
        }

        /// <summary>
        /// Lista de permissoes de grupo de acordo com o periodo da consulta.
        /// </summary>
        /// <param name="dateRange">Periodo da pesquisa das permissões</param>
        /// <returns>Lista de permissões</returns>
        public List<PermissaoGrupoWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The range becomes the query string, so it must come after the full path.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<PermissaoGrupoWebViewModel>(uri);
        }
        #endregion
    }
}
