/*
 * Returns the active bank wallet accounts to a device, mapped to droid view models, once the token
 * is validated.
 */
using ApiWs.Responses;
using BLL.WS;
using Entity;
using Entity.Enumerators;
using Entity.Models.Input.DroidInputModels;
using Entity.Models.View.DroidViewModels;
using System.Collections.Generic;

namespace BLL.WS
{
    public class ContaBancariaCarteiraWsBLL
    {
        public static ContaBancariaCarteiraResponseWs listAtivos(ParameterWS paramWS)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            ContaBancariaCarteiraResponseWs response = new ContaBancariaCarteiraResponseWs() { Token = paramWS.Token };

            List<ContaBancariaCarteira> lista = ContaBancariaCarteiraBLL.listAllAtivo();
            response.ContaBancariaCarteira = CommonWsBLL.useMapperForViewModel<ContaBancariaCarteiraDroidViewModel, ContaBancariaCarteira>(lista);

            return response;
        }
    }
}
