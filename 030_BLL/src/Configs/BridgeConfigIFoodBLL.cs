/*
 * Manages the iFood store credential entries kept as a JSON list through ConfiguracaoBLL. Saving
 * checks the list first and writes it with first argument -1, while reading passes the given
 * filial as that argument. preencherDadosLojaConnectionIFood loads one entry into the shared
 * ConnectionIfoodCore.get instance.
 */
using ApiIfood;
using Entity;
using Entity.Configs;
using System;
using System.Collections.Generic;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Configs
{
    public class BridgeConfigIFoodBLL
    {
        private static void isValid(List<BridgeConfigIFood> bridgeConfigIFood)
        {
            // If any entry has Index zero, the whole list is rejected; the empty check keeps
            // Exists from running on an empty list.
            if (bridgeConfigIFood.isNotEmpty() && bridgeConfigIFood.Exists(i => i.Index.isZero())) throw new ExceptionFP("Index da configuração do ifood não pode ser zero");
        }

        public static void save(List<BridgeConfigIFood> listBridgeConfigIFood)
        {
            // An empty list returns without being validated or written.
            if (listBridgeConfigIFood.isEmpty()) return;
            isValid(listBridgeConfigIFood);
            ConfiguracaoBLL.saveJsonList<BridgeConfigIFood>(listBridgeConfigIFood, -1);
        }

        public static List<BridgeConfigIFood> listConfigIfood(int filial)
        {
            return ConfiguracaoBLL.getJsonList<BridgeConfigIFood>(filial, "");
        }

        public static void delConfigsIfoodCredencialLoja(BridgeConfigIFood bridgeConfigIFood)
        {
            // Only the Status of the passed object changes; nothing is written here.
            bridgeConfigIFood.Status = Util.Enumerators.Registro.Status.EXCLUIDO.toInt();
        }

        public static void preencherDadosLojaConnectionIFood(BridgeConfigIFood bridgeConfigIFood)
        {
            // Each call overwrites the fields of the shared connection, so the values of any store
            // loaded earlier are replaced.
            ConnectionIfoodCore.get.verificationUrlComplete = bridgeConfigIFood.VerificationUrlComplete;
            ConnectionIfoodCore.get.userCode = bridgeConfigIFood.UserCode;
            ConnectionIfoodCore.get.authorizationCodeVerifier = bridgeConfigIFood.AuthorizationCodeVerifierIFood;
            ConnectionIfoodCore.get.SessionLifetime = bridgeConfigIFood.DateExpireInIFood;
            ConnectionIfoodCore.get.authorizationCode = bridgeConfigIFood.AuthorizationCodeIFood;
            ConnectionIfoodCore.get.accessToken = bridgeConfigIFood.AccessTokenIFood;
            ConnectionIfoodCore.get.refreshToken = bridgeConfigIFood.RefreshTokenIFood;
            ConnectionIfoodCore.get.UsernameRestaurante = bridgeConfigIFood.NomeLojaIFood;
            ConnectionIfoodCore.get.MerchantId = bridgeConfigIFood.IdLojaIFood;
            // Debug mode and the client credentials come from Login and API, not from the store
            // entry.
            ConnectionIfoodCore.get.ModoDebug = Login.get.DebugMode;
            ConnectionIfoodCore.get.ClientId = API.ClientId;
            ConnectionIfoodCore.get.ClientSecret = API.ClientSecret;
        }
    }
}
