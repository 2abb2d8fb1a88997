using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Entity;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the NfeWebService endpoints. It offers a batch post and a date-range listing.
    /// </summary>
    public class NfeWebServiceProvider : Api
    {
        #region Constantes
        /// <summary>
        /// Despite the constant's name, the value is the nfeWebService path, and every call in this
        /// class goes there.
        /// </summary>
        private const string CfopBridgeUriPath = "nfeWebService/bridge";
        #endregion

        #region Construtor
        public NfeWebServiceProvider(string hostApplication, System.Guid publicToken) : base(hostApplication, publicToken)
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
            addUriPath(uri, CfopBridgeUriPath);
        }
        #endregion

        #region Metodos Http
        /// <summary>
        /// Adicionar registros de NfeWebService
        /// </summary>
        /// <param name="listNFeWebServices">Registros de NfeWebService que serão adicionados</param>
        /// <returns>Registro adicionado</returns>
        public BaseWebViewModel post(List<NfeWebServiceWebInputModel> listNFeWebServices)
        {
            // Each call builds its URI from the bare endpoint, so no earlier path carries over.
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            // One request holds the whole list. The result covers the batch, not each record.
            return requestPostList<BaseWebViewModel, NfeWebServiceWebInputModel>(uri, listNFeWebServices, null);
        }

        /// <summary>
        /// Consulta lista de NfeWebService
        /// </summary>
        /// <param name="dateRange">Começo e Fim do periodo filtrado.</param>
        /// <returns>Lista de NfeWebService</returns>
        public List<NfeWebServiceWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // Query parameters for the range are added after the path, as a query string requires.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<NfeWebServiceWebViewModel>(uri);
        }
        #endregion
    }
}
