/*
 * Employee-related entry points for the app: listing waiters, listing employees for the mobile web
 * search, and several permission and open-till checks. Each check calls validOpenDroid, then one
 * PermissionValidatorBLL or Financeiro_Caixa_MovBLL call, and returns a response that holds only
 * the token. The app therefore reads the answer from whether the request succeeded, not from any
 * field.
 */
using System.Linq;
using ApiWs;
using ApiWs.InputModel;
using ApiWs.Responses;
using ApiWs.ViewModel;
using Entity;
using Entity.Enumerators;
using Entity.Models.Input.DroidInputModels;
using Entity.Models.View.DroidViewModels;
using Util;
using Util.Extensions;

namespace BLL.WS
{
    public class FuncionarioWsBLL
    {
        public static FuncionarioResponseWs listGarcomWS(ParameterWS paramWS)
        {
            /* Valida usuario */
            Usuarios_Ativos_LogBLL.validOpenDroid(paramWS);

            /* Vai para resposta */
            return new FuncionarioResponseWs(paramWS.Token){ Funcionarios = FuncionarioBLL.listGarcons().ToList() };
        }

        /// <summary>
        ///     Lista os funcionarios para o droid web
        /// </summary>
        public static FuncionarioWebSearchViewModel listForMobile(FuncionarioWebSearchInputModel inputModel)
        {
            // No token or session check runs here; the input model goes straight to
            // FuncionarioBLL.listForMobile.
            return new FuncionarioWebSearchViewModel 
            { 
                Data = FuncionarioBLL.listForMobile(inputModel)
            };
        }

        /// <summary>
        /// This runs the same Nao_Permite_Recebimento check as permiteReceberVendas, so both
        /// endpoints answer the same way.
        /// </summary>
        public static FuncionarioResponseWs checkPermissaoToCancelFinanceiro(ParameterWS paramWS)
        {
            /* Valida usuario */
            Usuarios_Ativos_LogBLL.validOpenDroid(paramWS);

            /* Cancela a liberação de acesso */
            PermissionValidatorBLL.valPermissaoNegativa(Entity.Tela.Nao_Permite_Recebimento);
          
            return new FuncionarioResponseWs(paramWS.Token);
        }

        /// <summary>
        /// validOpenDroid and then validTokenDroid run on the same parameter before the open-till
        /// check.
        /// </summary>
        public static MovimentoResponseWs verificaCaixaIsAberto(ParameterWS parameterWS)
        {
            /* Valida usuario */
            Usuarios_Ativos_LogBLL.validOpenDroid(parameterWS);

            /* Valida usuario */
            Usuarios_Ativos_LogBLL.validTokenDroid(parameterWS);

            /* Se distarar algum erro o droid já direciona para abrir o caixa */
            Financeiro_Caixa_MovBLL.validCaixaAberto();

            return new MovimentoResponseWs(parameterWS.Token);
        }

        /// <summary>
        /// The menu permission is checked for the user set up by validOpenDroid just before.
        /// </summary>
        public static FuncionarioResponseWs permiteAcessarMenuAdministrativo(ParameterWS parameterWS)
        {
            /* Valida usuario */
            Usuarios_Ativos_LogBLL.validOpenDroid(parameterWS);

            /* Cancela a liberação de acesso */
            PermissionValidatorBLL.valPermissaoNegativa(Entity.Tela.NaoPermiteAbrirMenuAdministrativo);

            return new FuncionarioResponseWs(parameterWS.Token);
        }

        public static FuncionarioResponseWs permiteReceberVendas(ParameterWS parameterWS)
        {
            /* Valida usuario */
            Usuarios_Ativos_LogBLL.validOpenDroid(parameterWS);

            /* Cancela a liberação de acesso */
            PermissionValidatorBLL.valPermissaoNegativa(Entity.Tela.Nao_Permite_Recebimento);

            return new FuncionarioResponseWs(parameterWS.Token);
        }
    }
}
