using BLL.BotXml;
using DALCore.Databases;
using Entity;
using Entity.Configs;
using Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators;
using Entity.Models.Input.ExportXmlInputModels;
using Entity.Models.View.BotXmlViewModels;
using Entity.Parameter;
using Entity.Parameters.Reports.Comercial;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Mail;
using System.Text;
using System.Threading;
using Util;
using Util.Collections;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The XML bot. On the desktop programs it exports the branch's fiscal documents of the period
    /// to the accountant by e-mail (legacy bot, settings on the branch); on the Bridge it sends
    /// each active branch's documents to the services chosen in BridgeConfigBotXml (Mellevia,
    /// Domínio, Portal do contador, or the e-mail file).
    /// </summary>
    public class BotXmlBLL
    {
        public static string logHistory = string.Empty;
        public static string errorHistory = string.Empty;
        public static int step = 0;

        public static string botTempPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xml") + Path.DirectorySeparatorChar;
        public static string strDestinoEntrada = Path.Combine(botTempPath, "Entrada") + Path.DirectorySeparatorChar;

        /// <summary>
        /// The back office the bot reports exports and pending documents to; a setting, so runs
        /// here can point it at this machine.
        /// </summary>
        public static string UrlBackOffice = "https://backoffice.example/api/vendors/v1/parties/";

        const string TELA_BOT = "NFE_EXPORTXML";
        static string emailIdExportXML = string.Empty;

        #region Bridge

        /// <summary>
        /// Numbered line of the run's log; an error line also goes to the error log.
        /// </summary>
        public static void insertLog(string mensagem, IProgress<int> progress, bool erro = false, string complemento = "")
        {
            step++;
            var linha = $"{step}> {mensagem}{(complemento.isNotEmpty() ? " " + complemento : string.Empty)}{Environment.NewLine}";
            logHistory += linha;
            if (erro) errorHistory += linha;
            progress?.Report(10);
        }

        /// <summary>
        /// Pause between two requests to a service, so it is not flooded.
        /// </summary>
        public static void delayEnvios() => Thread.Sleep(200);

        /// <summary>
        /// Runs every active branch of the XML bot whose export is due (or all when forced): its
        /// documents of the period go to each chosen service, then its last sync is saved.
        /// With reenviarXml the period's documents are marked unsent first.
        /// </summary>
        public static void runSyncBotXml(IProgress<int> progress, DateTime initialDateToSync, bool forceSync = false, bool reenviarXml = false)
        {
            var config = Login.get.Bridge.BridgeConfigBotXml;
            try
            {
                insertLog("Iniciando processo de cydaro do bot xml", progress);

                if (!Login.get.Bridge.isBotXml)
                    throw new ExceptionFP("A cydaro do bot xml está desativada.");
                if (KeysBLL.getSerial(Keys.TIPO.BotXml, Login.get.Filial).Serie.isEmpty())
                    throw new ExceptionFP("Não foi encontrado serial para o módulo do bot xml, verifique!");

                foreach (var configFilial in config.FiliaisOnlyActive)
                {
                    configFilial.Filial = FilialBLL.get(configFilial.Filial__Codigo);
                    if (!forceSync && !BridgeConfigBotXml.ForcarEnvio && !configFilial.checkValidExportXML())
                    {
                        insertLog($"Filial {configFilial.Filial__Codigo}: próxima exportação em {configFilial.nextExport():dd/MM/yyyy}", progress);
                        continue;
                    }

                    var dataInicial = configFilial.getDataInicial();
                    var periodo = new DateRangeVr(dataInicial, configFilial.getDataFinal(dataInicial));
                    insertLog($"Filial {configFilial.Filial__Codigo} ({configFilial.getTipo}): período de {periodo.StartDate:dd/MM/yyyy} a {periodo.EndDate:dd/MM/yyyy}", progress);

                    try
                    {
                        if (reenviarXml)
                        {
                            Movimento_NFeBLL.zerarDfeExportada(configFilial.Filial__Codigo, periodo, configFilial.TipoDataRelatorio);
                            ManifestoDestinatarioBLL.zerarDfeExportada(configFilial.Filial__Codigo, periodo, configFilial.TipoDataRelatorio);
                        }

                        execComportamento(configFilial, periodo, progress);

                        if (configFilial.isMellevia())
                            BotXmlMelleviaBLL.executaMellevia(configFilial, periodo, progress);
                        if (configFilial.isDominio())
                            BotXmlDominioBLL.executaDominio(configFilial, periodo, progress);
                        if (configFilial.isPortalContador())
                            BotXmlPortalContadorBLL.executaPortalContador(configFilial, periodo, progress);
                        if (configFilial.isEnvioLegado())
                            enviaArquivo(configFilial, periodo, progress);

                        configFilial.LastSync = periodo.EndDate;
                        if (configFilial.isVerificarPendencia())
                            configFilial.LastPendencia = DateTime.Now;
                    }
                    catch (Exception ex)
                    {
                        insertLog($"Erro na filial {configFilial.Filial__Codigo}: {ex.getExceptionMessage()}", progress, true);
                    }
                }

                Connection.Instance.changeToLocal();
                ConfiguracaoBLL.saveJson(Login.get.Bridge);
                if (errorHistory.isEmpty())
                    Configs.Bridge_ConfigBLL.saveLastSyncBotXml(DateTime.Now);

                insertLog("Cydaro do bot xml finalizada", progress);
            }
            catch (Exception ex)
            {
                insertLog($"Erro: {ex.getExceptionMessage()}", progress, true);
                throw;
            }
            finally
            {
                BridgeConfigBotXml.ForcarEnvio = false;
            }
        }

        /// <summary>
        /// The file kind: the period's XMLs are generated in the temporary folder, zipped and sent
        /// by e-mail to the accountant the branch's bot names.
        /// </summary>
        static void enviaArquivo(BridgeConfigBotXmlFilial configFilial, DateRangeVr periodo, IProgress<int> progress)
        {
            insertLog("Gerando arquivos para envio por e-mail", progress);
            var tipoData = (Movimento_NFe.TIPO_DATA_RELATORIO)configFilial.TipoDataRelatorio;
            clearTempFiles(botTempPath);
            foreach (var modelo in new[] { Movimento_NFe.MODELO.NFe, Movimento_NFe.MODELO.NFCe, Movimento_NFe.MODELO.CFe, Movimento_NFe.MODELO.NFSe })
                Movimento_NFeBLL.genXML(configFilial.Filial, Movimento.TIPO_MOVIMENTO.SAIDA, RelNfeParameter.STATUS_NFE.NONE.toInt(), periodo.StartDate, periodo.EndDate, botTempPath, modelo, tipoData, true);
            Movimento_NFeBLL.genXML(configFilial.Filial, Movimento.TIPO_MOVIMENTO.ENTRADA, RelNfeParameter.STATUS_NFE.NONE.toInt(), periodo.StartDate, periodo.EndDate, strDestinoEntrada, Movimento_NFe.MODELO.NFe, tipoData, true);
            ManifestoDestinatarioBLL.genXML(configFilial.Filial, periodo, botTempPath);

            zipBotFiles(botTempPath);
            insertLog("Enviando e-mail para o contador", progress);
            sendMailXML(botTempPath, configFilial.Filial, Movimento.TIPO_RELATORIO_EXPORT_NF.COMPLETO, periodo.StartDate, periodo.EndDate, true, Guid.NewGuid(), configFilial.ConfigEnvioLegado);
            clearTempFiles(botTempPath);
        }

        /// <summary>
        /// The branch's "Comportamento" over the period's pending NF-e, NFC-e and NFS-e and its
        /// contingency NFC-e, as the programs' bot does: Autorizar reloads and resends each note
        /// (NFS-e: its status refreshed), Inutilizar voids it; Não fazer nada leaves them.
        /// </summary>
        static void execComportamento(BridgeConfigBotXmlFilial configFilial, DateRangeVr periodo, IProgress<int> progress)
        {
            if (configFilial.isComportamentoNaoFazerNada())
                return;
            var pendentes = new[] { (Movimento_NFe.MODELO.NFe, RelNfeParameter.STATUS_NFE.PENDENTE), (Movimento_NFe.MODELO.NFCe, RelNfeParameter.STATUS_NFE.PENDENTE), (Movimento_NFe.MODELO.NFCe, RelNfeParameter.STATUS_NFE.CONTINGENCIA), (Movimento_NFe.MODELO.NFSe, RelNfeParameter.STATUS_NFE.PENDENTE) };
            foreach (var (modelo, status) in pendentes)
                foreach (var mov in MovimentoBLL.listNFe_BySituacao(configFilial.Filial, Movimento.TIPO_MOVIMENTO.SAIDA, status.toInt(), periodo.StartDate, periodo.EndDate, modelo, (Movimento_NFe.TIPO_DATA_RELATORIO)configFilial.TipoDataRelatorio))
                {
                    insertLog($"Acertando {modelo} {mov.Dados_NFe.Numero_Nota}: {((ComportamentoBotXmlEnumerator)configFilial.Comportamento).toStringDescription()}", progress);
                    // A note that fails is logged and skipped, as the programs' bot does: the branch's export goes on.
                    try
                    {
                        if (configFilial.isComportamentoAutorizar())
                        {
                            var novoMov = MovimentoBLL.get(mov.Ide);
                            novoMov.setTipo_NFe_Emissao = modelo;
                            if (!modelo.Equals(Movimento_NFe.MODELO.NFSe))
                                NFeBLL.sendAutorizacaoNF(novoMov);
                            else
                                PlugNotas.NfsePlugNotasBLL.atualizaStatusCompletoXmlNfse(novoMov);
                        }
                        else if (configFilial.isComportamentoInutilizar())
                        {
                            mov.Filial = configFilial.Filial;
                            NFeBLL.sendInutilizarNF(mov);
                        }
                    }
                    catch (Exception ex)
                    {
                        insertLog($"Erro ao acertar {modelo} {mov.Dados_NFe.Numero_Nota}: {ex.getExceptionMessage()}", progress, true);
                    }
                }
        }

        static BridgeConfigBotXmlFilial getConfigFilial(Filial filial)
            => Login.get.Bridge.BridgeConfigBotXml.Filiais.FirstOrDefault(i => i.Filial__Codigo.Equals(filial.Codigo)) ?? new BridgeConfigBotXmlFilial { Filial__Codigo = filial.Codigo };

        static RelNfeParameter getParameter(Filial filial, DateRangeVr periodo, Movimento.TIPO_MOVIMENTO tipo, Movimento_NFe.MODELO modelo, int page)
            => new RelNfeParameter(filial, periodo, tipo, modelo, RelNfeParameter.STATUS_NFE.NONE.toInt(), (Movimento_NFe.TIPO_DATA_RELATORIO)getConfigFilial(filial).TipoDataRelatorio)
            {
                ForBotIntegracao = true,
                CurrentPage = page
            };

        static int countNfe(Filial filial, DateRangeVr periodo, Movimento.TIPO_MOVIMENTO tipo, Movimento_NFe.MODELO modelo)
            => MovimentoBLL.createDalForListNfeBySituacao(getParameter(filial, periodo, tipo, modelo, 0)).countJoin();

        /// <summary>
        /// How many documents of each kind the period holds, for the page counts of the log.
        /// </summary>
        public static RegistrosParaSincronizarViewModel getTotalRegistrosNaoSincronizados(Filial filial, DateRangeVr periodo)
        {
            return new RegistrosParaSincronizarViewModel
            {
                Nfe = countNfe(filial, periodo, Movimento.TIPO_MOVIMENTO.SAIDA, Movimento_NFe.MODELO.NFe),
                Nfce = countNfe(filial, periodo, Movimento.TIPO_MOVIMENTO.SAIDA, Movimento_NFe.MODELO.NFCe),
                Cfe = countNfe(filial, periodo, Movimento.TIPO_MOVIMENTO.SAIDA, Movimento_NFe.MODELO.CFe),
                Nfse = countNfe(filial, periodo, Movimento.TIPO_MOVIMENTO.SAIDA, Movimento_NFe.MODELO.NFSe),
                NfeEntrada = countNfe(filial, periodo, Movimento.TIPO_MOVIMENTO.ENTRADA, Movimento_NFe.MODELO.NFe),
                Manifesto = ManifestoDestinatarioBLL.countManifestoXmlForIntegracaoNaoSincronizados(filial, periodo, getConfigFilial(filial).TipoDataRelatorio)
            };
        }

        /// <summary>
        /// One page (100 of each kind) of the period's documents; each service then sends those
        /// still pending for it. Service invoices come as their own view model.
        /// </summary>
        public static BotXmlParameter listNotasNotExported(Filial filial, DateRangeVr periodo, int page)
        {
            return new BotXmlParameter
            {
                NfeForIntegracao = MovimentoBLL.listNfeBySituacaoForIntegracao(getParameter(filial, periodo, Movimento.TIPO_MOVIMENTO.SAIDA, Movimento_NFe.MODELO.NFe, page)),
                NfceForIntegracao = MovimentoBLL.listNfeBySituacaoForIntegracao(getParameter(filial, periodo, Movimento.TIPO_MOVIMENTO.SAIDA, Movimento_NFe.MODELO.NFCe, page)),
                CfeForIntegracao = MovimentoBLL.listNfeBySituacaoForIntegracao(getParameter(filial, periodo, Movimento.TIPO_MOVIMENTO.SAIDA, Movimento_NFe.MODELO.CFe, page)),
                NfeEntradaForIntegracao = MovimentoBLL.listNfeBySituacaoForIntegracao(getParameter(filial, periodo, Movimento.TIPO_MOVIMENTO.ENTRADA, Movimento_NFe.MODELO.NFe, page)),
                ManifestoDestinatarioForIntegracao = ManifestoDestinatarioBLL.listManifestoXmlForIntegracao(filial, periodo, getConfigFilial(filial).TipoDataRelatorio, page),
                NfseForIntegracao = MovimentoBLL.listNfeBySituacaoForIntegracao(getParameter(filial, periodo, Movimento.TIPO_MOVIMENTO.SAIDA, Movimento_NFe.MODELO.NFSe, page))
                    .Select(i => (MovimentoNfeForIntegracaoViewModel)new NfseXmlViewModel
                    {
                        Ide = i.Ide,
                        ChaveAcesso = i.ChaveAcesso,
                        DataAutorizacao = i.DataAutorizacao,
                        DataEmissao = i.DataEmissao,
                        XmlDocumento = i.XmlDocumento,
                        XmlAutorizacao = i.XmlAutorizacao,
                        XmlCancelamento = i.XmlCancelamento,
                        DadoIntegracao = i.DadoIntegracao
                    }).ToList()
            };
        }

        #endregion Bridge

        #region Export by e-mail

        static string getValor(string config) => ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, config, TELA_BOT);

        static void saveValor(string config, DateTime valor) => ConfiguracaoBLL.save(new Configuracao
        {
            Filial = Login.get.Filial.Codigo,
            Tela = TELA_BOT,
            Config = config,
            Valor = valor.ToString()
        }, true);

        static DateTime getLastDateExportXML() => getValor("LastDateExportXML").toDateTime();

        /// <summary>
        /// The branch's bot period: 0 exports month by month, otherwise every that many days.
        /// </summary>
        static bool isPeriodoMensal() => Login.get.Filial.Bot_Periodo.Equals(Filial.BOT_PERIODO.INICIO_MES.toInt());

        static DateTime nextExportXML()
        {
            var lastExport = getLastDateExportXML();
            return isPeriodoMensal() ? lastExport.AddDays(1).AddMonths(1).startOfMonth() : lastExport.AddDays(Login.get.Filial.Bot_Periodo).Date;
        }

        /// <summary>
        /// The day after the last export; without one, the start of the month 30 days ago.
        /// </summary>
        public static DateTime getDataINForExportXML()
        {
            var lastExport = getLastDateExportXML();
            return lastExport.isDefaultDate() ? DateTime.Now.AddDays(-30).startOfMonth() : lastExport.AddDays(1).Date;
        }

        /// <summary>
        /// Monthly, the end of the start's month; otherwise, and never past it, the end of
        /// yesterday.
        /// </summary>
        public static DateTime getDataFNForExportXML(DateTime datain)
        {
            var ontem = DateTime.Today.AddDays(-1).endOfDay();
            var datafn = isPeriodoMensal() && datain.endOfMonth() < ontem ? datain.endOfMonth().endOfDay() : ontem;
            return datafn < datain ? datain.endOfDay() : datafn;
        }

        /// <summary>
        /// Due when the bot is on, the accountant has an address and the period has passed: a
        /// whole month behind, or the number of days since the last export.
        /// </summary>
        public static bool checkValidExportXML()
        {
            var filial = Login.get.Filial;
            if (!filial.Bot_Ativo || filial.getDestinatariosForElastic().isEmpty())
                return false;
            var lastExport = getLastDateExportXML();
            if (lastExport.isDefaultDate())
                return true;
            return isPeriodoMensal() ? getDataINForExportXML() < DateTime.Today.startOfMonth() : (DateTime.Today - lastExport.Date).TotalDays >= filial.Bot_Periodo;
        }

        /// <summary>
        /// Only when no export runs: within the branch's days before the next export, once.
        /// </summary>
        public static bool checkValidVerificarPendencias(bool runExport)
        {
            var dias = Login.get.Filial.BotVerificaPendencias;
            if (runExport || dias.isZero() || getLastDateExportXML().isDefaultDate())
                return false;
            var dif = (nextExportXML() - DateTime.Today).TotalDays;
            var difPrevia = (nextExportXML() - getValor("LastDateVerificarPendencias").toDateTime()).TotalDays;
            return dif >= 0 && dif <= dias && difPrevia > dias;
        }

        public static void upLastDateExportXML(DateTime datafn) => saveValor("LastDateExportXML", datafn);

        public static void upLastDateVerificarPendencias() => saveValor("LastDateVerificarPendencias", DateTime.Now);

        /// <summary>
        /// Empties the folder (creating it when missing).
        /// </summary>
        public static void clearTempFiles(string path)
        {
            Tool.createDirectory(path);
            foreach (var file in Directory.GetFiles(path))
                File.Delete(file);
            foreach (var dir in Directory.GetDirectories(path))
                Directory.Delete(dir, true);
        }

        static string zipFolder(string path, string nome, string filtro)
        {
            var zip = Path.Combine(path, nome);
            if (File.Exists(zip)) File.Delete(zip);
            var arquivos = Directory.GetFiles(path, filtro, SearchOption.AllDirectories).Where(i => !i.EndsWith(".zip", StringComparison.OrdinalIgnoreCase)).ToList();
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
                foreach (var arquivo in arquivos)
                    archive.CreateEntryFromFile(arquivo, arquivo.Substring(path.Length).TrimStart(Path.DirectorySeparatorChar, '/', '\\'));
            return zip;
        }

        /// <summary>
        /// Everything the bot generated in the folder, in one zip beside it.
        /// </summary>
        public static void zipBotFiles(string path) => zipFolder(path, $"xml{DateTime.Now:yyyyMMdd}.zip", "*");

        /// <summary>
        /// The export screen's zip: only the XMLs when exporting XML alone, every file otherwise;
        /// named after the model (0 for all).
        /// </summary>
        public static void zipExportXML(string destino, int modelo, Movimento.TIPO_RELATORIO_EXPORT_NF tipoRelatorio)
            => zipFolder(destino, $"xml{(modelo.isZero() ? "Todos" : ((Movimento_NFe.MODELO)modelo).toStringDescription())}{DateTime.Now:yyyyMMdd}.zip", tipoRelatorio.Equals(Movimento.TIPO_RELATORIO_EXPORT_NF.EXPORTAR_XML) ? "*.xml" : "*");

        /// <summary>
        /// The link send: the folder's zips when the branch compacts them (the Bridge's always),
        /// otherwise the files the zip holds as they are, copied to the branch's backup folder,
        /// under a folder of the branch and period; answers the backup URL of each.
        /// </summary>
        static List<string> backupFiles(string path, Filial filial, Movimento.TIPO_RELATORIO_EXPORT_NF tipoRelatorio, DateTime datain, DateTime datafn, BridgeConfigBotXmlEnvioLegado envioLegado)
        {
            var pasta = $"{filial.Codigo}_{datain:yyyyMMdd}_{datafn:yyyyMMdd}";
            var (caminho, link) = envioLegado != null ? (envioLegado.XmlPathBackup, envioLegado.XmlBackupUrl) : (filial.XmlPathBackup, filial.XmlBackupUrl);
            if (link.isEmpty())
                throw new ExceptionFP("Está configurado na filial para enviar e-mail por link, mas não tem link configurado");
            // An empty folder is the one the settings windows show: XmlBackup under the program's folder.
            var destino = Path.Combine(caminho.isEmpty() ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XmlBackup") : caminho, pasta);
            var url = $"{link.TrimEnd('/')}/{pasta}/";
            var arquivos = envioLegado != null || filial.BotZiparArquivos ? Directory.GetFiles(path, "*.zip")
                : Directory.GetFiles(path, tipoRelatorio.Equals(Movimento.TIPO_RELATORIO_EXPORT_NF.EXPORTAR_XML) ? "*.xml" : "*", SearchOption.AllDirectories).Where(i => !i.EndsWith(".zip", StringComparison.OrdinalIgnoreCase)).ToArray();
            return arquivos.Select(i =>
            {
                var nome = i.Substring(path.Length).TrimStart(Path.DirectorySeparatorChar, '/', '\\');
                var copia = Path.Combine(destino, nome);
                Tool.createDirectory(Path.GetDirectoryName(copia));
                File.Copy(i, copia, true);
                return url + nome.Replace('\\', '/');
            }).ToList();
        }

        /// <summary>
        /// Sends the folder's zips to the accountant (the branch's addresses, or the Bridge bot's
        /// file settings) through the default server, and logs the send; a bot send is logged as
        /// the bot's (user -1), tied to its batch.
        /// </summary>
        public static void sendMailXML(string path, Filial filial, Movimento.TIPO_RELATORIO_EXPORT_NF tipoRelatorio, DateTime datain, DateTime datafn, bool bot = false, Guid lote = default(Guid), BridgeConfigBotXmlEnvioLegado envioLegado = null)
        {
            var destinatarios = envioLegado != null ? envioLegado.getDestinatariosForElastic() : filial.getDestinatariosForElastic();
            if (destinatarios.isEmpty())
                throw new ExceptionFP("Informe o e-mail do contador.");

            var link = envioLegado != null ? envioLegado.ForcarEnvioLink : filial.ForcarEnvioLink;
            var links = link ? backupFiles(path, filial, tipoRelatorio, datain, datafn, envioLegado) : new List<string>();
            var attachments = link ? new List<Attachment>() : Directory.GetFiles(path, "*.zip").Select(i => new Attachment(new MemoryStream(File.ReadAllBytes(i)), Path.GetFileName(i), "application/zip")).ToList();
            var assunto = $"XML's {filial.getFantasiaOrRazao()} - {datain:dd/MM/yyyy} a {datafn:dd/MM/yyyy}";
            var anexos = link ? "Segue o link dos arquivos fiscais do período:" : "Segue em anexo os arquivos fiscais do período.";
            var body = $@"{assunto} <br>
                          {anexos} <br>
                          {string.Concat(links.Select(i => $"<a href=\"{i}\">{i}</a> <br>"))}
                          Razão Social: {filial.Razao}. <br>
                          CNPJ: {filial.CNPJ}. <br><br>
                          ps.E-mail enviado automaticamente pelo sistema, favor nao responder.";
            var bodyText = $"{assunto}{Environment.NewLine}{anexos}{Environment.NewLine}{string.Concat(links.Select(i => i + Environment.NewLine))}Razão Social: {filial.Razao}.{Environment.NewLine}CNPJ: {filial.CNPJ}.";

            emailIdExportXML = Servidor_EmailBLL.sendMailServidorPadrao(body, bodyText, assunto, string.Join(",", destinatarios), filial, attachments) ?? string.Empty;

            if (Guid.TryParse(emailIdExportXML, out Guid transactionId))
                Email_LogBLL.save(new Email_Log
                {
                    Ide = Guid.NewGuid(),
                    Filial = filial.Codigo,
                    Relacionado_Tipo = Email_Log.RELACIONADO_TIPO.XML.toInt(),
                    Relacionado_Ide = lote,
                    Email_Data = DateTime.Now,
                    Email_De = "noreply@mailer.example",
                    Email_Para = string.Join(", ", destinatarios),
                    Assunto = assunto,
                    Mensagem = body,
                    Mensagem_TXT = bodyText,
                    Usuario_Envio = bot ? -1 : Login.get.User.Codigo,
                    Usuario_Envio__Ide = bot ? Guid.Empty : Login.get.User.Ide,
                    Transaction_ID = transactionId
                });
        }

        static void postBackOffice(string path, object model)
        {
            using (var client = new HttpClient())
            {
                var response = client.PostAsync(UrlBackOffice + path, new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, ContentType.JSON.toStringDescription())).Result;
                if (!response.IsSuccessStatusCode)
                    throw new ExceptionFP($"Erro ao comunicar com o bot: {response.ReasonPhrase}");
            }
        }

        /// <summary>
        /// Tells the back office the period was exported and e-mailed, so it follows the e-mail
        /// up with the accountant and the client.
        /// </summary>
        public static void syncBotExportXML(DateTime datain, DateTime datafn, Guid lote)
        {
            var filial = Login.get.Filial;
            postBackOffice("exportxml", new ExportXmlInputModel
            {
                Serial = KeysBLL.getSerial(Keys.TIPO.MIBEVIO, null).Serie,
                EmailContador = filial.Contador_Email,
                EmailContador2 = filial.Contador_Email2,
                NomeContador = filial.Contador_Nome,
                NomeContador2 = filial.Nome_Contador,
                EmailCliente = filial.Email,
                EmailId = emailIdExportXML.isNotEmpty() ? emailIdExportXML : lote.ToString(),
                DataIn = datain,
                DataFn = datafn
            });
        }

        /// <summary>
        /// Counts the period's documents still pending, in contingency and missing from the
        /// numbering (per model and series), and, when any, has the back office warn the branch.
        /// </summary>
        public static void checkPendencias(List<Movimento> listNfe, List<Movimento> listNfce, List<Movimento> listCfe, DateTime datain, DateTime datafn, Filial filial = null, bool preEnvio = true)
        {
            filial = filial ?? Login.get.Filial;
            var notas = listNfe.Concat(listNfce).Concat(listCfe).ToList();
            var pendentes = notas.Count(i => i.Dados_NFe.isNotAutorizada() && !i.Dados_NFe.Cancelado && !i.Dados_NFe.Inutilizada && !i.Dados_NFe.isContingencia());
            var contingencia = notas.Count(i => i.Dados_NFe.isNotAutorizada() && i.Dados_NFe.isContingencia());
            var naoEncontradas = notas.Where(i => i.Dados_NFe.Numero_Nota.isGreaterThanZero())
                .GroupBy(i => new { i.Dados_NFe.Modelo, i.Dados_NFe.Serie })
                .Sum(g => g.Max(i => i.Dados_NFe.Numero_Nota) - g.Min(i => i.Dados_NFe.Numero_Nota) + 1 - g.Select(i => i.Dados_NFe.Numero_Nota).Distinct().Count());

            if (pendentes + contingencia + naoEncontradas == 0)
                return;

            postBackOffice("pendencianf", new PendenciaNfInputModel
            {
                Serial = KeysBLL.getSerial(Keys.TIPO.MIBEVIO, null).Serie,
                Email1 = filial.Email,
                Email2 = filial.EmailComercial,
                TotalNotaPendente = pendentes,
                TotalNotaContingencia = contingencia,
                TotalNotaNaoEncontrada = naoEncontradas,
                DataIn = datain,
                DataFn = datafn,
                PreEnvio = preEnvio
            });
        }

        #endregion Export by e-mail
    }
}
