using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System;
using System.Collections.Generic;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    /// <summary>
    /// Client for the "classeImpostoOperacaoUf/bridge" resource: posts local records and lists those changed in a
    /// period.
    /// </summary>
    public class ClasseImpostoOperacaoUfProvider : Api
    {
        private const string ClasseImpostoOperacaoUfBridgeUriPath = "classeImpostoOperacaoUf/bridge";

        public ClasseImpostoOperacaoUfProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ClasseImpostoOperacaoUfBridgeUriPath);
        }

        /// <summary>
        /// Sends the list in one request to the bulk route and returns the service's reply.
        /// </summary>
        public BaseWebViewModel postBulk(List<ClasseImpostoOperacaoUfWebInputModel> listClasseImpostoOperacaoUf)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            addUriPath(uri, "bulk");

            return requestPostList<BaseWebViewModel, ClasseImpostoOperacaoUfWebInputModel>(uri, listClasseImpostoOperacaoUf);
        }

        public List<ClasseImpostoOperacaoUfWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<ClasseImpostoOperacaoUfWebViewModel>(uri);
        }
    }
}
