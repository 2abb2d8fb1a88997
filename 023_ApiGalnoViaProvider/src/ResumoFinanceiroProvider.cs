/*
 * Wraps the "resumoFinanceiro/bridge" endpoint, with post and list only and no bulk variant. post
 * adds the bridge path to a new builder from UrlEndPoint and sends the list of financial summary
 * input models through requestPostList. list adds a date range to the same path and returns the
 * summary view models from requestGetList.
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
    public class ResumoFinanceiroProvider : Api
    {
        private const string ResumoFinanceiroBridgeUriPath = "resumoFinanceiro/bridge";

        public ResumoFinanceiroProvider(string hostApplication, Guid publicToken) : base(hostApplication, publicToken) { }

        /// <summary>
        /// Shared by both request methods so they always use the same path.
        /// </summary>
        private void configDefaultUriPath(StringBuilder uri)
        {
            addUriPath(uri, ResumoFinanceiroBridgeUriPath);
        }

        public BaseWebViewModel post(List<ResumoFinanceiroWebInputModel> listResumoFinanceiro)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);

            return requestPostList<BaseWebViewModel, ResumoFinanceiroWebInputModel>(uri, listResumoFinanceiro);
        }

        /// <summary>
        /// No skip or take here; one call returns everything for the period.
        /// </summary>
        public List<ResumoFinanceiroWebViewModel> list(DateRangeVr dateRange)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);

            configDefaultUriPath(uri);
            // Placed after the path so the date parameters follow the finished route.
            addUriParameterDataInicialFinal(uri, dateRange);

            return requestGetList<ResumoFinanceiroWebViewModel>(uri);
        }
    }
}
