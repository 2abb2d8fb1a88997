/*
 * Rebuilds the bridge settings object from the key/value rows of the Configuracao table and writes
 * it back as one JSON row. ajuste reads every row whose Tela contains the Bridge_Config screen
 * name and maps each known key onto a typed property. Three helpers then attach nested settings
 * read from their own screens: iFood entries grouped by index, and BotXml and CalvaTro objects
 * stored as JSON. All steps change the same Bridge_Config instance, so the helpers must run before
 * it is serialized. Finally, the two last-sync times that exist only inside nested objects are
 * also written as separate rows.
 */
using Entity.Configs;
using System;
using System.Collections.Generic;
using System.Linq;
using Entity;
using Newtonsoft.Json;
using Util.Extensions;
using BLL = UpdateAutomatic.BLL;

namespace UpdateAutomatic.BLL.Config
{
    /// <summary>
    /// Static helper with no state of its own. All reads and writes go through Configuracao_UABLL,
    /// whose listConfiguracao and save each open their own database connection.
    /// </summary>
    internal class BridgeConfigBLL
    {
        /// <summary>
        /// Runs the whole pass of read, map, enrich and save. Running it again repeats the same
        /// work without adding rows, because save updates an existing row with the same Filial,
        /// Tela and Config instead of inserting a second one.
        /// </summary>
        internal static void ajuste()
        {
            // A fresh instance supplies the defaults. Any property whose key has no row keeps
            // whatever Bridge_Config initializes it to, and the instance's Tela is the filter for
            // the query below.
            Bridge_Config config = new Bridge_Config();
            // listConfiguracao matches with LIKE '%tela%', so rows from any screen whose name
            // contains this Tela also come back. Their keys only matter if they equal one of the
            // names tested in the loop.
            List<Configuracao> lConfiguracao = Configuracao_UABLL.listConfiguracao(config.Tela);

            // Each row's Config key selects at most one property by exact, case-sensitive string
            // comparison. The Valor text is then converted to that property's type with toInt,
            // toDateTime, toGuid or toBool, or kept as text. Keys that match no branch are skipped
            // silently. If the same key appears in several rows, the later row in reader order
            // overwrites the earlier one. Keys such as PrivateTokenBridgeGalnoVia or DiaSyncGestor
            // write into config.BridgeConfigGalnoVia, so that nested object is expected to exist
            // on a newly constructed Bridge_Config.
            foreach (Configuracao item in lConfiguracao)
            {
                // The toInt, toDateTime and toGuid extensions are used for all keys.
                if (item.Config.Equals("Matriz"))
                    config.Matriz = item.Valor.toInt();
                else if (item.Config.Equals("FilialPadrao"))
                    config.FilialPadrao = item.Valor.toInt();
                else if (item.Config.Equals("IntervaloAtualizacaoBridge"))
                    config.IntervaloAtualizacaoBridge = item.Valor.toInt();
                else if (item.Config.Equals("BridgeLastSync"))
                    config.BridgeLastSync = item.Valor.toDateTime();
                else if (item.Config.Equals("ModoAbertura"))
                    config.ModoAbertura = item.Valor.toInt();
                else if (item.Config.Equals("ModoSincronizacao"))
                    config.ModoSincronizacao = item.Valor.toInt();
                else if (item.Config.Equals("IntervaloAtualizacaoMultiNf"))
                    config.IntervaloAtualizacaoMultiNf = item.Valor.toInt();
                else if (item.Config.Equals("IntervaloAtualizacaoIfood"))
                    config.IntervaloAtualizacaoIfood = item.Valor.toInt();
                else if (item.Config.Equals("IntervaloAtualizacaoMercos"))
                    config.IntervaloAtualizacaoMercos = item.Valor.toInt();
                else if (item.Config.Equals("UrlBaseIntegracaoMercos"))
                    config.UrlBaseIntegracaoMercos = item.Valor.ToString();
                else if (item.Config.Equals("MercosLastSync"))
                    config.MercosLastSync = item.Valor.toDateTime();
                else if (item.Config.Equals("IfoodLastSync"))
                    config.IfoodLastSync = item.Valor.toDateTime();
                else if (item.Config.Equals("IdEmpresaScanntech"))
                    config.IdEmpresaScanntech = item.Valor.toInt();
                else if (item.Config.Equals("IntervaloAtualizacaoScanntech"))
                    config.IntervaloAtualizacaoScanntech = item.Valor.toInt();
                else if (item.Config.Equals("ScanntechLastSync"))
                    config.ScanntechLastSync = item.Valor.toDateTime();
                else if (item.Config.Equals("ScanntechLastSyncFechamento"))
                    config.ScanntechLastSyncFechamento = item.Valor.toDateTime();
                else if (item.Config.Equals("ScanntechLastSyncReenvio"))
                    config.ScanntechLastSyncReenvio = item.Valor.toDateTime();
                else if (item.Config.Equals("UrlsScanntech"))
                    config.UrlsScanntech = item.Valor.ToString();
                else if (item.Config.Equals("TabelaPrecoIfood__Ide"))
                    config.TabelaPrecoIfood__Ide = item.Valor.toGuid();
                else if (item.Config.Equals("OperacaoIfood__Codigo"))
                    config.OperacaoIfood__Codigo = item.Valor.toInt();
                else if (item.Config.Equals("TokenCcmPedido"))
                    config.TokenCcmPedido = item.Valor.ToString();
                else if (item.Config.Equals("UrlBaseIntegracaoCcmPedido"))
                    config.UrlBaseIntegracaoCcmPedido = item.Valor.ToString();
                else if (item.Config.Equals("UrlMensageiroCcmPedido"))
                    config.UrlMensageiroCcmPedido = item.Valor.ToString();
                else if (item.Config.Equals("IntervaloAtualizacaoCcmPedido"))
                    config.IntervaloAtualizacaoCcmPedido = item.Valor.toInt();
                else if (item.Config.Equals("CcmPedidoLastSync"))
                    config.CcmPedidoLastSync = item.Valor.toDateTime();
                else if (item.Config.Equals("VendedorCcm__Ide"))
                    config.VendedorCcm__Ide = item.Valor.toGuid();
                else if (item.Config.Equals("OperacaoCcm__Codigo"))
                    config.OperacaoCcm__Codigo = item.Valor.toInt();
                else if (item.Config.Equals("TabelaCcm__Ide"))
                    config.TabelaCcm__Ide = item.Valor.toGuid();
                else if (item.Config.Equals("ProdutoParteCcm__Codigo"))
                    config.ProdutoParteCcm__Codigo = item.Valor.ToString();
                else if (item.Config.Equals("FormaPgtoOnlineCcm__Codigo"))
                    config.FormaPgtoOnlineCcm__Codigo = item.Valor.ToString();
                else if (item.Config.Equals("FormaPagamentoCreditoClienteCcmPedido__Codigo"))
                    config.FormaPagamentoCreditoClienteCcmPedido__Codigo = item.Valor.ToString();
                else if (item.Config.Equals("TokenTelriBex"))
                    config.TokenTelriBex = item.Valor.ToString();
                else if (item.Config.Equals("IntervaloAtualizacaoTelriBex"))
                    config.IntervaloAtualizacaoTelriBex = item.Valor.toInt();
                else if (item.Config.Equals("TelriBexLastSync"))
                    config.TelriBexLastSync = item.Valor.toDateTime();
                else if (item.Config.Equals("VendedorTelriBex__Ide"))
                    config.VendedorTelriBex__Ide = item.Valor.toGuid();
                else if (item.Config.Equals("OperacaoTelriBex__Codigo"))
                    config.OperacaoTelriBex__Codigo = item.Valor.toInt();
                else if (item.Config.Equals("TabelaTelriBex__Ide"))
                    config.TabelaTelriBex__Ide = item.Valor.toGuid();
                else if (item.Config.Equals("ProdutoParteTelriBex__Codigo"))
                    config.ProdutoParteTelriBex__Codigo = item.Valor.ToString();
                else if (item.Config.Equals("FormaPgtoOnlineTelriBex__Codigo"))
                    config.FormaPgtoOnlineTelriBex__Codigo = item.Valor.ToString();
                else if (item.Config.Equals("FormaPagamentoCreditoClienteTelriBex__Codigo"))
                    config.FormaPagamentoCreditoClienteTelriBex__Codigo = item.Valor.ToString();
                else if (item.Config.Equals("InativarProdutosSemEstoqueTelriBex"))
                    config.InativarProdutosSemEstoqueTelriBex = item.Valor.toBool();
                else if (item.Config.Equals("ImportarPedidosComoNaoEfetivadosTelriBex"))
                    config.ImportarPedidosComoNaoEfetivadosTelriBex = item.Valor.toBool();
                else if (item.Config.Equals("TabelaPromocaoScanntech"))
                    config.TabelaPromocaoScanntech = item.Valor.toGuid();
                else if (item.Config.Equals("IfoodOnline"))
                    config.IfoodOnline = item.Valor.toGuid();
                else if (item.Config.Equals("IfoodDinheiro"))
                    config.IfoodDinheiro = item.Valor.toGuid();
                else if (item.Config.Equals("IfoodCreditoOffline"))
                    config.IfoodCreditoOffline = item.Valor.toGuid();
                else if (item.Config.Equals("IfoodDebitoOffline"))
                    config.IfoodDebitoOffline = item.Valor.toGuid();
                else if (item.Config.Equals("IfoodPix"))
                    config.IfoodPix = item.Valor.toGuid();
                else if (item.Config.Equals("IfoodOutrosOffline"))
                    config.IfoodOutrosOffline = item.Valor.toGuid();
                else if (item.Config.Equals("FuncionarioIfood__Ide"))
                    config.FuncionarioIfood__Ide = item.Valor.toGuid();
                else if (item.Config.Equals("ProdutoIfood__Codigo"))
                    config.ProdutoIfood__Codigo = item.Valor.ToString();
                else if (item.Config.Equals("IfoodCupom"))
                    config.IfoodCupom = item.Valor.toGuid();
                else if (item.Config.Equals("IntervaloAtualizacaoMDe"))
                    config.IntervaloAtualizacaoMDe = item.Valor.toInt();
                else if (item.Config.Equals("MDeLastSync"))
                    config.MDeLastSync = item.Valor.toDateTime();
                else if (item.Config.Equals("AccessTokenNuvemShop"))
                    config.AccessTokenNuvemShop = item.Valor.ToString();
                else if (item.Config.Equals("UrlBaseIntegracaoNuvemShop"))
                    config.UrlBaseIntegracaoNuvemShop = item.Valor.ToString();
                else if (item.Config.Equals("UrlTokenIntegracaoNuvemShop"))
                    config.UrlTokenIntegracaoNuvemShop = item.Valor.ToString();
                else if (item.Config.Equals("UserIdNuvemShop"))
                    config.UserIdNuvemShop = item.Valor.ToString();
                else if (item.Config.Equals("NuvemShopLastSync"))
                    config.NuvemShopLastSync = item.Valor.toDateTime();
                else if (item.Config.Equals("TabelaPrecoNuvemShop__Ide"))
                    config.TabelaPrecoNuvemShop__Ide = item.Valor.toGuid();
                else if (item.Config.Equals("IntervaloAtualizacaoNuvemShop"))
                    config.IntervaloAtualizacaoNuvemShop = item.Valor.toInt();
                else if (item.Config.Equals("UrlBaseIntegracaoImendes"))
                    config.UrlBaseIntegracaoImendes = item.Valor.ToString();
                else if (item.Config.Equals("ImendesLastSync"))
                    config.ImendesLastSync = item.Valor.toDateTime();
                else if (item.Config.Equals("HorarioSincronizarImendes"))
                    config.HorarioSincronizarImendes = item.Valor.ToString();
                else if (item.Config.Equals("DiaSemanaSincronizarImendes"))
                    config.DiaSemanaSincronizarImendes = item.Valor.toInt();
                else if (item.Config.Equals("OperacaoVendaPadraoImendes"))
                    config.OperacaoVendaPadraoImendes = item.Valor.toInt();
                else if (item.Config.Equals("OperacaoCompraPadraoImendes"))
                    config.OperacaoCompraPadraoImendes = item.Valor.toInt();
                else if (item.Config.Equals("LimiteItensImendes"))
                    config.LimiteItensImendes = item.Valor.toInt();
                else if (item.Config.Equals("TimeoutImendes"))
                    config.TimeoutImendes = item.Valor.toInt();
                else if (item.Config.Equals("UfsImendes"))
                    config.UfsImendes = item.Valor.toInt();
                else if (item.Config.Equals("BridgeError"))
                    config.BridgeError = item.Valor.toBool();
                else if (item.Config.Equals("PrivateTokenBridgeGalnoVia"))
                    config.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia = item.Valor.toGuid();
                else if (item.Config.Equals("GalnoViaLastSync"))
                    config.GalnoViaLastSync = item.Valor.toDateTime();
                else if (item.Config.Equals("IntervaloAtualizacaoGalnoVia"))
                    config.BridgeConfigGalnoVia.IntervaloAtualizacaoGalnoVia = item.Valor.toInt();
                else if (item.Config.Equals("TabelaForSyncGalnoVia"))
                    config.BridgeConfigGalnoVia.TabelaForSyncGalnoVia = item.Valor;
                else if (item.Config.Equals("PublicTokenGalnoVia"))
                    config.BridgeConfigGalnoVia.PublicTokenGalnoVia = item.Valor.toGuid();
                else if (item.Config.Equals("HostGalnoVia"))
                    config.BridgeConfigGalnoVia.HostGalnoVia = item.Valor;
                else if (item.Config.Equals("FuncionarioNuvemShop__Ide"))
                    config.FuncionarioNuvemShop__Ide = item.Valor.toGuid();
                else if (item.Config.Equals("CodigoOperacaoPadraoNuvemShop"))
                    config.CodigoOperacaoPadraoNuvemShop = item.Valor.toInt();
                else if (item.Config.Equals("FormaPagamentoNuvemShopCartaoCreditoIde"))
                    config.FormaPagamentoNuvemShopCartaoCreditoIde = item.Valor.toGuid();
                else if (item.Config.Equals("FormaPagamentoNuvemShopCartaoDebitoIde"))
                    config.FormaPagamentoNuvemShopCartaoDebitoIde = item.Valor.toGuid();
                else if (item.Config.Equals("FormaPagamentoNuvemShopContaBancariaIde"))
                    config.FormaPagamentoNuvemShopContaBancariaIde = item.Valor.toGuid();
                else if (item.Config.Equals("FormaPagamentoNuvemShopBoletoIde"))
                    config.FormaPagamentoNuvemShopBoletoIde = item.Valor.toGuid();
                else if (item.Config.Equals("FormaPagamentoNuvemShopDinheiroIde"))
                    config.FormaPagamentoNuvemShopDinheiroIde = item.Valor.toGuid();
                else if (item.Config.Equals("FormaPagamentoNuvemShopOutrosIde"))
                    config.FormaPagamentoNuvemShopOutrosIde = item.Valor.toGuid();
                else if (item.Config.Equals("NuvemShopEfetivaSemEstoque"))
                    config.NuvemShopEfetivaSemEstoque = item.Valor.toBool();
                else if (item.Config.Equals("DiaSyncGestor"))
                    config.BridgeConfigGalnoVia.DiaSyncGestor = item.Valor.toInt();
                else if (item.Config.Equals("DataLastSync"))
                    config.BridgeConfigGalnoVia.DataLastSync = item.Valor.toDateTime();
                else if (item.Config.Equals("UrlBaseIntegracaoSieg"))
                    config.UrlBaseIntegracaoSieg = item.Valor;
                else if (item.Config.Equals("UrlBaseIntegracaoQuestor"))
                    config.UrlBaseIntegracaoQuestor = item.Valor;
            }

            // The three helpers run only after the key loop, because they attach nested objects
            // and lists that the saveJson call below must include; data attached after
            // serialization would not be stored. Each helper leaves its part of config untouched
            // when its screen has no rows.
            fillConfigsIfood(config);
            // Besides setting the nested object, this copies BotXmlLastSync to the top level, and
            // the separate BotXmlLastSync row below is written from that top-level value.
            fillConfigsBotXml(config);
            // Likewise copies the CalvaTro last sync into config.CalvaTroLastSync before anything
            // is saved. saveJson then stores the whole object under Filial 0, with the object's
            // own Tela and Config.
            fillConfigsCalvaTro(config);

            //Salva o objeto bridge_config serializado
            Configuracao_UABLL.saveJson<Bridge_Config>(config, 0);

            //Salva os campos de config que não são enviados no objeto bridge_config serializado
            Configuracao_UABLL.save(new Entity.Configuracao()
            {
                Filial = 0,
                Tela = config.Tela,
                Config = "BotXmlLastSync",
                Valor = config.BotXmlLastSync.toStringDataHora(),
                Data_Alteracao = DateTime.Now
            });

            // Written as its own row under Filial 0 and the bridge Tela, and save updates that row
            // in place if it already exists. When no CalvaTro screen row was found, this stores
            // the text form of CalvaTroLastSync's default value. The key loop above has no branch
            // for this key, so on the next run the value comes again from the CalvaTro JSON rather
            // than from this row.
            Configuracao_UABLL.save(new Entity.Configuracao()
            {
                Filial = 0,
                Tela = config.Tela,
                Config = "CalvaTroLastSync",
                Valor = config.CalvaTroLastSync.toStringDataHora(),
                Data_Alteracao = DateTime.Now
            });

        }

        /// <summary>
        /// Loads the BotXml settings, which are kept as one JSON document in the Valor of a
        /// Configuracao row under BridgeConfigBotXml's Tela, not as separate keys.
        /// </summary>
        private static void fillConfigsBotXml(Bridge_Config config)
        {
            // Uses the same LIKE substring match as every listConfiguracao call. If several rows
            // match, only the first one returned is used, and the query has no ORDER BY, so the
            // database decides which row comes first.
            List<Configuracao> lConfig = Configuracao_UABLL.listConfiguracao(
                    new BridgeConfigBotXml().Tela);

            if (lConfig.isNotEmpty())
            {
                // Replaces the whole nested object with the deserialized one. Properties absent
                // from the JSON keep the values a new BridgeConfigBotXml starts with.
                config.BridgeConfigBotXml = Newtonsoft.Json.JsonConvert.DeserializeObject<BridgeConfigBotXml>(lConfig.First().Valor);

                // Copied up because ajuste writes a separate BotXmlLastSync row from the top-level
                // property.
                config.BotXmlLastSync = config.BridgeConfigBotXml.BotXmlLastSync;
                //Salvo fora, pois não tem campo na tabela de configuração do bridge
            }
        }

        /// <summary>
        /// Mirrors fillConfigsBotXml for the CalvaTro settings. Here the nested property is named
        /// LastSync and is copied into config.CalvaTroLastSync.
        /// </summary>
        private static void fillConfigsCalvaTro(Bridge_Config config)
        {
            List<Configuracao> lConfig = Configuracao_UABLL.listConfiguracao(
                    new BridgeConfigCalvaTro().Tela);

            // With no matching row, BridgeConfigCalvaTro and CalvaTroLastSync keep their defaults,
            // and ajuste still saves that default as the CalvaTroLastSync row.
            if (lConfig.isNotEmpty())
            {
                // As in the BotXml case, only the first matching row is parsed.
                config.BridgeConfigCalvaTro = Newtonsoft.Json.JsonConvert.DeserializeObject<BridgeConfigCalvaTro>(lConfig.First().Valor);

                config.CalvaTroLastSync = config.BridgeConfigCalvaTro.LastSync;
                //Salvo fora, pois não tem campo na tabela de configuração do bridge
            }
        }

        /// <summary>
        /// Builds the list of iFood store configurations from rows laid out differently from the
        /// bridge keys. Each row's Tela names the field, and its Config holds the numeric index of
        /// the store entry that field belongs to. Rows sharing an index are merged into one
        /// BridgeConfigIFood, whatever order they arrive in.
        /// </summary>
        private static void fillConfigsIfood(Bridge_Config config)
        {
            // Working list that also serves as the lookup table by Index inside the loop.
            List<BridgeConfigIFood> lBridgeConfigIFood = new List<BridgeConfigIFood>();

            // Matches rows by substring on BridgeConfigIFood.TELA; each row's exact Tela is then
            // compared with the field constants below.
            List<Configuracao> lConfig = Configuracao_UABLL.listConfiguracao(BridgeConfigIFood.TELA);
            // With no rows, returns without touching config.ListaBridgeConfigIFood, so it keeps
            // its default.
            if (lConfig.isEmpty())
                return;

            foreach (Configuracao conf in lConfig)
            {
                // Reuses the entry already created for this index, or starts a new one. Config is
                // converted with toInt, so two rows whose Config texts convert to the same number
                // share one entry.
                var bridgeConfig = lBridgeConfigIFood.FirstOrDefault(i => i.Index.Equals(conf.Config.toInt()))
                    ?? new BridgeConfigIFood();

                // Tela picks the field by exact comparison. A row whose Tela matches none of the
                // constants sets nothing, yet its entry is still added below with that index.
                if (conf.Tela.Equals(BridgeConfigIFood.TelaVerificationUrlComplete))
                    bridgeConfig.VerificationUrlComplete = conf.Valor;
                else if (conf.Tela.Equals(BridgeConfigIFood.TelaUserCode))
                    bridgeConfig.UserCode = conf.Valor;
                else if (conf.Tela.Equals(BridgeConfigIFood.TelaAuthorizationCodeIFood))
                    bridgeConfig.AuthorizationCodeIFood = conf.Valor;
                else if (conf.Tela.Equals(BridgeConfigIFood.TelaAuthorizationCodeVerifierIFood))
                    bridgeConfig.AuthorizationCodeVerifierIFood = conf.Valor;
                else if (conf.Tela.Equals(BridgeConfigIFood.TelaAccessTokenIFood))
                    bridgeConfig.AccessTokenIFood = conf.Valor;
                else if (conf.Tela.Equals(BridgeConfigIFood.TelaRefreshTokenIFood))
                    bridgeConfig.RefreshTokenIFood = conf.Valor;
                else if (conf.Tela.Equals(BridgeConfigIFood.TelaNomeLojaIFood))
                    bridgeConfig.NomeLojaIFood = conf.Valor;
                else if (conf.Tela.Equals(BridgeConfigIFood.TelaDateExpireInIFood))
                    bridgeConfig.DateExpireInIFood = conf.Valor.toDateTime();
                else if (conf.Tela.Equals(BridgeConfigIFood.TelaIdLojaIFood))
                    bridgeConfig.IdLojaIFood = conf.Valor.toGuid();

                // Only an entry not yet in the list is added, so it is added once. Example: rows
                // (TelaUserCode, "2") and (TelaAccessTokenIFood, "2") fill a single entry with
                // Index 2.
                if (!lBridgeConfigIFood.Any(i => ReferenceEquals(i, bridgeConfig)))
                {
                    // The index is assigned here, on first insert, and it is the value that later
                    // rows' FirstOrDefault lookups compare against.
                    bridgeConfig.Index = conf.Config.toInt();
                    lBridgeConfigIFood.Add(bridgeConfig);
                }
            }
            // Replaces the list on config only when at least one entry was built.
            if (lBridgeConfigIFood.Any())
                config.ListaBridgeConfigIFood = lBridgeConfigIFood;
        }
    }
}
