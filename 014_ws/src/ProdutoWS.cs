/*
 * Exposes product search and mobile product sync as a single-instance WCF service. listProduto
 * follows the JSON-string pattern and turns any exception into a ProdutoResponseWs carrying the
 * token and message. The two sync methods return typed models instead, and on error they raise a
 * WebFaultException carrying ErrorDetailsMobile with HTTP status 400, so their failures reach the
 * client as faults.
 */
using System;
using ApiWs.InputModel;
using ApiWs.Responses;
using ApiWs.ViewModel;
using BLL.WS;
using Entity;
using System.Collections.Generic;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace ws
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ProdutoWS : IProdutoWS
    {
        public string listProduto(Guid token, string droidVersion, string nome)
        {
            try
            {
                Login.get.isWebService = true;
                return ProdutoWsBLL.listProdutoBySearchNomeWS(new ParameterWS(token, droidVersion), nome).ToJson();
            }
            catch (Exception exc)
            {
                return new ProdutoResponseWs(token, exc.getExceptionMessage()).ToJson();
            }
        }

        public ProdutoSyncForMobileCountViewModel countSyncForMobile(ProdutoSettingSyncForMobileInputModel inputModel)
        {
            try
            {
                Login.get.isWebService = true;
                return ProdutoWsBLL.countSyncForMobile(inputModel);
            }
            catch (Exception exc)
            {
                // Uses getCompleteExceptionMessage, unlike the string endpoints. Every exception,
                // whatever its cause, becomes a 400 response.
                throw new WebFaultException<ErrorDetailsMobile>(new ErrorDetailsMobile(exc.getCompleteExceptionMessage()), HttpStatusCode.BadRequest);
            }
        }

        public List<ProdutoSyncForMobileViewModel> syncProdutosForMobile(ProdutoSettingSyncForMobileInputModel inputModel)
        {
            try
            {
                Login.get.isWebService = true;
                return ProdutoWsBLL.syncProdutosForMobile(inputModel);
            }
            catch (Exception exc)
            {
                throw new WebFaultException<ErrorDetailsMobile>(new ErrorDetailsMobile(exc.getCompleteExceptionMessage()), HttpStatusCode.BadRequest);
            }
        }
    }
}
