/*
 * Lists the active card administrators for a device and maps them to droid view models through
 * CommonWsBLL; whether the list is filtered toward Pix depends on the request.
 */
using ApiWs.Responses;
using BLL.WS;
using Entity;
using Entity.Enumerators;
using Entity.Models.Input.DroidInputModels;
using System.Collections.Generic;

namespace BLL.WS
{
    public class AdministradoraCartaoWsBLL
    {
        public static AdministradoraCartaoResponseWs listAtivos(ParameterWS paramWS, RecebimentoDroidInputModel parameter)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            AdministradoraCartaoResponseWs response = new AdministradoraCartaoResponseWs() { Token = paramWS.Token };
            // IsPix picks the filter: true requests administrators with Pix (ComPix), false
            // requests those without (SemPix).
            List<AdministradoraCartao> listAdministradora = AdministradoraCartaoBLL.listOnlyAtivos(parameter.IsPix ? Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.ComPix : Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.SemPix);
            response.AdministradoraCartao = CommonWsBLL.useMapperForViewModel<Entity.Models.View.DroidViewModels.AdministradoraCartaoDroidViewModel, Entity.AdministradoraCartao>(listAdministradora);

            return response;
        }
    }
}
