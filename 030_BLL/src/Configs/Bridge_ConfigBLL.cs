/*
 * Validates, persists and reloads the bridge configuration (Bridge_Config), keeping the signed-in
 * session's copy in Login.get.Bridge in step with stored configuration rows. save runs validConfig
 * first, which demands a default branch and at least one enabled module, then calls each module
 * validator; only after that does it write the object as JSON, the Ifood store list and the
 * last-sync timestamps. get reverses this: it loads the JSON, resolves referenced ids into full
 * records, then overlays values kept as separate key/value rows. Every key/value row is saved with
 * branch 0 under the shared configTela screen key. Many single-value writers switch to the local
 * connection, update the session copy and then write one row.
 */
namespace BLL.Configs
{
    using BLL.CalvaTro;
    using Entity;
    using Entity.Configs;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Util.Exceptions;
    using Entity.Enumerators.BridgeEnumerators;
    using ConstantManager;
    using ApiNuvemShop.Response;
    using DALCore.Databases.SqlRecords;
    using ImendesEnumerators = Entity.Enumerators.BridgeEnumerators.ImendesEnumerators;
    using Util.Extensions;

    public class Bridge_ConfigBLL
    {
        /// <summary>
        /// Taken once, at class load, from the Tela of a fresh Bridge_Config. Every row this class
        /// reads, writes or deletes uses it as the screen key, so all bridge settings share one
        /// namespace under branch 0.
        /// </summary>
        public static readonly string configTela = new Entity.Configs.Bridge_Config().Tela;

        #region Gets & Sets

        /// <summary>
        /// The checks run in a fixed order and the first failing rule throws ExceptionFP, so the
        /// caller sees one message at a time. A nonzero default branch is required whichever
        /// modules are switched on.
        /// </summary>
        public static void validConfig(Bridge_Config obj)
        {
            if (obj.FilialPadrao.isZero())
                throw new ExceptionFP("Filial padrão é obrigatória.");

            // At least one of the fourteen module flags must be true. A config with every module
            // off is rejected before any per-module check runs.
            if (!obj.isBridge && !obj.isMultiNf && !obj.isIfood && !obj.isMercos && !obj.isScanntech && !obj.isCcmPedido && !obj.isMDe && !obj.isNuvemShop && !obj.isImendes && !obj.isGalnoVia && !obj.isTelriBex && !obj.isBotXml && !obj.isCalvaTro && !obj.isCresceVendas)
                throw new ExceptionFP("É necessário ativar ao menos uma funcionalidade do bridge.");

            // Each validator below returns at once when its module flag is false, so calling all
            // of them is harmless. The call order only decides which message appears when several
            // modules are invalid.
            validBridge(obj);
            validMultiNf(obj);
            validIfood(obj);
            validMercos(obj);
            validScanntech(obj);
            validCcmPedido(obj);
            validTelriBex(obj);
            validMDe(obj);
            validImendes(obj);
            validNuvemShop(obj);
            validGalnoVia(obj);
            validBotXml(obj);
            validCalvaTro(obj);
        }

        /// <summary>
        /// Runs only when isBridge is set. It enforces the multi-store branch rules, a refresh
        /// interval between 0 and 2880 minutes inclusive, and a positive sync table value.
        /// </summary>
        public static void validBridge(Bridge_Config obj)
        {
            if (obj.isBridge)
            {
                // In multi-store mode the Matriz and the default branch must both be nonzero and
                // must differ. For example, Matriz 1 with FilialPadrao 1 is rejected.
                if (obj.isMultiLoja)
                {
                    if (obj.FilialPadrao.isZero())
                        throw new ExceptionFP("Filial de cydaro inválida");
                    if (obj.Matriz.isZero())
                        throw new ExceptionFP("Matriz inválida");
                    if (obj.Matriz.Equals(obj.FilialPadrao))
                        throw new ExceptionFP("Matriz e filial não podem ser iguais");
                }

                // Both bounds are inclusive. For example, 2880 and 0 pass, while 2881 or -1
                // throws.
                if(obj.IntervaloAtualizacaoBridge > 2880)
                    throw new ExceptionFP("O intervalo de atualização do bridge não pode ser maior que 2.880 minutos (48 horas)");

                if (obj.IntervaloAtualizacaoBridge.isLessThanZero())
                    throw new ExceptionFP("O intervalo de atualização do bridge não pode ser menor que 0 minuto");

                // TabelaSyncBridge is treated as a number that must be above zero, so 0 counts as
                // "no table selected".
                if (obj.TabelaSyncBridge.isLessThanEqualToZero())
                    throw new ExceptionFP("Selecione uma tabela para ser sincronizada!");
            }
        }

        /// <summary>
        /// Runs only when isMultiNf is set. It requires a default branch and a non-negative
        /// interval; no upper bound is enforced here.
        /// </summary>
        private static void validMultiNf(Bridge_Config obj)
        {
            if (obj.isMultiNf)
            {
                if (obj.FilialPadrao.isZero())
                    throw new ExceptionFP("Filial do Multi-NF inválida");
                if (obj.IntervaloAtualizacaoMultiNf.isLessThanZero())
                    throw new ExceptionFP("O intervalo de atualização do Multi-NF não pode ser menor que 0 segundos");
            }
        }

        /// <summary>
        /// Reads the configuration row whose Config key is "TabelaPrecoIfood__Ide". The filter
        /// covers only that key, not screen or branch. It returns true only when the row's Valor
        /// equals the given Guid's ToString() text. The comparison is an ordinal string match
        /// against the lowercase hyphenated form. When no row is found, the result is false.
        /// </summary>
        public static bool isTabelaPadraoIfood(Guid tabelaIde)
        {
            var db = new DAL.ConfiguracaoDAL();
            var c = new Bridge_Config();

            // The key is passed as a SQL parameter, not spliced into the WHERE text.
            db.where = $@"({SqlFilter.equal(() => db.tbl.Config)})";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Config), System.Data.SqlDbType.VarChar, "TabelaPrecoIfood__Ide"),
            };

            Configuracao con = db.get();
            return con == null ? false : con.Valor.Equals(tabelaIde.ToString());
        }

        /// <summary>
        /// Runs only when isMercos is set. The interval must lie between 0 and 1440 inclusive, so
        /// 1441 throws and 1440 passes.
        /// </summary>
        private static void validMercos(Bridge_Config obj)
        {
            if (obj.isMercos)
            {
                if (obj.IntervaloAtualizacaoMercos > 1440)
                    throw new ExceptionFP("O intervalo de atualização do Mercos não pode ser maior que 1.440 minutos (24 horas).");

                if (obj.IntervaloAtualizacaoMercos.isLessThanZero())
                    throw new ExceptionFP("O intervalo de atualização do Mercos não pode ser menor que 0 minuto.");
            }
        }

        /// <summary>
        /// Runs only when isIfood is set. The interval must be 0 to 30 inclusive. An employee,
        /// operation, generic product, price table and the "Outros" and "Cupom" payment forms are
        /// all required. The other Ifood payment forms that fillIfoodDefault resolves are not
        /// required here.
        /// </summary>
        public static void validIfood(Bridge_Config obj)
        {
            if (obj.isIfood)
            {
                if (obj.IntervaloAtualizacaoIfood > 30)
                    throw new ExceptionFP("O intervalo de atualização do IFood não pode ser maior que 30 segundos.");

                if (obj.IntervaloAtualizacaoIfood.isLessThanZero())
                    throw new ExceptionFP("O intervalo de atualização do IFood não pode ser menor que 0 minuto.");

                if (obj.FuncionarioIfood__Ide.isEmpty())
                    throw new ExceptionFP("Funcionário obrigatório para o módulo do IFood.");

                if (obj.OperacaoIfood__Codigo.isZero())
                    throw new ExceptionFP("Operação obrigatória para o módulo do IFood.");

                if (obj.ProdutoIfood__Codigo.isEmpty())
                    throw new ExceptionFP("Produto genérico obrigatório para o módulo do IFood.");

                if (obj.TabelaPrecoIfood__Ide.isEmpty())
                    throw new ExceptionFP("Tabela preço obrigatória para o módulo do IFood.");

                if (obj.IfoodOutrosOffline.isEmpty())
                    throw new ExceptionFP("Necessário preencher forma de pagamento Outros para o módulo do IFood.");

                if (obj.IfoodCupom.isEmpty())
                    throw new ExceptionFP("Necessário preencher forma de pagamento Cupom para o módulo do IFood.");

                // Only stores that listBridgeConfigIFoodsOnlyAtivo returns count, so a list
                // holding only inactive stores fails this check just as an empty one does.
                if(obj.listBridgeConfigIFoodsOnlyAtivo().isEmpty())
                    throw new ExceptionFP("Configure pelo menos uma loja no ifood.");
            }
        }
        /// <summary>
        /// Runs only when isScanntech is set. It requires a nonzero company id, an interval of 0 to
        /// 60 inclusive, at least one URL and a promotion price table. The stored last sync must
        /// also be recent enough.
        /// </summary>
        public static void validScanntech(Bridge_Config obj)
        {
            if (obj.isScanntech)
            {
                if (obj.IdEmpresaScanntech.isZero())
                    throw new ExceptionFP("O id da empresa do Scanntech é obrigatório");

                if (obj.IntervaloAtualizacaoScanntech > 60)
                    throw new ExceptionFP("O intervalo de atualização do Scanntech não pode ser maior que 60 minutos.");

                if (obj.IntervaloAtualizacaoScanntech.isLessThanZero())
                    throw new ExceptionFP("O intervalo de atualização do Scanntech não pode ser menor que 0 minuto.");

                if (obj.UrlsScanntech.isEmpty())
                    throw new ExceptionFP("É necessário ao menos uma URL da Scanntech configurada");

                if (obj.TabelaPromocaoScanntech.isEmpty())
                    throw new ExceptionFP("A tabela de preços para promoções do Scanntech é obrigatória");

                // Compares dates only, with the time of day dropped. It throws when totalMonths
                // between today and ScanntechLastSync is above 2. saveLastSyncScanntech refreshes
                // that value on the session copy.
                if(DateTime.Now.Date.totalMonths(obj.ScanntechLastSync.Date) > 2)
                    throw new ExceptionFP("Última cydaro do Scanntech deve estar no máximo 2 meses do mês atual.");
            }
        }

        /// <summary>
        /// Runs only when isCcmPedido is set. The interval must be 0 to 30 inclusive, and a token,
        /// seller, operation and price table are required. getConfigsCcm resolves these same ids on
        /// load.
        /// </summary>
        private static void validCcmPedido(Bridge_Config obj)
        {
            if (obj.isCcmPedido)
            {
                if (obj.IntervaloAtualizacaoCcmPedido > 30)
                    throw new ExceptionFP("O intervalor está acima do permitido de 30 segundos.");

                if (obj.IntervaloAtualizacaoCcmPedido.isLessThanZero())
                    throw new ExceptionFP("O intervalo deve ser superior a 0 segundos.");

                if (obj.TokenCcmPedido.isEmpty())
                    throw new ExceptionFP("Deve configurar um Token válido.");

                if (obj.VendedorCcm__Ide.isEmpty())
                    throw new ExceptionFP("É obrigatório informar um vendedor!");

                if (obj.OperacaoCcm__Codigo.isZero())
                    throw new ExceptionFP("É obrigatório informar uma operação!");

                if (obj.TabelaCcm__Ide.isEmpty())
                    throw new ExceptionFP("É obrigatório informar uma tabela de preço!");
            }
        }

        /// <summary>
        /// Same rule set as validCcmPedido, applied to the TelriBex fields: an interval of 0 to 30,
        /// plus token, seller, operation and price table.
        /// </summary>
        private static void validTelriBex(Bridge_Config obj)
        {
            if (obj.isTelriBex)
            {
                if (obj.IntervaloAtualizacaoTelriBex > 30)
                    throw new ExceptionFP("O intervalor está acima do permitido de 30 segundos.");

                if (obj.IntervaloAtualizacaoTelriBex.isLessThanZero())
                    throw new ExceptionFP("O intervalo deve ser superior a 0 segundos.");

                if (obj.TokenTelriBex.isEmpty())
                    throw new ExceptionFP("Deve configurar um Token válido.");

                if (obj.VendedorTelriBex__Ide.isEmpty())
                    throw new ExceptionFP("É obrigatório informar um vendedor!");

                if (obj.OperacaoTelriBex__Codigo.isZero())
                    throw new ExceptionFP("É obrigatório informar uma operação!");

                if (obj.TabelaTelriBex__Ide.isEmpty())
                    throw new ExceptionFP("É obrigatório informar uma tabela de preço!");
            }
        }

        /// <summary>
        /// Runs only when isMDe is set. Unlike the other intervals, zero is not allowed: the value
        /// must be between 60 and 1440 inclusive. For example, 59 throws and 60 passes.
        /// </summary>
        public static void validMDe(Bridge_Config obj)
        {
            if (obj.isMDe)
            {
                if (obj.IntervaloAtualizacaoMDe > 1440)
                    throw new ExceptionFP("O intervalo de atualização do Manifesto do destinatário não pode ser maior que 1.440 minutos (24 horas).");

                if (obj.IntervaloAtualizacaoMDe < 60)
                    throw new ExceptionFP("O intervalo de atualização do Manifesto do destinatário não pode ser menor que 60 minutos.");
            }
        }
        /// <summary>
        /// Runs only when isImendes is set. Item limit, UF, weekday and default sale operation must
        /// each be above zero. When VersaoImendes equals Beta, a CFOP is also demanded for each
        /// operation that is set.
        /// </summary>
        public static void validImendes(Bridge_Config obj)
        {
            if (obj.isImendes)
            {
                if (obj.LimiteItensImendes.isLessThanEqualToZero())
                    throw new ExceptionFP("Selecione o limite de itens para o IMendes");
                if (obj.UfsImendes.isLessThanEqualToZero())
                    throw new ExceptionFP("Selecione a UF para o IMendes.");
                if (obj.DiaSemanaSincronizarImendes.isLessThanEqualToZero())
                    throw new ExceptionFP("Selecione no minimo um dia da semana para sincronizar o IMendes.");
                if (obj.OperacaoVendaPadraoImendes.isLessThanEqualToZero())
                    throw new ExceptionFP("Selecione a operacao venda padrao para o IMendes.");
                // The sale operation is already known to be positive at this point, so under Beta
                // a zero sale CFOP always fails.
                if (obj.VersaoImendes.Equals((int)ImendesEnumerators.VersaoImendesEnumerator.Beta) && obj.OperacaoVendaPadraoImendes.isGreaterThanZero() && obj.CfopVendaImendes.isZero())
                    throw new ExceptionFP("Selecione o CFOP de venda para o IMendes.");
                // The purchase operation is optional. Only when it is positive, under Beta, must
                // the purchase CFOP be nonzero.
                if (obj.VersaoImendes.Equals((int)ImendesEnumerators.VersaoImendesEnumerator.Beta) && obj.OperacaoCompraPadraoImendes.isGreaterThanZero() && obj.CfopCompraImendes.isZero())
                    throw new ExceptionFP("Selecione o CFOP de compra para o IMendes.");
            }
        }

        /// <summary>
        /// Runs only when isGalnoVia is set and reads the nested BridgeConfigGalnoVia, so that
        /// object must be populated whenever the flag is on. It needs a private token and a
        /// comma-separated table list. The interval must be 0 to 2880, and DiaSyncGestor must be 5
        /// to 30 inclusive.
        /// </summary>
        public static void validGalnoVia(Bridge_Config bridgeConfig)
        {
            if(bridgeConfig.isGalnoVia)
            {
                if (bridgeConfig.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia.isEmpty())
                    throw new ExceptionFP("Private Token é obrigatório para configurar o MibeVio Web.");
                if (bridgeConfig.BridgeConfigGalnoVia.TabelaForSyncStringVirgula.isEmpty())
                    throw new ExceptionFP("Selecione uma tabela para ser sincronizada!");
                if (bridgeConfig.BridgeConfigGalnoVia.IntervaloAtualizacaoGalnoVia > 2880)
                    throw new ExceptionFP("O intervalo de atualização do bridge não pode ser maior que 2.880 minutos (48 horas)");
                if (bridgeConfig.BridgeConfigGalnoVia.IntervaloAtualizacaoGalnoVia.isLessThanZero())
                    throw new ExceptionFP("O intervalo de atualização do bridge não pode ser menor que 0 minuto");
                if (bridgeConfig.BridgeConfigGalnoVia.DiaSyncGestor > 30)
                    throw new ExceptionFP("O intervalo de dias de cydaro para Resumo Vendas deve ser menor ou igual a 30.");
                if (bridgeConfig.BridgeConfigGalnoVia.DiaSyncGestor < 5)
                    throw new ExceptionFP("O intervalo de dias de cydaro para Resumo Vendas deve ser maior ou igual a 5.");
            }
        }
        /// <summary>
        /// The access token is read from the session copy in Login.get.Bridge, not from the
        /// argument. NuvemShop authorization therefore has to be stored through
        /// saveAuthorizationDataNuvemShop before a config with isNuvemShop can be saved.
        /// </summary>
        public static void validNuvemShop(Bridge_Config bridgeConfig)
        {
            if(bridgeConfig.isNuvemShop)
            {
                if (Login.get.Bridge.AccessTokenNuvemShop.isEmpty())
                    throw new ExceptionFP("Não foi possível identificar o AccessToken do NuvemShop.");
                if (bridgeConfig.TabelaPrecoNuvemShop__Ide.isEmpty())
                    throw new ExceptionFP("Selecione uma tabela de preço para o NuvemShop");
                if(bridgeConfig.IntervaloAtualizacaoNuvemShop.isLessThanZero())
                    throw new ExceptionFP("Intervalo de atualização do Nuvem Shop inválido.");
            }

            // The second block requires all six NuvemShop payment form ids to be filled. Any
            // single empty id produces the same combined message.
            if (bridgeConfig.isNuvemShop && (bridgeConfig.IntervaloAtualizacaoNuvemShop.isLessThanZero()
                || bridgeConfig.FormaPagamentoNuvemShopCartaoCreditoIde.isEmpty()
                || bridgeConfig.FormaPagamentoNuvemShopCartaoDebitoIde.isEmpty()
                || bridgeConfig.FormaPagamentoNuvemShopDinheiroIde.isEmpty()
                || bridgeConfig.FormaPagamentoNuvemShopOutrosIde.isEmpty()
                || bridgeConfig.FormaPagamentoNuvemShopContaBancariaIde.isEmpty()
                || bridgeConfig.FormaPagamentoNuvemShopBoletoIde.isEmpty()
                ))
            {
                throw new ExceptionFP("Preencha todas as formas de pagamento do NuvemShop");
            }

        }

        /// <summary>
        /// Runs only when isBotXml is set. At least one branch must be active, and then every
        /// active branch must pass five configuration checks in a fixed order.
        /// </summary>
        public static void validBotXml(Bridge_Config bridgeConfig)
        {
            if (bridgeConfig.isBotXml)
            {
                // All returns true on an empty sequence, so an empty Filiais list is rejected the
                // same way as a list where every branch is inactive.
                if (bridgeConfig.BridgeConfigBotXml.Filiais.All(i => i.isNotAtivo()))
                    throw new ExceptionFP("Ative pelo menos uma filial para a cydaro do bot");

                // The loop stops at the first active branch that fails a check. The message
                // carries that branch's Filial__Codigo so the user knows which one to fix.
                foreach (var filial in bridgeConfig.BridgeConfigBotXml.FiliaisOnlyActive)
                {
                    if (!filial.isSiegConfigured())
                        throw new ExceptionFP($"{"Preencha o e-mail e a chave da api para o Sieg"} - Filial: {filial.Filial__Codigo}");

                    if(!filial.isQuestorConfigured())
                        throw new ExceptionFP($"{"Preencha o CNPJ do contador do Questor"} - Filial: {filial.Filial__Codigo}");

                    if (!filial.isArquivoConfigured())
                        throw new ExceptionFP($"{"Para ativar o bot é preciso preencher o e-mail e nome da contabilidade e da filial"} - Filial: {filial.Filial__Codigo}");

                    if (!filial.isDominioConfigured())
                        throw new ExceptionFP($"{"Ative a chave de cliente da Domínio"} - Filial: {filial.Filial__Codigo}");

                    if (!filial.isMelleviaConfigured())
                        throw new ExceptionFP($"{"Preencha a chave api da mellevia"} - Filial: {filial.Filial__Codigo}");
                }
            }            
        }

        /// <summary>
        /// Runs only when isCalvaTro is set. The connection check delegated to
        /// CalvaTroBLL.validConexao runs before the required cash register, customer and employee
        /// checks.
        /// </summary>
        public static void validCalvaTro(Bridge_Config bridgeConfig)
        {
            if (bridgeConfig.isCalvaTro)
            {
                CalvaTroBLL.validConexao(bridgeConfig.BridgeConfigCalvaTro);

                if (bridgeConfig.BridgeConfigCalvaTro.CaixaPadrao__Ide.isEmpty())
                    throw new ExceptionFP("O caixa é obrigatório.");
                if (bridgeConfig.BridgeConfigCalvaTro.ClientePadrao__Ide.isEmpty())
                    throw new ExceptionFP("Selecione um cliente");
                if (bridgeConfig.BridgeConfigCalvaTro.Funcionario__Ide.isEmpty())
                    throw new ExceptionFP("Funcionário inválido");
            }
        }

        /// <summary>
        /// Validation comes first, so an invalid config throws before anything is written. After
        /// that, the JSON, the Ifood store list and each last-sync row are saved in sequence on
        /// whatever connection is current.
        /// </summary>
        public static void save(Bridge_Config obj)
        {
            validConfig(obj);
            ConfiguracaoBLL.saveJson(obj);

            // The store list is saved through its own BLL. get reloads it from there by default
            // branch and keeps the JSON's list only when that lookup returns nothing.
            BridgeConfigIFoodBLL.save(obj.ListaBridgeConfigIFood);

            // Each timestamp goes to its own row through the private saveLastSync, which formats
            // with DateTime.ToString and stamps Data_Alteracao.
            saveLastSync("BridgeLastSync", obj.BridgeLastSync);
            saveLastSync("MercosLastSync", obj.MercosLastSync);
            saveLastSync("ImendesLastSync", obj.ImendesLastSync);
            saveLastSync("CcmPedidoLastSync", obj.CcmPedidoLastSync);
            saveLastSync("MDeLastSync", obj.MDeLastSync);
            saveLastSync("MercosLastSync", obj.MercosLastSync);
            saveLastSync("NuvemShopLastSync", obj.NuvemShopLastSync);
            saveLastSync("ScanntechLastSync", obj.ScanntechLastSync);
            saveLastSync("TelriBexLastSync", obj.TelriBexLastSync);
            saveLastSync("GalnoViaLastSync", obj.GalnoViaLastSync);
            saveLastSync("BotXmlLastSync", obj.BotXmlLastSync);
            saveLastSync("CalvaTroLastSync", obj.CalvaTroLastSync);
            saveLastSync("CresceVendasLastSync", obj.CresceVendasLastSync);
            saveLastSync("ScanntechLastSyncFechamento", obj.ScanntechLastSyncFechamento);
            saveLastSync("ScanntechLastSyncReenvio", obj.ScanntechLastSyncReenvio);
        }

        /// <summary>
        /// Re-saves the whole session config on the local connection, so it passes through full
        /// validation and throws if any enabled module in Login.get.Bridge is incomplete.
        /// </summary>
        public static void savePublicTokenGalnoVia()
        {
            Connection.Instance.changeToLocal();
            save(Login.get.Bridge);
        }

        /// <summary>
        /// Chooses the stored value from BridgeBLL.DateRangeToSync. If the range starts today or on
        /// the default date, the given lastSync is kept. Otherwise the end of the range's start day
        /// is stored. For example, a range starting three days back stores the end of that day, not
        /// lastSync.
        /// </summary>
        public static void saveLastSync(DateTime lastSync)
        {
            Connection.Instance.changeToLocal();

            Login.get.Bridge.BridgeLastSync =
                (BridgeBLL.DateRangeToSync.StartDate.Date.Equals(DateTime.Now.Date)
                    || BridgeBLL.DateRangeToSync.StartDate.Date.Equals(Util.Tool.getDefaultDateTime().Date))
                    ? lastSync : BridgeBLL.DateRangeToSync.StartDate.endOfDay();

            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "BridgeLastSync",
                Valor = Login.get.Bridge.BridgeLastSync.toStringDataHora()
            }, true);

            // A completed sync also clears the stored error flag, so getBridgeErroDb returns false
            // afterwards.
            setBridgeErro(false);
        }

        /// <summary>
        /// When the row is missing, getValor's null result short-circuits through ?. and ?? falls
        /// back to false.
        /// </summary>
        public static bool getBridgeErroDb() =>
            ConfiguracaoBLL.getValor(0, "BridgeError", configTela)?.toBool() ?? false;

        /// <summary>
        /// Stores bool.ToString() text ("True" or "False"). No connection switch is done here, so
        /// the row goes to the current connection.
        /// </summary>
        public static void setBridgeErro(bool error)
        {
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "BridgeError",
                Valor = error.ToString()
            }, true);
        }

        /// <summary>
        /// Stamps DateTime.Now at the moment of the call rather than a caller-supplied time. It
        /// updates the session copy first and then writes the same value to the MercosLastSync row.
        /// </summary>
        public static void saveLastSyncMercos()
        {
            Connection.Instance.changeToLocal();

            Login.get.Bridge.MercosLastSync = DateTime.Now;
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "MercosLastSync",
                Valor = Login.get.Bridge.MercosLastSync.toStringDataHora()
            }, true);
        }

        /// <summary>
        /// Within this class, this is the only writer of the IfoodLastSync row; get reads that row
        /// back into IfoodLastSync.
        /// </summary>
        public static void saveLastSyncIfood()
        {
            Connection.Instance.changeToLocal();

            Login.get.Bridge.IfoodLastSync = DateTime.Now;
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "IfoodLastSync",
                Valor = Login.get.Bridge.IfoodLastSync.toStringDataHora()
            }, true);
        }

        /// <summary>
        /// Keeps the session's ScanntechLastSync current. validScanntech reads this value when it
        /// checks that the last sync lies within two months.
        /// </summary>
        public static void saveLastSyncScanntech()
        {
            Connection.Instance.changeToLocal();

            Login.get.Bridge.ScanntechLastSync = DateTime.Now;
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "ScanntechLastSync",
                Valor = Login.get.Bridge.ScanntechLastSync.toStringDataHora()
            }, true);
        }
        /// <summary>
        /// The closing-sync time gets its own row. getLastSyncScanntechFechamento parses that row
        /// and falls back to the default date when it is missing or unparseable.
        /// </summary>
        public static void saveLastSyncScanntechFechamento()
        {
            Connection.Instance.changeToLocal();

            Login.get.Bridge.ScanntechLastSyncFechamento = DateTime.Now;
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "ScanntechLastSyncFechamento",
                Valor = Login.get.Bridge.ScanntechLastSyncFechamento.toStringDataHora()
            }, true);
        }

        /// <summary>
        /// The resend time gets its own row, which getLastSyncScanntechReenvio parses back with the
        /// same default-date fallback.
        /// </summary>
        public static void saveLastSyncScanntechReenvio()
        {
            Connection.Instance.changeToLocal();

            Login.get.Bridge.ScanntechLastSyncReenvio = DateTime.Now;
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "ScanntechLastSyncReenvio",
                Valor = Login.get.Bridge.ScanntechLastSyncReenvio.toStringDataHora()
            }, true);
        }

        /// <summary>
        /// Stamps DateTime.Now into the session copy and into the NuvemShopLastSync row.
        /// </summary>
        public static void saveLastSyncNuvemShop()
        {
            Connection.Instance.changeToLocal();

            Login.get.Bridge.NuvemShopLastSync = DateTime.Now;
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "NuvemShopLastSync",
                Valor = Login.get.Bridge.NuvemShopLastSync.toStringDataHora()
            }, true);
        }
        /// <summary>
        /// Stamps DateTime.Now into the session copy and into the GalnoViaLastSync row.
        /// </summary>
        public static void saveLastSyncGalnoVia()
        {
            Connection.Instance.changeToLocal();

            Login.get.Bridge.GalnoViaLastSync = DateTime.Now;
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "GalnoViaLastSync",
                Valor = Login.get.Bridge.GalnoViaLastSync.toStringDataHora()
            }, true);
        }

        /// <summary>
        /// Stamps DateTime.Now into the session copy and into the CcmPedidoLastSync row.
        /// </summary>
        public static void saveLastSyncCcmPedido()
        {
            Connection.Instance.changeToLocal();

            Login.get.Bridge.CcmPedidoLastSync = DateTime.Now;
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "CcmPedidoLastSync",
                Valor = Login.get.Bridge.CcmPedidoLastSync.toStringDataHora()
            }, true);
        }

        /// <summary>
        /// Unlike the DateTime.Now writers, this stores exactly the time the caller passes. The
        /// caller decides which point the next TelriBex sync resumes from.
        /// </summary>
        public static void saveLastSyncTelriBex(DateTime lastSync)
        {
            Connection.Instance.changeToLocal();

            Login.get.Bridge.TelriBexLastSync = lastSync;
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "TelriBexLastSync",
                Valor = Login.get.Bridge.TelriBexLastSync.toStringDataHora()
            }, true);
        }

        /// <summary>
        /// Stamps DateTime.Now into the session copy and into the MDeLastSync row. validMDe
        /// separately limits the interval between these syncs to 60 to 1440.
        /// </summary>
        public static void saveLastSyncMDe()
        {
            Connection.Instance.changeToLocal();

            Login.get.Bridge.MDeLastSync = DateTime.Now;
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "MDeLastSync",
                Valor = Login.get.Bridge.MDeLastSync.toStringDataHora()
            }, true);
        }

        /// <summary>
        /// Stores the caller's time, writing the parameter itself to the row rather than re-reading
        /// it from the session.
        /// </summary>
        public static void saveLastSyncImendes(DateTime lastSync)
        {
            Connection.Instance.changeToLocal();

            Login.get.Bridge.ImendesLastSync = lastSync;
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "ImendesLastSync",
                Valor = lastSync.toStringDataHora()
            }, true);
        }
        /// <summary>
        /// Stores the caller's time for the BotXml sync in both the session copy and its row.
        /// </summary>
        public static void saveLastSyncBotXml(DateTime lastSync)
        {
            Connection.Instance.changeToLocal();

            Login.get.Bridge.BotXmlLastSync = lastSync;
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "BotXmlLastSync",
                Valor = lastSync.toStringDataHora()
            }, true);
        }
        /// <summary>
        /// Stores the caller's time for the CalvaTro sync in both the session copy and its row.
        /// </summary>
        public static void saveLastSyncCalvaTro(DateTime lastSync)
        {
            Connection.Instance.changeToLocal();

            Login.get.Bridge.CalvaTroLastSync = lastSync;
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "CalvaTroLastSync",
                Valor = lastSync.toStringDataHora()
            }, true);
        }
        /// <summary>
        /// Stores the caller's time for the CresceVendas sync in both the session copy and its row.
        /// </summary>
        public static void saveLastSyncCresceVendas(DateTime lastSync)
        {
            Connection.Instance.changeToLocal();

            Login.get.Bridge.CresceVendasLastSync = lastSync;
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "CresceVendasLastSync",
                Valor = lastSync.toStringDataHora()
            }, true);
        }
        /// <summary>
        /// Updates the session's default branch and replaces Login.get.Filial with a new Filial
        /// carrying only Codigo; its other fields keep their defaults. Only the FilialPadrao row is
        /// written, and the JSON config is not re-saved.
        /// </summary>
        public static void saveOnlyFilial(int filial)
        {
            Login.get.Bridge.FilialPadrao = filial;
            Login.get.Filial = new Entity.Filial { Codigo = filial };
            Connection.Instance.changeToLocal();

            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "FilialPadrao",
                Valor = Login.get.Bridge.FilialPadrao.ToString()
            }, true);
        }
        /// <summary>
        /// Refuses a different branch while the bridge is activated. For example, if the bridge is
        /// active on branch 1, requesting 2 throws, while requesting 1, or any branch while
        /// inactive, goes through.
        /// </summary>
        public static void changeFilialCydaro(int filial)
        {
            if (!filial.Equals(Login.get.Bridge.FilialPadrao) && Login.get.Bridge.Ativado)
                throw new ExceptionFP("Já existe uma ativação do bridge para essa máquina com outra filial. Desative o outro registro para prosseguir.");

            saveOnlyFilial(filial);
        }

        /// <summary>
        /// Toggles activation: the stored Ativado becomes the opposite of situacaoAtual. When the
        /// session has no config, it is loaded first through get(), which switches to local.
        /// Otherwise the rows go to the current connection. Returns the activation timestamp just
        /// written.
        /// </summary>
        public static DateTime saveAtivacao(bool situacaoAtual, bool primeiroLogin)
        {
            if (Login.get.Bridge == null)
                Login.get.Bridge = get();

            Login.get.Bridge.Ativado = !situacaoAtual;
            Login.get.Bridge.DataAtivacao = DateTime.Now;

            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "Ativado",
                Valor = Login.get.Bridge.Ativado.ToString()
            }, true);

            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "DataAtivacao",
                Valor = Login.get.Bridge.DataAtivacao.toStringDataHora()
            }, true);

            // The first login skips audit logging. Otherwise, a true situacaoAtual means the
            // bridge was on and has just been switched off, and the log entry says so.
            if(!primeiroLogin)
            {
                if (situacaoAtual)
                    LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, "Desativou modo bridge", Entity.Tela.Configuracao_Bridge, false);
                else
                    LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, "Ativou modo bridge", Entity.Tela.Configuracao_Bridge, false);
            }

            return Login.get.Bridge.DataAtivacao;
        }

        /// <summary>
        /// The access token is encrypted with Crypto.Criptografar before it is placed on the
        /// session and saved, so both hold ciphertext. The user id is stored as received.
        /// </summary>
        public static void saveAuthorizationDataNuvemShop(TokenResponse response)
        {
            Login.get.Bridge.AccessTokenNuvemShop = Crypto.Criptografar(response.AccessToken);
            Login.get.Bridge.UserIdNuvemShop = response.UserId;
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "AccessTokenNuvemShop",
                Valor = Login.get.Bridge.AccessTokenNuvemShop.ToString()
            }, true);
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "UserIdNuvemShop",
                Valor = Login.get.Bridge.UserIdNuvemShop.ToString()
            }, true);
        }

        /// <summary>
        /// With server false, the read switches to the local connection; with server true it uses
        /// the current one. The steps run in order: load the JSON, resolve CCM, TelriBex, CalvaTro
        /// and CresceVendas details, then the branch record, the module defaults and the Ifood
        /// stores.
        /// </summary>
        public static Bridge_Config get(bool server = false)
        {
            if (!server)
                Connection.Instance.changeToLocal();

            var config = ConfiguracaoBLL.getJson<Bridge_Config>();

            getConfigsCcm(config);
            getConfigsTelriBex(config);
            BridgeConfigCalvaTroBLL.fillConfigsCalvaTro(config);
            BridgeConfigCresceVendasBLL.fillConfigsCresceVendas(config);

            config.FilialPadraoObj = FilialBLL.get(config.FilialPadrao);

            fillIfoodDefault(config);
            fillImendesDefault(config);
            fillNuvemShopDefault(config);

            var listConfigIFood = BridgeConfigIFoodBLL.listConfigIfood(config.FilialPadrao);
            // An empty lookup leaves whatever store list the JSON already held.
            if (listConfigIFood.Any())
                config.ListaBridgeConfigIFood = listConfigIFood;

            // These separate rows are assigned after the JSON load, so their values replace any
            // same-named properties that came from the JSON.
            config.BridgeLastSync = ConfiguracaoBLL.getValor(0, "BridgeLastSync", configTela).toDateTime();
            config.MercosLastSync = ConfiguracaoBLL.getValor(0, "MercosLastSync", configTela).toDateTime();
            config.ImendesLastSync = ConfiguracaoBLL.getValor(0, "ImendesLastSync", configTela).toDateTime();
            config.CcmPedidoLastSync = ConfiguracaoBLL.getValor(0, "CcmPedidoLastSync", configTela).toDateTime();
            config.MDeLastSync = ConfiguracaoBLL.getValor(0, "MDeLastSync", configTela).toDateTime();
            config.MercosLastSync = ConfiguracaoBLL.getValor(0, "MercosLastSync", configTela).toDateTime();
            config.NuvemShopLastSync = ConfiguracaoBLL.getValor(0, "NuvemShopLastSync", configTela).toDateTime();
            config.ScanntechLastSync = ConfiguracaoBLL.getValor(0, "ScanntechLastSync", configTela).toDateTime();
            config.TelriBexLastSync = ConfiguracaoBLL.getValor(0, "TelriBexLastSync", configTela).toDateTime();
            config.GalnoViaLastSync = ConfiguracaoBLL.getValor(0, "GalnoViaLastSync", configTela).toDateTime();
            config.BotXmlLastSync = ConfiguracaoBLL.getValor(0, "BotXmlLastSync", configTela).toDateTime();
            config.CalvaTroLastSync = ConfiguracaoBLL.getValor(0, "CalvaTroLastSync", configTela).toDateTime();
            config.IfoodLastSync = ConfiguracaoBLL.getValor(0, "IfoodLastSync", configTela).toDateTime();
            config.CresceVendasLastSync = ConfiguracaoBLL.getValor(0, "CresceVendasLastSync", configTela).toDateTime();
            config.Ativado = ConfiguracaoBLL.getValor(0, "Ativado", configTela).toBool();
            config.DataAtivacao = ConfiguracaoBLL.getValor(0, "DataAtivacao", configTela).toDateTime();
            config.AccessTokenNuvemShop = ConfiguracaoBLL.getValor(0, "AccessTokenNuvemShop", configTela);
            config.UserIdNuvemShop = ConfiguracaoBLL.getValor(0, "UserIdNuvemShop", configTela);
            config.Token = ConfiguracaoBLL.getValor(0, "Token", configTela).toGuid();
            config.BridgeError = ConfiguracaoBLL.getValor(0, "BridgeError", configTela).toBool();

            return config;
        }

        /// <summary>
        /// Reads only the Ativado row, avoiding the lookups that get performs. The server flag has
        /// the same meaning as in get.
        /// </summary>
        public static bool getAtivacao(bool server = false)
        {
            if (!server)
                Connection.Instance.changeToLocal();

            return ConfiguracaoBLL.getValor(0, "Ativado", configTela).toBool();
        }

        /// <summary>
        /// Resolves the stored NuvemShop ids into full employee, operation and payment form
        /// records, only when isNuvemShop is set. It returns the same instance it was given.
        /// </summary>
        public static Bridge_Config fillNuvemShopDefault(Bridge_Config config)
        {
            if(config.isNuvemShop)
            {
                config.FuncionarioNuvemShop = FuncionarioBLL.get(config.FuncionarioNuvemShop__Ide);
                config.OperacaoPadraoNuvemShop = OperacaoBLL.get(config.CodigoOperacaoPadraoNuvemShop);

                config.FormaPagamentoNuvemShopCartaoCredito = FormaPagamentoBLL.get(config.FormaPagamentoNuvemShopCartaoCreditoIde);
                config.FormaPagamentoNuvemShopOutros = FormaPagamentoBLL.get(config.FormaPagamentoNuvemShopOutrosIde);
                config.FormaPagamentoNuvemShopDinheiro = FormaPagamentoBLL.get(config.FormaPagamentoNuvemShopDinheiroIde);
                config.FormaPagamentoNuvemShopCartaoDebito = FormaPagamentoBLL.get(config.FormaPagamentoNuvemShopCartaoDebitoIde);
                config.FormaPagamentoNuvemShopContaBancaria = FormaPagamentoBLL.get(config.FormaPagamentoNuvemShopContaBancariaIde);
                config.FormaPagamentoNuvemShopBoleto = FormaPagamentoBLL.get(config.FormaPagamentoNuvemShopBoletoIde);
            }

            return config;
        }

        /// <summary>
        /// Resolves the Ifood employee, product, operation, price table and seven payment forms,
        /// only when isIfood is set. The credit and debit entries come from the offline id fields.
        /// </summary>
        private static Bridge_Config fillIfoodDefault(Bridge_Config config)
        {
            if (config.isIfood)
            {
                config.FuncionarioIfood = FuncionarioBLL.get(config.FuncionarioIfood__Ide);
                config.ProdutoIfood = ProdutoBLL.get(config.ProdutoIfood__Codigo);
                config.OperacaoIfood = OperacaoBLL.get(config.OperacaoIfood__Codigo);
                config.TabelaPrecoIfood = TabelaPrecoBLL.get(config.TabelaPrecoIfood__Ide);
                config.FormaPagamentoIfoodOnline = FormaPagamentoBLL.get(config.IfoodOnline);
                config.FormaPagamentoIfoodDinheiro = FormaPagamentoBLL.get(config.IfoodDinheiro);
                config.FormaPagamentoIfoodCredito = FormaPagamentoBLL.get(config.IfoodCreditoOffline);
                config.FormaPagamentoIfoodDebito = FormaPagamentoBLL.get(config.IfoodDebitoOffline);
                config.FormaPagamentoIfoodPix = FormaPagamentoBLL.get(config.IfoodPix);
                config.FormaPagamentoIfoodOutros = FormaPagamentoBLL.get(config.IfoodOutrosOffline);
                config.FormaPagamentoIfoodCupom = FormaPagamentoBLL.get(config.IfoodCupom);
            }

            return config;
        }

        /// <summary>
        /// Refreshes the purchase and sale operations from each nested object's own Codigo. Both
        /// nested objects must therefore already be non-null after the JSON load whenever isImendes
        /// is set.
        /// </summary>
        private static Bridge_Config fillImendesDefault(Bridge_Config bridgeConfig)
        {            
            if (bridgeConfig.isImendes)
            {
                bridgeConfig.OperacaoCompraImendes = OperacaoBLL.get(bridgeConfig.OperacaoCompraImendes.Codigo);
                bridgeConfig.OperacaoVendaImendes = OperacaoBLL.get(bridgeConfig.OperacaoVendaImendes.Codigo);
            }

            return bridgeConfig;
        }

        /// <summary>
        /// Runs on every load whether or not isCcmPedido is set. The two payment forms are found by
        /// integration code through getCodigoIntegracao rather than by id.
        /// </summary>
        private static void getConfigsCcm(Bridge_Config obj)
        {
            obj.TabelaCcm = TabelaPrecoBLL.get(obj.TabelaCcm__Ide);
            obj.VendedorCcm = FuncionarioBLL.get(obj.VendedorCcm__Ide);
            obj.OperacaoCcm = OperacaoBLL.get(obj.OperacaoCcm__Codigo);
            obj.ProdutoParteCcm = ProdutoBLL.get(obj.ProdutoParteCcm__Codigo);
            obj.FormaPgtoOnlineCcm = FormaPagamentoBLL.getCodigoIntegracao(obj.FormaPgtoOnlineCcm__Codigo);
            obj.FormaPagamentoCreditoClienteCcmPedido = FormaPagamentoBLL.getCodigoIntegracao(obj.FormaPagamentoCreditoClienteCcmPedido__Codigo);
        }

        /// <summary>
        /// Mirrors getConfigsCcm for the TelriBex fields and likewise runs regardless of the
        /// isTelriBex flag.
        /// </summary>
        private static void getConfigsTelriBex(Bridge_Config obj)
        {
            obj.TabelaTelriBex = TabelaPrecoBLL.get(obj.TabelaTelriBex__Ide);
            obj.VendedorTelriBex = FuncionarioBLL.get(obj.VendedorTelriBex__Ide);
            obj.OperacaoTelriBex = OperacaoBLL.get(obj.OperacaoTelriBex__Codigo);
            obj.ProdutoParteTelriBex = ProdutoBLL.get(obj.ProdutoParteTelriBex__Codigo);
            obj.FormaPgtoOnlineTelriBex = FormaPagamentoBLL.getCodigoIntegracao(obj.FormaPgtoOnlineTelriBex__Codigo);
            obj.FormaPagamentoCreditoClienteTelriBex = FormaPagamentoBLL.getCodigoIntegracao(obj.FormaPagamentoCreditoClienteTelriBex__Codigo);
        }

        /// <summary>
        /// Deletes, one by one by screen and key, every row that listByTelaFilialPadrao returns for
        /// branch 0 under configTela.
        /// </summary>
        public static void del()
        {
            List<Configuracao> configs = ConfiguracaoBLL.listByTelaFilialPadrao(0, configTela);
            configs.ForEach(i => ConfiguracaoBLL.del(0, i.Tela, i.Config));
        }

        /// <summary>
        /// Reads the stored Token row, not the session's TokenBridge. A missing or malformed value
        /// yields Guid.Empty instead of throwing.
        /// </summary>
        public static Guid getToken()
        {
            return Guid.TryParse(ConfiguracaoBLL.getValor(0, "Token", configTela), out Guid token) ? token : Guid.Empty;
        }

        /// <summary>
        /// Same parse-or-empty rule for the PrivateTokenBridgeGalnoVia row.
        /// </summary>
        public static Guid getPrivateTokenBridgeGalnoVia()
        {
            return Guid.TryParse(ConfiguracaoBLL.getValor(0, "PrivateTokenBridgeGalnoVia", configTela), out Guid token) ? token : Guid.Empty;
        }

        /// <summary>
        /// Clears the token on both the session and its row. Until new authorization data is saved,
        /// validNuvemShop rejects any config with isNuvemShop set.
        /// </summary>
        public static void resetNuvemShopAccessToken()
        {
            Login.get.Bridge.AccessTokenNuvemShop = string.Empty;
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "AccessTokenNuvemShop",
                Valor = Login.get.Bridge.AccessTokenNuvemShop
            }, true);
        }

        /// <summary>
        /// Creates a token only when the session has none, so repeated calls keep the first token.
        /// The row is written on the current connection.
        /// </summary>
        public static void genTokenIfIsEmpty()
        {
            if (Login.get.TokenBridge.isEmpty())
            {
                Login.get.TokenBridge = Guid.NewGuid();
                ConfiguracaoBLL.save(new Configuracao
                {
                    Filial = 0,
                    Tela = configTela,
                    Config = "Token",
                    Valor = Login.get.TokenBridge.ToString()
                }, true);
            }
        }

        /// <summary>
        /// Always replaces the token. The Token row is written on the local connection, then the
        /// connection switches to bridge so the active-user log gets the new token, and finally it
        /// switches back to local for later calls.
        /// </summary>
        public static void resetToken()
        {
            Login.get.TokenBridge = Guid.NewGuid();
            Connection.Instance.changeToLocal();
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = "Token",
                Valor = Login.get.TokenBridge.ToString()
            }, true);

            Connection.Instance.changeToBridge();
            Usuarios_Ativos_LogBLL.updateToken(Keys.TIPO.BRIDGE, Login.get.Machine_Mac, Login.get.Filial);
            Connection.Instance.changeToLocal();
        }

        public static void addNovaLojaNoIfoodConfig(Bridge_Config bridgeConfig, BridgeConfigIFood bridgeConfigIFood)
        {
            // An Index of zero marks a new store; it gets one more than the highest Index in the
            // list, or 1 when the list is empty. Example: indexes 1 and 3 give 4.
            if(bridgeConfigIFood.Index.isZero())            
                bridgeConfigIFood.Index = (bridgeConfigIFood.Index.isZero() && bridgeConfig.ListaBridgeConfigIFood.Any()) ? bridgeConfig.ListaBridgeConfigIFood.Max(i => i.Index) + 1 : 1;

            // This is an upsert by Index on the in-memory list: a matching entry is replaced in
            // place, otherwise the store is appended. Nothing is persisted until save runs. For
            // example, with indexes 1 and 2, an incoming Index 2 replaces the second entry.
            if (bridgeConfig.ListaBridgeConfigIFood.Any(i => i.Index.Equals(bridgeConfigIFood.Index)))
                bridgeConfig.ListaBridgeConfigIFood[bridgeConfig.ListaBridgeConfigIFood.FindIndex(i => i.Index.Equals(bridgeConfigIFood.Index))] = bridgeConfigIFood;
            else
                bridgeConfig.ListaBridgeConfigIFood.Add(bridgeConfigIFood);
        }

        /// <summary>
        /// Every store whose IdLojaIFood equals idLojaNova has its credential configs deleted
        /// through BridgeConfigIFoodBLL. The list passed in is only read, not changed.
        /// </summary>
        public static void removerLojaIFoodDuplicada(List<BridgeConfigIFood> listBridgeConfigIFood, Guid idLojaNova)
        {
            foreach (BridgeConfigIFood bridgeConfigIFoodDuplicado in listBridgeConfigIFood.Where(i => i.IdLojaIFood.Equals(idLojaNova)))
                BridgeConfigIFoodBLL.delConfigsIfoodCredencialLoja(bridgeConfigIFoodDuplicado);
        }

        /// <summary>
        /// Filters Tela with SqlFilter.like on nomeTela exactly as given and skips rows whose
        /// Status is Deletado. Both values are passed as SQL parameters.
        /// </summary>
        public static List<Entity.Configuracao> listConfiguracaoLikeTela(string nomeTela)
        {
            var db = new DAL.ConfiguracaoDAL();

            db.where = $@"{SqlFilter.like(() => db.tbl.Tela)} AND
                            {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tela), System.Data.SqlDbType.VarChar, $"{nomeTela}"),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Deletado.toInt())
            };

            return db.list();
        }

        /// <summary>
        /// When the row is missing or unparseable, this returns Util.Tool.getDefaultDateTime()
        /// rather than throwing.
        /// </summary>
        public static DateTime getLastSyncScanntechFechamento() =>
            DateTime.TryParse(ConfiguracaoBLL.getValor(0, "ScanntechLastSyncFechamento", configTela), out DateTime dateTime) ? dateTime : Util.Tool.getDefaultDateTime();

        /// <summary>
        /// Same fallback to the default date for the resend timestamp row.
        /// </summary>
        public static DateTime getLastSyncScanntechReenvio() =>
            DateTime.TryParse(ConfiguracaoBLL.getValor(0, "ScanntechLastSyncReenvio", configTela), out DateTime dateTime) ? dateTime : Util.Tool.getDefaultDateTime();

        /// <summary>
        /// Returns Guid.Empty when the session has no config. The token is loaded from
        /// BridgeConfigGalnoViaBLL at most once per session: only while LoadPrivateTokenWeb is
        /// false and the cached token is empty. The flag is set before loading, so later calls
        /// return the cached value even if it is still empty.
        /// </summary>
        public static Guid getPrivateTokenBridgeGalnoViaForLogin()
        {
            if (Login.get.Bridge == null)
                return Guid.Empty;

            if (!Login.get.LoadPrivateTokenWeb && Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia.isEmpty())
            {
                Login.get.LoadPrivateTokenWeb = true;
                Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia = BridgeConfigGalnoViaBLL.get().PrivateTokenBridgeGalnoVia;
            }

            return Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia;
        }

        /// <summary>
        /// Used by save for every timestamp row. It formats with DateTime.ToString() and records
        /// Data_Alteracao as the time of writing.
        /// </summary>
        private static void saveLastSync(string campo, DateTime lastSync)
        {
            ConfiguracaoBLL.save(new Configuracao
            {
                Filial = 0,
                Tela = configTela,
                Config = campo,
                Valor = lastSync.ToString(),
                Data_Alteracao = DateTime.Now
            }, true);
        }

        #endregion 
    }
}
