/*
 * Print-area endpoints for the app: sending a free-text message to a kitchen print area, and
 * listing the gourmet print areas. Both validate the token first and return it on the response.
 */
using ApiWs;
using ApiWs.InputModel;
using ApiWs.Responses;
using ApiWs.ViewModel;
using Entity;
using System.Collections.Generic;
using Util.Extensions;

namespace BLL.WS
{
    public class ImpressaoWsBLL
    {
        public static AreaImpressaoResponseWS printMensagemCozinhaWS(ParameterWS paramWS, string mensagem, int numeroMesa, System.Guid ideArea)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            // The sender's name is resolved from the token's User__Ide and printed together with
            // the message, the table number and the chosen area.
            string nomeFuncionario = FuncionarioBLL.getNome(paramWS.User__Ide);

            Area_ImpressaoBLL.imprimiMensagemAreaImpressao(mensagem, ideArea, numeroMesa, true, nomeFuncionario);

            /* Vai para resposta */
            return new AreaImpressaoResponseWS(paramWS.Token);
        }

        public static AreaImpressaoResponseWS listAreasImpressaoWS(ParameterWS paramWS)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            /* Vai para resposta */
            AreaImpressaoResponseWS retorno = new AreaImpressaoResponseWS(paramWS.Token);

            var areasImpressao = Area_ImpressaoBLL.listAreasImpressaoGourmetDroid();            

            /* Seta valor em retorno */
            retorno.AreasImpressao = areasImpressao;

            return retorno;
        }
    }
}
