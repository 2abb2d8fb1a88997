/*
 * Hosts the main window of a table-service point of sale: it swaps full-screen views (login, table
 * search, quick sale, delivery management, dispatch) inside grpUserControl and overlays one shared
 * Input_View in layInput for prompts. A caller opens a prompt through a callInput* method, and
 * confirmAndCloseInput or cancelAndCloseInput finish it by switching on inputView.Tipo. The first
 * time the table screen opens, a background task exports fiscal XMLs and reports, or checks
 * pending documents, and publishes progress through shared status strings. The window also runs an
 * idle-reset timer, a contingency countdown and licence checks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.WindowsUI;

using MibeVio;
using MibeVio.Comercial;
using MibeVio.Comercial.RelatorioUIs;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Configuracoes.ImpressaoUIs;
using MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs;
using MibeVio.Configuracoes.LiberacaoUIs;
using MibeVio.Configuracoes.RegistroUIs;
using MibeVio.Estoque.TransporteUIs;
using MibeVio.Estoque.TransporteUIs.MonitorDeliveryUIs;

using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Parameter;
using Entity.Parameters.Reports.Comercial;

using BLL.Configs;
using BLL.PlugNotas;

using Gourmet.InputView;

using Util;
using Util.Extensions;
using Util.Exceptions;
using Util.Collections;
using Util.Enumerators;

using Cli_For = Entity.Cli_For;
using Extensions = Entity.Extensions;


using Gourmet;

using WpfKb.Controls;
using DevExpress.Xpf.Core.Native;
using DevExpress.XtraPrinting;

using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;
using Theme = Entity.Enumerators.Theme;

namespace Gourmet
{
    public partial class Principal : DXWindow
    {
        /// <summary>
        /// Working folder for the export job: the "xml" folder under the application base
        /// directory, with a trailing separator. For a base of C:\App\ it becomes C:\App\xml\.
        /// Every file name appended to it starts with its own backslash. The job clears this
        /// folder, writes the outbound XMLs and PDFs into it, zips it and mails it. Being static,
        /// it is computed once per application domain.
        /// </summary>
        static string botTempPath = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + @"\xml\");
        /// <summary>
        /// Target for inbound (ENTRADA) note XMLs and their reports. It is a subfolder of
        /// botTempPath, so it sits beside the outbound files rather than replacing them.
        /// </summary>
        static string strDestinoEntrada = botTempPath + @"\Entrada\";

        /// <summary>
        /// Replaced in the constructor by the record loaded from BLL.PartnerBLL. configHeaderViews
        /// treats a null value or an empty Ide as "no partner".
        /// </summary>
        public Entity.Partner partner = new Entity.Partner();
        public Financeiro_Caixa_Mov caixa_Mov;
        /// <summary>
        /// Client passed back into the delivery edit prompt when the CADASTRAR_AREA_ENTREGA input
        /// is confirmed. This lets the client screen reopen with the delivery-area editing flag
        /// taken from that confirmation.
        /// </summary>
        public Entity.Cli_For clienteDelivery = new Entity.Cli_For();
        /// <summary>
        /// Default filters for the ordinary product search, all four flags false. The couvert
        /// search builds its own parameter with only the last flag set, so this shared instance is
        /// not changed by that path.
        /// </summary>
        public SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);

        /// <summary>
        /// References to the views currently in use. Each call* method that shows a view assigns a
        /// fresh instance here. The confirm and cancel dispatchers then act on whichever instance
        /// is stored, so a prompt opened from one view expects that view to still be the stored one
        /// when the prompt closes. vendaRapidaView and mesaView can be null until their first call.
        /// </summary>
        public Input_View inputView;
        public Venda_RapidaUI vendaRapidaView;
        public Mesa_View mesaView;
        public LoginUI loginView;
        public DeliveryManagementView deliveryManagementView;
        public DespacharDeliveryView despacharDeliveryView;

        /// <summary>
        /// Idle timer that returns the sale screen to a blank order. configTimer creates it,
        /// runTimer restarts it, and OnTimedEvent decides whether to reset.
        /// </summary>
        public DispatcherTimer timer;
        /// <summary>
        /// Contingency countdown timer with a one-minute tick. It is static, so every Principal
        /// instance shares it. Each activation replaces it in setTimer, and it is stopped when the
        /// countdown expires or the mode is switched off.
        /// </summary>
        static DispatcherTimer aTimer;

        /// <summary>
        /// Quantity handed to vendaRapidaView.addItem when a weight or value prompt is confirmed.
        /// It is not set in this class.
        /// </summary>
        public decimal qtdeProduto;

        /// <summary>
        /// runExport and runPendencias are decided once, the first time the table screen opens.
        /// Export takes precedence: when both are true, processExportXML runs only the export
        /// branch, which already includes the pending-document check.
        /// </summary>
        public bool runExport = false;
        public bool runPendencias = false;
        /// <summary>
        /// Set when the export branch starts. From then on, progress and error messages are also
        /// pushed to the table screen's export status area. Before that, mesaView is not assumed to
        /// display them.
        /// </summary>
        public bool blnProcessXML = false;
        /// <summary>
        /// Guards the one-time launch of the background job. Later visits to the table screen only
        /// hide the export status area.
        /// </summary>
        public bool blnStarterProcess = false;
        /// <summary>
        /// Current step text written by the background thread and read on the UI thread in
        /// asyncProgress. Each step overwrites it before reporting, so the UI shows the latest step
        /// it sees rather than a queue of steps.
        /// </summary>
        public string strExportXML = string.Empty;

        MonitorDeliveryUI monitorDeliveryUi;

        /// <summary>
        /// Error text from the background job, or empty after a clean run. asyncComplete shows it
        /// in the status bar when the task ends.
        /// </summary>
        public string strStatus = string.Empty;
        /// <summary>
        /// Situation filter passed to the XML generation, report and listing calls. The
        /// receipt-type report passes a literal 3 instead.
        /// </summary>
        private int status = 0;
        /// <summary>
        /// Step counter shown as the "N&gt;" prefix of strExportXML. It is reset to 1 at the start
        /// of an export and incremented before most steps.
        /// </summary>
        private int passo = 0;
        /// <summary>
        /// Date range for the current export or pending check. It is computed at the start of
        /// processExportXML and read by every report generator. The 1900 values stand only until a
        /// run assigns real dates.
        /// </summary>
        DateTime datain = new DateTime(1900, 1, 1);
        DateTime datafn = new DateTime(1900, 1, 1);
        /// <summary>
        /// Movement direction used by the outbound listings and XMLs. genReport and
        /// genReportPorCFOP declare their own tipo parameter, which hides this field inside them.
        /// </summary>
        Movimento.TIPO_MOVIMENTO tipo = Movimento.TIPO_MOVIMENTO.SAIDA;
        /// <summary>
        /// Date criterion for reports, copied from the branch settings at the start of each export
        /// or pending run.
        /// </summary>
        public Movimento_NFe.TIPO_DATA_RELATORIO tipoDataRelatorio;
        /// <summary>
        /// Moment contingency mode was switched on. The default date value means the mode is off,
        /// which modoContingencia and toggleModoContingencia test.
        /// </summary>
        public DateTime HoraModoContingencia = Tool.getDefaultDateTime();

        public int modoAbertura;

        /// <summary>
        /// Permission dialog created by checkPermissaoImpressaoNfceCfe. validPermissao reads its
        /// result when the dialog's events call back, and verificaTipoTicket unhooks it and clears
        /// it.
        /// </summary>
        public LiberarPermissaoUI liberarPermissaoUI;
        public ApelidoComandaUI apelidoComandaOrigem;
        /// <summary>
        /// Replaced on every run of startInitialWork. Progress&lt;T&gt; captures the
        /// synchronization context of the thread that constructs it, so building it on the UI
        /// thread makes its callbacks run there.
        /// </summary>
        static IProgress<int> progressList = new Progress<int>();
        /// <summary>
        /// movimento and inputViewPai keep the pending DF-e print alive across the permission
        /// dialog round trip. verificaTipoTicket clears both after printing.
        /// </summary>
        Movimento movimento;
        UserControl inputViewPai;
        /// <summary>
        /// Task of the running background job, or null when none is running. callInitialTask uses
        /// it so that overlapping callers share one run.
        /// </summary>
        Task initialTask;

        #region mvc
        /// <summary>
        /// Startup order matters. The default theme is merged before any view loads, and the
        /// version check runs before the splash or any configuration. If a database update is
        /// pending, the window shuts the application down right after launching the updater or
        /// after the user declines.
        /// </summary>
        public Principal()
        {
            try
            {
                InitializeComponent();

                changeTheme(Theme.Default);

                // False when a database update is pending. In that case the updater has already
                // been started, or the user declined and the status bar shows the closing message.
                bool check = checkVersion();

                if (check)
                {
                    DXSplashScreen.Show<MibeVio.SplashScreen_View>();
                    DXSplashScreen.SetState("Inicializando componentes...");

                    // Loads the terminal configuration into Entity.Login.get. modoAbertura below
                    // depends on it. Its serial check can throw, which lands in the catch block
                    // and shuts the application down.
                    setConfig();

                    modoAbertura = Entity.Login.get.Gourmet.Modo_AberturaGourmet;

                    // Both the "open already full screen" and "full screen only" modes start
                    // maximized. Every other opening mode starts in a normal window.
                    WindowState = modoAbertura.Equals((int)Entity.Configs.Gourmet_Config.MODO_ABERTURA.JaExibirEmTelaCheia) ||
                                    modoAbertura.Equals((int)Entity.Configs.Gourmet_Config.MODO_ABERTURA.SomenteTelaCheia)
                                    ? WindowState.Maximized
                                    : WindowState.Normal;

                    partner = BLL.PartnerBLL.get();
                }
                else
                    Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                // Any failure during construction hides the splash, writes the message into the
                // status bar and requests application shutdown.
                CommonVr.hideSplashScreen();
                setResult(ex.getExceptionMessage());
                Application.Current.Shutdown();
            }
        }

        #region initial work
        /// <summary>
        /// Runs on a thread-pool thread. It must not touch controls directly: it reaches the UI
        /// only through the progress callback and Dispatcher.Invoke. The export or pending check
        /// runs first. Then, if the branch checks the company's situation and the last recorded
        /// situation blocks the partner, a notice dialog is shown. Any exception ends the run
        /// quietly, with the message left in strStatus.
        /// </summary>
        void work(IProgress<int> progress)
        {
            try
            {
                processExportXML(progress);

                // Cleared after the export, so that a successful run leaves the status bar empty
                // when asyncComplete runs.
                strStatus = string.Empty;

                if (Entity.Login.get.Filial.isVerificarSituacaoEmpresa())
                {
                    VerificarSituacaoEmpresaConfig configs = BLL.Configs.VerificarSituacaoEmpresaConfigBLL.verificarUltimaSituacao(Entity.Login.get.Filial);

                    if (configs.BloquearPartner)
                    {
                        // Dispatcher.Invoke blocks this background thread until the dialog closes.
                        // ContextIdle priority lets pending layout and input work finish before
                        // the modal appears. The -8 argument is passed to the notice dialog as it
                        // stands.
                        this.Dispatcher.Invoke(new System.Action(() =>
                        { try
                          {
                            Liberacao_AvisoUI liberacao_AvisoUI =
                                  new Liberacao_AvisoUI(-8) { Owner = this };
                            liberacao_AvisoUI.ShowDialog();

                        }
                        catch (Exception ex)
                        {
                            // A failure while showing the block notice closes the application
                            // instead of returning to the background job.
                            CommonVr.hideSplashScreen();
                            MessageBox.Show(ex.getExceptionMessage()
                                                + " \nGourmet verificar situação da empresa. O sistema será encerrado.");
                            Application.Current.Shutdown();
                        }
                        }), DispatcherPriority.ContextIdle);
                    }
                }
            }
            catch (Exception ex)
            {
                // The message goes to strStatus for asyncComplete. It is also pushed to the table
                // screen's export area when the export branch had already started. The final
                // report forces one last UI refresh.
                strStatus = ex.getExceptionMessage();
                if (blnProcessXML) this.Dispatcher.Invoke(new System.Action(() => mesaView.setStatusExportXML(strStatus)));
                progress.Report(100);
            }
        }

        /// <summary>
        /// Returns the in-flight task when one exists, so a second caller waits on the same run
        /// instead of starting another. startInitialWork clears the field when it ends, so a later
        /// call starts a fresh run.
        /// </summary>
        public Task callInitialTask()
        {
            if (initialTask != null) return initialTask;

            initialTask = startInitialWork();

            return initialTask;
        }

        /// <summary>
        /// Must be called on the UI thread. That thread then builds the Progress, and the await
        /// resumes there, so asyncComplete and the reset of initialTask run on the UI thread. work
        /// catches its own exceptions, so in practice the await completes normally.
        /// </summary>
        public async Task startInitialWork()
        {
            progressList = new Progress<int>((int perc) =>
            {
                asyncProgress(perc);

            });

            await Task.Run(() => work(progressList));
            asyncComplete();
            initialTask = null;
        }

        /// <summary>
        /// The reported percentage is ignored. Every report simply copies the current strStatus
        /// into the status bar and, once the export has started, strExportXML into the table
        /// screen, then calls App.DoEvents.
        /// </summary>
        void asyncProgress(int progress)
        {
            setResult(strStatus);
            if (blnProcessXML) mesaView.setStatusExportXML(strExportXML);
            App.DoEvents();
        }

        void asyncComplete() => setResult(strStatus);

        #region export xml

        /// <summary>
        /// Two reported steps. The first checks NF-e, NFC-e and CF-e movements for pending issues
        /// over the stored date range. The second records the date of this verification. The
        /// dataInicial and dataFinal arguments are not read: the check uses the datain and datafn
        /// fields.
        /// </summary>
        void processVerificarPendencias(IProgress<int> progress, List<Movimento> listNfe, List<Movimento> listNfce, List<Movimento> listCfe,
                                        DateTime dataInicial, DateTime dataFinal)
        {
            passo++;
            strExportXML = passo.ToString() + ">   Verificando pendências em DFe's ";
            progress.Report(20);
            BLL.BotXmlBLL.checkPendencias(listNfe, listNfce, listCfe, datain, datafn);

            passo++;
            strExportXML = passo.ToString() + ">   Salvando configurações ";
            progress.Report(20);
            BLL.BotXmlBLL.upLastDateVerificarPendencias();
        }

        /// <summary>
        /// Runs one of two modes. Export runs these steps in order: settle problem notes according
        /// to the bot behavior; clear the folder; write XMLs and PDF reports for NF-e, NFC-e and
        /// CF-e; write inbound XMLs and reports; zip and mail; check pending documents; record the
        /// export date; clear the folder again; notify the bot. Pending-only mode checks the
        /// current month. Any exception ends the run at that step.
        /// </summary>
        void processExportXML(IProgress<int> progress)
        {
            if (runExport)
            {
                tipoDataRelatorio = (Entity.Movimento_NFe.TIPO_DATA_RELATORIO)Entity.Login.get.Filial.TipoDataRelatorio;
                blnProcessXML = true;
                #region Gravação dos XMLs

                // The start date comes from BLL.BotXmlBLL, and the end date is derived from that
                // start. Every later step uses this same pair.
                datain = BLL.BotXmlBLL.getDataINForExportXML();
                datafn = BLL.BotXmlBLL.getDataFNForExportXML(datain);
               
                // The same identifier goes to both the e-mail step and the final bot
                // synchronisation.
                Guid syncID = Guid.Empty;
                List<Movimento> listNfe = new List<Movimento>();
                List<Movimento> listNfce = new List<Movimento>();
                List<Movimento> listCfe = new List<Movimento>();

                passo = 1;
                #region export xml
                // When the branch's bot behavior is "do nothing", the four settling passes are
                // skipped and generation starts at once. Otherwise outbound NF-e, NFC-e (two
                // status codes) and NFS-e are handled. The status codes are passed to
                // execComportamento as they stand.
                if (!Entity.Login.get.Filial.Bot_Comportamento.Equals((int)Entity.Filial.BOT_COMPORTAMENTO.NaoFazNada))
                {
                    strExportXML = passo.ToString() + ">   Verificando NFe pendentes";
                    progress.Report(20);
                    execComportamento(Movimento_NFe.MODELO.NFe, 5, progress);

                    passo++;
                    strExportXML = passo.ToString() + ">   Verificando NFCe pendentes";
                    progress.Report(20);
                    execComportamento(Movimento_NFe.MODELO.NFCe, 5, progress);

                    passo++;
                    strExportXML = passo.ToString() + ">   Verificando NFCe em contigência";
                    progress.Report(20);
                    execComportamento(Movimento_NFe.MODELO.NFCe, 4, progress);

                    strExportXML = passo.ToString() + ">   Verificando NFSe pendentes";
                    progress.Report(20);
                    execComportamento(Movimento_NFe.MODELO.NFSe, 5, progress);
                }
                #endregion   

                passo++;
                strExportXML = passo.ToString() + ">   Limpando arquivos temporários ";
                progress.Report(20);
                // Clearing before generation keeps files from an earlier run out of this run's
                // zip.
                BLL.BotXmlBLL.clearTempFiles(botTempPath);

                #region NF-e
                strExportXML = passo.ToString() + ">   Gerando arquivos NF-e ";
                progress.Report(20);
                // The generated movements are kept so the pending check at the end can reuse the
                // same lists without querying again.
                listNfe = BLL.Movimento_NFeBLL.genXML(Entity.Login.get.Filial, tipo, status, datain, datafn, botTempPath, Movimento_NFe.MODELO.NFe, tipoDataRelatorio).ToList();

                passo++;
                strExportXML = passo.ToString() + ">   Gerando relatório de NF-e emitidas ";
                progress.Report(20);
                genReport(Movimento_NFe.MODELO.NFe);

                passo++;
                strExportXML = passo.ToString() + ">   Gerando relatório de NF-e emitidas por tipo de recebimento";
                progress.Report(20);
                genReportPorRecebimento(Movimento_NFe.MODELO.NFe);

                passo++;
                strExportXML = passo.ToString() + ">   Gerando relatório de NF-e de saida emitidas agrupadas por CFOP";
                progress.Report(20);
                genReportPorCFOP(Movimento_NFe.MODELO.NFe);
                #endregion

                #region NFC-e
                passo++;
                strExportXML = passo.ToString() + ">   Gerando arquivos NFC-e ";
                progress.Report(20);
                listNfce = BLL.Movimento_NFeBLL.genXML(Entity.Login.get.Filial, tipo, status, datain, datafn, botTempPath, Movimento_NFe.MODELO.NFCe, tipoDataRelatorio).ToList();

                passo++;
                strExportXML = passo.ToString() + ">   Gerando relatório de NFC-e emitidas ";
                progress.Report(20);
                genReport(Movimento_NFe.MODELO.NFCe);

                passo++;
                strExportXML = passo.ToString() + ">   Gerando relatório de NFC-e emitidas por tipo de recebimento";
                progress.Report(20);
                genReportPorRecebimento(Movimento_NFe.MODELO.NFCe);

                passo++;
                strExportXML = passo.ToString() + ">   Gerando relatório de NFC-e de saida emitidas agrupadas por CFOP";
                progress.Report(20);
                genReportPorCFOP(Movimento_NFe.MODELO.NFCe);
                #endregion

                #region CFe
                passo++;
                strExportXML = passo.ToString() + ">   Gerando arquivos CF-e ";
                progress.Report(20);
                listCfe = BLL.Movimento_NFeBLL.genXML(Entity.Login.get.Filial, tipo, status, datain, datafn, botTempPath, Movimento_NFe.MODELO.CFe, tipoDataRelatorio).ToList();

                passo++;
                strExportXML = passo.ToString() + ">   Gerando relatório de CF-e emitidas ";
                progress.Report(20);
                genReport(Movimento_NFe.MODELO.CFe);

                passo++;
                strExportXML = passo.ToString() + ">   Gerando relatório de CF-e emitidas por tipo de recebimento";
                progress.Report(20);
                genReportPorRecebimento(Movimento_NFe.MODELO.CFe);

                passo++;
                strExportXML = passo.ToString() + ">   Gerando relatório de CF-e de saida emitidas agrupadas por CFOP";
                progress.Report(20);
                genReportPorCFOP(Movimento_NFe.MODELO.CFe);

                #endregion

                #region export entrada NFe
                passo++;
                strExportXML = passo.ToString() + ">   Gerando arquivos NF-e de entrada";
                progress.Report(20);
                // Inbound NF-e XMLs go to the Entrada subfolder, and the returned list is not
                // kept. Recipient manifest XMLs go straight into the main folder.
                BLL.Movimento_NFeBLL.genXML(Entity.Login.get.Filial, Movimento.TIPO_MOVIMENTO.ENTRADA, status, datain, datafn, strDestinoEntrada, Movimento_NFe.MODELO.NFe, tipoDataRelatorio);
                BLL.ManifestoDestinatarioBLL.genXML(Entity.Login.get.Filial, new DateRangeVr(datain, datafn), botTempPath);
                #endregion export entrada nfe

                #region reports entradas

                passo++;
                strExportXML = passo.ToString() + ">   Gerando relatório de NF-e de entrada";
                progress.Report(20);
                // Passing ENTRADA makes genReport and genReportPorCFOP write into the Entrada
                // subfolder. The CFOP file name also includes the direction.
                genReport(Movimento_NFe.MODELO.NFe, tipo: Movimento.TIPO_MOVIMENTO.ENTRADA);

                passo++;
                strExportXML = passo.ToString() + ">   Gerando relatório de NF-e de entrada emitidas agrupadas por CFOP";
                progress.Report(20);
                genReportPorCFOP(Movimento_NFe.MODELO.NFe, Movimento.TIPO_MOVIMENTO.ENTRADA);

                #endregion reports entradas

                passo++;
                strExportXML = passo.ToString() + ">   Compactando arquivos ";
                progress.Report(20);
                // Zipping must come after every XML and PDF has been written, and the mail step
                // sends the result.
                BLL.BotXmlBLL.zipBotFiles(botTempPath);

                passo++;
                strExportXML = passo.ToString() + ">   Enviando e-mail para o Contador";
                progress.Report(20);
                BLL.BotXmlBLL.sendMailXML(botTempPath, Entity.Login.get.Filial,
                                            Movimento.TIPO_RELATORIO_EXPORT_NF.XmlZip,
                                            datain, datafn, true, syncID);

                processVerificarPendencias(progress, listNfe, listNfce, listCfe, datain, datafn);

                passo++;
                strExportXML = passo.ToString() + ">   Salvando configurações ";
                progress.Report(20);
                // Records datafn as the last exported date. It is reached only when every earlier
                // step succeeded. A failure above leaves the previous date in place.
                BLL.BotXmlBLL.upLastDateExportXML(datafn);

                passo++;
                strExportXML = passo.ToString() + ">   Limpando arquivos temporários ";
                progress.Report(20);
                // Removes the generated files once they have been mailed and the dates saved.
                BLL.BotXmlBLL.clearTempFiles(botTempPath);

                passo++;
                strExportXML = passo.ToString() + ">   Comunicando com o bot ";
                progress.Report(20);
                BLL.BotXmlBLL.syncBotExportXML(datain, datafn, syncID);

                passo++;
                strExportXML = passo.ToString() + ">   Processo concluído. Nos vemos em breve :)";
                progress.Report(20);

                // The last report forces one more UI refresh, so the final "concluded" message is
                // shown.
                progress.Report(100);
                #endregion
            }
            else if (runPendencias)
            {
                tipoDataRelatorio = (Entity.Movimento_NFe.TIPO_DATA_RELATORIO)Entity.Login.get.Filial.TipoDataRelatorio;
                // Pending-only mode checks the current calendar month, from its first to its last
                // day, for all three document models.
                datain = DateTime.Today.startOfMonth();
                datafn = DateTime.Today.endOfMonth();

                processVerificarPendencias(progress, BLL.MovimentoBLL.listNFe_BySituacao(Entity.Login.get.Filial, tipo, this.status, datain, datafn, Movimento_NFe.MODELO.NFe, tipoDataRelatorio),
                                            BLL.MovimentoBLL.listNFe_BySituacao(Entity.Login.get.Filial, tipo, this.status, datain, datafn, Movimento_NFe.MODELO.NFCe, tipoDataRelatorio),
                                            BLL.MovimentoBLL.listNFe_BySituacao(Entity.Login.get.Filial, tipo, this.status, datain, datafn, Movimento_NFe.MODELO.CFe, tipoDataRelatorio), datain, datafn);
            }
        }

        /// <summary>
        /// Lists this branch's movements of one model and status code in the date range, then
        /// handles each one. With behavior 2, each movement is reloaded by Ide, tagged with the
        /// model and either resent for authorization or, for NFS-e, has its status refreshed. With
        /// behavior 1, each movement has its number voided using a copy of the branch. Any other
        /// value only updates the progress text. A failure on one movement ends the whole job.
        /// </summary>
        private void execComportamento(Movimento_NFe.MODELO modelo, int statusNota, IProgress<int> progress)
        {
            List<Movimento> movimentos = BLL.MovimentoBLL.listNFe_BySituacao(
                                               Entity.Login.get.Filial, tipo,
                                               statusNota, datain, datafn, modelo,
                                               (Movimento_NFe.TIPO_DATA_RELATORIO)Entity.Login.get.Filial.TipoDataRelatorio);

            // The step text is captured once before the loop, so the replacement below always
            // starts from the original. For example, "3>   Verificando NFCe pendentes" becomes "3>
            // Acertando NFCe pendentes: 2 de 7" on the second of seven.
            string text = strExportXML; int count = 1, total = movimentos.Count;

            foreach (Movimento mov in movimentos)
            {
                strExportXML = string.Format("{0}: {1} de {2}", text.Replace("Verificando", "Acertando"), count, total);
                progress.Report(20);

                if (Entity.Login.get.Filial.Bot_Comportamento.Equals(2)) //faz alguma coisa
                {
                    // The resend works on a freshly loaded movement rather than the list entry.
                    Movimento movimento = BLL.MovimentoBLL.get(mov.Ide);

                    movimento.setTipo_NFe_Emissao = modelo;

                    if (!modelo.Equals(Movimento_NFe.MODELO.NFSe))
                        BLL.NFeBLL.sendAutorizacaoNF(movimento);
                    else
                        NfsePlugNotasBLL.atualizaStatusCompletoXmlNfse(movimento);
                }
                else if (Entity.Login.get.Filial.Bot_Comportamento.Equals(1)) //inutiliza
                {
                    // The branch copy is attached to the list entry itself before the void request
                    // is sent.
                    mov.Filial = Entity.Login.get.copyFilial;

                    BLL.NFeBLL.sendInutilizarNF(mov);
                }
                count++;
            }
        }

        #region gerar relatórios
        /// <summary>
        /// Builds the issued-notes listing for the stored range and filters, with validation
        /// skipped and an optional ready-made source. It exports the report to PDF in memory and
        /// copies it to disk. Outbound reports go to botTempPath, inbound ones to the Entrada
        /// subfolder. NFCe, for example, writes \rel_NFCe.pdf, and FileMode.Create overwrites any
        /// earlier file.
        /// </summary>
        private void genReport(Movimento_NFe.MODELO modeloNota, IEnumerable<Movimento> lo = null, Movimento.TIPO_MOVIMENTO tipo = Movimento.TIPO_MOVIMENTO.SAIDA)
        {
            RelNfeEmitidaParameter param = new RelNfeEmitidaParameter(Entity.Login.get.Filial, new DateRangeVr(datain, datafn), tipo, modeloNota, status, tipoDataRelatorio)
            {
                Source = lo,
                SkipValidacao = true
            };

            NFeReportSource source = new NFeReportSource(param);
            MemoryStream stream = new MemoryStream();
            source.ExportToPdf(stream);
            // Exporting leaves the stream at its end. Without the rewind, the Read below would
            // copy nothing.
            stream.Seek(0, SeekOrigin.Begin);

            string fileName = @"\rel_" + modeloNota.ToString() + ".pdf";

            using (FileStream fileStream = new FileStream(tipo.Equals(Movimento.TIPO_MOVIMENTO.SAIDA) ? botTempPath + fileName : strDestinoEntrada + fileName, FileMode.Create, FileAccess.Write))
            {
                byte[] bytes = new byte[stream.Length];
                stream.Read(bytes, 0, (int)stream.Length);
                fileStream.Write(bytes, 0, bytes.Length);
                stream.Close();
            }
        }

        /// <summary>
        /// Same export pattern for the sales-by-receipt-type report. It always lists outbound
        /// movements, always writes to botTempPath, and passes a literal 3 as the situation. CFe,
        /// for example, writes \relPorRecebimento_CFe.pdf.
        /// </summary>
        private void genReportPorRecebimento(Movimento_NFe.MODELO modeloNota) //relatorios por tipo de recebimento
        {
            RelNfePorTipoRecebimentoParameter param = new RelNfePorTipoRecebimentoParameter(Entity.Login.get.Filial, new DateRangeVr(datain, datafn), Movimento.TIPO_MOVIMENTO.SAIDA, modeloNota, 3, tipoDataRelatorio)
            {
                SkipValidacao = true
            };

            RelVendasPorRecebimentoAgrupadoPorCaixaSource source = new RelVendasPorRecebimentoAgrupadoPorCaixaSource(param);

            MemoryStream stream = new MemoryStream();
            source.ExportToPdf(stream);
            stream.Seek(0, SeekOrigin.Begin);

            using (FileStream fileStream = new FileStream(botTempPath + @"\relPorRecebimento_" + modeloNota.ToString() + ".pdf", FileMode.Create, FileAccess.Write))
            {
                byte[] bytes = new byte[stream.Length];
                stream.Read(bytes, 0, (int)stream.Length);
                fileStream.Write(bytes, 0, bytes.Length);
                stream.Close();
            }
        }

        /// <summary>
        /// CFOP-grouped report. The file name includes both direction and model, for example
        /// \relPorCFOP_SAIDA_NFe.pdf or \relPorCFOP_ENTRADA_NFe.pdf, so inbound and outbound runs
        /// never share a name. The target folder also follows the direction.
        /// </summary>
        private void genReportPorCFOP(Movimento_NFe.MODELO modeloNota, Movimento.TIPO_MOVIMENTO tipo = Movimento.TIPO_MOVIMENTO.SAIDA)
        {
            RelNfePorCfopParameter param = new RelNfePorCfopParameter(Entity.Login.get.Filial, new DateRangeVr(datain, datafn), tipo, modeloNota, status, tipoDataRelatorio)
            {
                SkipValidacao = true
            };

            NFe_CFOP_ReportUI_Source source = new NFe_CFOP_ReportUI_Source(param);
            MemoryStream stream = new MemoryStream();
            source.ExportToPdf(stream);
            stream.Seek(0, SeekOrigin.Begin);

            string fileName = @"\relPorCFOP_" + tipo.ToString() + "_" + modeloNota.ToString() + ".pdf";

            using (FileStream fileStream = new FileStream(tipo.Equals(Movimento.TIPO_MOVIMENTO.SAIDA) ? botTempPath + fileName : strDestinoEntrada + fileName, FileMode.Create, FileAccess.Write))
            {
                byte[] bytes = new byte[stream.Length];
                stream.Read(bytes, 0, (int)stream.Length);
                fileStream.Write(bytes, 0, bytes.Length);
                stream.Close();
            }
        }

        /// <summary>
        /// Same pattern for the NFS-e listing. The file name has no separator, so NFSe writes
        /// \relListagemNFSe.pdf, in the main folder for outbound reports.
        /// </summary>
        private void genReportNfseEmitidas(Movimento_NFe.MODELO modeloNota, Movimento.TIPO_MOVIMENTO tipo = Movimento.TIPO_MOVIMENTO.SAIDA)
        {
            RelNfseParameter param = new RelNfseParameter(Entity.Login.get.Filial, new DateRangeVr(datain, datafn), tipo, modeloNota, status, tipoDataRelatorio)
            {
                SkipValidacao = true
            };

            NFSeReportSource source = new NFSeReportSource(param);
            MemoryStream stream = new MemoryStream();
            source.ExportToPdf(stream);
            stream.Seek(0, SeekOrigin.Begin);

            string fileName = @"\relListagem" + modeloNota.ToString() + ".pdf";

            using (FileStream fileStream = new FileStream(tipo.Equals(Movimento.TIPO_MOVIMENTO.SAIDA) ? botTempPath + fileName : strDestinoEntrada + fileName, FileMode.Create, FileAccess.Write))
            {
                byte[] bytes = new byte[stream.Length];
                stream.Read(bytes, 0, (int)stream.Length);
                fileStream.Write(bytes, 0, bytes.Length);
                stream.Close();
            }
        }
        #endregion
        #endregion export xml
        #endregion initial work

        /// <summary>
        /// Always shows the phone label. With a loaded partner, it shows the partner's phone and
        /// name. Otherwise it shows a fixed phone text and hides the name label, keeping its space
        /// in the layout because Hidden is used instead of Collapsed.
        /// </summary>
        public void configHeaderViews(Label telefone, Label nome)
        {
            telefone.Visibility = Visibility.Visible;

            if (partner != null && !partner.Ide.Equals(Guid.Empty))
            {
                telefone.Content = partner.Fone1;
                nome.Visibility = Visibility.Visible;
                nome.Content = "Partner: " + partner.Nome;
            }
            else
            {
                telefone.Content = "00 5550-0100";
                nome.Visibility = Visibility.Hidden;
            }
        }

        #region result
        public void setResult(string value)
        {
            bResult.Content = value;
        }

        public void clearResult()
        {
            bResult.Content = string.Empty;
        }

        /// <summary>
        /// Exception messages are cut to 80 characters with an ellipsis so they fit the status bar.
        /// The string overload writes its text unchanged.
        /// </summary>
        public void setResult(Exception ex)
        {
            bResult.Content = ex.getExceptionMessage().formatMaxLenghtWithEllipsis(80);
        }
        #endregion result

        #endregion mvc

        #region check version
        /// <summary>
        /// Returns true when the database matches this version. When an update is pending and the
        /// user agrees, the updater in the base directory is started, with "-a" when auto-update is
        /// configured, and false is returned so the constructor shuts down. A missing updater
        /// throws, which the constructor turns into a message and shutdown. Declining also returns
        /// false.
        /// </summary>
        private bool checkVersion()
        {
            if (BLL.VersionBLL.checkVersionDbUpdate(App.VersionMibeVio))
            {
                MessageBoxResult message = MessageBox.Show("Foi detectado ao menos um atualização pendente no Banco de Dados, para continuar precisaremos atualizar o banco. \n\nDeseja prosseguir?",
                                                            "Atualização banco de dados", MessageBoxButton.YesNo);
                if (message == MessageBoxResult.Yes)
                {
                    var initailPathWithoutExe = AppDomain.CurrentDomain.BaseDirectory + "UpdateAutomatic.exe";
                    if (File.Exists(initailPathWithoutExe))
                    {
                        bool autoUpdate = BLL.ConfiguracaoBLL.getAutoUpdate();
                        Process hotKeyProcess = new Process();
                        hotKeyProcess.StartInfo = autoUpdate
                                                  ? new ProcessStartInfo(initailPathWithoutExe, "-a")
                                                  : new ProcessStartInfo(initailPathWithoutExe);
                        hotKeyProcess.Start();
                        return false;
                    }
                    else throw new Exception("Não foi possível localizar o Atualizador Automático. Entre em contato com o suporte");
                }
                else
                {
                    setResult("O sistema será encerrado!");
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region others

        /// <summary>
        /// Deferred with BeginInvoke so the window template, which contains the close button,
        /// exists when the lookup runs. The button stays in the tree but becomes invisible and
        /// ignores mouse clicks.
        /// </summary>
        private void removeCloseButton()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Button closeButton = (Button)LayoutHelper.FindElementByName(this, ButtonParts.PART_CloseButton.ToString());
                if (closeButton != null)
                {
                    closeButton.IsHitTestVisible = false;
                    closeButton.Opacity = 0;
                }
            }));
        }

        /// <summary>
        /// Rebuilds this window's merged dictionaries with the default PDV styles first and the
        /// chosen theme second. WPF resolves keys from the later dictionaries first, so theme
        /// entries override the defaults. Clearing first stops old themes from piling up.
        /// </summary>
        public void changeTheme(Entity.Enumerators.Theme theme)
        {
            string defaultTheme = "pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml";
            var resourceDefaultUri = new Uri(defaultTheme, UriKind.RelativeOrAbsolute);
            var defaultResource = new ResourceDictionary() { Source = resourceDefaultUri };

            string style = "pack://application:,,,/Gourmet;component/Resources/styles/" + theme.getThemeFileName();
            var resourceUri = new Uri(style, UriKind.RelativeOrAbsolute);
            var resource = new ResourceDictionary() { Source = resourceUri };

            Resources.MergedDictionaries.Clear();
            Resources.MergedDictionaries.Add(defaultResource);
            Resources.MergedDictionaries.Add(resource);
        }

        /// <summary>
        /// Same theme swap applied to a single user control's resources instead of the window.
        /// </summary>
        public static void changeTheme(UserControl userControl, Entity.Enumerators.Theme theme)
        {
            string defaultTheme = "pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml";
            var resourceDefaultUri = new Uri(defaultTheme, UriKind.RelativeOrAbsolute);
            var defaultResource = new ResourceDictionary() { Source = resourceDefaultUri };

            string style = "pack://application:,,,/Gourmet;component/Resources/styles/" + theme.getThemeFileName();
            var resourceUri = new Uri(style, UriKind.RelativeOrAbsolute);
            var resource = new ResourceDictionary() { Source = resourceUri };

            userControl.Resources.MergedDictionaries.Clear();
            userControl.Resources.MergedDictionaries.Add(defaultResource);
            userControl.Resources.MergedDictionaries.Add(resource);
        }
        #endregion others

        #region setConfiguration

        #region inicializando views
        /// <summary>
        /// Runs once the window has loaded. It builds an initial input view, hides the close
        /// button, and logs the user in, automatically or through the login screen, before the
        /// splash is removed.
        /// </summary>
        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            inputView = new Input_View(this);

            removeCloseButton();

            DXSplashScreen.SetState("Verificando caixa aberto...");
            verificaCaixa();

            CommonVr.hideSplashScreen();
        }
        #endregion

        #region chamada de views
        /// <summary>
        /// TEF initialisation runs after either login path, even when the automatic login fell back
        /// to the manual screen.
        /// </summary>
        public void verificaCaixa()
        {
            if (BLL.ArqIDBLL.isValidLoginAutomatico())
                callLoginAutomatico();
            else
            {
                DXSplashScreen.SetState("Carregando usuários...");
                callLogin();
            }

            SaidaUI.inicializaTef();
        }

        /// <summary>
        /// Validates the configured automatic-login employee and logs them in without the login
        /// screen. A business exception (ExceptionFP) shows its own message with an "(Login
        /// automático)" prefix. Any other failure shows a generic message. Both fall back to the
        /// manual login screen.
        /// </summary>
        private void callLoginAutomatico()
        {
            try
            {
                var func = BLL.FuncionarioBLL.getAndValidLoginAutomaticoByGourmet(true);

                DXSplashScreen.SetState("Entrando automaticamente...");
                loginView = new LoginUI(this);
                loginView.initializeWindow();
                loginView.efetuaLogin(func, true);
            }
            catch (ExceptionFP ex)
            {
                CommonVr.hideSplashScreen();
                callLogin();
                setResult("(Login automático) " + ex.getExceptionMessage());
            }
            catch
            {
                CommonVr.hideSplashScreen();
                callLogin();
                setResult("Erro na validação dos dados para login automático");
            }
        }

        public void callSelecaoGarcom()
        {
            Selecao_GarcomUI garcomUI = new Selecao_GarcomUI(this);
            grpUserControl.Children.Clear();
            grpUserControl.Children.Add(garcomUI);
        }

        /// <summary>
        /// A new login view replaces the whole central area. When the user confirms, the LOGIN
        /// input case calls efetuaLogin on this instance.
        /// </summary>
        public void callLogin()
        {
            loginView = new LoginUI(this);
            loginView.initializeWindow();
            grpUserControl.Children.Clear();
            grpUserControl.Children.Add(loginView);
        }

        /// <summary>
        /// Shows the table screen and clears the footer icons with an empty movement. On the first
        /// call only, it decides whether the export or the pending check may run and starts the
        /// background job. Both flags require the automatic XML generation permission. The pending
        /// check also receives the export decision. Later calls just hide the export status area.
        /// </summary>
        public void callMesaSearch(int tipoConfig = 1)
        {
            setIconsFooter(new Movimento());
            mesaView = new Mesa_View(this);
            mesaView.initializeWindow(tipoConfig);

            if (blnStarterProcess)
                mesaView.hideStatusExportXML();
            else
            {
                blnStarterProcess = true;
                runExport = BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.Nao_Permite_Gerar_XML_Automatico, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) && BLL.BotXmlBLL.checkValidExportXML();
                runPendencias = BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.Nao_Permite_Gerar_XML_Automatico, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) && BLL.BotXmlBLL.checkValidVerificarPendencias(runExport);

                if (runExport || runPendencias)
                    mesaView.llcBot.Visibility = Visibility.Visible;
                else
                    mesaView.llcBot.Visibility = Visibility.Collapsed;

                // The task is not awaited. The table screen appears at once while the job runs,
                // and the result arrives through asyncComplete.
                callInitialTask();
            }

            grpUserControl.Children.Clear();
            grpUserControl.Children.Add(mesaView);
        }

        public void callComandaSearch()
        {
            // Builds the table screen first, so that mesaView exists before its comanda list is
            // opened.
            callMesaSearch(1);
            mesaView.callComandas();
        }

        public void callNovoPedidoSearch()
        {
            callMesaSearch(1);
            mesaView.callNovoPedido();
        }

        /// <summary>
        /// Each sale-screen overload replaces vendaRapidaView with a new instance. If construction
        /// fails, it falls back to the table screen and shows the error.
        /// </summary>
        public void callVendaRapidaUI(Mesa mesa)
        {
            try
            {
                vendaRapidaView = new Venda_RapidaUI(this, mesa);
                grpUserControl.Children.Clear();
                grpUserControl.Children.Add(vendaRapidaView);
            }
            catch (Exception e)
            {
                callMesaSearch(1);
                setResult(e);
            }
        }

        public void callVendaRapidaUI(bool callDelivery = false)
        {
            try
            {
                // Restores the main layout first, because this overload can be reached from an
                // input prompt. mesaView is created when missing, because the sale screen and
                // later confirmations refer to it.
                showLayoutTelas();

                if (mesaView == null)
                    mesaView = new Mesa_View(this);

                vendaRapidaView = new Venda_RapidaUI(this, comportamento: COMPORTAMENTO_TELA.PEDIDO, callDelivery);

                grpUserControl.Children.Clear();
                grpUserControl.Children.Add(vendaRapidaView);
            }
            catch (Exception e)
            {
                callMesaSearch(1);
                setResult(e);
            }
        }

        public void callVendaRapidaUI(COMPORTAMENTO_TELA comportamento)
        {
            try
            {
                showLayoutTelas();

                if (mesaView == null)
                    mesaView = new Mesa_View(this);

                if (vendaRapidaView == null)
                    vendaRapidaView = new Venda_RapidaUI(this);

                // The constructed instance is the one shown, and it is opened in the requested
                // screen behavior with no automatic delivery prompt.
                vendaRapidaView = new Venda_RapidaUI(this, comportamento, callDeliveryIfModoFull: false);
                grpUserControl.Children.Clear();
                grpUserControl.Children.Add(vendaRapidaView);
            }
            catch (Exception e)
            {
                callMesaSearch(1);
                setResult(e);
            }
        }

        public void callVendaRapidaUI(Guid ideMovimento, bool retornaParaDelivery = false, bool openRecebimento = false)
        {
            try
            {
                // Opens an existing movement by its Ide. Optionally it returns to delivery
                // management afterwards, or opens the receipt panel at once.
                vendaRapidaView = new Venda_RapidaUI(this, ideMovimento, retornaParaDelivery, openRecebimento);
                grpUserControl.Children.Clear();
                grpUserControl.Children.Add(vendaRapidaView);
            }
            catch (Exception e)
            {
                callMesaSearch(1);
                setResult(e);
            }
        }

        /// <summary>
        /// With redefinir false, the previous delivery view is shown again and only its deliveries
        /// are refreshed. That requires an earlier call with redefinir true to have created it.
        /// </summary>
        public void callDeliveryManagementUI(bool redefinir = true)
        {
            try
            {
                if (redefinir)
                {
                    deliveryManagementView = new DeliveryManagementView(this);
                    deliveryManagementView.initializeWindow();
                }

                grpUserControl.Children.Clear();
                grpUserControl.Children.Add(deliveryManagementView);

                if (!redefinir)
                    deliveryManagementView.atualizaEntregas();
            }
            catch (Exception e)
            {
                callMesaSearch(1);
                setResult(e);
            }
        }

        /// <summary>
        /// Unlike the sale-screen calls, a failure here only reports the error and leaves the
        /// current view in place.
        /// </summary>
        public void callDespacharDeliveryUI(List<Movimento> movs)
        {
            try
            {
                despacharDeliveryView = new DespacharDeliveryView(this);
                despacharDeliveryView.initializeWindow(movs);

                grpUserControl.Children.Clear();
                grpUserControl.Children.Add(despacharDeliveryView);
            }
            catch (Exception e)
            {
                setResult(e);
            }
        }

        public void callOpenBuscarVendas(Entity.Movimento selObject)
        {
            // When the movement requires an order observation, the observation prompt opens first.
            // Confirming it routes through saveObsPedidoAndSelectComportamento, which continues to
            // the same destination. Otherwise the destination opens at once. The two methods below
            // follow the same pattern.
            if (selObject.gourmetCheckObsPedido())
                callInputObsParaPedido(selObject, Input_View.TIPO_INPUT.INFORMA_OBS_PEDIDO_AO_BUSCAR_VENDA);
            else
                mesaView.callBuscarVendas();
        }

        public void callTelaPedidosEmEspera(Entity.Movimento selObject)
        {
            if (selObject.gourmetCheckObsPedido())
                callInputObsParaPedido(selObject, Input_View.TIPO_INPUT.INFORMA_OBS_PEDIDO_EM_ESPERA);
            else
                callVendaRapidaUI(COMPORTAMENTO_TELA.PEDIDOS_EM_ESPERA);
        }

        public void callNewPedido(Entity.Movimento selObject)
        {
            if (selObject.gourmetCheckObsPedido())
                callInputObsParaPedido(selObject, Input_View.TIPO_INPUT.INFORMA_OBS_PEDIDO);
            else
                callOpenNewPedido();
        }

        /// <summary>
        /// If the negative permission "cannot open order" does not apply, the order opens directly.
        /// Otherwise a user-and-password prompt opens, and its LIBERA_ABRIR_PEDIDO confirmation
        /// opens the order.
        /// </summary>
        public void callOpenNewPedido()
        {
            if (BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.Nao_Permite_Abrir_Pedido, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                callVendaRapidaUI(false);
            else
                callInputUserAndPassword("Abrir Pedido", Input_View.TIPO_INPUT.LIBERA_ABRIR_PEDIDO, Tela.Nao_Permite_Abrir_Pedido, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, true);
        }
        #endregion

        /// <summary>
        /// Prints a check ticket for a movement. If the operation asks for a printer, the user must
        /// pick one, and cancelling throws ExceptionFP. If it asks for a ticket layout, the chosen
        /// layout is written into the operation before printing. Without a printer prompt, an empty
        /// printer name is passed.
        /// </summary>
        public void printConferencia(Movimento mov)
        {
            string impresoraSelecionada = string.Empty;

            if (mov.Operacao.Solicitar_Impressora)
            {
                using (ImpressoraUI_Search sh = new ImpressoraUI_Search() { Owner = Principal.GetWindow(this) })
                {
                    if (sh.ShowDialog().Value)
                        impresoraSelecionada = sh.selObj;
                    else throw new ExceptionFP("Selecione uma impressora!");
                }
            }

            if (mov.Operacao.Solicitar_Ticket)
            {
                using (LayoutImpressaoUISearch layoutForm = new LayoutImpressaoUISearch(Entity.LayoutImpressao.TIPO_IMPRESSAO_TICKET.Conferencia) { Owner = Principal.GetWindow(this) })
                {
                    if (layoutForm.ShowDialog().Value)
                        mov.Operacao.Layout_Ticket = layoutForm.selObj;
                    else throw new ExceptionFP("Selecione uma impressora!");
                }
            }

            BLL.TicketBLL.printTermica_Ticket(mov, impresoraSelecionada, Entity.LayoutImpressao.TIPO_IMPRESSAO_TICKET.Conferencia);
        }

        /// <summary>
        /// Every prompt gets a brand-new Input_View, so values from the previous prompt
        /// (selections, Permitido, flags) never carry over. Callers that need extra state must set
        /// it after this call. It also clears the status bar, switches to the Temp theme and hides
        /// the main view behind the input area.
        /// </summary>
        private void configInputView(bool incluiVirgula = false, bool incluiMais = false, Action onConfirm = null, Action onCancel = null)
        {
            clearResult();
            changeTheme(Theme.Temp);

            grpUserControl.Visibility = Visibility.Collapsed;
            layInput.Visibility = Visibility.Visible;
            layInput.Children.Clear();
            inputView = new Input_View(this, incluiVirgula, incluiMais, onConfirm, onCancel);
            layInput.Children.Add(inputView);
        }

        /// <summary>
        /// Numeric prompt. The spin editor starts at dcmSpinEdit with the given mask (for example
        /// "n2" for money or "f0" for counts). The optional client and order flag are stored on the
        /// new view for the confirmation case to read.
        /// </summary>
        public void callInput(decimal dcmSpinEdit, string titulo, string field1, Input_View.TIPO_INPUT tipoInput, string mask, bool incluiVirgula = false, bool imprimeItensComanda = false, Entity.Cli_For selCliente = null, bool isPedido = false)
        {
            configInputView(incluiVirgula);
            inputView.setTipoInput(titulo, field1, tipoInput, mask);
            inputView.TecladoLogin.spinEdit.EditValue = dcmSpinEdit;
            inputView.isPedido = isPedido;

            if (selCliente != null)
                inputView.selCliente = selCliente;

            inputView.imprimeItensComanda = imprimeItensComanda;
        }

        private void callInput(string titulo, Entity.Funcionario user, Input_View.TIPO_INPUT tipoInput)
        {
            configInputView();
            inputView.setTipoInput(titulo, user, tipoInput);
        }

        private void callInput(string titulo, Input_View.TIPO_INPUT tipoInput, Tela permissao, PermissionValidatorEnumerators.TipoPermissionEnumerator tipoPermissao, bool isPermissaoNegativa = false)
        {
            configInputView();
            inputView.setTipoInput(titulo, tipoInput, permissao, tipoPermissao, isPermissaoNegativa);
        }

        private void callInput(string titulo, Input_View.TIPO_INPUT tipoInput, Tela permissao, PermissionValidatorEnumerators.TipoPermissionEnumerator tipoPermissao, Movimento mov, FormaPagamento fpg, decimal valorPag, bool trocoEmCredito, bool clienteAtraso, bool obrigaCxAberto, decimal troco = 0)
        {
            configInputView();
            inputView.setTipoInput(titulo, tipoInput, permissao, tipoPermissao, mov, fpg, valorPag, trocoEmCredito, clienteAtraso, obrigaCxAberto, troco);
        }

        private void callInput(Input_View.TIPO_INPUT tipoInput)
        {
            configInputView();
            inputView.setTipoInput(tipoInput);
        }

        private void callInput(Input_View.TIPO_INPUT tipoInput, string titulo)
        {
            configInputView();
            inputView.setTipoInput(tipoInput, titulo);
        }

        /// <summary>
        /// With configNewInputView false, the current input view is reused and only its type and
        /// title change. That path relies on an input view already being on screen.
        /// </summary>
        private void callInput(Input_View.TIPO_INPUT tipoInput, string titulo, bool configNewInputView = false)
        {
            if (configNewInputView)
                configInputView();

            inputView.setTipoInput(tipoInput, titulo);
        }

        private void callInput(Input_View.TIPO_INPUT tipoInput, string titulo, string txtobs)
        {
            configInputView();
            inputView.setTipoInput(tipoInput, titulo, txtobs);
        }

        private void callInput(Input_View.TIPO_INPUT tipoInput, string titulo, Entity.Funcionario f)
        {
            configInputView();
            inputView.setTipoInput(tipoInput, titulo);
            // The employee is attached after setTipoInput, so the NFC-e justification confirmation
            // can read it.
            inputView.selFuncionario = f;
        }

        private void callInput(Input_View.TIPO_INPUT tipoInput, Movimento mov, Movimento_Produto movProd, bool alteraPreco, bool incluiVirgula = false)
        {
            configInputView(incluiVirgula);
            inputView.setTipoInput(tipoInput, mov, movProd, alteraPreco);
        }

        private void callInput(Input_View.TIPO_INPUT tipoInput, Movimento mov, decimal valorInicial)
        {
            // Both extra keypad keys (comma and plus) are enabled for the credit payment amount.
            configInputView(true, true);
            inputView.setTipoInput(tipoInput, mov, valorInicial);
        }

        private void callInput(Input_View.TIPO_INPUT tipoInput, Input_View.TIPO_SEARCH tipoSearch, Movimento movimento = null, Action onConfirm = null, Action onCancel = null)
        {
            configInputView(false, false, onConfirm, onCancel);
            inputView.setTipoInput(tipoInput, tipoSearch, movimento);
        }

        private void openInputSearchProduto(Input_View.TIPO_INPUT tipoInput, Input_View.TIPO_SEARCH tipoSearch, SuperBuscaProdutoParameter superBuscaProdutoParameter)
        {
            configInputView();
            // Searches with the default price table configured for the terminal.
            inputView.setInputForSearchProduto(tipoInput, tipoSearch, superBuscaProdutoParameter, Entity.Login.get.Gourmet.TabelaPadraoObj.Ide);
        }

        private void callInput(Input_View.TIPO_INPUT tipoInput, Input_View.TIPO_SEARCH tipoSearch, Cli_For cliente, bool enableEdicaoAreaEntrega = false)
        {
            configInputView();
            inputView.setTipoInput(tipoInput, tipoSearch, cliente, enableEdicaoAreaEntrega);
        }

        public void callInputDescontoItem(Movimento mov, Movimento_Produto movProd, bool alteraPreco)
        {
            callInput(Input_View.TIPO_INPUT.APLICA_DESCONTO_ITEM, mov, movProd, alteraPreco, incluiVirgula: true);
        }

        public void callInputDescAcrescMovimento(Movimento mov)
        {
            callInput(Input_View.TIPO_INPUT.APLICA_DESC_ACRESC_MOVIMENTO, mov, null, false, true);
        }

        public void callInputPgtoCreditoCliente(Movimento mov, decimal valorInicial = 0)
        {
            callInput(Input_View.TIPO_INPUT.PAGAMENTO_CREDITO_CLIENTE, mov, valorInicial);
        }

        public void callInputSearchProduto()
        {
            openInputSearchProduto(Input_View.TIPO_INPUT.SEARCH_PRODUTO, Input_View.TIPO_SEARCH.PRODUTOS, superBuscaProdutoParameter);
        }

        internal void callInputSearchCliente(Movimento movimento = null, Action onConfirm = null, Action onCancel = null)
        {
            callInput(Input_View.TIPO_INPUT.SEARCH_CLIENTE, Input_View.TIPO_SEARCH.CLIENTES, movimento, onConfirm, onCancel);
        }

        public void callInputSearchClienteParaComanda(ApelidoComandaUI apelidoComandaOrigem)
        {
            // Checks client-registry access before the search opens.
            BLL.PermissionValidatorBLL.valPermissao(Tela.ClienteFornecedor, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);

            callInputSearchCliente();
            // Set after callInputSearchCliente because that call creates a new input view. Setting
            // the flag earlier would be lost. Confirmation and cancellation then route back to the
            // comanda nickname screen.
            this.apelidoComandaOrigem = apelidoComandaOrigem;
            inputView.isApelidoComandaOrigem = true;
        }

        internal void callInputSearchClienteToDelivery()
        {
            callInput(Input_View.TIPO_INPUT.SEARCH_CLIENTE_TO_DELIVERY, Input_View.TIPO_SEARCH.CLIENTES);
        }

        internal void callInputEditClienteToDelivery(Cli_For cliente, bool enableCadastroAreaEntrega = false)
        {
            callInput(Input_View.TIPO_INPUT.SEARCH_EDIT_CLIENTE_FOR_DELIVERY, Input_View.TIPO_SEARCH.CLIENTES, cliente, enableCadastroAreaEntrega);
        }

        internal void callInputEditCliente(Cli_For cliente)
        {
            callInput(Input_View.TIPO_INPUT.EDITAR_CLI_FOR, Input_View.TIPO_SEARCH.CLIENTES, cliente);
        }

        internal void callInputEditCliente_To_Delivery(Cli_For cliente)
        {
            callInput(Input_View.TIPO_INPUT.EDITAR_CLI_FOR_TO_DELIVERY, Input_View.TIPO_SEARCH.CLIENTES, cliente);
        }

        internal void callInputEditCliente_Gerar_Credito(Cli_For cliente)
        {
            callInput(Input_View.TIPO_INPUT.EDITAR_CLI_FOR_GERAR_CREDITO, Input_View.TIPO_SEARCH.CLIENTES, cliente);
        }

        internal void callInputSearchClienteGerarCredito()
        {
            callInput(Input_View.TIPO_INPUT.SEARCH_CLIENTE_GERAR_CREDITO, Input_View.TIPO_SEARCH.CLIENTES);
        }

        public void callInputSearchProdutoCouvert()
        {
            // Couvert search with only the fourth filter flag set. Its confirmation enables the
            // chosen product as the table couvert.
            openInputSearchProduto(Input_View.TIPO_INPUT.SEARCH_PRODUTO_COUVERT, Input_View.TIPO_SEARCH.PRODUTOS, new SuperBuscaProdutoParameter(false, false, false, true));
        }

        public void callInputObsParaAdicionais()
        {
            callInput(Input_View.TIPO_INPUT.INFORMA_OBS_ADICIONAL, "Informe um complemento para os adicionais");
        }

        public void callInputObsParaItemKit()
        {
            callInput(Input_View.TIPO_INPUT.INFORMA_OBS_ITEM_KIT, "Informe um complemento para o item do kit");
        }

        public void callInputSelecionaGarcom()
        {
            callInput(Input_View.TIPO_INPUT.InformaGarcom, "Digite o código do atendente");
        }

        public void callInputObsParaMovimento(Movimento mov)
        {
            callInput(Input_View.TIPO_INPUT.INFORMA_OBS_MOVIMENTO, "Informe uma observação para o movimento", mov.Observacao);
        }

        /// <summary>
        /// Used for every order-observation variant. The input type passed in decides what happens
        /// after the observation is saved.
        /// </summary>
        public void callInputObsParaPedido(Movimento mov, Input_View.TIPO_INPUT inputPedido) => callInput(inputPedido, "Informe uma observação para o movimento", mov.Observacao);

        public void callInputObsParaCliente(bool configNewInputView)
        {
            callInput(Input_View.TIPO_INPUT.VERIFICA_OBS_CLIENTE, "Observação do cliente", configNewInputView);
        }

        public void callInputCancelaKitSemQtdeMinimaAdicionais(string messageClassificacaoSemQtdeMinima) => callInput(Input_View.TIPO_INPUT.CancelarKit, messageClassificacaoSemQtdeMinima);

        public void callInputSelecionaTipoAdicional()
        {
            callInput(Input_View.TIPO_INPUT.SELECIONA_TIPO_ADICIONAL);
        }

        public void callInputConfirmaCancelarDelivery()
        {
            callInput(Input_View.TIPO_INPUT.CONFIRMA_CANCELAR_DELIVERY);
        }

        public void callInputJustificarCancelNFCe(Funcionario f)
        {
            callInput(Input_View.TIPO_INPUT.JUSTIFICAR_CANCELAMENTO_NFCE, "Informe justificativa para cancelamento da NFCe", f);
        }

        public void callInputQtde(decimal dcmSpinEdit, string texto1, string texto2, Input_View.TIPO_INPUT input, string mask)
        {
            callInput(dcmSpinEdit, texto1, texto2, input, mask, false, false, null);
        }

        public void callInputRetiradaComConta()
        {
            callInput(Input_View.TIPO_INPUT.RETIRADA_COM_CONTA);
        }

        /* Reserva de mesa */
        public void callInputReservaMesa()
        {
            callInput(Input_View.TIPO_INPUT.RESERVA_MESA);
        }

        public void callInputLiberaReservaMesa()
        {
            callInput(Input_View.TIPO_INPUT.LIBERA_RESERVA_MESA);
        }

        public void callInputInformaPesoBalanca(string mask)
        {
            callInput(0, "Informar peso", "Informe o peso do produto", Input_View.TIPO_INPUT.INFORMA_PESO_BALANCA, mask, incluiVirgula: true);
        }

        public void callInputValor(decimal dcmSpinEdit)
        {
            callInput(dcmSpinEdit, "Informar valor", "Informe o valor", Input_View.TIPO_INPUT.RECEBIMENTO_VALOR, "n2", false, false, null, false);
        }

        public void callInputSelecaoMesaOuComanda(decimal dcmSpinEdit, bool imprimeItensComanda)
        {
            callInput(dcmSpinEdit, "Selecionar mesa ou comanda", "Informe o número da mesa ou comanda", Input_View.TIPO_INPUT.INFORMA_NUMERO_MESA_OU_COMANDA, "f0", false, imprimeItensComanda, null, false);
        }

        public void callInputSelecaoMesaParaMoverItens_JuntarMesas()
        {
            callInput(0, "Selecionar mesa/comanda", "Informe o número da mesa/comanda de destino", Input_View.TIPO_INPUT.INFORMA_NUMERO_MESA_OU_COMANDA_PARA_MOVER_ITENS_JUNTAR_MESAS, "f0", false, false, null, false);
        }

        public void callInputInformaQtdePessoas(decimal dcmSpinEdit, bool isPedido = false)
        {
            callInput(dcmSpinEdit, "Quantidade de pessoas na mesa", "Informe o número de pessoas na mesa", Input_View.TIPO_INPUT.INFORMA_QTDE_PESSOAS, "f0", false, false, null, isPedido);
        }

        internal void callInputInformaQtdePessoasParaMoverOuJuntarItens()
        {
            callInput(1, "Informe a quantidade de pessoas transferidas", "Quantidade de pessoas transferidas para mesa destino", Input_View.TIPO_INPUT.INFORMA_QTDE_PESSOAS_PARA_MOVER_ITENS, "f0", false, false, null, false);
        }

        #region entrada e saída de caixa
        internal void callInputEntradaCaixa()
        {
            // Cash entry starts at 1 and cash withdrawal at 0. Both use a two-decimal mask with
            // the comma key enabled.
            callInput(1, "Entrada de caixa", "Informe o valor", Input_View.TIPO_INPUT.ENTRADA_CAIXA, "n2", incluiVirgula: true, false, null, false);
        }

        internal void callInputRetiradaCaixa()
        {
            callInput(0, "Retirada de caixa", "Informe o valor", Input_View.TIPO_INPUT.RETIRADA_CAIXA, "n2", incluiVirgula: true, false, null, false);
        }
        #endregion
        internal void callInputGerarCreditoCliente(Cli_For cliente)
        {
            // The client's name appears on a second line of the title. The client is stored on the
            // view so the GERAR_CREDITO_CLIENTE confirmation can credit them.
            callInput(0, $"Gerar crédito para:\n{cliente.Nome}", "Informe o valor", Input_View.TIPO_INPUT.GERAR_CREDITO_CLIENTE, "n2", incluiVirgula: true, false, cliente, false);
        }

        public void callInputInformaValorFrete(Movimento obj)
        {
            // Both freight prompts start from the movement's current freight value, so confirming
            // without editing keeps it.
            decimal value = obj.getValor_Frete;

            callInput(value, "Informar valor de frete", "Informe o valor do frete", Input_View.TIPO_INPUT.INFORMA_VALOR_FRETE, "n2", incluiVirgula: true, false, null, false);
        }

        public void callInputSolicitaValorDelivery(Movimento obj)
        {
            decimal value = obj.getValor_Frete;

            callInput(value, "Informar valor do delivery", "Informe o valor do delivery", Input_View.TIPO_INPUT.SOLICITA_VALOR_DELIVERY, "n2", incluiVirgula: true, false, null, false);
        }

        public void callInputInformaQtdePessoasParaRecebimento(decimal dcmSpinEdit)
        {
            // Cleared here and set again only when the quantity prompt is confirmed, so cancelling
            // leaves the closing step undone. The labels change when the table is being split.
            vendaRapidaView.efetuarFechamento = false;
            string field = vendaRapidaView.desmembramentoMesaAtivo ?
                "Quantidade de pessoas para o movimento desmembrado" :
                "Quantidade de pessoas na mesa";
            string field2 = vendaRapidaView.desmembramentoMesaAtivo ?
                "Informe o número de pessoas para o movimento desmembrado" :
                "Confirme o número de pessoas na mesa";
            callInput(dcmSpinEdit, field, field2, Input_View.TIPO_INPUT.INFORMA_QTDE_PESSOAS_PARA_RECEBIMENTO, "f0");
        }

        public void callInputPassword(string titulo, Entity.Funcionario func, Input_View.TIPO_INPUT tipoInput)
        {
            callInput(titulo, func, tipoInput);
        }

        public void callInputUserAndPassword(string titulo, Input_View.TIPO_INPUT tipoInput, Tela permissao, PermissionValidatorEnumerators.TipoPermissionEnumerator tipoPermissao = PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, bool isPermissaoNegativa = false)
        {
            callInput(titulo, tipoInput, permissao, tipoPermissao, isPermissaoNegativa);
        }

        public void callInputTEF(Movimento mov, FormaPagamento fpg, decimal valorPag, bool trocoEmCredito, bool clienteAtraso, bool obrigaCxAberto, decimal troco = 0)
        {
            // The TEF prompt uses the Cancelar_TEF screen's name as its title and carries all
            // payment details. The GERAR_TEF confirmation then saves the payment.
            callInput(Entity.Tela.Cancelar_TEF.Nome,
                        Input_View.TIPO_INPUT.GERAR_TEF,
                        Tela.Cancelar_TEF,
                        PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                        mov,
                        fpg,
                        valorPag,
                        trocoEmCredito,
                        clienteAtraso,
                        obrigaCxAberto,
                        troco);
        }

        #region After input confirm

        /// <summary>
        /// Returns from the input overlay to the main view area and drops the old input control
        /// from the tree. The inputView field still points to it, so confirmation handlers can read
        /// its values after the layout switch.
        /// </summary>
        public void showLayoutTelas()
        {
            clearResult();
            layInput.Visibility = Visibility.Collapsed;
            layInput.Children.Clear();

            grpUserControl.Visibility = Visibility.Visible;

            if (vendaRapidaView != null)
                vendaRapidaView.showButtonEfetuarPagamentoForAutoatendimento();
        }

        /// <summary>
        /// Unlike showLayoutTelas, the input control is not removed here, and the sale screen's
        /// selected-item panel is closed.
        /// </summary>
        public void showLayoutTelasAfterCancelamento()
        {
            clearResult();
            layInput.Visibility = Visibility.Collapsed;
            grpUserControl.Visibility = Visibility.Visible;
            vendaRapidaView.callCloseSelectedItem();
        }

        public void confirmObsCliente()
        {
            try
            {
                // Applies the client, marks the movement as delivery with a zero fee, and then
                // runs the normal confirmation for the current input type.
                vendaRapidaView.informaCliente(inputView.selCliente, true);
                vendaRapidaView.setMovimentoAsDelivery(0);
                confirmAndCloseInput(true);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Central completion for every prompt. The acting employee is the one who granted
        /// permission when a barcode password or fingerprint was used (except at login), and
        /// otherwise the selected employee. The main layout is restored before the switch, so a
        /// handler may open another prompt. Errors appear in the status bar, and the barcode field
        /// is always re-armed.
        /// </summary>
        public void confirmAndCloseInput(bool isNotLogin = true, bool isPermissaoLiberadaPorDigital = false)
        {
            bool blnCloseCash = false;

            Funcionario func = (Entity.Login.get.Gourmet.UsarSenhaBarras || isPermissaoLiberadaPorDigital)
                               && isNotLogin
                               ? inputView.selFuncionarioLiberou
                               : inputView.selFuncionario;

            showLayoutTelas();

            try
            {
                switch (inputView.Tipo)
                {
                    case Input_View.TIPO_INPUT.INFORMA_QTDE_PRODUTO:
                        vendaRapidaView.classifcMercView.fillQtde(false);
                        // Only the product-quantity case sets this. It is passed to setTxtBarCode
                        // in the finally block.
                        blnCloseCash = true;
                        break;
                    case Input_View.TIPO_INPUT.RECEBIMENTO_VALOR:
                        {
                            vendaRapidaView.verifTelaRecebimentoIsLoaded();
                            vendaRapidaView.recebUI.fillValor();
                        }
                        break;
                    case Input_View.TIPO_INPUT.INFORMA_NUMERO_MESA_OU_COMANDA:
                        {
                            mesaView.abreMesaOuComandaInformada(inputView.imprimeItensComanda);
                        }
                        break;
                    case Input_View.TIPO_INPUT.CANCELAMENTO_RECEBIMENTO:
                    case Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_RECEBIMENTO:
                        // Most LIBERA_/permission cases act only when the prompt reports
                        // Permitido. When permission is denied, the layout is simply restored.
                        if (inputView.Permitido)
                        {
                            vendaRapidaView.verifTelaRecebimentoIsLoaded();
                            vendaRapidaView.recebUI.callRemoveFinanceiro(func);
                        }

                        break;
                    case Input_View.TIPO_INPUT.CANCELAMENTO_TODOS_RECEBIMENTOS:
                    case Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_TODOS_RECEBIMENTOS:
                        if (inputView.Permitido)
                        {
                            vendaRapidaView.verifTelaRecebimentoIsLoaded();
                            vendaRapidaView.recebUI.callRemoveTodosFinanceiros(func);
                        }
                        break;
                    case Input_View.TIPO_INPUT.CANCELAMENTO_COMISSAO_MOVIMENTO:
                    case Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_COMISSAO_MOVIMENTO:
                        if (inputView.Permitido)
                            vendaRapidaView.cancelaComissaoMovimento(func);
                        break;
                    case Input_View.TIPO_INPUT.LOGIN:
                    case Input_View.TIPO_INPUT.LoginWithCodigoAndNome:
                        if (inputView.Permitido)
                            loginView.efetuaLogin(func);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_FECHAMENTO_MESA_NAO_EFETIVADA:
                        if (inputView.Permitido)
                            vendaRapidaView.fechaMesaNaoEfetivada(func, true, false, Entity.Tela.Fecha_Mesa_Nao_Efetivada_Gourmet);
                        break;
                    case Input_View.TIPO_INPUT.LiberaFechamentoMesaNaoEfetivadaCancelaItem:
                        if (inputView.Permitido)
                            vendaRapidaView.fechaMesaNaoEfetivada(func, true, true, Entity.Tela.Fecha_Mesa_Nao_Efetivada_Gourmet);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_ULTIMO_ITEM:
                    case Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_QUALQUER_ITEM:
                        if (inputView.Permitido)
                            vendaRapidaView.cancelaItem(func, inputView.permissaoTela);
                        break;
                    case Input_View.TIPO_INPUT.INFORMA_QTDE_PESSOAS:
                        vendaRapidaView.fillQtdePessoasNaMesa(inputView.isPedido);
                        break;

                    case Input_View.TIPO_INPUT.SEARCH_PRODUTO:
                        vendaRapidaView.callAddItem(inputView.selProduto);
                        break;
                    case Input_View.TIPO_INPUT.SEARCH_PRODUTO_COUVERT:
                        mesaView.habilitaCouvert(inputView.selProduto);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_HABILITAR_PRODUTO_COUVERT:
                        mesaView.callHabilitaCouvert(func);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_DESABILITAR_PRODUTO_COUVERT:
                        mesaView.callDesabilitaCouvert(func);
                        break;
                    case Input_View.TIPO_INPUT.CANCELAMENTO_COMISSAO_ITEM:
                    case Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_COMISSAO_ITEM:
                        if (inputView.Permitido)
                            vendaRapidaView.cancelaComissaoItem(func);
                        break;
                    case Input_View.TIPO_INPUT.INFORMA_QTDE_PESSOAS_PARA_RECEBIMENTO:
                        vendaRapidaView.efetuarFechamento = true;
                        vendaRapidaView.fillQtdePessoasNaMesa(false);
                        break;
                    case Input_View.TIPO_INPUT.INFORMA_PESO_BALANCA:
                    case Input_View.TIPO_INPUT.INFORMA_VALOR_PRODUTO:
                        vendaRapidaView.classifcMercView.fillQtde(true);
                        vendaRapidaView.addItem(qtdeProduto);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_JUNTAR_MESAS:
                    case Input_View.TIPO_INPUT.LIBERA_MOVER_PEDIDO_BALCAO_PARA_MESA:
                        if (inputView.Permitido)
                            vendaRapidaView.callJuntarMesas(func);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_MESA_EM_CONFERENCIA:
                        if (inputView.Permitido)
                            vendaRapidaView.setaMesaEmConferencia(func, true);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_MESA_ASSOCIADA_EM_CONFERENCIA:
                        if (inputView.Permitido)
                            vendaRapidaView.setaMesaAndComandasEmConferencia(func, true);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_CONFERENCIA_MESA:
                        if (inputView.Permitido)
                            vendaRapidaView.setaMesaEmConferencia(func, false);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_CONFERENCIA_MESA_ASSOCIADA:
                        if (inputView.Permitido)
                            vendaRapidaView.setaMesaAndComandasEmConferencia(func, false);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_MOVER_ITENS:
                        if (inputView.Permitido)
                            vendaRapidaView.callMoverItens(func);
                        break;
                    case Input_View.TIPO_INPUT.INFORMA_NUMERO_MESA_OU_COMANDA_PARA_MOVER_ITENS_JUNTAR_MESAS:
                        {
                            // The typed number is parsed from the editor's display text. A
                            // non-numeric text throws, and the catch shows the error.
                            vendaRapidaView.selecionaMesaUI.fillInformaNumeroMesaOuComanda(int.Parse(inputView.TecladoLogin.spinEdit.DisplayText));
                        }
                        break;
                    case Input_View.TIPO_INPUT.INFORMA_QTDE_PESSOAS_PARA_MOVER_ITENS:
                        {
                            vendaRapidaView.callMoverOuJuntarItens(int.Parse(inputView.TecladoLogin.spinEdit.DisplayText));
                        }
                        break;
                    case Input_View.TIPO_INPUT.INFORMA_QTDE_ADICIONAL:
                        {
                            vendaRapidaView.fillQtdeAdicional();
                        }
                        break;
                    case Input_View.TIPO_INPUT.INFORMA_OBS_ADICIONAL:
                        vendaRapidaView.fillObsAdicional(false);
                        break;
                    case Input_View.TIPO_INPUT.INFORMA_OBS_ITEM_KIT:
                        {
                            vendaRapidaView.fillObsAdicional(true);
                        }
                        break;
                    case Input_View.TIPO_INPUT.INFORMA_OBS_MOVIMENTO:
                        {
                            vendaRapidaView.fillObsMovimento();
                        }
                        break;
                    case Input_View.TIPO_INPUT.INFORMA_OBS_PEDIDO:
                    case Input_View.TIPO_INPUT.INFORMA_OBS_PEDIDO_EM_ESPERA:
                    case Input_View.TIPO_INPUT.INFORMA_OBS_PEDIDO_AO_FECHAR:
                    case Input_View.TIPO_INPUT.INFORMA_OBS_PEDIDO_AO_RETORNAR_INICIO:
                    case Input_View.TIPO_INPUT.INFORMA_OBS_PEDIDO_AO_BUSCAR_VENDA:
                        {
                            vendaRapidaView.saveObsPedidoAndSelectComportamento(inputView.Tipo);
                        }
                        break;
                    case Input_View.TIPO_INPUT.SELECIONA_TIPO_ADICIONAL:
                        {
                            vendaRapidaView.fillTipoAdicional();
                        }
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_ALTERAR_QTDE_ITEM:
                        {
                            if (inputView.Permitido)
                                vendaRapidaView.selectedItemUI?.callInputAlterarQtdeItem();
                        }
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_REIMPRIMIR_ITEM:
                        {
                            if (inputView.Permitido)
                                BLL.MovimentoBLL.imprimeItemNasAreasDeImpressaAndLancaKds(vendaRapidaView.selObject, vendaRapidaView.selMov_Prod, BLL.TIPO_IMPRESSAO_ITEM.IMPRIMIR_TODOS_ITENS, Entity.Login.get.Gourmet.AreasImpressao);
                        }
                        break;
                    case Input_View.TIPO_INPUT.SEARCH_CLIENTE:
                    case Input_View.TIPO_INPUT.VERIFICA_OBS_CLIENTE:
                    case Input_View.TIPO_INPUT.EDITAR_CLI_FOR:
                        // A client search opened from the comanda nickname screen returns the
                        // client there. Otherwise the client is applied to the open sale.
                        if (inputView.isApelidoComandaOrigem)
                            apelidoComandaOrigem.informaClienteForComanda(inputView.selCliente);
                        else
                            vendaRapidaView.informaCliente(inputView.selCliente, true, false);
                        break;
                    case Input_View.TIPO_INPUT.SEARCH_CLIENTE_TO_DELIVERY:
                    case Input_View.TIPO_INPUT.SEARCH_EDIT_CLIENTE_FOR_DELIVERY:
                    case Input_View.TIPO_INPUT.EDITAR_CLI_FOR_TO_DELIVERY:
                    vendaRapidaView.informaCliente(inputView.selCliente, true);

                        // Unless the terminal charges a typed delivery fee, the movement is marked
                        // as delivery with 0. In typed-fee mode, a new prompt opens, and its
                        // SOLICITA_VALOR_DELIVERY confirmation applies the amount.
                        if (!Entity.Login.get.Gourmet.Tipo_Cobranca_Taxa_Entrega.Equals((int)Gourmet_Config.COBRANCA_TAXA_ENTREGA.DigitarValor))
                            vendaRapidaView.setMovimentoAsDelivery(0);
                        else
                            callInputSolicitaValorDelivery(vendaRapidaView.selObject);
                        break;
                    case Input_View.TIPO_INPUT.APLICA_DESCONTO_ITEM:
                        vendaRapidaView.aplicaDescontoItem();
                        break;
                    case Input_View.TIPO_INPUT.APLICA_DESC_ACRESC_MOVIMENTO:
                        vendaRapidaView.aplicaDescAcrescMovimento();
                        break;
                    case Input_View.TIPO_INPUT.ENTRADA_CAIXA:
                        mesaView.entradaCaixa(inputView.TecladoLogin.spinEdit.getDecimalValue());
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_ENTRADA_CAIXA:
                        if (inputView.Permitido)
                            mesaView.callEntradaCaixa(func);
                        break;
                    case Input_View.TIPO_INPUT.RETIRADA_CAIXA:
                        mesaView.retiradaCaixa(inputView.TecladoLogin.spinEdit.getDecimalValue());
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_RETIRADA_CAIXA:
                        if (inputView.Permitido)
                            mesaView.callRetiradaCaixa(func);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_ABRIR_GAVETA:
                        if (inputView.Permitido)
                            mesaView.abrirGaveta(func);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_RESUMO_CAIXA:
                        if (inputView.Permitido)
                            BLL.Financeiro_Caixa_MovBLL.printResumoCaixa(func);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_NFCE:
                        if (inputView.Permitido)
                            callInputJustificarCancelNFCe(func);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_CFE:
                        if (inputView.Permitido)
                            vendaRapidaView.cancelaCFe(func);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_TAXA_DELIVERY:
                        if (inputView.Permitido)
                            vendaRapidaView.callCancelarTaxaDelivery(func);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_DELIVERY:
                        if (inputView.Permitido)
                            vendaRapidaView.callCancelarDelivery(func);
                        break;
                    case Input_View.TIPO_INPUT.SEARCH_CLIENTE_GERAR_CREDITO:
                    case Input_View.TIPO_INPUT.EDITAR_CLI_FOR_GERAR_CREDITO:
                        // Client search and edit for credit lead to a second prompt for the
                        // amount. Its GERAR_CREDITO_CLIENTE confirmation credits the client held
                        // on that prompt.
                        callInputGerarCreditoCliente(inputView.selCliente);
                        break;
                    case Input_View.TIPO_INPUT.GERAR_CREDITO_CLIENTE:
                        // decimal.Parse reads the display text in the current culture, so the
                        // group and decimal separators shown must match it.
                        mesaView.gerarCreditoCliente(decimal.Parse(inputView.TecladoLogin.spinEdit.DisplayText), inputView.selCliente);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_GERAR_CREDITO_CLIENTE:
                        if (inputView.Permitido)
                            mesaView.callGerarCreditoCliente(func);
                        break;
                    case Input_View.TIPO_INPUT.PAGAMENTO_CREDITO_CLIENTE:
                        vendaRapidaView.verifTelaRecebimentoIsLoaded();
                        vendaRapidaView.recebUI.efetuaPagamentoBD(inputView.credClienteUI.valorPago);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_CONSULTAR_MOVIMENTOS:
                        if (inputView.Permitido)
                            mesaView.buscaVendas();
                        break;
                    case Input_View.TIPO_INPUT.JUSTIFICAR_CANCELAMENTO_NFCE:
                        // The justification text and the employee who granted cancellation are
                        // passed together, so the NFC-e cancellation is recorded against that
                        // employee.
                        vendaRapidaView.cancelaNFCe(inputView.txtObs.Text, func);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_DESEFETIVAR_MOVIMENTO:
                        if (inputView.Permitido)
                            vendaRapidaView.desefetivarMovimentos(vendaRapidaView.selObject.Ide.isNotEmpty());
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_DELIVERY_TELA_GERENCIAR_DELIVERY:
                        if (inputView.Permitido)
                            deliveryManagementView.cancelaDelivery(func);
                        break;
                    case Input_View.TIPO_INPUT.CONFIRMA_CANCELAR_DELIVERY:
                        if (inputView.simNaoInformado.Equals(Util.Enumerators.SimNao.Sim))
                            deliveryManagementView.callCancelaDelivery();
                        break;
                    case Input_View.TIPO_INPUT.GERAR_TEF:
                        vendaRapidaView.verifTelaRecebimentoIsLoaded();
                        vendaRapidaView.recebUI.salvaPagamento();
                        break;
                    case Input_View.TIPO_INPUT.RETIRADA_COM_CONTA:
                        {
                            mesaView.retiradaCaixaComContaPaga(inputView.selFornecedor, inputView.selPlanoConta, inputView.txtDescricao.Text, inputView.txtValorTotal.getDecimalValue());
                        }
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_RETIRADA_CAIXA_COM_CONTA:
                        if (inputView.Permitido)
                            mesaView.callRetiradaCaixaComContaPaga(func);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO:
                        if (inputView.Permitido)
                            callNewPedido(vendaRapidaView.selObject);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_ACESSAR_PEDIDO_EM_ESPERA:
                        if (inputView.Permitido)
                            callTelaPedidosEmEspera(vendaRapidaView.selObject);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_AO_BUSCAR_VENDA:
                        if (inputView.Permitido)
                            callOpenBuscarVendas(vendaRapidaView.selObject);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_LANCAMENTO:
                        if (inputView.Permitido)
                            vendaRapidaView.closeAndRetornaInicio();
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_INICIO:
                        if (inputView.Permitido)
                            vendaRapidaView.callLogin();
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_MESA:
                        vendaRapidaView.abrirMesa();
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_PEDIDOS_ESPERA:
                        vendaRapidaView.callPedidosEmEspera();
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_ABRIR_MESA:
                        callVendaRapidaUI(mesaView.selObject);
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_ABRIR_MESA_SEARCH_COMANDA:
                        vendaRapidaView.configInicial(vendaRapidaView.selMesa);
                        break;
                    case Input_View.TIPO_INPUT.LiberaAbrirComandaVazia:
                        // Prefers the comanda nickname screen when one started the flow. Otherwise
                        // it tells the sale screen that opening an empty comanda was granted.
                        if (apelidoComandaOrigem != null)
                            apelidoComandaOrigem.informaClienteForComandaLiberado();
                        else
                            vendaRapidaView.informaClienteComandaVaziaLiberado();
                        break;
                    case Input_View.TIPO_INPUT.LiberaLancaPrimeiroItem:
                        vendaRapidaView.lancaPrimeiroItemLiberado();
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_ABRIR_PEDIDO:
                        callVendaRapidaUI(callDelivery: false);
                        break;
                    case Input_View.TIPO_INPUT.INFORMA_QTDE_REPETIR_PRODUTO:
                    case Input_View.TIPO_INPUT.INFORMA_PESO_BALANCA_REPETIR_PRODUTO:
                        callInformaQtdeRepetirProduto();
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_CONSULTA_NOTAS_EM_CONTINGENCIA:
                        if (inputView.Permitido)
                            callTelaNotasContingencia();
                        break;
                    case Input_View.TIPO_INPUT.RESERVA_MESA:
                    case Input_View.TIPO_INPUT.LIBERA_RESERVA_MESA:
                        vendaRapidaView.checkReservaMesa();
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_PERMISSAO_RESERVAR_MESA:
                    case Input_View.TIPO_INPUT.LIBERA_PERMISSAO_EDITAR_RESERVA_MESA:
                        if (inputView.Permitido)
                            callInputReservaMesa();
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_PERMISSAO_FINALIZAR_RESERVA_MESA:
                        if (inputView.Permitido)
                            inputView.callLiberaReservaMesa(false);
                        break;
                    case Input_View.TIPO_INPUT.INFORMA_VALOR_FRETE:
                        vendaRapidaView.informaValorFretePrerecebimento(inputView.TecladoLogin.spinEdit.getDecimalValue());
                        break;
                    case Input_View.TIPO_INPUT.SOLICITA_VALOR_DELIVERY:
                        vendaRapidaView.setMovimentoAsDelivery(inputView.TecladoLogin.spinEdit.getDecimalValue());
                        break;
                    case Input_View.TIPO_INPUT.LIBERA_CANCELAR_TRANSITO_DELIVERY:
                        if (inputView.Permitido)
                            vendaRapidaView.callCancelTransitoDelivery();
                        break;
                    case Input_View.TIPO_INPUT.CADASTRAR_AREA_ENTREGA:
                        callInputEditClienteToDelivery(clienteDelivery, inputView.Permitido);
                        break;
                    case Input_View.TIPO_INPUT.BuscarMovimentoComEncomenda:
                        if (inputView.Permitido)
                            mesaView.callBuscarEncomendas();
                        break;
                    case Input_View.TIPO_INPUT.InformaGarcom:
                        callMesaSearch(1);
                        break;
                    case Input_View.TIPO_INPUT.CancelarKit:
                        if (inputView.simNaoInformado.Equals(Util.Enumerators.SimNao.Sim))
                            vendaRapidaView.callCancelamentoItem();
                        break;
                    case Input_View.TIPO_INPUT.BuscaProduto:
                        if (inputView.Permitido)
                        {
                            // Logs the granted product lookup, opens the product search, then runs
                            // it with whatever is in the sale screen's barcode field, so the user
                            // sees results at once.
                            Entity.Tela tela = Entity.Tela.NaoPermiteConsultaProdutos;
                            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, tela.logPermitiu("Liberou a consulta de produtos"), tela);
                            vendaRapidaView.principal.callInputSearchProduto();
                            inputView.searchProduto(vendaRapidaView.classifcMercView.getTxtBarcodeValue());
                        }

                        break;
                    case Input_View.TIPO_INPUT.LiberaFormaPagamentoCliente:
                        vendaRapidaView.recebUI.efetuaPagamentoBD(vendaRapidaView.recebUI.txtValor.getDecimalValue());
                        break;
                    case Input_View.TIPO_INPUT.InformaQtdeAlterarProduto:
                    case Input_View.TIPO_INPUT.InformaPesoAlterarProduto:
                        callAlterarQtdeProduto();
                        break;
                    case Input_View.TIPO_INPUT.LiberarReimprimirMesa:
                        if (inputView.Permitido)
                            BLL.MovimentoBLL.imprimeMovimentoNasAreasDeImpressaoAndLancaKds(vendaRapidaView.selObject, Entity.Login.get.Gourmet.AreasImpressao, 
                                                                                        false, true, true);
                        break;
                }

                // Clears the granting employee on whichever input view is current after the
                // handler ran, so a later permission prompt cannot reuse an earlier grant.
                inputView.selFuncionarioLiberou = new Funcionario();
            }
            catch (Exception e)
            {
                setResult(e);
            }
            finally
            {
                // Runs after success or failure, and refocuses the barcode field. The quantity
                // case also passes the flag set above.
                if (vendaRapidaView != null)
                    vendaRapidaView.setTxtBarCode(false, true, true, blnCloseCash, true);
            }
        }

        /// <summary>
        /// Repeats the selected item with the typed quantity, after validating that it may be
        /// repeated. A whole-unit product is duplicated with its related items in one transaction.
        /// A fractional product goes through addItem with the typed amount. Afterwards the list and
        /// total are refreshed, and the most recently changed line of that product is checked for
        /// kitchen printing.
        /// </summary>
        private void callInformaQtdeRepetirProduto()
        {
            try
            {
                BLL.Movimento_ProdutoBLL.isValidForRepetirItemOrAlterarQtdeItem(vendaRapidaView.selMov_Prod, vendaRapidaView.selObject);

                bool fracionado = vendaRapidaView.selMov_Prod.Produto.Fracionado;

                if (!fracionado)
                    BLL.Movimento_ProdutoBLL.createMovProdWithRelacionadosTransaction(vendaRapidaView.selMov_Prod, vendaRapidaView.selObject, qtde: inputView.TecladoLogin.spinEdit.getDecimalValue());
                else vendaRapidaView.addItem(qtdeProduto: inputView.TecladoLogin.spinEdit.getDecimalValue());

                vendaRapidaView.fillItens();
                vendaRapidaView.fillValorTotalVenda();
                BLL.MovimentoBLL.verificaNecessidadeDeImpressaoAposSelecaoDeItem(vendaRapidaView.selObject, vendaRapidaView.selObject.ProdutosOnlyEntradaSaida.Where(i => i.Produto__Ide.Equals(vendaRapidaView.selMov_Prod.Produto__Ide)).OrderByDescending(i => i.DataAlteracao).FirstOrDefault());
                vendaRapidaView.callCloseSelectedItem();
            }
            catch
            {
                throw;
            }
        }

        public void callTelaNotasContingencia()
        {
            // Opens the contingency note list without a second permission check, because callers
            // reach it only after a granted prompt.
            using (ContingenciaUI form = new ContingenciaUI(showVisualizar: true, validatePermissao: false, tipo: Entity.Keys.TIPO.TabletPDV) { Owner = GetWindow(this) })
                form.ShowDialog();
        }

        /// <summary>
        /// Handles a cancelled prompt. If the prompt came from the comanda nickname screen, control
        /// returns to that screen and the main layout is not restored. Otherwise the main layout
        /// returns and, depending on the input type, the item commission is recalculated or the
        /// theme of the screen that opened the prompt is restored. The barcode field is always
        /// re-armed.
        /// </summary>
        public void cancelAndCloseInput()
        {
            if (inputView.isApelidoComandaOrigem)
            {
                configInputView(apelidoComandaOrigem);
                return;
            }

            showLayoutTelas();

            try
            {
                switch (inputView.Tipo)
                {
                    case Input_View.TIPO_INPUT.APLICA_DESCONTO_ITEM:
                        vendaRapidaView.recalculaComissaoItemSelecionado();
                        break;
                    case Input_View.TIPO_INPUT.INFORMA_OBS_MOVIMENTO:
                        {
                            changeTheme(Theme.Blue);
                            break;
                        }
                    case Input_View.TIPO_INPUT.INFORMA_OBS_ADICIONAL:
                    case Input_View.TIPO_INPUT.INFORMA_OBS_ITEM_KIT:
                        {
                            changeTheme(Theme.Green);
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                setResult(e);
            }
            finally
            {
                if (vendaRapidaView != null)
                    vendaRapidaView.setTxtBarCode();

                // After a cancelled discount or surcharge on the whole movement, focus returns to
                // the options panel.
                if (inputView.Tipo.Equals(Input_View.TIPO_INPUT.APLICA_DESC_ACRESC_MOVIMENTO))
                    vendaRapidaView.setOpcoesViewFocus();
            }
        }

        #region inicia timer
        /// <summary>
        /// Created only once. The interval and handler are attached only when the configured
        /// minutes are positive, for example 5 gives a 5-minute interval. With 0, the timer exists
        /// but never ticks anything, and runTimer never starts it.
        /// </summary>
        public void configTimer()
        {
            if (timer == null)
            {
                timer = new DispatcherTimer();

                int timerInMinutes = Entity.Login.get.Gourmet.Intervalo_Em_Minutos_Para_Limpar;

                if (timerInMinutes > 0)
                {
                    timer.Interval = new TimeSpan(0, timerInMinutes, 0);
                    timer.Tick += OnTimedEvent;
                }
            }
        }

        /// <summary>
        /// Stop followed by Start restarts the countdown from zero. Calling this after user
        /// activity postpones the idle reset by a full interval. It only runs when order clearing
        /// is allowed and an interval is set.
        /// </summary>
        public void runTimer()
        {
            if (Entity.Login.get.Gourmet.Permite_Limpar_Pedido)
                if (Entity.Login.get.Gourmet.Intervalo_Em_Minutos_Para_Limpar > 0)
                    if (timer != null)
                    {
                        timer.Stop();
                        timer.Start();
                    }
        }

        /// <summary>
        /// Resets the sale screen to a new order only when it is loaded and idle: no options,
        /// check, receipt, selected-item or table-picker panel and no visible prompt, and a seller
        /// or table is chosen. Otherwise the countdown restarts and the check repeats after another
        /// interval.
        /// </summary>
        public void OnTimedEvent(object sender, EventArgs e)
        {
            try
            {
                bool retunrFilterNull = vendaRapidaView.IsLoaded
                                        && !vendaRapidaView.layOutrasOpcoes.Visibility.Equals(Visibility.Visible)
                                        && !vendaRapidaView.layMesaEmConferencia.Visibility.Equals(Visibility.Visible)
                                        && !vendaRapidaView.layClassMercadReceb.Children.Contains(vendaRapidaView.recebUI)
                                        && !vendaRapidaView.laySelectedItem.Visibility.Equals(Visibility.Visible)
                                        && (vendaRapidaView.selecionaMesaUI == null || !vendaRapidaView.selecionaMesaUI.Visibility.Equals(Visibility.Visible))
                                        && !(inputView.Visibility.Equals(Visibility.Visible) && inputView.IsVisible)
                                        && (!vendaRapidaView.selVendedor.Codigo.Equals(0) || !vendaRapidaView.selMesa.Ide.Equals(Guid.Empty));

                if (retunrFilterNull)
                {
                    timer.Stop();
                    callVendaRapidaUI(callDelivery: false);
                }
                else runTimer();
            }
            catch (Exception ex)
            {
                setResult("Erro: " + ex.getExceptionMessage());
            }
        }
        #endregion

        #region
        /// <summary>
        /// Loads terminal settings and fills the footer with branch code, serial, version, data
        /// source and today's date, hiding the movement icons. Failures here only show a message.
        /// The self-service serial check runs outside the try, so its exception reaches the
        /// constructor and shuts the application down.
        /// </summary>
        public void setConfig()
        {
            try
            {
                Gourmet_ConfigBLL.setConfig();

                Entity.Login.get.AppVersion = VersionMibeVio.version();
                
                bFilial.Content = "Filial " + Entity.Login.get.Filial.Codigo;
                bSerial.Content = BLL.KeysBLL.getSerial(Keys.TIPO.Principal).Serie;
                bVersion.Content = VersionMibeVio.versionAndCodeName();
                bDatabase.Content = Entity.ArqID.getArqIdDataSource();
                bData.Content = DateTime.Now.ToShortDateString();
                bSeq.IsVisible = false;
                bFinanceiro.IsVisible = false;
                bPrint.IsVisible = false;
                bLiberar.IsVisible = false;
            }
            catch (Exception ex)
            { setResult(ex.getExceptionMessage());
            }
            hasSerialAutoatendimento();
        }

        public static void hasSerialAutoatendimento()
        {
            Entity.Login.get.Gourmet?.setModoAtual();

            // A self-service terminal must have a self-service serial. Without one, a message box
            // appears and ExceptionFP is thrown, so startup cannot continue.
            if (Entity.Login.get.Gourmet?.isModoAutoatendimento() == true && BLL.KeysBLL.getSerial(Keys.TIPO.SerialAutoatendimento).Serie.isEmpty())
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show("Terminal ativo como autoatendimento e sem serial de autoatendimento");
                throw new ExceptionFP("Terminal ativo como autoatendimento e sem serial de autoatendimento");
            }
        }

        /// <summary>
        /// Validates the main and tablet serials and then the licensed seats. For example, 3
        /// licensed seats with 3 active users fails the greater-than test, so the active-users
        /// dialog opens and this terminal is not registered. With 4 seats, the terminal is added as
        /// active. The splash is closed before any dialog and on any failure, and the error is
        /// rethrown.
        /// </summary>
        public void validSerial()
        {
            bool usuariosOk = true;

            if (!DXSplashScreen.IsActive)
                DXSplashScreen.Show<MibeVio.SplashScreen_View>();

            DXSplashScreen.SetState("Validando Serial...");

            try
            {
                BLL.KeysBLL.validSerial(Keys.TIPO.Principal);
                BLL.KeysBLL.validSerial(Keys.TIPO.TabletPDV);

                if (!(BLL.KeysBLL.countRedes(Keys.TIPO.TabletPDV) > BLL.Usuarios_AtivosBLL.countItems(Keys.TIPO.TabletPDV)))
                {
                    usuariosOk = false;

                    if (DXSplashScreen.IsActive)
                        DXSplashScreen.Close();

                    MibeVio.Configuracoes.Usuarios_AtivosUI usuarios_AtivosUI =
                          new MibeVio.Configuracoes.Usuarios_AtivosUI(Keys.TIPO.TabletPDV);
                    usuarios_AtivosUI.ShowDialog();
                }

                if (usuariosOk)
                    BLL.Usuarios_AtivosBLL.insertCurrent(Keys.TIPO.TabletPDV);
            }
            catch
            {
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();
                throw;
            }
        }

        public void checandoRegistro()
        {
            if (!DXSplashScreen.IsActive)
                DXSplashScreen.Show<MibeVio.SplashScreen_View>();

            DXSplashScreen.SetState("Checando Registro...");

            try
            {
                int dias = BLL.KeysBLL.countDiasParaRegistro();

                // The registration dialog opens when dias is -1 or more, for example -1 or 10, and
                // is skipped at -2 or below. Any failure shuts the application down.
                if (!(dias < -1))
                {
                    if (DXSplashScreen.IsActive)
                        DXSplashScreen.Close();

                    RegistroUI registroUI = new RegistroUI(dias);
                    registroUI.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();

                setResult(ex.getExceptionMessage()
                            + " \nGourmet verificar registro. O sistema será encerrado.");
                Application.Current.Shutdown();
            }
        }

        public void checandoLiberacao()
        {
            if (DXSplashScreen.IsActive)
                DXSplashScreen.SetState("Verificando liberação de uso");

            try
            {
                int dias = BLL.KeysBLL.countDias_Liberacao();

                // Nothing is shown when more than 7 days remain. With 7 or fewer, the warning
                // opens when the user's permission allows it. With a negative count, meaning
                // already expired, it opens regardless, for example -2. Errors shut the
                // application down, and the splash is closed on every path.
                if (!(dias > 7))
                {
                    if (DXSplashScreen.IsActive)
                        DXSplashScreen.Close();

                    if (BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.Nao_Exibir_Aviso_Vencimento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) || dias < 0)
                    {
                        Liberacao_AvisoUI liberacao_AvisoUI =
                              new Liberacao_AvisoUI(dias) { Owner = GetWindow(this) };
                        liberacao_AvisoUI.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();

                setResult(ex.getExceptionMessage()
                            + " \nGourmet verificar liberação. O sistema será encerrado.");
                Application.Current.Shutdown();
            }

            if (DXSplashScreen.IsActive)
                DXSplashScreen.Close();
        }
        #endregion
        #endregion
        #endregion

        #region footer
        /// <summary>
        /// Updates the footer from a movement. The sequence item appears only when the movement has
        /// an Ide, and holds the full Ide in its tooltip. The print item appears only when a note
        /// number exists. The financial and release items follow their flags. Calling it with a new
        /// Movimento hides these items.
        /// </summary>
        public void setIconsFooter(Movimento selObject)
        {
            bSeq.IsVisible = (selObject.Ide.Equals(Guid.Empty) ? false : true);
            bSequencia.ToolTip = selObject.Ide.ToString();
            bSequencia.Content = selObject.Sequencia.ToString();

            bPrint.IsVisible = (selObject.Dados_NFe.Numero_Nota > 0 ? true : false);
            bPrt.Content = selObject.Dados_NFe.NFe_Situacao + " - "
                            + selObject.Dados_NFe.Numero_Nota.ToString();

            bFinanceiro.IsVisible = selObject.EfetivadoFinanceiro;
            bFinanc.Content = "Efetivado em " + selObject.EfetivadoFinanceiroData.ToShortDateString() +
                                " por " + selObject.EfetivadoFinanceiroPor.ToString();

            bLiberar.IsVisible = selObject.Liberou_Saida;
            bLiberarVenda.Content = "Saída liberada por " + selObject.Liberou_User.Apelido;
        }

        private void bSequencia_ItemDoubleClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Copies the movement Ide kept in the tooltip, not the displayed sequence number.
                BLL.CommonBLL.enviarClipboard(bSequencia.ToolTip.ToString());
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }
        #endregion

        #region fin_caixa

        #region delivery
        /// <summary>
        /// Read the ternary as: when the sale screen is visible, has a saved movement and that
        /// movement is in the list (or no list is given), the result is whether it is effective.
        /// Otherwise it is true. For example, an open non-effective sale X with a list containing X
        /// gives false. A list without X, or a hidden sale screen, gives true.
        /// </summary>
        public bool isValidChangeStatusDelivery(List<Movimento> movimentos = null)
        {
            return vendaRapidaView?.IsVisible == true
                   && !vendaRapidaView.selObject.Ide.isEmpty()
                   && (movimentos == null || movimentos.Any(i => i.Ide.Equals(vendaRapidaView.selObject.Ide)))
                       ? vendaRapidaView.selObject.Ide.isNotEmpty() && vendaRapidaView.selObject.isEfetivado()
                       : true;
        }
        #endregion

        #region ModoContingencia
        public bool modoContingencia()
        {
            // Remaining time is the configured hours minus the time since activation. For example,
            // a 2-hour setting started 30 minutes ago shows "01:30h". When the mode is off or time
            // has run out, it resets the start time, hides the label, stops the countdown and
            // returns false. sendDfe calls this to decide whether to send in contingency.
            TimeSpan tempoEmContigencia = TimeSpan.FromHours(Entity.Login.get.Gourmet.Timer_Modo_Contingencia) - (DateTime.Now - HoraModoContingencia);
            bContingencia.Content = tempoEmContigencia.ToString(@"hh\:mm") + "h";

            if (HoraModoContingencia.isDefaultDate() || tempoEmContigencia <= TimeSpan.Zero)
            {
                HoraModoContingencia = Tool.getDefaultDateTime();
                bContingencia.IsVisible = false;
                aTimer?.Stop();
                return false;
            }
            else return true;
        }

        /// <summary>
        /// Turns contingency mode on or off. The configured duration is validated first, so an
        /// unconfigured terminal only gets a status bar message. Switching on stores the current
        /// time, shows the full duration and starts the minute timer. Switching off stores the 1900
        /// marker and stops the timer.
        /// </summary>
        public void toggleModoContingencia()
        {
            var tScheduleModoContingencia = TimeSpan.FromHours(Entity.Login.get.Gourmet.Timer_Modo_Contingencia);

            try
            {
                isValidModoContingencia();

                if (HoraModoContingencia == new DateTime(1900, 01, 01))
                {
                    HoraModoContingencia = DateTime.Now;
                    bContingencia.IsVisible = true;
                    bContingencia.Content = tScheduleModoContingencia.ToString(@"hh\:mm") + "h";
                    setTimer();
                }
                else
                {
                    HoraModoContingencia = new DateTime(1900, 01, 01);
                    bContingencia.IsVisible = false;
                    stopTimer();
                }
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        public void isValidModoContingencia()
        {
            if (Entity.Login.get.Gourmet.Timer_Modo_Contingencia == 0)
                throw new ExceptionFP("Tempo em contingência não configurado.");
        }

        private void setTimer()
        {
            // A new timer is created on each activation, and stopTimer stops the instance stored
            // here.
            aTimer = new DispatcherTimer();
            aTimer.Tick += aTimer_Tick;
            aTimer.Interval = new TimeSpan(0, 1, 0);
            aTimer.Start();
        }

        private void stopTimer()
        {
            aTimer.Stop();
        }

        private void aTimer_Tick(object source, EventArgs e)
        {
            // Each minute refreshes the remaining-time label. Expiry switches the mode off through
            // modoContingencia.
            modoContingencia();
        }
        #endregion
        #endregion

        public void fillMovimento(Movimento mov)
        {
            callVendaRapidaUI(mov.Ide);
        }

        public bool callMensagemYesNo(string mensagem)
        {
            // Returns true only when Yes is chosen. Closing the dialog by any other means counts
            // as No.
            return WinUIMessageBox.Show(Window.GetWindow(this), string.Empty, mensagem, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.None, MessageBoxOptions.None).Equals(MessageBoxResult.Yes);
        }

        public bool callMensagemInformacao(string mensagem)
        {
            return WinUIMessageBox.Show(Window.GetWindow(this), string.Empty, mensagem, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.None, MessageBoxOptions.None).Equals(MessageBoxResult.OK);
        }

        /// <summary>
        /// Requires a saved movement. With an empty or valid situation, the items are loaded once
        /// and the send dialog runs, in contingency if the mode is active; the returned movement
        /// replaces the local one. With a situation of "in typing" or "rejected", the flow goes to
        /// permission-checked printing. Any other situation throws. A client-credit receipt may
        /// follow for the final movement.
        /// </summary>
        public void sendDfe(Entity.Movimento selMovimento, Entity.Movimento_NFe.MODELO modeloDfe, bool printSeq, UserControl inputViewPai)
        {
            if (selMovimento.Ide.isNotEmpty())
            {
                selMovimento.setTipo_NFe_Emissao = modeloDfe;

                if (string.IsNullOrEmpty(selMovimento.Dados_NFe.NFe_Situacao) || selMovimento.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.Valido.toStringDescription()))
                {
                    if (!selMovimento.Items_Carregados)
                    {
                        selMovimento.Items_Carregados = true;
                        BLL.MovimentoBLL.loadProdutosToGourmet(selMovimento);
                    }

                    SaidaUI_EnviarNFe enviarForm = new SaidaUI_EnviarNFe(selMovimento, autoclose: true, naoimprimir: Entity.Login.get.Gourmet.NaoImprimirNFCeAuto, enviarContingencia: modoContingencia(), printMovSequencia: printSeq)
                    {
                        Owner = GetWindow(this)
                    };
                    enviarForm.ShowDialog();

                    selMovimento = enviarForm.selObject;
                }
                else
                {
                    if (new string[] { Movimento_NFe.SITUACAO.EmDigitacao.toStringDescription(), Movimento_NFe.SITUACAO.Rejeitado.toStringDescription() }.Contains(selMovimento.Dados_NFe.NFe_Situacao))
                        checkPermissaoImpressaoNfceCfe(selMovimento, inputViewPai);
                    else
                        throw new ExceptionFP("Documento fiscal deve estar autorizado para impressão");
                }

                BLL.MovimentoBLL.checkPrintComprovanteCreditoCliente(selMovimento, Entity.Login.get.CaixaMov);
            }
            else throw new ExceptionFP("Encontre ou grave uma sequência antes");
        }

        public void callConfirmRetornoDelivery(List<Movimento> listMovimentos, UserControl inputViewPai)
        {
            try
            {
                // Effective delivery and document sending share one splash. On failure it is
                // hidden, the error is rethrown to the caller, and the finally block hides it
                // again.
                MibeVio.App.initializeSplashScreen("Efetivando entregas...");
                listMovimentos = BLL.MovimentoBLL.efetivarDeliveryTransaction(listMovimentos);
                sendDfeFromMovimentos(listMovimentos, inputViewPai);
            }
            catch
            {
                CommonVr.hideSplashScreen();
                throw;
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        private void sendDfeFromMovimentos(List<Movimento> listMovimentos, UserControl inputViewPai)
        {
            // Sending is allowed when the situation is empty or valid.
            List<string> list = new List<string> { string.Empty, Movimento_NFe.SITUACAO.Valido.toStringDescription() };

            foreach (Movimento mov in listMovimentos)
            {
                // NFC-e is checked first, then CF-e. The else-if sends at most one document per
                // movement. Each needs an effective movement, an allowed situation, and either the
                // matching automatic print setting or an active payment whose method sends that
                // document by itself.
                if (mov.Efetivado
                    && list.Contains(mov.NFCe.NFe_Situacao)
                    && (Entity.Login.get.Gourmet.ImprimeMovAuto.Equals(Entity.Enumerators.TipoImpressaoAutomaticaMovimento.Nfce.toInt())
                        || mov.FinanceiroOnlyAtivos.Where(i => i.Forma_Pagamento.SelfSendNfce).Any()))
                    sendDfe(mov, Movimento_NFe.MODELO.NFCe, true, inputViewPai);

                else if (mov.Efetivado
                    && list.Contains(mov.CFe.NFe_Situacao)
                    && (Entity.Login.get.Gourmet.ImprimeMovAuto.Equals(Entity.Enumerators.TipoImpressaoAutomaticaMovimento.Cfe.toInt())
                        || mov.FinanceiroOnlyAtivos.Where(i => i.Forma_Pagamento.SelfSendCfe).Any()))
                    sendDfe(mov, Movimento_NFe.MODELO.CFe, true, inputViewPai);
            }
        }

        public void printConferenciaFromList(List<Movimento> listMovimentos)
        {
            try
            {
                // An empty list shows a message. Each movement is reloaded before printing. A
                // failure or a cancelled printer choice stops the remaining prints, and the error
                // appears in the status bar.
                if (!listMovimentos.Any()) throw new ExceptionFP("Nenhum item encontrado.");
                foreach (Movimento movimento in listMovimentos)
                    printConferencia(BLL.MovimentoBLL.get(movimento.Ide));
            }
            catch (Exception ex)
            {
                setResult(ex);
            }
        }

        public void callMonitorDelivery()
        {
            try
            {
                // Looks for an open delivery monitor among the application's windows, so that at
                // most one is opened from here and an existing one is brought to front.
                MonitorDeliveryUI monitorDelivery = Application.Current.Windows
                                                                       .OfType<MonitorDeliveryUI>()
                                                                       .FirstOrDefault();
                if (monitorDelivery == null)
                    using (this.monitorDeliveryUi = new MonitorDeliveryUI(Principal.GetWindow(this)))
                        this.monitorDeliveryUi.Show();
                else monitorDelivery.Activate();

                // Usage is recorded whether the monitor was opened or reactivated.
                BLL.AnalyticsBLL.saveAnalytics(Tela.NaoPermiteAbrirMonitorDeliveryPDV);
            }
            catch (Exception ex)
            {
                setResult(ex);
            }
        }

        public void centerOnScreen()
        {
            double screenWidth = SystemParameters.PrimaryScreenWidth;
            double workWidth = this.Width;
            // Only in the opening mode that hides the lower bar, and only when the window is
            // narrower than the primary screen. For example, a 1920 screen and a 1280 window give
            // Left = 320. The vertical position is left unchanged.
            if (Entity.Login.get.Gourmet.Modo_AberturaGourmet.Equals(Gourmet_Config.MODO_ABERTURA.HabilitadoOcultarAbaInferior.toInt())
                && workWidth < screenWidth)
            {
                double calc = ((screenWidth - workWidth) / 2);
                this.Left = calc;
            }
        }

        /// <summary>
        /// Returns from the input area to the screen that started it. A sale screen shows the
        /// current sale view. A table screen reopens the management options with the instalment
        /// screen. Any other control is hosted in the input area itself.
        /// </summary>
        public void configInputView(UserControl userControl)
        {
            grpUserControl.Visibility = Visibility.Collapsed;
            layInput.Visibility = Visibility.Visible;
            layInput.Children.Clear();

            if (userControl is Venda_RapidaUI)
                showVendaRapidaUI();
            else if (userControl is Mesa_View)
                showCarneRapido(userControl);
            else
                layInput.Children.Add(userControl);
        }

        public void showCarneRapido(UserControl userControl)
        {
            showLayoutTelas();

            // The stored table screen is preferred, and the passed control is used only when none
            // exists yet.
            if (mesaView == null)
                mesaView = userControl as Mesa_View;

            grpUserControl.Visibility = Visibility.Visible;
            layInput.Visibility = Visibility.Collapsed;
            grpUserControl.Children.Clear();
            grpUserControl.Children.Add(mesaView);
            mesaView.callOpcoesGerencias();
            // The instalment screen opens only if the management-options permission was granted.
            if (mesaView.liberarPermissao.Permitido)
                mesaView.callCarneRapido();
        }

        public void showVendaRapidaUI()
        {
            grpUserControl.Visibility = Visibility.Visible;
            layInput.Visibility = Visibility.Collapsed;
            // The auxiliary panels of the sale screen are closed before it is shown again.
            vendaRapidaView.callCloseTelasAuxiliares(false, false, false);
            grpUserControl.Children.Clear();
            grpUserControl.Children.Add(vendaRapidaView);
        }

        public void callChangeOperacao(int codOperacao)
        {
            try
            {
                // Changes the sale's operation in place; the ref lets the BLL replace selObject.
                // Stock is checked unless selling without stock is allowed. If the movement became
                // effective, the setting decides what follows: the table screen, the same movement
                // with effective-state buttons, or the same table (or a fresh order when it has no
                // table number). Otherwise the sale screen is shown again.
                BLL.MovimentoBLL.changeOperacao(ref vendaRapidaView.selObject, BLL.OperacaoBLL.get(codOperacao), !Entity.Login.get.Gourmet.ProdSemEstoque);

                if (vendaRapidaView.selObject.Efetivado)
                {
                    showLayoutTelas();

                    if (Entity.Login.get.Gourmet.AposEfetivar.Equals((int)Gourmet_Config.APOS_EFETIVAR.SelecaoMesa))
                        callMesaSearch();
                    else if (Entity.Login.get.Gourmet.AposEfetivar.Equals((int)Gourmet_Config.APOS_EFETIVAR.PermaneceMovimento))
                    {
                        callVendaRapidaUI(vendaRapidaView.selObject.Ide, false);
                        vendaRapidaView.fillBotoes(COMPORTAMENTO_BOTOES.MOVIMENTO_EFETIVADO);
                    }
                    else if (Entity.Login.get.Gourmet.AposEfetivar.Equals((int)Gourmet_Config.APOS_EFETIVAR.PermaneceMesa))
                    {
                        if (vendaRapidaView.selObject.Movimento_Mesa.Mesa.Numero.isNotZero())
                            callVendaRapidaUI(vendaRapidaView.selObject.Movimento_Mesa.Mesa);
                        else
                            callVendaRapidaUI();
                    }
                }
                else
                    showVendaRapidaUI();
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Usado para validar se kit igual possui a quantidade configurada de adicionais com memso item.
        /// </summary>
        /// <returns>true detectou problema, false se não.</returns>
        public bool beforeCloseItemValidQuantidadeMinimaAdicionaisParaLancarKit()
        {
            // A non-empty message means a kit lacks its minimum add-ons, and the cancel-kit prompt
            // opens. Confirming that prompt cancels the item. Otherwise the item is checked for
            // kitchen printing.
            string messageClassificacaoSemQtdeMinima = BLL.Movimento_ProdutoBLL.validQuantidadeDeAdicionaisParaLancarKit(vendaRapidaView.selMov_Prod, vendaRapidaView.selObject);

            if (messageClassificacaoSemQtdeMinima.isNotEmpty())
                callInputCancelaKitSemQtdeMinimaAdicionais(messageClassificacaoSemQtdeMinima);
            else
                BLL.MovimentoBLL.verificaNecessidadeDeImpressaoAposSelecaoDeItem(vendaRapidaView.selObject, vendaRapidaView.selMov_Prod);

            return messageClassificacaoSemQtdeMinima.isNotEmpty();
        }

        /// <summary>
        /// Prints a stored NFC-e or CF-e once reprint permission is settled. The movement and
        /// parent control are kept in fields so the permission dialog's events can call this method
        /// again. On that second call, validPermissao succeeds if the dialog granted the same
        /// screen and type. Without a grant, the user either enters a barcode password or gets a
        /// LiberarPermissaoUI whose button or key event re-enters here.
        /// </summary>
        public void checkPermissaoImpressaoNfceCfe(Movimento movimento, UserControl inputViewPai)
        {
            this.movimento = movimento;
            this.inputViewPai = inputViewPai;

            if (validPermissao(BLL.MovimentoBLL.getPermissaoReimpressaoByMovimento(movimento), PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) || 
                BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(BLL.MovimentoBLL.getPermissaoReimpressaoByMovimento(movimento), PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                verificaTipoTicket();
            else
            {
                if (Entity.Login.get.Gourmet.UsarSenhaBarras)
                {
                    Venda_RapidaUI_ExigeSenha exigeSenhaUI = new Venda_RapidaUI_ExigeSenha(BLL.MovimentoBLL.getPermissaoReimpressaoByMovimento(movimento));

                    exigeSenhaUI.ShowDialog();

                    if (exigeSenhaUI.blnValidado)
                        verificaTipoTicket();
                }
                else
                {
                    liberarPermissaoUI = new LiberarPermissaoUI(this, inputViewPai,
                                                                                    "Impressão de DF-e",
                                                                                    BLL.MovimentoBLL.getPermissaoReimpressaoByMovimento(movimento),
                                                                                    PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                                                                                    true,
                                                                                    LiberarPermissaoUI.RETORNAR_PARA.INPUT_VIEW_PAI);
                    liberarPermissaoUI.ButtonClick += LiberarPermissaoUI_ButtonClick;
                    liberarPermissaoUI.KeyPress += LiberarPermissaoUI_ButtonClick;
                }
            }
        }

        /// <summary>
        /// Prints according to the document model stored in movimento, then clears the pending
        /// state. It also unhooks the permission dialog so its events can no longer trigger a
        /// print.
        /// </summary>
        public void verificaTipoTicket()
        {
            if (movimento.isNfce())
                BLL.TicketBLL.printNfce(movimento);
            else if (movimento.isCfe())
                BLL.TicketBLL.printCfe(movimento);
            movimento = null;
            inputViewPai = null;

            if (liberarPermissaoUI != null)
            {
                liberarPermissaoUI.ButtonClick -= LiberarPermissaoUI_ButtonClick;
                liberarPermissaoUI.KeyPress -= LiberarPermissaoUI_ButtonClick;
                liberarPermissaoUI = null;
            }
        }

        private void LiberarPermissaoUI_ButtonClick(object sender, EventArgs e) => checkPermissaoImpressaoNfceCfe(movimento, inputViewPai);

        /// <summary>
        /// True only when a permission dialog exists, granted access, and was opened for this exact
        /// screen and permission type.
        /// </summary>
        private bool validPermissao(Tela tela, PermissionValidatorEnumerators.TipoPermissionEnumerator tipo) => liberarPermissaoUI != null && liberarPermissaoUI.Permitido 
                                                                            && liberarPermissaoUI.Tela.Equals(tela) 
                                                                            && liberarPermissaoUI.Tipo.Equals(tipo);

        /// <summary>
        /// Changes the selected item after validating it. A product sold by price takes the typed
        /// number as a price, and any other product as a quantity. The kitchen printing check runs
        /// before the list and total refresh, and the selected-item panel closes last.
        /// </summary>
        private void callAlterarQtdeProduto()
        {
            BLL.Movimento_ProdutoBLL.isValidForRepetirItemOrAlterarQtdeItem(vendaRapidaView.selMov_Prod, vendaRapidaView.selObject);

            if (vendaRapidaView.selMov_Prod.Produto.Venda_Por_Preco)
                BLL.Movimento_ProdutoBLL.atualizaQtdeProdutoByPreco(vendaRapidaView.selObject, vendaRapidaView.selMov_Prod.Ide, vendaRapidaView.principal.inputView.TecladoLogin.spinEdit.getDecimalValue());
            else
                BLL.Movimento_ProdutoBLL.atualizaQtdeProduto(vendaRapidaView.selObject, vendaRapidaView.selMov_Prod.Ide, vendaRapidaView.principal.inputView.TecladoLogin.spinEdit.getDecimalValue());

            BLL.MovimentoBLL.verificaNecessidadeDeImpressaoAposSelecaoDeItem(vendaRapidaView.selObject, vendaRapidaView.selMov_Prod);
            vendaRapidaView.fillItens();
            vendaRapidaView.fillValorTotalVenda();
            vendaRapidaView.callCloseSelectedItem();
        }
    }
}
