using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the service order status endpoints. Its path method is public, so outside callers
    /// can also reach this path.
    /// </summary>
    public class OsSituacaoProvider : Api
    {
        #region Constantes
        /// <summary>
        /// The path is public, so code outside this class may rely on it. Renaming it affects those
        /// callers too.
        /// </summary>
        public const string OsSituacaoBridgeUriPath = "osSituacao/bridge";
        #endregion

        #region Variáveis
        #endregion

        #region Construtor
        public OsSituacaoProvider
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
        public void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, OsSituacaoBridgeUriPath);
        }
        #endregion

        #region Metodos Http
        public BaseWebViewModel post(List<OsSituacaoWebInputModel> listOsSituacao)
        {
            // A new builder per call keeps each request's path separate.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // The batch goes in one request and gets back one result.
            return requestPostList<BaseWebViewModel, OsSituacaoWebInputModel>(uri, listOsSituacao, null);
        }

        /// <summary>
        /// Obtém a lista de ordem de situação
        /// </summary>
        /// <param name="periodo">Start e End de data</param>
        /// <returns>Lista de situação das ordens de serviço</returns>
        public List<OsSituacaoWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // The range follows the path because it is added as query parameters.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<OsSituacaoWebViewModel>(uri);
        }
        #endregion
    }
}
