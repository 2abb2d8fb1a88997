/*
 * Sends PermissaoGrupoFilial records to the "permissaoGrupoFilial/bridge" path under the Api base
 * endpoint and reads them back from it. Each public call builds a fresh URI from UrlEndPoint and
 * appends that path, then either posts the list or adds the date-range parameters and issues a
 * GET.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class PermissaoGrupoFilialProvider : Api
    {
        #region Constantes
        public const string PermissaoGrupoFilialBridgeUriPath = "permissaoGrupoFilial/bridge";
        #endregion

        #region Variáveis
        #endregion

        #region Construtor
        public PermissaoGrupoFilialProvider
        (
            string hostApplication,
            System.Guid publicToken
        )
            : base(hostApplication, publicToken)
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
            addUriPath(uri, PermissaoGrupoFilialBridgeUriPath);
        }
        #endregion

        #region Metodos Http
        public BaseWebViewModel post(List<PermissaoGrupoFilialWebInputModel> listPermissaoGrupoFilial)
        {
            // A new builder per call matters because configDefaultUriPath appends to whatever it
            // receives, so reusing one would stack the path twice.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // The third argument is passed as null, and the reply is typed as the base view model
            // rather than as the posted records.
            return requestPostList<BaseWebViewModel, PermissaoGrupoFilialWebInputModel>(uri, listPermissaoGrupoFilial, null);
        }

        public List<PermissaoGrupoFilialWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // Only the GET carries the period. The post sends no date range.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<PermissaoGrupoFilialWebViewModel>(uri);
        }
        #endregion
    }
}
