using ApiWs;
using ApiWs.Responses;
using BLL.Configs;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.FinanceiroContaEnumerators;
using Entity.Models.Input.DroidInputModels;
using Entity.Models.View.DroidViewModels;
using System.Management;
using Util.Extensions;

namespace BLL.WS
{
    public class FilialWsBLL
    {
        public static Entity.Filial getAndValidFilialPadraoGourmet()
        {
            Gourmet_ConfigBLL.validFilialPadraoGourmet();

            /* Retorna filial */
            return FilialBLL.getAndValidFilial(Login.get.Gourmet.FilialPadrao);
        }

        /// <summary>
        /// Retorna a filial padrão do gourmet
        /// </summary>
        /// <param name="paramWS"></param>
        public static FilialResponseWs get(ParameterWS paramWS)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            /* Vai para resposta */
            FilialResponseWs retorno = new FilialResponseWs(paramWS.Token);

            var filial = getAndValidFilialPadraoGourmet();

            /* Adiciona logo sem veriricar login para retornar mais rapido os dados para droid */
            retorno.Filial = CommonWsBLL.useMapperForViewModel<FilialDroidViewModel, Entity.Filial>(filial);

            return retorno;
        }
    }
}
