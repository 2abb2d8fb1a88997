/*
 * Logs users in from the app and from the mobile web client, and checks the app version. loginWS
 * resolves the default gourmet branch, validates the employee and the password, and starts the
 * login, then returns the user held in the shared Login state. loginMobileWS instead registers the
 * employee first, then checks the password against Login.get.User, and only then reads branch and
 * employee data for the mobile session.
 */
using ApiWs;
using ApiWs.InputModel;
using ApiWs.Responses;
using ApiWs.ViewModel;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.Tef;
using Entity.Models;
using Entity.Models.View.DroidViewModels;
using System;
using Util;
using Util.Extensions;

namespace BLL.WS
{
    public class LoginWsBLL
    {
        public static LoginResponseWs loginWS(ParameterWS paramWS, string ide, string senha)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            /* Pronto resposta inicial */
            var retorno = new LoginResponseWs(paramWS.Token);

            /* Busca filial */
            Entity.Filial filial = FilialWsBLL.getAndValidFilialPadraoGourmet();

            /* Valida funcionario */
            Entity.Funcionario usuario = FuncionarioBLL.getAndValidFuncionario(ide.toGuid());
            // Order of checks: the employee exists, the employee may use gourmet, then the
            // password. startLogin runs only after all three have returned.
            FuncionarioBLL.validLoginGourmet(usuario);

            /* Valida senha */
            FuncionarioBLL.validSenhaLogin(usuario, senha);

            /* Realiza Login */
            FuncionarioBLL.startLogin(filial, usuario, paramWS.MibeVioVersion, senha);

            // The user returned is the one in the shared login after startLogin, not the local
            // usuario variable.
            retorno.Funcionario = Entity.Login.get.User;

            return retorno;
        }

        public static void checkDroidVersion(string droidVersion)
        {
            // A version whose toInt value is zero is rejected at once. Any other value is compared
            // with the minimum of 53: "52" throws as out of date, while "53" or higher passes.
            if (droidVersion.toInt().isNotZero())
            {
                if ("53".toInt().isNotZero())
                {
                    if (droidVersion.toInt() < "53".toInt())
                        throw new Exception("Verificado que sua versão de aplicativo está desatualizada. Efetue download da última versão.");
                }
                else
                    throw new Exception("Não foi possível definir a versão do MibeVio.");
            }
            else
                throw new Exception("Não foi possível definir a versão do Gourmet Droid.");
        }

        public static LoginResponseWs listFilialWs()
        {
            // No token check runs here. The response carries Guid.Empty as its token and every
            // branch returned by FilialBLL.listAll.
            LoginResponseWs retorno = new LoginResponseWs(System.Guid.Empty);

            retorno.Filial = FilialBLL.listAll();

            return retorno;
        }

        public static SessionMobileViewModel loginMobileWS(string ide, string senha)
        {
            /* Pronto resposta inicial */
            SessionMobileViewModel retorno = new SessionMobileViewModel();                       

            // This comes first because the password check below reads Login.get.User.
            Usuarios_Ativos_LogBLL.setStaticValuesToLogin(ide.toGuid());

            FuncionarioBLL.validSenhaLogin(Login.get.User, senha);

            retorno.Filial = FilialBLL.getForMobile(Login.get.Gourmet.FilialPadrao);
            // The employee is loaded again by id in the mobile shape. PermiteReajustePreco is then
            // set on it from the current user's Acessar permission for price adjustment.
            retorno.Funcionario = FuncionarioBLL.getForMobile(ide.toGuid());

            /* Adiciona configurador de alterar preco caso tenha permissão */
            retorno.Funcionario.PermiteReajustePreco = PermissionValidatorBLL.valPermissaoBool(Entity.Tela.ReajustePrecoProduto, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);

            return retorno;
        }
    }
}
