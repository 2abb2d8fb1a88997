/*
 * Sends a branch's fiscal documents and report files to the accountant portal's HTTP API as
 * multipart uploads. executaPortalContador walks the pending documents page by page and hands each
 * record to filterRegistro. That method calls postXml once for each pending send type. postXml
 * uploads the XML, stores the new integration record on success and returns 1 or 0 so the caller
 * can count what was sent. postRelatorio reuses the same request setup for a single report file
 * and only logs the outcome.
 */
using Entity;
using Entity.Configs;
using Entity.Parameter;
using Entity.Enumerators.BridgeEnumerators;
using Entity.Models.Input.BotXmlInputModels;
using Entity.Models.View.BotXmlViewModels;
using System;
using System.IO;
using System.Net.Http.Headers;
using Util.Exceptions;
using Util.Extensions;

using System.Net.Http;
using Util;
using Util.Enumerators;
using DAL;
using Util.Collections;
using BotXmlEnumerators = Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators;

namespace BLL.BotXml
{
    public class BotXmlPortalContadorBLL
    {
        /// <summary>
        /// Integration-type code passed to every hasPendenciaEnvio* check, so only pending sends
        /// for the accountant portal are selected.
        /// </summary>
        private static readonly int TipoIntegracaoPortalContador = BotXmlEnumerators.TipoBotXmlEnumerator.PortalContador.toInt();

        /// <summary>
        /// Runs synchronously and blocks on each HTTP call. Progress and messages are reported
        /// through BotXmlBLL.insertLog.
        /// </summary>
        public static void executaPortalContador(BridgeConfigBotXmlFilial configFilial, DateRangeVr periodo, IProgress<int> progress)
        {
            BotXmlParameter parameter = new BotXmlParameter();
            // Totals are read once before the loop, so the page and record counts in the progress
            // messages do not change as documents are sent.
            var dadosNaoSincronizados = BotXmlBLL.getTotalRegistrosNaoSincronizados(configFilial.Filial, periodo);
            int page = 0;
            int countDocumentos = 0;
            // A do-while is used so that at least one page is always fetched. The loop ends on the
            // first page that contains no documents, which also logs "Sem novos documentos a
            // enviar".
            do
            {
                // Pages are 1-based: the first call asks for page 1.
                page++;
                parameter = BotXmlBLL.listNotasNotExported(configFilial.Filial, periodo, page);
                if (parameter.containsDfe())
                {
                    // The counter is reset before each document kind, so each "documento(s)
                    // enviado(s)" line reports only that kind on the current page.
                    countDocumentos = 0;
                    if (parameter.NfeForIntegracao.isNotEmpty())
                    {
                        BotXmlBLL.insertLog(createPageMessage("Enviando NF-e via Portal do contador", page, dadosNaoSincronizados.TotalPaginasNfe, dadosNaoSincronizados.Nfe), progress);
                        foreach (var registro in parameter.NfeForIntegracao)
                            countDocumentos += filterRegistro(configFilial, registro, progress);
                        BotXmlBLL.insertLog($"{countDocumentos} documento(s) enviado(s)", progress);
                    }

                    countDocumentos = 0;
                    if (parameter.NfceForIntegracao.isNotEmpty())
                    {
                        BotXmlBLL.insertLog(createPageMessage("Enviando NFC-e via Portal do contador", page, dadosNaoSincronizados.TotalPaginasNfce, dadosNaoSincronizados.Nfce), progress);
                        foreach (var registro in parameter.NfceForIntegracao)
                            countDocumentos += filterRegistro(configFilial, registro, progress);
                        BotXmlBLL.insertLog($"{countDocumentos} documento(s) enviado(s)", progress);
                    }

                    countDocumentos = 0;
                    if (parameter.CfeForIntegracao.isNotEmpty())
                    {
                        BotXmlBLL.insertLog(createPageMessage("Enviando CF-e via Portal do contador", page, dadosNaoSincronizados.TotalPaginasCfe, dadosNaoSincronizados.Cfe), progress);

                        foreach (var registro in parameter.CfeForIntegracao)
                            countDocumentos += filterRegistro(configFilial, registro, progress);
                        BotXmlBLL.insertLog($"{countDocumentos} documento(s) enviado(s)", progress);
                    }


                    countDocumentos = 0;
                    if (parameter.NfeEntradaForIntegracao.isNotEmpty())
                    {
                        BotXmlBLL.insertLog(createPageMessage("Enviando NF-e de entrada via Portal do contador", page, dadosNaoSincronizados.TotalPaginasNfeEntrada, dadosNaoSincronizados.NfeEntrada), progress);
                        foreach (var registro in parameter.NfeEntradaForIntegracao)
                            countDocumentos += filterRegistro(configFilial, registro, progress);
                        BotXmlBLL.insertLog($"{countDocumentos} documento(s) enviado(s)", progress);
                    }

                    countDocumentos = 0;
                    if (parameter.ManifestoDestinatarioForIntegracao.isNotEmpty())
                    {
                        BotXmlBLL.insertLog(createPageMessage("Enviando MD-e via Portal do contador", page, dadosNaoSincronizados.TotalPaginasManifesto, dadosNaoSincronizados.Manifesto), progress);
                        foreach (var registro in parameter.ManifestoDestinatarioForIntegracao)
                            countDocumentos += filterRegistro(configFilial, registro, progress, true);
                        BotXmlBLL.insertLog($"{countDocumentos} documento(s) enviado(s)", progress);
                    }

                    countDocumentos = 0;
                    if (parameter.NfseForIntegracao.isNotEmpty())
                    {
                        BotXmlBLL.insertLog(createPageMessage("Enviando NFS-e via Portal do contador", page, dadosNaoSincronizados.TotalPaginasNfse, dadosNaoSincronizados.Nfse), progress);
                        foreach (var item in parameter.NfseForIntegracao)
                        {
                            // Each NFS-e item is cast to NfseXmlViewModel before the call. The
                            // parameter is typed DfeIntegracaoBaseViewModel, so the same
                            // three-parameter overload is chosen.
                            NfseXmlViewModel registro = (NfseXmlViewModel)item;
                            countDocumentos += filterRegistro(configFilial, registro, progress);
                        }
                        BotXmlBLL.insertLog($"{countDocumentos} documento(s) enviado(s)", progress);
                    }
                }
                else
                    BotXmlBLL.insertLog($"Sem novos documentos a enviar", progress);
            } while (parameter.containsDfe());
        }

        /// <summary>
        /// Checks authorized, cancelled and voided pendencies in that order and sums the successful
        /// uploads. Calls with three arguments bind to the overload below, because C# prefers a
        /// candidate that needs no default arguments.
        /// </summary>
        private static int filterRegistro(BridgeConfigBotXmlFilial configFilial, DfeIntegracaoBaseViewModel registro, IProgress<int> progress, bool isManifesto = false)
        {
            int count = 0;

            // Each send type is tested separately, so a record pending both authorization and
            // cancellation produces two uploads.
            if (registro.hasPendenciaEnvioAutorizado(TipoIntegracaoPortalContador))
                count += postXml(configFilial, registro, (int)BotXmlEnumerators.TipoEnvioDfeBotXmlEnumerator.Autorizado, progress, isManifesto);

            if (registro.hasPendenciaEnvioCancelado(TipoIntegracaoPortalContador))
                count += postXml(configFilial, registro, (int)BotXmlEnumerators.TipoEnvioDfeBotXmlEnumerator.Cancelado, progress, isManifesto);

            if (registro.hasPendenciaEnvioInutilizado(TipoIntegracaoPortalContador))
                count += postXml(configFilial, registro, (int)BotXmlEnumerators.TipoEnvioDfeBotXmlEnumerator.Inutilizado, progress);

            return count;
        }

        /// <summary>
        /// Overload used by every three-argument call. It checks only authorized and cancelled
        /// pendencies.
        /// </summary>
        private static int filterRegistro(BridgeConfigBotXmlFilial configFilial, DfeIntegracaoBaseViewModel registro, IProgress<int> progress)
        {
            int count = 0;

            if (registro.hasPendenciaEnvioAutorizado(TipoIntegracaoPortalContador))
                count += postXml(configFilial, registro, (int)BotXmlEnumerators.TipoEnvioDfeBotXmlEnumerator.Autorizado, progress);

            if (registro.hasPendenciaEnvioCancelado(TipoIntegracaoPortalContador))
                count += postXml(configFilial, registro, (int)BotXmlEnumerators.TipoEnvioDfeBotXmlEnumerator.Cancelado, progress);

            return count;
        }

        /// <summary>
        /// Uploads one document as multipart form data and returns 1 on success or 0 on any
        /// failure. It never throws to the caller, because every exception, including a rejected
        /// response, is caught and logged.
        /// </summary>
        internal static int postXml(BridgeConfigBotXmlFilial configFilial, DfeIntegracaoBaseViewModel viewModel, int tipoEnvio, IProgress<int> progress, bool isManifesto = false)
        {
            // A new client is created for each upload and is always disposed in the finally block.
            HttpClient httpClient = new HttpClient();

            try
            {
                string url = $"https://contador.portal.example/api/";
                url += $"invoice";

                
                // Sets the protocol for the whole process, not just this client, forcing TLS 1.2
                // for later connections as well.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                httpClient.BaseAddress = new Uri(url);
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Add("Authorization", "YOUR_PORTAL_CONTADOR_API_KEY");
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(ContentType.Json.toStringDescription()));
                httpClient.Timeout = TimeSpan.FromSeconds(90);

                // Builds the CNPJ, year, month, file name and file bytes from the document, the
                // branch's date-type setting and the send type.
                PortalContadorInputModel inputModel = PortalContadorInputModel.fromMovimentoNfeIntegracaoViewModel(viewModel, configFilial.TipoDataRelatorio, tipoEnvio, configFilial.Filial, isManifesto);

                using (MultipartFormDataContent formData = new MultipartFormDataContent())
                {
                    // The field names must match what the portal expects. The file part also
                    // carries the file name as its multipart filename.
                    formData.Add(new StringContent(inputModel.Cnpj), "Cnpj");
                    formData.Add(new StringContent(inputModel.Year.ToString()), "Year");
                    formData.Add(new StringContent(inputModel.Month.ToString()), "Month");
                    formData.Add(new StringContent(inputModel.FileName), "FileName");
                    formData.Add(new ByteArrayContent(inputModel.File), "File", inputModel.FileName);

                    // .Result blocks until the response arrives or the 90-second timeout ends the
                    // request with an exception, which is handled by the catch below.
                    HttpResponseMessage httpResponse = httpClient.PostAsync(url, formData).Result;
                    String resultContent = httpResponse.Content.ReadAsStringAsync().Result;
                    // The request and response are written to the daily log file only in verbose
                    // mode, and before the status is checked, so failed calls are recorded too.
                    if (Entity.Login.get.VerboseMode)
                        saveLog(url, inputModel, resultContent);

                    if (httpResponse.IsSuccessStatusCode)
                    {
                        // The new portal integration entry is added in memory first.
                        // updateDadoIntegracao then refreshes DadoIntegracao, which is the value
                        // that gets persisted.
                        viewModel.getDadoIntegracao().Add(MovimentoNfeDadoIntegracaoViewModel.fromPortalContador(tipoEnvio));
                        viewModel.updateDadoIntegracao();

                        // The flag decides which table stores the integration data, keyed by the
                        // record's Ide.
                        if (isManifesto)
                            ManifestoDestinatarioBLL.updateIdIntegracao(viewModel.Ide, viewModel.DadoIntegracao);
                        else
                            Movimento_NFeBLL.updateIdIntegracao(viewModel.Ide, viewModel.DadoIntegracao);

                        BotXmlBLL.insertLog(getDocToLog(viewModel, tipoEnvio), progress);
                        return 1;

                    }
                    else
                    {
                        // A non-success status is turned into an exception so that it goes through
                        // the same logging and return-0 path as network errors.
                        throw new ExceptionFP(resultContent);
                    }
                }
            }
            catch (Exception ex)
            {

                // Logs the access key and Ide as an error, followed by the exception message.
                BotXmlBLL.insertLog($"Erro ao enviar xml: {viewModel.ChaveAcesso} ide {viewModel.Ide}", progress, true);
                BotXmlBLL.insertLog(ex.getExceptionMessage(), progress, true);
                return 0;
            }
            finally
            {
                httpClient.Dispose();
                // The pause from delayEnvios runs after every attempt, successful or not, spacing
                // out consecutive uploads.
                BotXmlBLL.delayEnvios();
            }
        }

        /// <summary>
        /// Appends to a file named with the current date in yyyyMMdd format, inside a "Portal do
        /// contador" folder under the application's base directory. It creates the folder first if
        /// needed, so all calls on the same day share one file.
        /// </summary>
        private static void saveLog(string url, PortalContadorInputModel inputModel, String response)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Portal do contador");
            Tool.createDirectory(folder);
            File.AppendAllText(Path.Combine(folder, $"{DateTime.Now:yyyyMMdd}.txt"),
                $"{DateTime.Now} - url: {url} - request: {inputModel.getRequestToLog()} {Environment.NewLine} - response: {response} {Environment.NewLine}");
        }

        /// <summary>
        /// An empty access key is treated as a voided document. Otherwise the message names the key
        /// and the send type as an enum value.
        /// </summary>
        private static string getDocToLog(DfeIntegracaoBaseViewModel viewModel, int tipoEnvio)
        {
            return viewModel.ChaveAcesso.isEmpty() ? "Documento inutilizado exportado com sucesso!" : $"XML {viewModel.ChaveAcesso} - {tipoEnvio.toEnum<BotXmlEnumerators.TipoEnvioDfeBotXmlEnumerator>()} exportado com sucesso!";
        }

        /// <summary>
        /// For example, page 2 of 5 with 230 records gives "… - Página 2 de 5 (230 registros)".
        /// </summary>
        private static string createPageMessage(string stepMessage, int page, int totalPages, int totalRegistros)
        {
            return $"{stepMessage} - Página {page} de {totalPages} ({totalRegistros} registros)";
        }

        /// <summary>
        /// Uploads a report file with the same endpoint, headers and form fields as postXml. The
        /// year and month come from the date passed to fromFileRelatorio, which is the branch
        /// config's initial date.
        /// </summary>
        public static void postRelatorio(BridgeConfigBotXmlFilial configBotXml, string nomeRelatorio, byte[] bytes, IProgress<int> progress)
        {
            HttpClient httpClient = new HttpClient();

            try
            {
                string url = $"https://contador.portal.example/api/";
                url += $"invoice";


                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                httpClient.BaseAddress = new Uri(url);
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Add("Authorization", "YOUR_PORTAL_CONTADOR_API_KEY");
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(ContentType.Json.toStringDescription()));
                httpClient.Timeout = TimeSpan.FromSeconds(90);

                PortalContadorInputModel inputModel = PortalContadorInputModel.fromFileRelatorio(configBotXml.Filial, nomeRelatorio, bytes, configBotXml.getDataInicial());

                using (MultipartFormDataContent formData = new MultipartFormDataContent())
                {
                    formData.Add(new StringContent(inputModel.Cnpj), "Cnpj");
                    formData.Add(new StringContent(inputModel.Year.ToString()), "Year");
                    formData.Add(new StringContent(inputModel.Month.ToString()), "Month");
                    formData.Add(new StringContent(inputModel.FileName), "FileName");
                    formData.Add(new ByteArrayContent(inputModel.File), "File", inputModel.FileName);

                    HttpResponseMessage httpResponse = httpClient.PostAsync(url, formData).Result;
                    String resultContent = httpResponse.Content.ReadAsStringAsync().Result;

                    if (Entity.Login.get.VerboseMode)
                        saveLog(url, inputModel, resultContent);

                    // Success needs no follow-up: nothing is persisted and no count is returned.
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        return;
                    }
                    else
                    {
                        throw new ExceptionFP(resultContent);
                    }
                }
            }
            catch (Exception ex)
            {
                // This first message is logged without the error flag. Only the exception detail
                // that follows is flagged. Unlike postXml, no delayEnvios pause follows.
                BotXmlBLL.insertLog("Erro ao enviar relatorio", progress);
                BotXmlBLL.insertLog(ex.getExceptionMessage(), progress, true);
            }
            finally
            {
                httpClient.Dispose();
            }
        }
    }
}
