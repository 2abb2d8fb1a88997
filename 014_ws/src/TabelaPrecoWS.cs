/*
 * Searches TabelaPreco data for the mobile client: the search input model goes to
 * TabelaPrecoWsBLL.listTabelaPrecoMobile, and its view model is returned for the WCF host to
 * serialize.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using ApiWs.InputModel;
using ApiWs.ViewModel;
using BLL.WS;
using Entity;

namespace ws
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class TabelaPrecoWS : ITabelaPrecoWS
    {
        public TabelaPrecoWebSearchViewModel listTabelaPreco(TabelaPrecoWebSearchInputModel inputModel)
        {
            try
            {
                Login.get.isWebService = true;
                return TabelaPrecoWsBLL.listTabelaPrecoMobile(inputModel);
            }
            catch (Exception e)
            {
                // Any error is returned as an HTTP 400 fault carrying the complete exception
                // message.
                throw new WebFaultException<ErrorDetailsMobile>(new ErrorDetailsMobile(e.getCompleteExceptionMessage()), System.Net.HttpStatusCode.BadRequest);
            }
        }
    }
}
