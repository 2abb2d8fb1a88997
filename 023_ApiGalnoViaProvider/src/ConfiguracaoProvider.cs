/*
 * Talks to the configuracao/bridge route. Besides the usual list upload and date-range read, it
 * fetches a single ConfiguracaoWebViewModel from the tablePendenteUpload sub-route and calls the
 * removeTabelaPendente sub-route. Every method rebuilds its URL from UrlEndPoint, so the four
 * calls are independent of one another and need no set order.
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
    public class ConfiguracaoProvider : Api
    {
        private const string ConfiguracaoBridgeUriPath = "configuracao/bridge";
        /// <summary>
        /// Sub-route segments placed after the bridge path. Each constant holds the same text as
        /// its own name.
        /// </summary>
        private const string tablePendenteUpload = "tablePendenteUpload";
        private const string removeTabelaPendente = "removeTabelaPendente";

        public ConfiguracaoProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
        }

        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ConfiguracaoBridgeUriPath);
        }

        public BaseWebViewModel post(List<ConfiguracaoWebInputModel> configuracao)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, ConfiguracaoWebInputModel>(uri, configuracao);
        }

        public List<ConfiguracaoWebViewModel> list(DateRangeVr dateRange)
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);

            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<ConfiguracaoWebViewModel>(uri);
        }

        /// <summary>
        /// Returns one object rather than a list, through requestGet. BaseWebInputModel fills the
        /// second type parameter, and no body argument is passed.
        /// </summary>
        public ConfiguracaoWebViewModel getTablePendenteUpload()
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            addUriPath(uri, tablePendenteUpload);
            return requestGet<ConfiguracaoWebViewModel, BaseWebInputModel>(uri);
        }

        /// <summary>
        /// Goes through requestGet exactly like getTablePendenteUpload; only the sub-route segment
        /// tells the two requests apart. The reply is read as the generic BaseWebViewModel.
        /// </summary>
        public BaseWebViewModel removeTabelaPendenteWeb()
        {
            var uri = new StringBuilder(UrlEndPoint);
            configDefaultUriPath(uri);
            addUriPath(uri, removeTabelaPendente);
            return requestGet<BaseWebViewModel, BaseWebInputModel>(uri);
        }
    }
}
