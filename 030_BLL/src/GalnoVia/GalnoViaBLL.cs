/*
 * Runs one sync of local tables to the web service on a background task and checks a private token
 * against the back office. startAsync stores the caller's progress sink and runs runSyncGalnoVia,
 * which works in a fixed order: reset the run logs, validate the module and serials, initialize
 * the mappers, register or validate the public token, and load the list of pending tables. It then
 * runs each table sync in turn and saves the last sync date when no error was logged. The table
 * syncs share the static fields below, so two runs at once would overwrite each other's paging,
 * date range and logs.
 */
using ApiGalnoVia.Provider;
using ApiGalnoVia.Model;
using ApiGalnoVia.ViewModel;
using BLL.Configs;
using BLL.Mappers;
using ConstantManager.Exceptions;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Models.View.BackOfficeViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Util;
using Util.Collections;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.GalnoVia
{
    /// <summary>
    /// Runs one MibeVio Web (cloud) sync: validates the module, the serial and the tokens, then
    /// creates each WebTemplate table sync and runs it in the order of TabelaSyncGalnoVia. All
    /// state is static and shared by the table syncs, so only one run may be in progress.
    /// </summary>
    public class GalnoViaBLL
    {
        /// <summary>
        /// Page size restored by resetValues; Take starts at this value.
        /// </summary>
        private const int TakeDefault = 500;

        /// <summary>
        /// Both histories are cleared at the start of each run and only grow during it;
        /// errorHistory being non-empty at the end keeps the last sync date from moving and is what
        /// saveLogAllErrorGalnoVia writes.
        /// </summary>
        public static string logHistory = string.Empty;
        public static string errorHistory = string.Empty;
        /// <summary>
        /// Counts log lines and table syncs together, because sync also increments it, so the third
        /// log line's number is 2 plus the number of tables that ran.
        /// </summary>
        public static int step = 0;
        /// <summary>
        /// Paging window shared by whichever table sync is running; resetValues puts it back to 0
        /// and TakeDefault.
        /// </summary>
        public static int Skip = 0;
        public static int Take = TakeDefault;
        /// <summary>
        /// Holds a default-to-now range until a run starts; runSyncGalnoVia replaces it with the
        /// caller's start date up to now.
        /// </summary>
        public static DateRangeVr DateRangeToSync = new DateRangeVr(Tool.getDefaultDateTime(), DateTime.Now);
        /// <summary>
        /// The initial Progress&lt;int&gt; has no handler, so reports made before startAsync
        /// replaces it are not seen by anyone.
        /// </summary>
        public static IProgress<int> progress = new Progress<int>();
        /// <summary>
        /// Branches with a MibeVio Web serial; only these are sent to the web.
        /// </summary>
        public static List<int> FilialHabilitadaCydaro = new List<int>();
        /// <summary>
        /// Fields the web marked as pending for a full resend, read once at the start of a run.
        /// </summary>
        public static List<UpdateTableWebViewModel> listUpdateTable = new List<UpdateTableWebViewModel>();

        /// <summary>
        /// Restores the paging window so the next table starts from its first page.
        /// </summary>
        public static void resetValues()
        {
            Skip = 0;
            Take = TakeDefault;
        }

        /// <summary>
        /// Same effect as resetValues; it exists as a separately named entry point.
        /// </summary>
        public static void resetValuesForUpdateTable() => resetValues();

        /// <summary>
        /// True when any pending entry's TableLocal equals tabela with an exact, case-sensitive
        /// match; false for an empty list, and a null tabela throws.
        /// </summary>
        public static bool hasTablePendente(string tabela) => listUpdateTable.Any(i => tabela.Equals(i.TableLocal));

        /// <summary>
        /// The report summaries are resent for the last DiaSyncGestor days on every run.
        /// </summary>
        public static DateRangeVr getDateToSyncRelatorio() =>
            new DateRangeVr(DateTime.Now.AddDays(-Login.get.Bridge.BridgeConfigGalnoVia.DiaSyncGestor).Date, DateTime.Now);

        /// <summary>
        /// Progress is stored before the task starts so table syncs report to this caller. The
        /// token also goes to Task.Run, so an already cancelled token cancels the task without
        /// running it, and exceptions from the run fault the returned Task.
        /// </summary>
        public static Task startAsync(IProgress<int> progressGalnoVia, CancellationToken token, DateTime initialDateToSync)
        {
            progress = progressGalnoVia;
            return Task.Run(() => runSyncGalnoVia(initialDateToSync, token), token);
        }

        private static void runSyncGalnoVia(DateTime initialDateToSync, CancellationToken token)
        {
            try
            {
                // Resetting the counter and the histories here keeps one run's log from carrying
                // into the next.
                step = 0;
                logHistory = errorHistory = string.Empty;

                // Each milestone reports the value 10, not a running total.
                step++; logHistory += $"{step}> Iniciando processo de cydaro MibeVio Web {Environment.NewLine}"; progress.Report(10);

                // Validation comes first, so a missing module, serial or token fails before any
                // mapper or network work.
                validRunGalnoVia();
                BaseGalnoViaMapper.Initialize();

                var config = Login.get.Bridge.BridgeConfigGalnoVia;
                // A missing public token or host triggers a fresh registration; validation then
                // runs on both paths.
                if (config.PublicTokenGalnoVia.isEmpty() || config.HostGalnoVia.isEmpty())
                    LoadBalancerGalnoViaBLL.registerPublicToken();
                LoadBalancerGalnoViaBLL.validPublicToken();

                DateRangeToSync = new DateRangeVr(initialDateToSync, DateTime.Now);
                // The pending-table list is read once per run, and hasTablePendente consults this
                // copy for every table.
                listUpdateTable = new ProviderUpdateTable(config.HostGalnoVia, config.PublicTokenGalnoVia).getUpdateTableGeneric();

                step++; logHistory += $"{step}> Sincronizando tabelas com o MibeVio Web {Environment.NewLine}"; progress.Report(10);
                // A cancel raises OperationCanceledException out of syncTabelas, which the catch
                // logs and rethrows, so the last sync date is not saved.
                syncTabelas(token);

                // The last sync date moves on only when no table reported an error, so a failed
                // table is sent again from the same date on the next run.
                if (errorHistory.isEmpty())
                    Bridge_ConfigBLL.saveLastSyncGalnoVia();

                step++; logHistory += $"{step}> Cydaro MibeVio Web finalizada. {Environment.NewLine}"; progress.Report(10);
            }
            catch (Exception ex)
            {
                // Logs and rethrows so the task returned by startAsync still faults with the
                // original exception.
                LogBLL.save(TipoPermissionEnumerator.Acessar, "Erro: " + ex.getExceptionMessage() + Environment.NewLine, Tela.TelaErroGalnoVia, false);
                throw;
            }
        }

        /// <summary>
        /// Checks run in order and the first failing one throws; on success the list of web-enabled
        /// branches is left in FilialHabilitadaCydaro as a side effect.
        /// </summary>
        private static void validRunGalnoVia()
        {
            if (!Login.get.Bridge.isGalnoVia)
                throw new ExceptionFP(GalnoViaExceptionConstant.ModuloDesativado);

            if (Login.get.ModoBridge)
                throw new ExceptionFP(GalnoViaExceptionConstant.GalnoViaModoBridge);

            if (KeysBLL.getSerial(Keys.TIPO.GalnoVia, Login.get.Filial).Serie.isEmpty())
                throw new ExceptionFP(GalnoViaExceptionConstant.NaoEncontramosSerial);

            if (Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia.isEmpty())
                throw new ExceptionFP(GalnoViaExceptionConstant.PrivateTokenObrigatorio);

            FilialHabilitadaCydaro = KeysBLL.listFilialSerialWeb();
            if (FilialHabilitadaCydaro.isEmpty())
                throw new ExceptionFP(GalnoViaExceptionConstant.NaoEncontradoFiliaisSerialWeb);
        }

        /// <summary>
        /// One table at a time, in the order of TabelaSyncGalnoVia; each sync skips itself when its
        /// table is not selected and logs its own errors, so one failing table does not stop the
        /// others. A cancel stops before the next table.
        /// </summary>
        private static void syncTabelas(CancellationToken token)
        {
            sync(token, () => new FilialSyncWebBLL().sync());
            sync(token, () => new FuncionarioSyncWebBLL().sync());
            sync(token, () => new UnidadeMedidaSyncWebBLL().sync());
            sync(token, () => new CestSyncWebBLL().sync());
            sync(token, () => new TabelaPrecoSyncWebBLL().sync());
            sync(token, () => new ProdutoPrecoSyncWebBLL().sync());
            sync(token, () => new ProdutoSyncWebBLL().sync());
            sync(token, () => new EstoqueAtualSyncWebBLL().sync());
            sync(token, () => new ClasseImpostoSyncWebBLL().sync());
            sync(token, () => new ConfiguracaoSyncWebBLL().sync());
            sync(token, () => new CliForSyncWebBLL().sync());
            sync(token, () => new CidadeSyncWebBLL().sync());
            sync(token, () => new PaisSyncWebBLL().sync());
            sync(token, () => new ClasseImpostoOperacaoSyncWebBLL().sync());
            sync(token, () => new ClasseImpostoOperacaoUfSyncWebBLL().sync());
            sync(token, () => new OperacaoSyncWebBLL().sync());
            sync(token, () => new CfopSyncWebBLL().sync());
            sync(token, () => new MovimentoSyncWebBLL().sync());
            sync(token, () => new MovimentoProdutoSyncWebBLL().sync());
            sync(token, () => new ProdutoComissaoSyncWebBLL().sync());
            sync(token, () => new ProdutoPromocaoSyncWebBLL().sync());
            sync(token, () => new CargaTributariaSyncWebBLL().sync());
            sync(token, () => new ClasseSyncWebBLL().sync());
            sync(token, () => new SubclasseSyncWebBLL().sync());
            sync(token, () => new FamiliaSyncWebBLL().sync());
            sync(token, () => new GrupoSyncWebBLL().sync());
            sync(token, () => new AdministradoraCartaoSyncWebBLL().sync());
            sync(token, () => new FormaPagamentoSyncWebBLL().sync());
            sync(token, () => new FormaPagamentoParcelaSyncWebBLL().sync());
            sync(token, () => new ContaBancariaSyncWebBLL().sync());
            sync(token, () => new ContaBancariaCarteiraSyncWebBLL().sync());
            sync(token, () => new BancoSyncWebBLL().sync());
            sync(token, () => new MovimentoFinanceiroSyncWebBLL().sync());
            sync(token, () => new CaixaSyncWebBLL().sync());
            sync(token, () => new FinanceiroCaixaSyncWebBLL().sync());
            sync(token, () => new FinanceiroCaixaMovSyncWebBLL().sync());
            sync(token, () => new FinanceiroCaixaLinkSyncWebBLL().sync());
            sync(token, () => new FinanceiroContaSyncWebBLL().sync());
            sync(token, () => new ContaBancariaMovSyncWebBLL().sync());
            sync(token, () => new MovimentoNfeSyncWebBLL().sync());
            sync(token, () => new NfeWebServiceSyncWebBLL().sync());
            sync(token, () => new ProdutoComposicaoSyncWebBLL().sync());
            sync(token, () => new ProdutoInsumoSyncWebBLL().sync());
            sync(token, () => new PermissaoSyncWebBLL().sync());
            sync(token, () => new PermissaoGrupoSyncWebBLL().sync());
            sync(token, () => new ServidorEmailSyncWebBLL().sync());
            sync(token, () => new MarcaSyncWebBLL().sync());
            sync(token, () => new ResumoVendasSyncWebBLL().sync());
            sync(token, () => new BandeiraCartaoSyncWebBLL().sync());
            sync(token, () => new PlanoConta1SyncWebBLL().sync());
            sync(token, () => new PlanoConta2SyncWebBLL().sync());
            sync(token, () => new PlanoConta3SyncWebBLL().sync());
            sync(token, () => new AdministradoraCartaoParcelaSyncWebBLL().sync());
            sync(token, () => new CentroCustoSyncWebBLL().sync());
            sync(token, () => new ClassificacaoMercadologicaSyncWebBLL().sync());
            sync(token, () => new MovimentoMesaSyncWebBLL().sync());
            sync(token, () => new SetorSyncWebBLL().sync());
            sync(token, () => new KeysSyncWebBLL().sync());
            sync(token, () => new PartnerSyncWebBLL().sync());
            sync(token, () => new NcmSyncWebBLL().sync());
            sync(token, () => new MovimentoDocumentoReferenciadoSyncWebBLL().sync());
            sync(token, () => new VeiculoSyncWebBLL().sync());
            sync(token, () => new AreaImpressaoSyncWebBLL().sync());
            sync(token, () => new MesaSyncWebBLL().sync());
            sync(token, () => new IcmsUfsSyncWebBLL().sync());
            sync(token, () => new FavoritoProdutoSyncWebBLL().sync());
            sync(token, () => new OsTipoSyncWebBLL().sync());
            sync(token, () => new OsSituacaoSyncWebBLL().sync());
            sync(token, () => new MovimentoOsSyncWebBLL().sync());
            sync(token, () => new AdicionalSyncWebBLL().sync());
            sync(token, () => new AreaEntregaSyncWebBLL().sync());
            sync(token, () => new ResumoFinanceiroSyncWebBLL().sync());
            sync(token, () => new ProdutoFornecedorSyncWebBLL().sync());
            sync(token, () => new ManifestoDestinatarioSyncWebBLL().sync());
            sync(token, () => new MovimentoNfeEventoSyncWebBLL().sync());
            sync(token, () => new CstSyncWebBLL().sync());
            sync(token, () => new PermissaoGrupoFilialSyncWebBLL().sync());
            sync(token, () => new TransferenciaSyncWebBLL().sync());
            sync(token, () => new TransferenciaProdutoSyncWebBLL().sync());
            sync(token, () => new RelVendasProdutosSyncWebBLL().sync());
            sync(token, () => new FotoSyncWebBLL().sync());
            sync(token, () => new FilialFotoSyncWebBLL().sync());
            sync(token, () => new CorSyncWebBLL().sync());
            sync(token, () => new TamanhoSyncWebBLL().sync());
            sync(token, () => new ProdutoGradeSyncWebBLL().sync());
            sync(token, () => new FeriadoSyncWebBLL().sync());
            sync(token, () => new FinanceiroContaContratoSyncWebBLL().sync());
            sync(token, () => new RelComissaoResumoPorVendedorSyncWebBLL().sync());
            sync(token, () => new RelVendasPorRecebimentoSyncWebBLL().sync());
            sync(token, () => new RelVendasPorClienteSyncWebBLL().sync());
            sync(token, () => new ProducaoSyncWebBLL().sync());
            sync(token, () => new ProducaoProdutoSyncWebBLL().sync());
            sync(token, () => new ManifestoDestinatarioEventoSyncWebBLL().sync());
        }

        /// <summary>
        /// The cancel check comes before the step increment, so a table skipped by a cancel is not
        /// counted.
        /// </summary>
        private static void sync(CancellationToken token, Action syncTabela)
        {
            token.ThrowIfCancellationRequested();
            step++;
            syncTabela();
        }

        /// <summary>
        /// Asks the back office which customer the private token belongs to and refuses the
        /// configuration when that customer's CNPJ is not the branch's.
        /// </summary>
        public static void validPessoaCnpjInBackOffice(Bridge_Config bridgeConfig)
        {
            // Uses the configuration's default branch when it is set with a positive code,
            // otherwise the logged-in branch.
            Filial filial = bridgeConfig.FilialPadraoObj != null && bridgeConfig.FilialPadraoObj.Codigo.isGreaterThanZero() ? bridgeConfig.FilialPadraoObj : Login.get.Filial;
            Guid privateToken = bridgeConfig.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia;

            if (privateToken.isEmpty())
                throw new ExceptionFP(GalnoViaExceptionConstant.PrivateTokenObrigatorio);

            // A new client is created and disposed on every call.
            using (var client = new HttpClient())
            {
                var url = $"https://api.backoffice-service.example/mibevio/privateToken/{privateToken}";
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                client.DefaultRequestHeaders.Add("Authorization", ConstantManager.Messages.BackOfficeMessageConstant.TokenComunicacaoBackOffice.ToString());
                // A slow back office fails after 90 seconds instead of blocking forever.
                client.Timeout = TimeSpan.FromSeconds(90);

                HttpResponseMessage response;
                try
                {
                    // The call blocks on Result, and any failure here (timeout, network, DNS) is
                    // reported as the server not being found.
                    response = client.GetAsync(url).Result;
                }
                catch (Exception)
                {
                    throw new ExceptionFP(GalnoViaExceptionConstant.ServidorNaoEncontrado);
                }

                // A non-success status is reported with the same error as a CNPJ mismatch.
                if (!response.IsSuccessStatusCode)
                    throw new ExceptionFP(GalnoViaExceptionConstant.PrivateTokenWebCnpjInvalido);

                var pessoa = JsonConvert.DeserializeObject<VerificarPrivateTokenPessoaViewModel>(response.Content.ReadAsStringAsync().Result,
                    new JsonSerializerSettings { ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver() });

                // CNPJs are compared on digits only, so "12.345.678/0001-90" and "12345678000190"
                // match; the returned Ide must also equal the token that was sent.
                if (pessoa == null || !privateToken.Equals(pessoa.Ide) || somenteNumeros(pessoa.Cnpj) != somenteNumeros(filial.CNPJ))
                    throw new ExceptionFP(GalnoViaExceptionConstant.PrivateTokenWebCnpjInvalido);
            }
        }

        /// <summary>
        /// Keeps only characters for which char.IsDigit is true; a null input gives an empty
        /// string.
        /// </summary>
        private static string somenteNumeros(string texto) => new string((texto ?? string.Empty).Where(char.IsDigit).ToArray());

        /// <summary>
        /// Writes one log entry with all accumulated errors, and nothing when there are none.
        /// </summary>
        public static void saveLogAllErrorGalnoVia()
        {
            // A run without errors writes no log entry.
            if (errorHistory.isNotEmpty())
                LogBLL.save(TipoPermissionEnumerator.Acessar, errorHistory, Tela.TelaErroGalnoVia, false);
        }
    }
}
