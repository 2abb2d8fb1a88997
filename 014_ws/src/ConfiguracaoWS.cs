/*
 * Returns the ContagemEstoque configuration for filial as a typed view model left for the WCF host
 * to serialize; unlike the token-based services, it takes only the filial number.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using ApiWs.Responses;
using ApiWs.ViewModel;
using BLL.WS;
using Entity;

namespace ws
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ConfiguracaoWS : IConfiguracaoWS
    {
        public ContagemEstoqueConfigForMobileViewModel getContagemEstoqueConfig(int filial)
        {
            try
            {
                Login.get.isWebService = true;
                return ConfiguracaoWsBLL.getContagemEstoqueConfig(filial);

            }
            catch (Exception e)
            {
                // Errors become an HTTP 400 fault carrying the complete exception message.
                throw new WebFaultException<ErrorDetailsMobile>(new ErrorDetailsMobile(e.getCompleteExceptionMessage()), System.Net.HttpStatusCode.BadRequest);
            }
        }
    }
}
