/*
 * Sends ClassificacaoMercadologicaWebInputModel lists to the classificacaoMercadologica/bridge
 * route and reads ClassificacaoMercadologicaWebViewModel lists for a period. Each method starts a
 * new builder from UrlEndPoint, so repeated calls never stack path segments.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Util.Collections;

namespace ApiGalnoVia.Provider
{
    public class ClassificacaoMercadologicaProvider : Api
    {
        private const string ClassificacaoMercadologicaBridgeUriPath = "classificacaoMercadologica/bridge";

        public ClassificacaoMercadologicaProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ClassificacaoMercadologicaBridgeUriPath);
        }

        public BaseWebViewModel post(List<ClassificacaoMercadologicaWebInputModel> listClassificacoes)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, ClassificacaoMercadologicaWebInputModel>(uri, listClassificacoes);
        }

        /// <summary>
        /// periodo is handed to addUriParameterDataInicialFinal only after the bridge path is on
        /// the builder, so the parameters follow the route. requestGetList then sends the GET and
        /// returns the typed list.
        /// </summary>
        public List<ClassificacaoMercadologicaWebViewModel> list(DateRangeVr periodo)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<ClassificacaoMercadologicaWebViewModel>(uri);
        }
    }
}
