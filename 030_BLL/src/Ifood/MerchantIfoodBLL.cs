/*
 * Manages store interruptions and store status through the iFood merchant provider, one active
 * iFood bridge configuration at a time. Each entry point first runs IfoodBLL.isValidRunIfood. It
 * then runs TokenIfoodBLL.generateAccessToken, either directly or through getListInterruptions, so
 * that the connection is prepared for that configuration before any provider call. The providers
 * are created without a configuration argument, so this order matters. Status and merchant lookups
 * only write their results onto the BridgeConfigIFood objects passed in.
 */
using ApiIfood.Providers;
using ApiIfood;
using ApiIfood.Requests;
using ApiIfood.Responses;
using BLL.Configs;
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using DALCore.Databases;
using Entity.Configs;
using Util.Exceptions;
using Util.Extensions;
using Util;

namespace BLL.Ifood
{
    public class MerchantIfoodBLL
    {
        #region Interruptions
        /// <summary>
        /// Runs the per-configuration overload for each active iFood configuration and ignores the
        /// dates it returns. The value returned here is always Tool.getDefaultDateTime().
        /// </summary>
        public static DateTime createInterruptions(Bridge_Config bridgeConfig)
        {
            DateTime selLastErroDate = Tool.getDefaultDateTime();

            foreach (BridgeConfigIFood item in bridgeConfig.listBridgeConfigIFoodsOnlyAtivo())
                createInterruptions(item);

            return selLastErroDate;
        }

        /// <summary>
        /// Returns the end of the last interruption, in the order the provider lists them, when the
        /// store already has interruptions. For example, with interruptions ending 10:00 and then
        /// 12:00, the result is 12:00. Otherwise it posts a new interruption built by
        /// createPostInterruptions and returns the end time the provider reports for it.
        /// </summary>
        public static DateTime createInterruptions(Entity.Configs.BridgeConfigIFood bridgeConfig)
        {
            // Validation comes first. getListInterruptions repeats it before the token step.
            IfoodBLL.isValidRunIfood();
            
            DateTime selLastErroDate = Tool.getDefaultDateTime();

            List<MerchantResponse> listMerchantResponse = getListInterruptions(bridgeConfig);

            if (listMerchantResponse.isNotEmpty())
                selLastErroDate = listMerchantResponse.Select(interruptions => interruptions.end).Last();
            else
            {
                //--> Inseri fechamento de loja
                MerchantResponse resul = new MerchantProvider().postCreateInterruptions(new MerchantRequest().createPostInterruptions());
                selLastErroDate = resul.end;
            }

            return selLastErroDate;
        }

        #endregion

        #region Delete all Interruptions
        /// <summary>
        /// For each active configuration, reads the current interruption ids and deletes them one
        /// request at a time. A configuration with no interruptions is skipped. The token for each
        /// configuration is generated inside getListInterruptions, so the deletes run against that
        /// same configuration.
        /// </summary>
        public static void deleteAllInterruptions(Bridge_Config bridgeConfig)
        {
            IfoodBLL.isValidRunIfood();
            
            foreach (BridgeConfigIFood item in bridgeConfig.listBridgeConfigIFoodsOnlyAtivo())
            {
                List<Guid> mIdInterruptions = getListInterruptions(item).Select(i => i.id).ToList();

                if (mIdInterruptions.isEmpty()) continue;

                //--> Apaga cada uma das interrupções
                foreach (Guid idInterruption in mIdInterruptions)
                    new MerchantProvider().deleteInterruptions(new MerchantRequest().deleteRequest(idInterruption));
            }
        }

        #endregion

        #region List Interruptions
        /// <summary>
        /// The token step may refresh or create credentials and save them before the list is
        /// requested.
        /// </summary>
        public static List<MerchantResponse> getListInterruptions(BridgeConfigIFood bridgeConfigIFood)
        {
            IfoodBLL.isValidRunIfood();

            TokenIfoodBLL.generateAccessToken(bridgeConfigIFood);

            List<MerchantResponse> listInterruptions = new MerchantProvider().getListInterruptions();
            return listInterruptions;
        }
        #endregion

        /// <summary>
        /// For each active configuration, copies the title and subtitle of the first status entry
        /// into StatusLoja and MotivoStatusLoja. Only ExceptionFP messages are rewritten. Other
        /// exceptions are rethrown unchanged.
        /// </summary>
        public static void getMerchantStatus(Bridge_Config bridgeConfig)
        {
            try
            {
                IfoodBLL.isValidRunIfood();

                foreach (BridgeConfigIFood bc in bridgeConfig.listBridgeConfigIFoodsOnlyAtivo())
                {
                    TokenIfoodBLL.generateAccessToken(bc);

                    List<MerchantResponse> listMerchantResponse = new MerchantProvider().getMerchantStatus();
                    // Only the first status entry is read.
                    MerchantResponse selMerchantResponse = listMerchantResponse[0];

                    bc.StatusLoja = selMerchantResponse.message.title;
                    bc.MotivoStatusLoja = selMerchantResponse.message.subtitle;
                }
            }
            catch (ExceptionFP ex)
            {
                string mMessage = ex.getCompleteExceptionMessage();

                // When the error text contains this generic iFood request failure, it is replaced
                // by the friendlier "could not close" message. Any other message is kept. Either
                // way the original exception becomes the inner exception.
                string selSubMessageForSetError = "Ocorreu um erro durante a requisição. Entre em contato com o suporte do IFood ou tente novamente mais tarde.";
                if (mMessage.Contains(selSubMessageForSetError))
                    mMessage = createMessageExceptionStatusMechant(true);

                throw new ExceptionFP(mMessage, ex);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// true yields the "fechar" wording and false yields "abrir". This file only passes true.
        /// </summary>
        private static string createMessageExceptionStatusMechant(bool setUnavailable) => $"Não foi possível {(setUnavailable ? "fechar" : "abrir")} o restaurante. Tente novamente mais tarde.";

        /// <summary>
        /// Lists the merchants visible to the prepared connection and keeps the one whose id equals
        /// idLoja. When nothing matches, a new MerchantResponse stands in, and the isEmpty check on
        /// its id rejects the authorization. On a match, the iFood id and name are copied onto the
        /// configuration.
        /// </summary>
        public static void getMerchants(BridgeConfigIFood selBridgeConfigIFood, Guid idLoja)
        {
            BridgeConfigIFoodBLL.preencherDadosLojaConnectionIFood(selBridgeConfigIFood);
            
            List<MerchantResponse> listMerchantResponse = new MerchantProvider().getListMerchants();
            MerchantResponse selMerchantResponse = listMerchantResponse.FirstOrDefault(i => i.id.Equals(idLoja)) ?? new MerchantResponse();

            if (selMerchantResponse.id.isEmpty())
                throw new ExceptionFP($@"O id da loja informada não corresponde a loja que está sendo autorizada");

            selBridgeConfigIFood.IdLojaIFood = selMerchantResponse.id;
            selBridgeConfigIFood.NomeLojaIFood = selMerchantResponse.name;
        }
    }
}
