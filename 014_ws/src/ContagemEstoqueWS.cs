/*
 * Takes ContagemEstoque input from the mobile client: adding an item, saving a count, and
 * adjusting prices for a list of items. Each call passes its input model straight to
 * ContagemEstoqueWsBLL and returns that method's string unchanged, without ToJson. No token or
 * client version is taken here. Errors are raised as HTTP 400 faults holding the complete
 * exception message, unlike the JSON-error services beside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using ApiWs.ViewModel;
using BLL.WS;
using Entity;
using Entity.Models.Input.GalnoViaInputModels;

namespace ws
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ContagemEstoqueWS : IContagemEstoqueWS
    {
        public string addItemContagemForMobile(ContagemEstoqueForAddItemForMobileInputModel inputModel)
        {
            try
            {
                Login.get.isWebService = true;
                // The business layer's string goes out as-is; nothing is serialized in this
                // method.
                return ContagemEstoqueWsBLL.addItemContagemForMobile(inputModel);

            }
            catch (Exception e)
            {
                throw new WebFaultException<ErrorDetailsMobile>(new ErrorDetailsMobile(e.getCompleteExceptionMessage()), System.Net.HttpStatusCode.BadRequest);
            }
        }
       

        public string saveForMobile(ContagemEstoqueForSaveForMobileInputModel inputModel)
        {
            try
            {
                Login.get.isWebService = true;
                return ContagemEstoqueWsBLL.saveContagemForMobile(inputModel);
            }
            catch (Exception e)
            {
                throw new WebFaultException<ErrorDetailsMobile>(new ErrorDetailsMobile(e.getCompleteExceptionMessage()), System.Net.HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// The body is a list of ContagemEstoqueForAddItemInputModel, a different type from the one
        /// addItemContagemForMobile accepts.
        /// </summary>
        public string ajustePrecoContagemForMobile(List<ContagemEstoqueForAddItemInputModel> itens)
        {
            try
            {
                Login.get.isWebService = true;
                return ContagemEstoqueWsBLL.ajustePrecoContagemForMobile(itens);
            }
            catch (Exception e)
            {
                throw new WebFaultException<ErrorDetailsMobile>(new ErrorDetailsMobile(e.getCompleteExceptionMessage()), System.Net.HttpStatusCode.BadRequest);
            }
        }
    }
}
