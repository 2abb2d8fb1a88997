/*
 * Returns bank accounts to a device, from listAll called with true, mapped to droid view models
 * after the token check.
 */
using ApiWs.Responses;
using BLL.WS;
using Entity;
using Entity.Models.View.DroidViewModels;
using System.Collections.Generic;

namespace BLL.WS
{
    public class ContaBancariaWsBLL
    {
        public static ContaBancariaResponseWs list(ParameterWS paramWS)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            ContaBancariaResponseWs response = new ContaBancariaResponseWs() { Token = paramWS.Token };

            List<ContaBancaria> lista = ContaBancariaBLL.listAll(true);
            response.ContaBancaria = CommonWsBLL.useMapperForViewModel<ContaBancariaDroidViewModel, ContaBancaria>(lista);

            return response;
        }
    }
}
