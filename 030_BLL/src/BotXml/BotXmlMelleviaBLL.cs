/*
 * Sends the not-yet-exported fiscal documents of one Filial over a date range to a remote storage,
 * page by page. executaMellevia pulls each page from BotXmlBLL and hands every document to
 * filterRegistro. filterRegistro calls postXml once for each pending authorized or cancelled
 * version. postXml first asks sendToStorage for an upload URL and id, then sendToAws puts the XML
 * bytes at that URL and, on success, records the id on the document and persists it. Each
 * successful upload counts as one, and these counts feed the per-type progress log lines.
 */
using Entity;
using Entity.Configs;
using Entity.Models.Input.BotXmlInputModels;
using Entity.Models.View.BotXmlViewModels;
using Entity.Parameter;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using Util;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators;

namespace BLL.BotXml
{
    public class BotXmlMelleviaBLL
    {
        /// <summary>
        /// Runs until a page comes back with no documents of any type. The first empty page logs
        /// the nothing-to-send message and ends the loop, so that message also appears at the end
        /// of a run that did send documents. The page totals shown in the headers come from one
        /// count query made before the loop.
        /// </summary>
        internal static void executaMellevia(BridgeConfigBotXmlFilial configFilial, DateRangeVr periodo, IProgress<int> progress)
        {
            BotXmlParameter botxml = new BotXmlParameter();
            RegistrosParaSincronizarViewModel documentsToSend = BotXmlBLL.getTotalRegistrosNaoSincronizados(configFilial.Filial, periodo);
            // page starts at 0 and is incremented before the first fetch, so pages are requested
            // from 1 upward.
            int page = 0;
            int qtdDocsEnviados = 0;
            do
            {
                page++;
                botxml = BotXmlBLL.listNotasNotExported(configFilial.Filial, periodo, page);

                if (botxml.containsDfe())
                {
                    // The counter is reset before each document type, so each logged total covers
                    // only that type on this page.
                    qtdDocsEnviados = 0;

                    if (botxml.NfeForIntegracao.isNotEmpty())
                    {
                        BotXmlBLL.insertLog(createPageMessage("Enviando NF-e via Mellevia", page, documentsToSend.TotalPaginasNfe, documentsToSend.Nfe), progress);
                        foreach (var notaFiscal in botxml.NfeForIntegracao)
                            qtdDocsEnviados += filterRegistro(configFilial, notaFiscal, progress);
                        updateDocsEnviados(qtdDocsEnviados, progress);
                    }

                    qtdDocsEnviados = 0;
                    if (botxml.NfceForIntegracao.isNotEmpty())
                    {
                        BotXmlBLL.insertLog(createPageMessage("Enviando NFC-e via Mellevia", page, documentsToSend.TotalPaginasNfce, documentsToSend.Nfce), progress);
                        foreach (var notaFiscal in botxml.NfceForIntegracao)
                            qtdDocsEnviados += filterRegistro(configFilial, notaFiscal, progress);
                        updateDocsEnviados(qtdDocsEnviados, progress);
                    }

                    qtdDocsEnviados = 0;
                    if (botxml.CfeForIntegracao.isNotEmpty())
                    {
                        BotXmlBLL.insertLog(createPageMessage("Enviando CF-e via Mellevia", page, documentsToSend.TotalPaginasCfe, documentsToSend.Cfe), progress);
                        foreach (var cfe in botxml.CfeForIntegracao)
                            qtdDocsEnviados += filterRegistro(configFilial, cfe, progress);
                        updateDocsEnviados(qtdDocsEnviados, progress);
                    }

                    qtdDocsEnviados = 0;
                    if (botxml.NfeEntradaForIntegracao.isNotEmpty())
                    {
                        BotXmlBLL.insertLog(createPageMessage("Enviando NF-e de entrada via Mellevia", page, documentsToSend.TotalPaginasNfeEntrada, documentsToSend.NfeEntrada), progress);
                        foreach (var notaEntrada in botxml.NfeEntradaForIntegracao)
                            qtdDocsEnviados += filterRegistro(configFilial, notaEntrada, progress);
                        updateDocsEnviados(qtdDocsEnviados, progress);
                    }

                    qtdDocsEnviados = 0;
                    if (botxml.ManifestoDestinatarioForIntegracao.isNotEmpty())
                    {
                        BotXmlBLL.insertLog(createPageMessage("Enviando MD-e via Mellevia", page, documentsToSend.TotalPaginasManifesto, documentsToSend.Manifesto), progress);
                        // Only MD-e records pass isManifesto = true, which makes sendToAws persist
                        // through ManifestoDestinatarioBLL instead of Movimento_NFeBLL.
                        foreach (var notaEntrada in botxml.ManifestoDestinatarioForIntegracao)
                            qtdDocsEnviados += filterRegistro(configFilial, notaEntrada, progress, true);
                        updateDocsEnviados(qtdDocsEnviados, progress);
                    }

                    qtdDocsEnviados = 0;
                    if (botxml.NfseForIntegracao.isNotEmpty())
                    {
                        BotXmlBLL.insertLog(createPageMessage("Enviando NFS-e via Mellevia", page, documentsToSend.TotalPaginasNfse, documentsToSend.Nfse), progress);
                        foreach (var notaEntrada in botxml.NfseForIntegracao)
                        {
                            NfseXmlViewModel nfse = (NfseXmlViewModel)(object)notaEntrada;
                            qtdDocsEnviados += filterRegistro(configFilial, nfse, progress);
                        }
                        updateDocsEnviados(qtdDocsEnviados, progress);
                    }
                }
                else
                    BotXmlBLL.insertLog("Sem novos documentos a enviar", progress);

            } while (botxml.containsDfe());
        }

        /// <summary>
        /// Returns 0, 1 or 2, adding one for each pending version (authorized first, then
        /// cancelled) whose upload succeeds. For example, a record pending both versions gives 2
        /// when both uploads succeed, and 1 when the cancelled upload fails.
        /// </summary>
        private static int filterRegistro(BridgeConfigBotXmlFilial configFilial, DfeIntegracaoBaseViewModel registro, IProgress<int> progress, bool isManifesto = false)
        {
            int newDocsInSincronization = 0;
            //Envio do documento autorizado
            if (registro.hasPendenciaEnvioAutorizado((int)TipoBotXmlEnumerator.Mellevia))
                newDocsInSincronization += postXml(configFilial, registro, (int)TipoEnvioDfeBotXmlEnumerator.Autorizado, progress, isManifesto);

            //Envio do documento cancelado
            if (registro.hasPendenciaEnvioCancelado((int)TipoBotXmlEnumerator.Mellevia))
                newDocsInSincronization += postXml(configFilial, registro, (int)TipoEnvioDfeBotXmlEnumerator.Cancelado, progress, isManifesto);

            return newDocsInSincronization;
        }

        private static int postXml(BridgeConfigBotXmlFilial configFilial, DfeIntegracaoBaseViewModel registro, int tipoEnvio, IProgress<int> progress, bool isManifesto = false)
        {
            // The size check below counts UTF-8 bytes, not characters, so multi-byte characters
            // push a document toward the limit faster.
            byte[] xmlByteArray = Encoding.UTF8.GetBytes(registro.getXmlByTipoEnvio(tipoEnvio));
            MelleviaStorageInputModel awsModel = MelleviaStorageInputModel.fromFileAsXml(xmlByteArray);
            // Above 6,000,000 bytes the XML is gzipped: 7,000,000 bytes is compressed, while
            // exactly 6,000,000 is sent as is. awsModel is first built from the raw bytes and then
            // given the compressed bytes through changeToZip.
            if (xmlByteArray.Length > 6000000)
            {
                xmlByteArray = Tool.GZip(registro.getXmlByTipoEnvio(tipoEnvio));
                awsModel.changeToZip(xmlByteArray);
            }
            MelleviaStorageViewModel storageViewModel = sendToStorage(configFilial, awsModel);
            // An empty URL means no upload target was returned. The service's message is logged
            // with the flag set to true, and this version counts as not sent.
            if (storageViewModel.url.isEmpty())
            {
                BotXmlBLL.insertLog(storageViewModel.mensagem, progress, true);
                return 0;
            }
            return sendToAws(storageViewModel.url, xmlByteArray, registro, tipoEnvio, progress, isManifesto, storageViewModel.id);
        }

        /// <summary>
        /// Blocks on .Result for both the POST and the body read. The Filial's ApiKey goes in a
        /// Bearer Authorization header, and the JSON body is the serialized input model. The
        /// response body is deserialized whatever its status code.
        /// </summary>
        private static MelleviaStorageViewModel sendToStorage(BridgeConfigBotXmlFilial configFilial, MelleviaStorageInputModel inputModel)
        {
            HttpClient httpClient = new HttpClient();
            string url = "https://ms-importacao-service-nfstock.melleviasoftware.com.br/storage";
            httpClient.BaseAddress = new Uri(url);
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(ContentType.JSON.toStringDescription()));
            httpClient.DefaultRequestHeaders.Add("Authorization",
                $"Bearer {configFilial.ConfigIntegracaoMellevia.ApiKey}");

            string jsonRequest = inputModel.toJson();
            HttpContent content = new StringContent(jsonRequest, Encoding.UTF8, ContentType.JSON.toStringDescription());

            HttpResponseMessage response = httpClient.PostAsync(url, content).Result;
            string jsonResponse = response.Content.ReadAsStringAsync().Result;
            response.Dispose();
            httpClient.Dispose();

            if (Login.get.VerboseMode)
                saveLog(url, jsonRequest, jsonResponse);

            return JsonConvert.DeserializeObject<MelleviaStorageViewModel>(jsonResponse);
        }

        /// <summary>
        /// PUTs the bytes exactly as postXml produced them, gzipped or not, to the URL returned by
        /// sendToStorage. The storage id is recorded on the document only after a success status
        /// code.
        /// </summary>
        private static int sendToAws(string url, byte[] fileAsByteArray, DfeIntegracaoBaseViewModel registro, int tipoEnvio, IProgress<int> progress, bool isManifesto = false, string id = "")
        {
            HttpClient httpClient = new HttpClient();
            httpClient.BaseAddress = new Uri(url);
            ByteArrayContent content = new ByteArrayContent(fileAsByteArray);
            HttpResponseMessage response = httpClient.PutAsync(url, content).Result;
            string xmlResponse = response.Content.ReadAsStringAsync().Result;
            response.Dispose();
            httpClient.Dispose();

            // The verbose log records the uncompressed XML text, not the bytes actually uploaded.
            if (Login.get.VerboseMode)
                saveLog(url, registro.getXmlByTipoEnvio(tipoEnvio), xmlResponse);

            if (response.IsSuccessStatusCode)
            {
                // The new integration entry is appended before updateDadoIntegracao is called. The
                // resulting DadoIntegracao is then saved against the record's Ide.
                registro.getDadoIntegracao().Add(MovimentoNfeDadoIntegracaoViewModel.fromMellevia(tipoEnvio, id));
                registro.updateDadoIntegracao();
                if (isManifesto)
                    ManifestoDestinatarioBLL.updateIdIntegracao(registro.Ide, registro.DadoIntegracao);
                else
                    Movimento_NFeBLL.updateIdIntegracao(registro.Ide, registro.DadoIntegracao);

                BotXmlBLL.insertLog(getDocToLog(registro, tipoEnvio), progress);

                return 1;
            }
            else
            {
                // On failure the response body is parsed as an XML error document, and only its
                // Message is logged.
                MelleviaAwsErrorViewModel awsError = xmlResponse.deserializeXml<MelleviaAwsErrorViewModel>();
                BotXmlBLL.insertLog(awsError.Message, progress, true);
                return 0;
            }
        }

        private static string getDocToLog(DfeIntegracaoBaseViewModel viewModel, int tipoEnvio)
        {
            // A record without a ChaveAcesso is logged as an inutilizado document rather than by
            // key.
            if (viewModel.ChaveAcesso.isEmpty())
                return "Documento inutilizado exportado com sucesso!";

            return $"XML {viewModel.ChaveAcesso} - {tipoEnvio.toEnum<TipoEnvioDfeBotXmlEnumerator>()} exportado com sucesso!";
        }

        /// <summary>
        /// For example, ("Enviando NF-e via Mellevia", 2, 5, 230) gives "Enviando NF-e via Mellevia
        /// - Página 2 de 5 (230 registros)".
        /// </summary>
        private static string createPageMessage(string stepMessage, int page, int totalPages, int totalRegistros)
        {
            return $"{stepMessage} - Página {page} de {totalPages} ({totalRegistros} registros)";
        }

        private static void updateDocsEnviados(int docsEnviados, IProgress<int> progress)
        {
            BotXmlBLL.insertLog($"{docsEnviados} documento(s) enviado(s)", progress);
        }

        private static void saveLog(string url, string body, string response)
        {
            // Verbose logs go to an "Mellevia" folder under the application directory, one file
            // per day, appended per request.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Mellevia");
            // The folder is created first because File.AppendAllText creates a missing file but
            // not missing directories.
            Tool.createDirectory(path);
            File.AppendAllText(Path.Combine(path, $"{DateTime.Now:yyyyMMdd}.txt"), $"{DateTime.Now} - url:{url} - request: {body} - response: {response} {Environment.NewLine}");
        }
    }
}
