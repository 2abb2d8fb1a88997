/*
 * Builds request URIs for the "produtoGrade/bridge" endpoint on top of the Api base class. Each
 * call starts a new StringBuilder from UrlEndPoint and adds the bridge path. post then hands a
 * list of input models to requestPostList, and list adds a date range and reads a list of view
 * models through requestGetList.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using Util.Collections;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using System.Net.Http;
using ApiGalnoVia.ViewModel;

namespace ApiGalnoVia.Provider
{
    public class ProdutoGradeProvider : Api
    {
        /// <summary>
        /// Public, so code outside the class can compose the same path.
        /// </summary>
        public const string ProdutoGradeBridgeUriPath = "produtoGrade/bridge";

        public ProdutoGradeProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken) { }

        /// <summary>
        /// Public, unlike in most providers here, so callers can add the bridge path to a builder
        /// of their own. post and list both call it first so they share one base path.
        /// </summary>
        public void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ProdutoGradeBridgeUriPath);
        }

        public BaseWebViewModel post(List<ProdutoGradeWebInputModel> listProdutoGrade)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, ProdutoGradeWebInputModel>(uri, listProdutoGrade);
        }

        public List<ProdutoGradeWebViewModel> list(DateRangeVr periodo)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            // Added after the path, so the date parameters follow the complete bridge path.
            addUriParameterDataInicialFinal(uri, periodo);

            return requestGetList<ProdutoGradeWebViewModel>(uri);
        }
    }
}
