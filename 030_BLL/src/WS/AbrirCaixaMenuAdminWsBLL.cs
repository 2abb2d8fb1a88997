/*
 * Answers a device request about whether the calling user has an open cash-register movement: it
 * checks the device token, loads the Funcionario for the request's user Ide and returns that flag
 * with the token.
 */
using ApiWs.Responses;
using BLL.WS;
using Entity;
using Entity.Enumerators;
using Util.Extensions;
using Util.Exceptions;

namespace BLL.WS
{
    public class AbrirCaixaMenuAdminWsBLL
    {
        public static AbrirCaixaMenuAdminResponseWs verificarCaixaAberto(ParameterWS parameterWS)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(parameterWS);
            AbrirCaixaMenuAdminResponseWs response = new AbrirCaixaMenuAdminResponseWs(parameterWS.Token);
            Funcionario funcionario = FuncionarioBLL.get(parameterWS.User__Ide);
            response.CaixaAberto = Financeiro_Caixa_MovBLL.hasCaixaMovAbertoByUsuario(funcionario);

            return response;
        }
    }
}
