/*
 * Sends fiscal XML documents for one filial to a remote accounting API and then polls that API to
 * confirm that earlier uploads were processed. executaDominio pages through unexported documents
 * of each kind and passes every record to filterRegistro, which uploads its authorized and/or
 * canceled XML through postXml and saves the returned batch id in the record's integration data.
 * It then counts pending records and hands them to verificarPendencias, which asks
 * confirmacaoEnvio for each stored batch id and marks confirmed entries. Every HTTP call first
 * goes through getToken, which keeps one bearer token in a static field and renews it through
 * getTokenDominio when it is empty or expired.
 */
using BLL.Configs;
using DAL;
using DAL.DataRecords;
using SqlRecords = DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Entity.Enumerators.BridgeEnumerators;
using Entity.Models.View.BotXmlViewModels;
using Entity.Parameter;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using Util;
using Util.Collections;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using Util.Interfaces;
using BotXmlEnumerators = Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators;

namespace BLL.BotXml
{
    /// <summary>
    /// Stateless apart from the static token cache, so every member is static and all calls in the
    /// process share one token.
    /// </summary>
    public class BotXmlDominioBLL
    {
        /// <summary>
        /// Token cache shared by every request method. It is filled on first use from
        /// DominioTokenConfigBLL and replaced by getTokenDominio after each renewal.
        /// </summary>
        private static DominioTokenConfig tokenConfig;

        #region Methods


        //
        // Summary:
        //     Executa a integração com Domínio
        //
        // Parameters:
        //   configFilial:
        //     Configuração da Filial
        //
        //   periodo:
        //     Período de integração
        public static void executaDominio(BridgeConfigBotXmlFilial configFilial, DateRangeVr periodo, IProgress<int> progress)
        {
            // Replaced on each loop pass, and the do-while condition reads it after the loop body,
            // so it must be declared outside the loop.
            BotXmlParameter botXmlParameter = new BotXmlParameter();
            // Totals are read once before paging starts and are used only in the page messages.
            // They do not change as pages are sent.
            RegistrosParaSincronizarViewModel totalRegistrosNaoSincronizados = BotXmlBLL.getTotalRegistrosNaoSincronizados(configFilial.Filial, periodo);
            // num is the 1-based page number, incremented before each fetch. num2 counts the
            // documents sent for the current document kind.
            int num = 0;
            int num2 = 0;
            int num3;
            int totalRegistros;
            do
            {
                // The page number only rises, and the loop stops on the first page that holds no
                // document of any kind.
                num++;
                botXmlParameter = BotXmlBLL.listNotasNotExported(configFilial.Filial, periodo, num);
                if (botXmlParameter.containsDfe())
                {
                    if (botXmlParameter.NfeForIntegracao.isNotEmpty())
                    {
                        BotXmlBLL.insertLog(createPageMessage("Enviando NF-e via Domínio", num, totalRegistrosNaoSincronizados.TotalPaginasNfe, totalRegistrosNaoSincronizados.Nfe), progress, false, "");
                        foreach (MovimentoNfeForIntegracaoViewModel item in botXmlParameter.NfeForIntegracao)
                        {
                            // filterRegistro returns 0, 1 or 2 per record, so num2 counts XML
                            // uploads and not records. An exception from postXml is not caught
                            // here or in filterRegistro, so it ends executaDominio.
                            num2 += filterRegistro(configFilial, item, progress);
                        }

                        updateDocsEnviados(num2, progress);
                    }

                    // Reset before each kind so each "documento(s) enviado(s)" line reports only
                    // that kind's uploads.
                    num2 = 0;
                    if (botXmlParameter.NfceForIntegracao.isNotEmpty())
                    {
                        BotXmlBLL.insertLog(createPageMessage("Enviando NFC-e via Domínio", num, totalRegistrosNaoSincronizados.TotalPaginasNfce, totalRegistrosNaoSincronizados.Nfce), progress, false, "");
                        foreach (MovimentoNfeForIntegracaoViewModel item2 in botXmlParameter.NfceForIntegracao)
                        {
                            num2 += filterRegistro(configFilial, item2, progress);
                        }

                        updateDocsEnviados(num2, progress);
                    }

                    num2 = 0;
                    if (botXmlParameter.CfeForIntegracao.isNotEmpty())
                    {
                        BotXmlBLL.insertLog(createPageMessage("Enviando CF-e via Domínio", num, totalRegistrosNaoSincronizados.TotalPaginasCfe, totalRegistrosNaoSincronizados.Cfe), progress, false, "");
                        foreach (MovimentoNfeForIntegracaoViewModel item3 in botXmlParameter.CfeForIntegracao)
                        {
                            num2 += filterRegistro(configFilial, item3, progress);
                        }

                        updateDocsEnviados(num2, progress);
                    }

                    num2 = 0;
                    if (botXmlParameter.NfeEntradaForIntegracao.isNotEmpty())
                    {
                        BotXmlBLL.insertLog(createPageMessage("Enviando NF-e de entrada via Domínio", num, totalRegistrosNaoSincronizados.TotalPaginasNfeEntrada, totalRegistrosNaoSincronizados.NfeEntrada), progress, false, "");
                        foreach (MovimentoNfeForIntegracaoViewModel item4 in botXmlParameter.NfeEntradaForIntegracao)
                        {
                            num2 += filterRegistro(configFilial, item4, progress);
                        }

                        updateDocsEnviados(num2, progress);
                    }

                    num2 = 0;
                    if (botXmlParameter.ManifestoDestinatarioForIntegracao.isNotEmpty())
                    {
                        BotXmlBLL.insertLog(createPageMessage("Enviando MD-e via Domínio", num, totalRegistrosNaoSincronizados.TotalPaginasManifesto, totalRegistrosNaoSincronizados.Manifesto), progress, false, "");
                        foreach (ManifestoDestinatarioXmlViewModel item5 in botXmlParameter.ManifestoDestinatarioForIntegracao)
                        {
                            // isManifesto makes postXml build the manifest file name and store the
                            // batch id through ManifestoDestinatarioBLL instead of
                            // Movimento_NFeBLL.
                            num2 += filterRegistro(configFilial, item5, progress, isManifesto: true);
                        }

                        updateDocsEnviados(num2, progress);
                    }

                    num2 = 0;
                    if (botXmlParameter.NfseForIntegracao.isNotEmpty())
                    {
                        BotXmlBLL.insertLog(createPageMessage("Enviando NFS-e via Domínio", num, totalRegistrosNaoSincronizados.TotalPaginasNfse, totalRegistrosNaoSincronizados.Nfse), progress, false, "");
                        foreach (MovimentoNfeForIntegracaoViewModel item6 in botXmlParameter.NfseForIntegracao)
                        {
                            // Explicit downcast; it throws InvalidCastException if an item in this
                            // list is not an NfseXmlViewModel.
                            NfseXmlViewModel registro = (NfseXmlViewModel)item6;
                            num2 += filterRegistro(configFilial, registro, progress);
                        }

                        updateDocsEnviados(num2, progress);
                    }
                }
                else
                {
                    BotXmlBLL.insertLog("Sem novos documentos a enviar", progress, false, "");
                }

                // Short pause between pages, on top of any delay each upload already adds through
                // BotXmlBLL.delayEnvios.
                Thread.Sleep(200);
            }
            while (botXmlParameter.containsDfe());

            // The NF-e pending window starts 10 days before the requested period and keeps its end
            // date. For example, a period of 11th to 20th checks NF-e authorized from the 1st to
            // the 20th. Manifests use the period unchanged.
            DateRangeVr periodoPendenciaNfe = new DateRangeVr(periodo.StartDate.AddDays(-10.0), periodo.EndDate);
            num3 = countPendenciasNfe(configFilial.Filial__Codigo, periodoPendenciaNfe);
            totalRegistros = countPendenciasManifesto(configFilial.Filial__Codigo, periodo);
            // Pending checks run only after all pages are sent, NF-e first and manifests second.
            // Each lambda loads one page of pending records for the filial and window that were
            // also used for the count.
            verificarPendencias(configFilial, progress, num3, (int pagePendencia) => Movimento_NFeBLL.listPendente(configFilial.Filial__Codigo, periodoPendenciaNfe, pagePendencia));
            verificarPendencias(configFilial, progress, totalRegistros, (int pagePendencia) => ManifestoDestinatarioBLL.listPendente(configFilial.Filial__Codigo, periodo, pagePendencia), isManifesto: true);
        }

        /// <summary>
        /// Loads pages of pending records through the supplied delegate and confirms each record
        /// with getSituacao. The page count comes from totalRegistros at 100 records per page, and
        /// nothing happens when the count is zero or negative.
        /// </summary>
        private static void verificarPendencias(BridgeConfigBotXmlFilial configFilial, IProgress<int> progress, int totalRegistros, Func<int, List<MovimentoNfeForIntegracaoViewModel>> listPendencias, bool isManifesto = false)
        {
            int totalPaginas = getTotalPaginas(totalRegistros);
            int num = totalPaginas;
            // Pages are requested from the last page down to 1. The number of passes is fixed
            // before the loop from the count taken earlier, even if the pending set changes while
            // pages are processed.
            while (num.isGreaterThanZero())
            {
                List<MovimentoNfeForIntegracaoViewModel> notas = listPendencias(num);
                // A page can come back empty. It is then skipped without a log line, and the loop
                // moves to the next lower page.
                if (notas.isNotEmpty())
                {
                    int num2 = 0;
                    BotXmlBLL.insertLog(createPageMessage("Verificando pendências via Domínio", num, totalPaginas, totalRegistros), progress, false, "");
                    foreach (MovimentoNfeForIntegracaoViewModel item in notas)
                    {
                        num2 += getSituacao(configFilial, item, progress, isManifesto);
                    }

                    updateDocsEnviados(num2, progress);
                }

                num--;
            }
        }

        /// <summary>
        /// Makes sure tokenConfig holds a usable token before a request. The stored config is
        /// loaded only while the field is null, so it is read with the filial code of the first
        /// call, and later calls for other filiais reuse the cached value.
        /// </summary>
        private static void getToken(BridgeConfigBotXmlFilial configFilial, IProgress<int> progress = null)
        {
            if (tokenConfig == null)
            {
                tokenConfig = DominioTokenConfigBLL.get(configFilial.Filial__Codigo);
            }

            // A token is renewed when it is empty or its ExpiresAt is earlier than the local time.
            // A token that expires during a request is not renewed until the next call.
            if (tokenConfig.Token.isEmpty() || tokenConfig.ExpiresAt < DateTime.Now)
            {
                getTokenDominio(configFilial, progress);
            }
        }

        /// <summary>
        /// Obtém o token de integração com o Domínio
        /// </summary>
        /// <param name="configFilial">Configurações de integração com o Domínio</param>
        /// <param name="progress">Progresso da execução</param>
        internal static void getTokenDominio(BridgeConfigBotXmlFilial configFilial, IProgress<int> progress = null)
        {
            HttpClient httpClient = new HttpClient();
            HttpClient httpClient2 = httpClient;
            try
            {
                string url = "https://auth.thomsonreuters.com/oauth/token";
                // Sets the process-wide protocol on ServicePointManager, so it affects every later
                // connection in the application and not just this client.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                httpClient2.BaseAddress = new Uri(url);
                httpClient2.DefaultRequestHeaders.Accept.Clear();
                // Adds a header named "Basic" holding the Base64 of the client credentials. The
                // credentials are also sent again in the form body below.
                httpClient2.DefaultRequestHeaders.Add("Basic", "<CLIENT_ID>:<CLIENT_SECRET>".toBase64());
                httpClient2.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(ContentType.Json.toStringDescription()));
                httpClient2.DefaultRequestHeaders.Add("Cookie", "did=<DID_COOKIE>; did_compat=<DID_COOKIE>");
                httpClient2.Timeout = TimeSpan.FromSeconds(90.0);
                // Form fields for an OAuth 2.0 client_credentials grant, sent as
                // application/x-www-form-urlencoded.
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                dictionary.Add("grant_type", "client_credentials");
                dictionary.Add("client_id", "<CLIENT_ID>");
                dictionary.Add("client_secret", "<CLIENT_SECRET>");
                dictionary.Add("audience", "<AUDIENCE_ID>");
                FormUrlEncodedContent content = new FormUrlEncodedContent(dictionary);
                // Blocks on the async call with .Result, so the calling thread waits for up to the
                // 90-second timeout.
                HttpResponseMessage result = httpClient2.PostAsync(url, content).Result;
                string result2 = result.Content.ReadAsStringAsync().Result;
                if (result.IsSuccessStatusCode)
                {
                    DominioAutenticacaoViewModel dominioAutenticacaoViewModel = JsonConvert.DeserializeObject<DominioAutenticacaoViewModel>(result2);
                    // On success the new token replaces the static cache first and is then
                    // persisted for the filial, so later getToken calls in this process do not
                    // read the store again.
                    tokenConfig = DominioTokenConfig.FromViewModel(dominioAutenticacaoViewModel);
                    DominioTokenConfigBLL.save(tokenConfig, configFilial.Filial__Codigo);
                    return;
                }

                // A non-success status is turned into ExceptionFP carrying the raw response body.
                // The catch block logs it only when progress is given and then rethrows it.
                throw new ExceptionFP(result2);
            }
            catch (Exception ex)
            {
                if (progress != null)
                {
                    BotXmlBLL.insertLog(ex.getCompleteExceptionMessage(), progress, true, "");
                }

                throw;
            }
            finally
            {
                // The client is created per call and disposed here on both the success path and
                // the failure path.
                httpClient2.Dispose();
            }
        }

        private static string createPageMessage(string stepMessage, int page, int totalPages, int totalRegistros)
        {
            // Example: ("Enviando NF-e via Domínio", 2, 5, 430) gives "Enviando NF-e via Domínio -
            // Página 2 de 5 (430 registros)".
            return string.Format("{0} - Página {1} de {2} ({3} registros)", stepMessage, page, totalPages, totalRegistros);
        }

        /// <summary>
        /// Counts NF-e rows for the filial that have integration data different from the empty
        /// string, a status other than Bloqueado, and Data_Autorizacao inside the inclusive range.
        /// This total sizes the page loop in verificarPendencias.
        /// </summary>
        private static int countPendenciasNfe(int filial, DateRangeVr periodo)
        {
            Movimento_NFeDAL movimento_NFeDAL = new Movimento_NFeDAL();
            movimento_NFeDAL.tbl.movimentoDR = new MovimentoDR();
            DateRangeVr dateRangeVr = periodo;
            // An inner join to the movimento table is needed because the filial code lives on
            // movimento, matched through Movimento__Ide = Ide. That is why this method counts with
            // countJoin.
            movimento_NFeDAL.join = SqlRecords.SqlJoin.join(SqlRecords.SqlJoin.TIPO_JOIN.INNER, movimento_NFeDAL.tbl.movimentoDR.TABLE_ALIAS, () => movimento_NFeDAL.tbl.Movimento__Ide, () => movimento_NFeDAL.tbl.movimentoDR.Ide, movimento_NFeDAL.tbl.TABLE_ALIAS, null, null) ?? "";
            // The "IN" and "FN" suffixes give the start and end parameters different names on the
            // same column. The parameters added below must use the same suffixes to bind.
            movimento_NFeDAL.where = $"{SqlRecords.SqlFilter.notEqual(() => movimento_NFeDAL.tbl.DadoIntegracao, null, null)} AND {SqlRecords.SqlFilter.notEqual(() => movimento_NFeDAL.tbl.Status, null, null)} AND {SqlRecords.SqlFilter.equal(() => movimento_NFeDAL.tbl.movimentoDR.Filial__Codigo, null)} AND {SqlRecords.SqlFilter.greaterEqualOnlyField(() => movimento_NFeDAL.tbl.Data_Autorizacao, "IN")} AND {SqlRecords.SqlFilter.lessEqualOnlyField(() => movimento_NFeDAL.tbl.Data_Autorizacao, "FN")}";
            movimento_NFeDAL.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => movimento_NFeDAL.tbl.DadoIntegracao, null, null), SqlDbType.VarChar, string.Empty));
            movimento_NFeDAL.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => movimento_NFeDAL.tbl.Status, null, null), SqlDbType.Int, Registro.Status.Bloqueado.toInt()));
            movimento_NFeDAL.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => movimento_NFeDAL.tbl.movimentoDR.Filial__Codigo, null, null), SqlDbType.Int, filial));
            movimento_NFeDAL.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => movimento_NFeDAL.tbl.Data_Autorizacao, "IN"), SqlDbType.DateTime, dateRangeVr.StartDate));
            movimento_NFeDAL.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => movimento_NFeDAL.tbl.Data_Autorizacao, "FN"), SqlDbType.DateTime, dateRangeVr.EndDate));
            return movimento_NFeDAL.countJoin();
        }

        /// <summary>
        /// Same filter as countPendenciasNfe, applied to manifests. The manifest table carries
        /// Filial__Codigo itself, so no join is needed and plain count is used.
        /// </summary>
        private static int countPendenciasManifesto(int filial, DateRangeVr periodo)
        {
            ManifestoDestinatarioDAL manifestoDestinatarioDAL = new ManifestoDestinatarioDAL();
            manifestoDestinatarioDAL.where = $"{SqlRecords.SqlFilter.notEqual(() => manifestoDestinatarioDAL.tbl.DadoIntegracao, null, null)} AND {SqlRecords.SqlFilter.notEqual(() => manifestoDestinatarioDAL.tbl.Status, null, null)} AND {SqlRecords.SqlFilter.equal(() => manifestoDestinatarioDAL.tbl.Filial__Codigo, null)} AND {SqlRecords.SqlFilter.greaterEqualOnlyField(() => manifestoDestinatarioDAL.tbl.DataAutorizacao, "IN")} AND {SqlRecords.SqlFilter.lessEqualOnlyField(() => manifestoDestinatarioDAL.tbl.DataAutorizacao, "FN")}";
            manifestoDestinatarioDAL.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => manifestoDestinatarioDAL.tbl.DadoIntegracao, null, null), SqlDbType.VarChar, string.Empty));
            manifestoDestinatarioDAL.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => manifestoDestinatarioDAL.tbl.Status, null, null), SqlDbType.Int, Registro.Status.Bloqueado.toInt()));
            manifestoDestinatarioDAL.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => manifestoDestinatarioDAL.tbl.Filial__Codigo, null, null), SqlDbType.Int, filial));
            manifestoDestinatarioDAL.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => manifestoDestinatarioDAL.tbl.DataAutorizacao, "IN"), SqlDbType.DateTime, periodo.StartDate));
            manifestoDestinatarioDAL.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => manifestoDestinatarioDAL.tbl.DataAutorizacao, "FN"), SqlDbType.DateTime, periodo.EndDate));
            return manifestoDestinatarioDAL.count();
        }

        /// <summary>
        /// Converts a record count to pages of 100, rounding up: 250 gives 3, 100 gives 1, and 0 or
        /// less gives 0, so the pending loop does not run.
        /// </summary>
        private static int getTotalPaginas(int totalRegistros)
        {
            if (totalRegistros.isLessThanEqualToZero())
            {
                return 0;
            }

            return Math.Ceiling(totalRegistros / 100d).toInt();
        }

        /// <summary>
        /// Reads activation info for the filial's accountant key with a GET request. It
        /// authenticates with the cached bearer token plus ContadorApiKey, not the ApiKey used for
        /// uploads.
        /// </summary>
        public static DominioConfirmKeyClienteViewModel getDadosContadorCliente(BridgeConfigBotXmlFilial configFilial, IProgress<int> progress = null)
        {
            HttpClient httpClient = new HttpClient();
            HttpClient httpClient2 = httpClient;
            try
            {
                // Runs inside the try block, so a token failure is logged the same way as a
                // request failure before it is rethrown.
                getToken(configFilial, progress);
                string url = "https://api.onvio.com.br/dominio/integration/v1/activation/info";
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                httpClient2.BaseAddress = new Uri(url);
                httpClient2.DefaultRequestHeaders.Add("Authorization", "Bearer " + tokenConfig.Token);
                httpClient2.DefaultRequestHeaders.Add("x-integration-key", configFilial.ConfigIntegracaoDominio.ContadorApiKey);
                httpClient2.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(ContentType.Json.toStringDescription()));
                httpClient2.Timeout = TimeSpan.FromSeconds(90.0);
                HttpResponseMessage result = httpClient2.GetAsync(url).Result;
                string result2 = result.Content.ReadAsStringAsync().Result;
                if (result.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<DominioConfirmKeyClienteViewModel>(result2);
                }

                throw new ExceptionFP(result2);
            }
            catch (Exception ex)
            {
                if (progress != null)
                {
                    BotXmlBLL.insertLog(ex.getCompleteExceptionMessage(), progress, true, "");
                }

                throw;
            }
            finally
            {
                httpClient2.Dispose();
            }
        }

        /// <summary>
        /// Enables the accountant integration with a bodiless POST and returns the integrationKey
        /// field of the JSON reply. A failure status throws ExceptionFP with the response body.
        /// </summary>
        public static string ativarChaveCliente(BridgeConfigBotXmlFilial configFilial, IProgress<int> progress = null)
        {
            HttpClient httpClient = new HttpClient();
            HttpClient httpClient2 = httpClient;
            try
            {
                getToken(configFilial, progress);
                string url = "https://api.onvio.com.br/dominio/integration/v1/activation/enable";
                httpClient2.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", tokenConfig.Token);
                httpClient2.DefaultRequestHeaders.Add("x-integration-key", configFilial.ConfigIntegracaoDominio.ContadorApiKey);
                httpClient2.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(ContentType.Json.toStringDescription()));
                httpClient2.Timeout = TimeSpan.FromSeconds(90.0);
                HttpResponseMessage result = httpClient2.PostAsync(url, null).Result;
                string result2 = result.Content.ReadAsStringAsync().Result;
                if (result.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<DominioRetornoIntegrationKeyClienteViewModel>(result2).integrationKey;
                }

                throw new ExceptionFP(result2);
            }
            catch (Exception ex)
            {
                if (progress != null)
                {
                    BotXmlBLL.insertLog(ex.getCompleteExceptionMessage(), progress, true, "");
                }

                throw;
            }
            finally
            {
                httpClient2.Dispose();
                // The send delay runs in finally, so it also applies after a failed activation.
                BotXmlBLL.delayEnvios();
            }
        }

        /// <summary>
        /// Uploads one XML of the given tipoEnvio as a multipart batch. On success it appends the
        /// returned batch id to the record's integration data and persists it, then returns 1. Any
        /// failure is rethrown, and the client is disposed and the send delay applied in every
        /// case.
        /// </summary>
        internal static int postXml(BridgeConfigBotXmlFilial configFilial, DfeIntegracaoBaseViewModel registro, int tipoEnvio, IProgress<int> progress, bool isManifesto = false)
        {
            HttpClient httpClient = new HttpClient();
            HttpClient httpClient2 = httpClient;
            try
            {
                getToken(configFilial, progress);
                string url = "https://api.onvio.com.br/dominio/invoice/v3/batches";
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                httpClient2.BaseAddress = new Uri(url);
                httpClient2.DefaultRequestHeaders.Accept.Clear();
                httpClient2.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", tokenConfig.Token);
                httpClient2.DefaultRequestHeaders.Add("x-integration-key", configFilial.ConfigIntegracaoDominio.ApiKey);
                httpClient2.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(ContentType.Json.toStringDescription()));
                httpClient2.Timeout = TimeSpan.FromSeconds(90.0);
                using (MultipartFormDataContent multipartFormDataContent = new MultipartFormDataContent())
                {
                    string xmlByTipoEnvio = registro.getXmlByTipoEnvio(tipoEnvio);
                    // ArmazenaArquivoNuvem becomes the boxE flag in the "query" part of the form.
                    addDataEnvio(multipartFormDataContent, xmlByTipoEnvio, registro.getFileName(tipoEnvio, isManifesto), configFilial.ConfigIntegracaoDominio.ArmazenaArquivoNuvem);
                    HttpResponseMessage result = httpClient2.PostAsync(url, multipartFormDataContent).Result;
                    string result2 = result.Content.ReadAsStringAsync().Result;
                    // In verbose mode the full request XML and the raw response are appended to a
                    // daily file before the status is checked, so failed uploads are logged too.
                    if (Login.get.VerboseMode)
                    {
                        saveLog(url, xmlByTipoEnvio, configFilial.ConfigIntegracaoDominio.ArmazenaArquivoNuvem, result2);
                    }

                    if (result.IsSuccessStatusCode)
                    {
                        DominioEnvioXmlViewModel dominioEnvioXmlViewModel = JsonConvert.DeserializeObject<DominioEnvioXmlViewModel>(result2);
                        // The new entry pairs the batch id with tipoEnvio. getSituacao later reads
                        // these entries to decide which batches still need confirmation.
                        registro.getDadoIntegracao().Add(MovimentoNfeDadoIntegracaoViewModel.fromDominio(dominioEnvioXmlViewModel.id, tipoEnvio));
                        // Must run before the update below, which persists
                        // registro.DadoIntegracao. Without it the new entry would not be saved.
                        registro.updateDadoIntegracao();
                        if (isManifesto)
                        {
                            ManifestoDestinatarioBLL.updateIdIntegracao(registro.Ide, registro.DadoIntegracao);
                        }
                        else
                        {
                            Movimento_NFeBLL.updateIdIntegracao(registro.Ide, registro.DadoIntegracao);
                        }

                        BotXmlBLL.insertLog(getDocToLog(registro, tipoEnvio), progress, false, "");
                        return 1;
                    }

                    throw new ExceptionFP(result2);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                httpClient2.Dispose();
                BotXmlBLL.delayEnvios();
            }
        }

        /// <summary>
        /// Uploads the authorized XML and then the canceled XML, each only when the record still
        /// reports it as pending for this integration type. Returns 0, 1 or 2. If the first upload
        /// throws, the second is not tried.
        /// </summary>
        private static int filterRegistro(BridgeConfigBotXmlFilial configFilial, DfeIntegracaoBaseViewModel registro, IProgress<int> progress, bool isManifesto = false)
        {
            int num = 0;
            if (registro.hasPendenciaEnvioAutorizado(BotXmlEnumerators.TipoBotXmlEnumerator.Dominio.toInt()))
            {
                num += postXml(configFilial, registro, BotXmlEnumerators.TipoEnvioDfeBotXmlEnumerator.Autorizado.toInt(), progress, isManifesto);
            }

            if (registro.hasPendenciaEnvioCancelado(BotXmlEnumerators.TipoBotXmlEnumerator.Dominio.toInt()))
            {
                num += postXml(configFilial, registro, BotXmlEnumerators.TipoEnvioDfeBotXmlEnumerator.Cancelado.toInt(), progress, isManifesto);
            }

            return num;
        }

        /// <summary>
        /// Builds the two-part form body: the XML as UTF-8 bytes under the field "file[]" with the
        /// given file name, and a JSON object {boxE} under "query".
        /// </summary>
        private static void addDataEnvio(MultipartFormDataContent content, string xml, string fileName, bool isBoxE)
        {
            ByteArrayContent byteArrayContent = new ByteArrayContent(Encoding.UTF8.GetBytes(xml));
            byteArrayContent.Headers.ContentType = new MediaTypeHeaderValue(ContentType.XmlApplication.toStringDescription());
            content.Add(byteArrayContent, "file[]", fileName);
            ByteArrayContent byteArrayContent2 = new ByteArrayContent(Encoding.ASCII.GetBytes(new
            {
                boxE = isBoxE
            }.toJson()));
            byteArrayContent2.Headers.ContentType = new MediaTypeHeaderValue(ContentType.Json.toStringDescription());
            content.Add(byteArrayContent2, "query");
        }

        /// <summary>
        /// Gets the processing status of one uploaded batch by appending IdIntegracao to the
        /// batches URL. A reply without a status object is treated as an error, so callers can read
        /// status without a null check.
        /// </summary>
        internal static DominioStatusEnvioViewModel confirmacaoEnvio(BridgeConfigBotXmlFilial configFilial, MovimentoNfeDadoIntegracaoViewModel viewModel, IProgress<int> progress)
        {
            HttpClient httpClient = new HttpClient();
            HttpClient httpClient2 = httpClient;
            try
            {
                getToken(configFilial, progress);
                string text = "https://api.onvio.com.br/dominio/invoice/v3/batches/";
                text += viewModel.IdIntegracao;
                httpClient2.DefaultRequestHeaders.Accept.Clear();
                httpClient2.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", tokenConfig.Token);
                httpClient2.DefaultRequestHeaders.Add("x-integration-key", configFilial.ConfigIntegracaoDominio.ApiKey);
                httpClient2.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(ContentType.Json.toStringDescription()));
                httpClient2.Timeout = TimeSpan.FromSeconds(90.0);
                HttpResponseMessage result = httpClient2.GetAsync(text).Result;
                string result2 = result.Content.ReadAsStringAsync().Result;
                if (Login.get.VerboseMode)
                {
                    saveLog(text, result2);
                }

                if (result.IsSuccessStatusCode)
                {
                    DominioStatusEnvioViewModel dominioStatusEnvioViewModel = JsonConvert.DeserializeObject<DominioStatusEnvioViewModel>(result2);
                    // Covers both a null deserialization result and a missing status property.
                    if (dominioStatusEnvioViewModel?.status == null)
                    {
                        throw new ExceptionFP("A Domínio retornou uma resposta inválida ao consultar o status do XML.");
                    }

                    return dominioStatusEnvioViewModel;
                }

                throw new ExceptionFP(result2);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                httpClient2.Dispose();
                BotXmlBLL.delayEnvios();
            }
        }

        /// <summary>
        /// Confirms each pending batch of one record and returns how many were confirmed. Failures
        /// are logged and never thrown, so one bad record or batch does not stop
        /// verificarPendencias.
        /// </summary>
        private static int getSituacao(BridgeConfigBotXmlFilial configFilial, DfeIntegracaoBaseViewModel registro, IProgress<int> progress, bool isManifesto = false)
        {
            int num = 0;
            List<MovimentoNfeDadoIntegracaoViewModel> pendenteForConfirmacaoEnvio;
            try
            {
                // Reading the pending list parses the record's stored integration data. Malformed
                // JSON is logged with the access key and Ide, and the record is skipped with a
                // result of 0.
                pendenteForConfirmacaoEnvio = registro.getPendenteForConfirmacaoEnvio(BotXmlEnumerators.TipoBotXmlEnumerator.Dominio.toInt());
            }
            catch (Newtonsoft.Json.JsonException ex)
            {
                BotXmlBLL.insertLog(string.Format("Erro ao interpretar os dados de integração do XML {0} (ide {1}); registro ignorado", registro.ChaveAcesso, registro.Ide), progress, true, "");
                BotXmlBLL.insertLog(ex.getCompleteExceptionMessage(), progress, true, "");
                return num;
            }

            foreach (MovimentoNfeDadoIntegracaoViewModel item in pendenteForConfirmacaoEnvio)
            {
                try
                {
                    DominioStatusEnvioViewModel dominioStatusEnvioViewModel = confirmacaoEnvio(configFilial, item, progress);
                    // Only a status for which isProcessado is true counts as confirmed. Any other
                    // status is logged with its code and message, and the batch is checked again
                    // on a later run.
                    item.IsConfirmado = dominioStatusEnvioViewModel.status.isProcessado();
                    if (item.IsConfirmado)
                    {
                        // Runs after IsConfirmado is set and before the integration data is
                        // persisted for the record.
                        registro.updateDadoIntegracao();
                        if (isManifesto)
                        {
                            ManifestoDestinatarioBLL.updateIdIntegracao(registro.Ide, registro.DadoIntegracao);
                        }
                        else
                        {
                            Movimento_NFeBLL.updateIdIntegracao(registro.Ide, registro.DadoIntegracao);
                        }

                        num++;
                        BotXmlBLL.insertLog(string.Format("XML {0} - {1} confirmado com sucesso!", registro.ChaveAcesso, item.TipoEnvio.toEnum<BotXmlEnumerators.TipoEnvioDfeBotXmlEnumerator>()), progress, false, "");
                    }
                    else
                    {
                        BotXmlBLL.insertLog(string.Format("XML {0} - {1}: {2} - {3}", registro.ChaveAcesso, item.TipoEnvio.toEnum<BotXmlEnumerators.TipoEnvioDfeBotXmlEnumerator>(), dominioStatusEnvioViewModel.status.code, dominioStatusEnvioViewModel.status.message), progress, false, "");
                    }
                }
                catch (Exception ex2)
                {
                    BotXmlBLL.insertLog(string.Format("Erro ao buscar status de envio do XML {0} - {1} (ide {2})", registro.ChaveAcesso, item.TipoEnvio.toEnum<BotXmlEnumerators.TipoEnvioDfeBotXmlEnumerator>(), registro.Ide), progress, true, "");
                    BotXmlBLL.insertLog(ex2.getCompleteExceptionMessage(), progress, true, "");
                }
            }

            return num;
        }

        /// <summary>
        /// Verbose log for uploads. It appends one line per request to a file named by the current
        /// date (yyyyMMdd.txt) in a "Dominio" folder under the application base directory, creating
        /// the folder when needed.
        /// </summary>
        private static void saveLog(string url, string xml, bool isBoxE, string response)
        {
            string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dominio");
            Tool.createDirectory(fileName);
            File.AppendAllText(Path.Combine(fileName, $"{DateTime.Now:yyyyMMdd}.txt"), $"{DateTime.Now} - url:{url} - request: file[]:{xml} - query: {new
            {
                boxE = isBoxE
            }.toJson()} - response: {response} {Environment.NewLine}");
        }

        /// <summary>
        /// Verbose log for status queries. It writes to the same daily file as the upload overload,
        /// but without a request body.
        /// </summary>
        private static void saveLog(string url, string response)
        {
            string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dominio");
            Tool.createDirectory(fileName);
            File.AppendAllText(Path.Combine(fileName, $"{DateTime.Now:yyyyMMdd}.txt"), $"{DateTime.Now} - url:{url} - response: {response} {Environment.NewLine}");
        }

        /// <summary>
        /// A record with an empty ChaveAcesso is reported as an inutilized document instead of with
        /// its key and send type.
        /// </summary>
        private static string getDocToLog(DfeIntegracaoBaseViewModel viewModel, int tipoEnvio)
        {
            if (viewModel.ChaveAcesso.isEmpty())
            {
                return "Documento inutilizado exportado com sucesso!";
            }

            return string.Format("XML {0} - {1} exportado com sucesso!", viewModel.ChaveAcesso, tipoEnvio.toEnum<BotXmlEnumerators.TipoEnvioDfeBotXmlEnumerator>());
        }

        /// <summary>
        /// Writes the per-kind or per-page total to the execution log through BotXmlBLL.insertLog,
        /// never as an error.
        /// </summary>
        private static void updateDocsEnviados(int docsEnviados, IProgress<int> progress)
        {
            BotXmlBLL.insertLog(string.Format("{0} documento(s) enviado(s)", docsEnviados), progress, false, "");
        }
        #endregion Methods
    }
}
