/*
 * Wraps the classeImpostoOperacao/bridge route: one method uploads a list, one uploads the same
 * kind of list to the bulk sub-route, and one fetches records for a date range. The provider keeps
 * no per-request state of its own, because every method builds its URL anew from UrlEndPoint. The
 * three calls can therefore be made in any order and repeated freely.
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
    public class ClasseImpostoOperacaoProvider : Api
    {
        private const string ClasseImpostoOperacaoUriPath = "classeImpostoOperacao/bridge";

        public ClasseImpostoOperacaoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ClasseImpostoOperacaoUriPath);
        }

        public BaseWebViewModel post(List<ClasseImpostoOperacaoWebInputModel> listClasseImpostoOperacao)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, ClasseImpostoOperacaoWebInputModel>(uri, listClasseImpostoOperacao);
        }

        public BaseWebViewModel postBulk(List<ClasseImpostoOperacaoWebInputModel> listClasseImpostoOperacao)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            // The bulk segment must come after configDefaultUriPath, since both write to the same
            // builder in sequence. Swapping the two calls would change the order of the path
            // segments.
            addUriPath(uri, "bulk");
            return requestPostList<BaseWebViewModel, ClasseImpostoOperacaoWebInputModel>(uri, listClasseImpostoOperacao);
        }

        /// <summary>
        /// The dateRange bounds reach the server only through addUriParameterDataInicialFinal,
        /// which runs once the route is on the builder. requestGetList then issues the GET and
        /// returns the typed list.
        /// </summary>
        public List<ClasseImpostoOperacaoWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<ClasseImpostoOperacaoWebViewModel>(uri);
        }
    }
}
