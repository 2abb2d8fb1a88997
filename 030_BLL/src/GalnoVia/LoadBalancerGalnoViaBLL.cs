/*
 * Obtains and checks GalnoVia tokens through the load-balancer and authentication providers.
 * registerPrivateTokenByFuncionario validates the setup, requests a private token for an employee
 * and saves it on that employee. registerPublicToken exchanges the bridge private token for a
 * public token plus API host and persists both. validPublicToken checks the stored public token
 * together with the program's major and minor version, and clears it on a 404 or 403. Failures
 * reach callers as ExceptionFP with a user-facing message.
 */
using ApiGalnoVia.Exceptions;
using ApiGalnoVia.Provider;
using BLL.Configs;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using static Entity.Login;
using System;
using System.Net;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.GalnoVia
{
    public class LoadBalancerGalnoViaBLL
    {
        /// <summary>
        /// The checks run in order and the first failure throws: branch serial, bridge private
        /// token, e-mail, then password strength (Tool.isSenhaFraca with 4).
        /// </summary>
        private static void validRegisterPrivateToken(Funcionario funcionario, Guid privateTokenBridge)
        {
            if (KeysBLL.getSerial(Keys.TIPO.GalnoVia, null).Serie.isEmpty())
                throw new ExceptionFP("Não encontramos serial do MibeVio Web para essa filial");

            if (privateTokenBridge.isEmpty())
                throw new ExceptionFP("Bridge sem PrivateToken configurado.");

            if (Tool.isNotValidEmail(funcionario.Email))
                throw new ExceptionFP("E-mail inválido, verifique.");

            if (Tool.isSenhaFraca(funcionario.CryptoSenha, 4))
                throw new ExceptionFP("Usuário sem senha configurada ou com senha fraca.");
        }

        public static void registerPrivateTokenByFuncionario(Funcionario funcionario)
        {
            // Reads the bridge private token through Bridge_ConfigBLL.get().
            Guid privateTokenBridge = Bridge_ConfigBLL.get().BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia;

            validRegisterPrivateToken(funcionario, privateTokenBridge);

            // Runs only after validation passes, so no request is made without a serial, token,
            // valid e-mail or acceptable password.
            var responsePrivateToken = new LoadBalancerProvider().generatePrivateToken(funcionario.Ide, privateTokenBridge, funcionario.Email);

            funcionario.PrivateTokenGalnoVia = responsePrivateToken.Token;

            // The employee is saved with the token returned by the provider.
            FuncionarioBLL.save(funcionario);
        }

        public static void registerPublicToken()
        {
            var responsePublicToken = new LoadBalancerProvider().generatePublicToken(get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia);

            // Token and host are replaced and persisted together only on a valid response.
            // Otherwise the response message is thrown and the stored values stay unchanged.
            if (responsePublicToken.isValid())
            {
                get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia = responsePublicToken.PublicToken;
                get.Bridge.BridgeConfigGalnoVia.HostGalnoVia = responsePublicToken.ApiHost;
                Bridge_ConfigBLL.savePublicTokenGalnoVia();
            }else
                throw new ExceptionFP(responsePublicToken.Message);
        }

        public static void validPublicToken()
        {
            try
            {
                var providerRequest = new AuthenticationInterceptorProvider(get.Bridge.BridgeConfigGalnoVia.HostGalnoVia)
                 .validPublicToken(get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia, VersionMibeVio.MajorVersion(), VersionMibeVio.MinorVersion());

                // This ExceptionFP is not caught by the ApiRequestException handler below. It is
                // rethrown as is.
                if (providerRequest.isNotValid())
                    throw new ExceptionFP(providerRequest.Message);
            }
            catch (ApiRequestException apiRequestEx)
            {
                // On 404 or 403, the public token becomes Guid.Empty and the host an empty string,
                // and both are saved before throwing. The next attempt therefore starts without
                // them. Any other status only rethrows the API message.
                if (apiRequestEx.Error.StatusCode.Equals(Convert.ToInt32(HttpStatusCode.NotFound)) || apiRequestEx.Error.StatusCode.Equals(Convert.ToInt32(HttpStatusCode.Forbidden)))
                {
                    get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia = Guid.Empty;
                    get.Bridge.BridgeConfigGalnoVia.HostGalnoVia = string.Empty;
                    Bridge_ConfigBLL.savePublicTokenGalnoVia();
                    throw new ExceptionFP(apiRequestEx.Error.Message + ", tente sincronizar novamente.");
                }
                else
                    throw new ExceptionFP(apiRequestEx.Error.Message);
            }
            catch { throw; }
        }
    }
}
