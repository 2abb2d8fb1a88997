/*
 * Posts lists of ClasseImpostoWebInputModel to the classeImposto/bridge route and reads
 * ClasseImpostoWebViewModel lists back for a date range. Both methods seed a new StringBuilder
 * with UrlEndPoint and pass it through configDefaultUriPath before the inherited request helper
 * runs. Unlike most providers here, the route constant and configDefaultUriPath are public.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using Util.Collections;
using ApiGalnoVia.Exceptions;

namespace ApiGalnoVia.Provider
{
    public class ClasseImpostoProvider : Api
    {
        public const string ClasseImpostoBridgeUriPath = "classeImposto/bridge";
        public ClasseImpostoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        /// <summary>
        /// Public, so other code can put this provider's route onto a builder of its own. It only
        /// adds the path and sends nothing.
        /// </summary>
        public void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ClasseImpostoBridgeUriPath);
        }

        public BaseWebViewModel post(List<ClasseImpostoWebInputModel> listClasseImpostoWebInputModel)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, ClasseImpostoWebInputModel>(uri, listClasseImpostoWebInputModel);
        }
        
        public List<ClasseImpostoWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<ClasseImpostoWebViewModel>(uri);
        }
    }
}
