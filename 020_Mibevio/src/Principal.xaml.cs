/*
 * Hosts the application's main ribbon window. It builds the section views, shows branch, user,
 * serial, version and database in the status area, and switches the document frame between section
 * and detail views. On first render it starts a background run (work) that syncs news, runs the
 * automatic XML export or pending check, loads pending cards, opens the agenda, updates currency
 * quotes, adjusts expired credits, checks company blocking and sets the banner. That worker writes
 * shared fields (strStatus, strExportXML, passo, datain, datafn, blnProcessXML), and Progress
 * callbacks read them back on the UI thread. Menu handlers open views, windows or external
 * programs behind permission checks; branch and user switches log in again and rebuild views.
 */
#region using directives

using BLL;
using BLL.PlugNotas;
using DevExpress.Xpf.Ribbon;
using Entity;
using Entity.Designer;
using MibeVio.CRM;
using MibeVio.Estoque.TransferenciaUIs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Util.Extensions;
using WpfKb.Controls;

#endregion using directives

namespace MibeVio
{
    public partial class Principal : DXRibbonWindow
    {
        /// <summary>
        /// Section views are built once in the constructor and reused on each section click;
        /// trocarFuncionario replaces the home, commercial and stock instances, while the other
        /// four keep their original objects.
        /// </summary>
        private Configuracoes.MenuUIs.Inicio_View inicioView;
        private Configuracoes.MenuUIs.Comercial_View comercialView;
        private Configuracoes.MenuUIs.Estoque_View estoqueView;
        private Configuracoes.MenuUIs.CRM_View crmView;
        private Configuracoes.MenuUIs.Financeiro_View financeiroView;
        private Configuracoes.MenuUIs.Configuracao_View configuracaoView;
        private Configuracoes.MenuUIs.Outros_View outrosView;

        /// <summary>
        /// Starts empty and is replaced only by fillPendenciaSistema when the user may see pending
        /// items, so callAgendaMibevio passes an empty list when nothing was loaded.
        /// </summary>
        public List<InicioCardView> loPendencias = new List<InicioCardView>();

        /// <summary>
        /// Computed once in the constructor from the branch setting and a permission; work and
        /// asyncComplete read it to decide whether pending cards load at startup.
        /// </summary>
        public bool AutoLoadPendencias = false;
        /// <summary>
        /// Refreshed by fillShowPendencias before each pending load, so a user or branch switch
        /// re-evaluates it for the new login.
        /// </summary>
        public bool allowShowPendencias = false;

        /// <summary>
        /// Read once from the logged-in branch when the window is constructed, so Login.get.Filial
        /// must already be set; every export query and report in this class uses this value.
        /// </summary>
        public Entity.Movimento_NFe.TIPO_DATA_RELATORIO tipoDataRelatorio = (Entity.Movimento_NFe.TIPO_DATA_RELATORIO)Login.get.Filial.TipoDataRelatorio;

        #region Variables - Export Method

        /// <summary>
        /// Chosen in the constructor; when true, processExportXML runs the full export and the
        /// runPendencias branch is never reached.
        /// </summary>
        public bool runExport = false;
        /// <summary>
        /// Used only when runExport is false; its validity check receives runExport as an argument.
        /// </summary>
        public bool runPendencias = false;
        /// <summary>
        /// Becomes true once either export branch starts; only after that do progress callbacks and
        /// the error path forward strExportXML or strStatus to the home view.
        /// </summary>
        public bool blnProcessXML = false;
        /// <summary>
        /// Set by btnUpdatePost and cleared in asyncComplete; while true, work skips the XML export
        /// and always reloads pending cards.
        /// </summary>
        public bool forceUpdate = false;
        /// <summary>
        /// Step text of the export, written by the worker thread and shown by asyncProgress; the
        /// format is the step number followed by "&gt;" and the step label.
        /// </summary>
        public string strExportXML = String.Empty;
        /// <summary>
        /// General status text for the status bar, written by work and shown by both asyncProgress
        /// and asyncComplete.
        /// </summary>
        public string strStatus = String.Empty;

        /// <summary>
        /// Cast to int and passed as the status filter to every XML generation, listing and report
        /// call here; nothing in this class changes it.
        /// </summary>
        private int status = 0;
        /// <summary>
        /// Step counter prefixed to strExportXML; processExportXML resets it to 1, and the
        /// pending-only branch continues from its current value.
        /// </summary>
        private int passo = 0;

        /// <summary>
        /// Both dates stay at this placeholder until processExportXML sets the export period;
        /// processVerificarPendencias and genReportNfseEmitidas read them as fields.
        /// </summary>
        private DateTime datain = new DateTime(1900, 1, 1);
        private DateTime datafn = new DateTime(1900, 1, 1);

        /// <summary>
        /// Movement direction for the listing and XML queries of outgoing documents; entry
        /// documents pass ENTRADA explicitly instead.
        /// </summary>
        private Entity.Movimento.TIPO_MOVIMENTO tipo = Entity.Movimento.TIPO_MOVIMENTO.SAIDA;
        #endregion Variables - Export Method

        /// <summary>
        /// The static constructor runs once before the first window is created and tells the
        /// DevExpress link factory to build a MyBarStaticItemLinkControl for each
        /// MyBarStaticItemLink, so the registration exists before the XAML creates the bar items.
        /// </summary>
        static Principal()
        {
            DevExpress.Xpf.Bars.BarItemLinkControlCreator.Default.RegisterObject(typeof(MyBarStaticItemLink), typeof(MyBarStaticItemLinkControl), link => new MyBarStaticItemLinkControl((MyBarStaticItemLink)link));
        }

        public Principal()
        {
            // Named controls such as bSerial and navBar exist only after InitializeComponent, so
            // it must come first.
            InitializeComponent();
            // Serial, registration and license checks run in OnLoaded, after construction, so the
            // window exists and can own their dialogs.
            Loaded += OnLoaded;

            bSerial.Content = BLL.KeysBLL.getSerial(Keys.TIPO.serial, null).Serie;
            bVersion.Content = Util.VersionMibeVio.versionAndCodeName();
            bDatabase.Content = ArqID.getArqIdDataSource();

            fillBottomTrocarFilialFuncionario();

            navBar.ActiveGroup = navBar.Groups["Inicio"];
            // The full export needs the branch bot flag, a passing negative-permission check and a
            // valid export state; all three must hold.
            runExport = Login.get.Filial.isInicializarBot() && PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.Nao_Permite_Gerar_XML_Automatico, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) && BotXmlBLL.checkValidExportXML();
            // Same first two conditions as runExport, plus a separate validity check that also
            // receives the runExport result.
            runPendencias = Login.get.Filial.isInicializarBot() && PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.Nao_Permite_Gerar_XML_Automatico, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) && BotXmlBLL.checkValidVerificarPendencias(runExport);


            // Each section view gets a reference to this window, through which it can call back
            // into members such as setResult or fillPendenciaSistema.
            inicioView = new Configuracoes.MenuUIs.Inicio_View(this);
            comercialView = new Configuracoes.MenuUIs.Comercial_View(this);
            estoqueView = new Configuracoes.MenuUIs.Estoque_View(this);

            financeiroView = new Configuracoes.MenuUIs.Financeiro_View(this);
            crmView = new Configuracoes.MenuUIs.CRM_View(this);
            outrosView = new Configuracoes.MenuUIs.Outros_View(this);
            configuracaoView = new Configuracoes.MenuUIs.Configuracao_View(this);

            // Both the branch flag and a negative permission must allow it; work later tests
            // isInicializarPendenciasInicio again together with this flag.
            AutoLoadPendencias = Login.get.Filial.isInicializarPendenciasInicio() && PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteCarregarPendenciaNaInicializacao, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

            // Home is the first view; the "I" tag lets btnUpdatePost and trocarFuncionario
            // recognise it, and the margin reset gives section views a zero margin.
            navegateView(inicioView);
            documentFrame.Tag = "I";
            resetFrameNavegationMargem();
        }

        #region initialTask

        /// <summary>
        /// Guards DXRibbonWindow_ContentRendered so the initial run starts from that event only
        /// once.
        /// </summary>
        bool _shown = false;
        /// <summary>
        /// Replaced in startInitialWork by a Progress created on the UI thread; Progress&lt;T&gt;
        /// captures the current synchronization context, so its callback runs on the UI thread.
        /// </summary>
        private static IProgress<int> progressList = new Progress<int>();
        /// <summary>
        /// Holds the running task; callInitialTask returns it instead of starting a second run, and
        /// startInitialWork sets it back to null when done.
        /// </summary>
        private System.Threading.Tasks.Task initialTask;

        /// <summary>
        /// Re-reads the negative permission that decides whether pending cards may be shown, so it
        /// reflects the current user and branch.
        /// </summary>
        private void fillShowPendencias()
        {
            allowShowPendencias = PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteVisualizarPendenciasNaInicializacao, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
        }

        /// <summary>
        /// Called on the worker thread by work and on the UI thread by trocarFilial; when the
        /// permission fails, loPendencias keeps its previous content rather than being cleared.
        /// </summary>
        public void fillPendenciaSistema()
        {
            fillShowPendencias();

            if (allowShowPendencias)
                loPendencias = BLL.Designer.InicioCardViewBLL.listPendenciaSistema();
        }

        /// <summary>
        /// Runs on a thread-pool thread through Task.Run. Every UI access goes through the
        /// Dispatcher or through progress.Report. Any exception ends the run early and is turned
        /// into strStatus, so the task itself completes normally.
        /// </summary>
        private void work(IProgress<int> progress)
        {
            try
            {
                // Lowers the priority of the pool thread running this work so the startup run
                // competes less with the UI thread.
                System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Lowest;

                if (Login.get.Filial.isInicializarNoticia())
                {
                    // Progress<T> posts its callback asynchronously, so asyncProgress shows
                    // whatever strStatus holds when the callback runs, which may already be the
                    // cleared value.
                    strStatus = "Atualizando notícias...";

                    // The reported number is ignored by asyncProgress; each Report call only asks
                    // the UI to redraw from the shared status fields.
                    progress.Report(50);
                    PostBLL.syncPost(forceUpdate);

                    strStatus = String.Empty;

                    progress.Report(50);
                }

                // A forced refresh from btnUpdatePost never repeats the export. Within this class
                // every run after the first is started with forceUpdate set, so the export runs at
                // most once per window.
                if (!forceUpdate)
                {
                    if (Login.get.Filial.isInicializarBot())
                    {
                        strStatus = "Efetuando verificação de exportação de Xml...";
                        processExportXML(progress);
                    }
                }

                // Pending cards load at startup when the branch setting and AutoLoadPendencias
                // both allow it, and always on a forced refresh.
                if ((Login.get.Filial.isInicializarPendenciasInicio() && AutoLoadPendencias) || forceUpdate)
                {
                    fillPendenciaSistema();
                }

                // Cleared on a normal start so the status bar shows nothing; a forced refresh
                // leaves a completion message instead.
                strStatus = forceUpdate ? "Atualização concluída!" : String.Empty;

                // callAgendaMibevio only queues the agenda on the UI thread; it runs after this
                // point, so it receives the loPendencias list filled just above.
                if (PermissionValidatorBLL.valPermissaoBool(Tela.AgendaInicial, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) && Login.get.User.ExibirAgendaInicial)
                {
                    callAgendaMibevio();
                }

                // Quote sync is skipped while the session runs in bridge mode.
                if (Login.get.Filial.SincronizarMoedaCotacao && !Login.get.BridgeOn)
                    MoedaCotacaoBLL.updateCotacoes();

                if (Login.get.Filial.isInicializarAjusteCreditoVencido())
                    Financeiro_ContaBLL.ajustarCreditosVencidos();

                // Can open a modal blocking notice on the UI thread; this worker waits on
                // Dispatcher.Invoke until that dialog closes.
                checkFilialBloqueioPartner();
                // The banner data is read on this worker thread. The inicioView calls are sent to
                // the UI thread through the Dispatcher.
                setBannerPromocional();

                // Final report so asyncProgress shows the last strStatus and export step.
                progress.Report(100);
            }
            catch (Exception ex)
            {
                // ExceptionFP messages are shown as they are; any other exception gets an "Error:
                // " prefix.
                if (ex is Util.Exceptions.ExceptionFP)
                    strStatus = (ex as Util.Exceptions.ExceptionFP).getExceptionMessage();
                else
                    strStatus = "Error: " + ex.getExceptionMessage();

                // The message is copied into the home view's export status only when the bot is on
                // and an export branch had started; Invoke is needed because this catch runs on
                // the worker thread.
                if (Login.get.Filial.isInicializarBot())
                {
                    if (blnProcessXML)
                        this.Dispatcher.Invoke(() => inicioView.setStatusExportXML(strStatus));
                }

                // Reported even on failure so the status bar picks up the error text.
                progress.Report(100);
            }
        }

        /// <summary>
        /// Chooses between the partner's own banner and the default banner and sends the decoded
        /// image to the home view. The partner banner wins only on even days of the month; for
        /// example it shows on the 14th, while on the 15th the default banner is used when its
        /// image is present. Decoding happens on the worker thread, so a bad Base64 string throws
        /// into work's catch.
        /// </summary>
        private void setBannerPromocional()
        {
            Partner partner = PartnerBLL.get();

            // When the partner hides the banner, neither image is loaded, and only the visibility
            // update below runs.
            if (!partner.OcultarBanner)
            {
                Entity.Configs.BannerConfig bannerPartner = BannerBLL.fetchPartnerBannerBackOffice();

                // All five conditions must hold: not flagged ClienteVr, not deleted, the partner's
                // own banner enabled, an even day number and a non-empty image.
                if (!bannerPartner.ClienteVr && !bannerPartner.DeletedPartner && partner.AtivarMeuBanner && DateTime.Now.Day.isPar() && bannerPartner.Imagem.isNotEmpty())        //banner do meu partner (a cada dois dias)
                    this.Dispatcher.Invoke(() => inicioView.handleBannerUpdate(Convert.FromBase64String(bannerPartner.Imagem), bannerPartner.UrlBanner));
                else if (bannerPartner.ImagemBannerVr.isNotEmpty() && !bannerPartner.DeletedVr)                                                             //banner do mibevio
                    this.Dispatcher.Invoke(() => inicioView.handleBannerUpdate(Convert.FromBase64String(bannerPartner.ImagemBannerVr), bannerPartner.UrlBannerVr));
            }

            // Runs on every call, so the banner area is hidden exactly when OcultarBanner is set.
            this.Dispatcher.Invoke(() => inicioView.handleBannerVisibility(!partner.OcultarBanner));
        }

        /// <summary>
        /// Called from the worker thread in work and from the UI thread in trocarFilial. It
        /// consults the last known company situation and, when BloquearPartner is set, shows a
        /// modal notice owned by this window at ContextIdle priority.
        /// </summary>
        private void checkFilialBloqueioPartner()
        {
            if (Login.get.Filial.isVerificarSituacaoEmpresa())
            {
                Entity.Configs.VerificarSituacaoEmpresaConfig _validConfig = BLL.Configs.VerificarSituacaoEmpresaConfigBLL.verificarUltimaSituacao(Entity.Login.get.Filial);


                if (_validConfig.BloquearPartner)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            // The argument -8 is passed to the notice dialog as given;
                            // checandoLiberacao passes the day count in the same position.
                            Configuracoes.LiberacaoUIs.Liberacao_AvisoUI liberacao_AvisoUI = new Configuracoes.LiberacaoUIs.Liberacao_AvisoUI(-8) { Owner = this };
                            liberacao_AvisoUI.ShowDialog();
                        }
                        catch (Exception ex)
                        {
                            // Any failure showing the notice hides the splash, tells the user and
                            // shuts the whole application down.
                            CommonVr.hideSplashScreen();
                            MessageBox.Show($"{ex.getExceptionMessage()} \nVerificar situação empresa. O sistema será encerrado.");
                            Application.Current.Shutdown();
                        }
                    }, DispatcherPriority.ContextIdle);
                }
            }
        }

        /// <summary>
        /// Starts the background run only when none is running. If one is already running, the
        /// caller gets the same task; a forceUpdate set just before is then picked up only by
        /// checks the run has not yet passed, and is reset when it completes.
        /// </summary>
        public Task callInitialTask()
        {
            if (initialTask != null)
                return initialTask;                                         // only start it once

            // startInitialWork runs synchronously until its first await, so initialTask is
            // assigned while the work is still going and its closing null assignment happens
            // afterwards.
            initialTask = startInitialWork();
            return initialTask;
        }

        /// <summary>
        /// Must be called on the UI thread. The Progress object then posts to the UI, and the code
        /// after await resumes there, so asyncComplete can touch controls. Setting initialTask to
        /// null at the end lets a later callInitialTask start a new run.
        /// </summary>
        public async Task startInitialWork()
        {
            progressList = new Progress<int>(perc =>                            // create and define progress IProgress<int>
            {
                asyncProgress(perc);
            });

            await Task.Run(() => work(progressList));                           // do background work

            asyncComplete();

            initialTask = null;
        }

        /// <summary>
        /// Refreshes the status bar and, once an export branch has started, the export step text in
        /// the home view; the percentage argument is not used.
        /// </summary>
        private void asyncProgress(int progress)
        {
            setResult(strStatus);

            if (blnProcessXML)
                inicioView.setStatusExportXML(strExportXML);

            // Pumps pending UI messages so the new text paints while the worker keeps going.
            App.DoEvents();
        }

        /// <summary>
        /// Runs on the UI thread after the worker finishes, shows the final status, reloads the
        /// home view's pending cards when needed and clears forceUpdate for the next refresh.
        /// </summary>
        private void asyncComplete()
        {
            setResult(strStatus);

            if (AutoLoadPendencias || forceUpdate)
                inicioView.fillPendenciaSistema();

            forceUpdate = false;
        }

        /// <summary>
        /// Adds two numbered steps: checking the pending DFe documents, then saving the last-check
        /// date. The period comes from the datain and datafn fields, which both callers set before
        /// calling.
        /// </summary>
        private void processVerificarPendencias(IProgress<int> progress, List<Entity.Movimento> listNfe, List<Entity.Movimento> listNfce, List<Entity.Movimento> listCfe, DateTime dataInicial, DateTime dataFinal)
        {
            passo++;
            strExportXML = passo + ">   Verificando pendências em DFe's ";
            progress.Report(20);
            BotXmlBLL.checkPendencias(listNfe, listNfce, listCfe, datain, datafn, null, false);

            passo++;
            strExportXML = passo + ">   Salvando configurações ";
            progress.Report(20);
            BotXmlBLL.upLastDateVerificarPendencias();
        }

        /// <summary>
        /// Runs one of two flows. With runExport it does the full export for the period the bot
        /// calculates: optional fix-up of pending notes, XML files and three PDF reports per
        /// outgoing model, entry XML and reports, zip, e-mail, pending check, saving the last
        /// export date, cleanup and the bot sync. With only runPendencias it checks the current
        /// month. An exception stops the flow at that step and lands in work's catch, so later
        /// steps, including saving the export date, do not run.
        /// </summary>
        private void processExportXML(IProgress<int> progress)
        {
            // An empty batch id is passed to both the e-mail and the bot sync calls.
            Guid lote = Guid.Empty;
            List<Entity.Movimento> listNfe = new List<Entity.Movimento>();
            List<Entity.Movimento> listNfce = new List<Entity.Movimento>();
            List<Entity.Movimento> listCfe = new List<Entity.Movimento>();

            #region ExportXML

            if (runExport)
            {
                blnProcessXML = true;
                // The end date is derived from the start date, so the two calls must stay in this
                // order.
                datain = BotXmlBLL.getDataINForExportXML();
                datafn = BotXmlBLL.getDataFNForExportXML(datain);

                passo = 1;

                // Every bot behaviour except BUSCAR first walks the pending and contingency notes;
                // what each note gets depends on Bot_Comportamento in execComportamento.
                if (!Login.get.Filial.Bot_Comportamento.Equals((int)Entity.Filial.BOT_COMPORTAMENTO.BUSCAR))
                {
                    strExportXML = passo + ">   Verificando NFe pendentes";
                    progress.Report(20);
                    // execComportamento copies the current strExportXML as its label and rewrites
                    // it per note, so the step text must be set before each call.
                    execComportamento(Entity.Movimento_NFe.MODELO.NFe, (int)Entity.Parameters.Reports.Comercial.RelNfeParameter.STATUS_NFE.PENDENTE, progress);

                    passo++;
                    strExportXML = passo + ">   Verificando NFCe pendentes";
                    progress.Report(20);
                    execComportamento(Entity.Movimento_NFe.MODELO.NFCe, (int)Entity.Parameters.Reports.Comercial.RelNfeParameter.STATUS_NFE.PENDENTE, progress);

                    passo++;
                    strExportXML = passo + ">   Verificando NFCe em contigência";
                    progress.Report(20);
                    execComportamento(Entity.Movimento_NFe.MODELO.NFCe, (int)Entity.Parameters.Reports.Comercial.RelNfeParameter.STATUS_NFE.CONTINGENCIA, progress);

                    strExportXML = passo + ">   Verificando NFSe pendentes";
                    progress.Report(20);
                    execComportamento(Entity.Movimento_NFe.MODELO.NFSe, (int)Entity.Parameters.Reports.Comercial.RelNfeParameter.STATUS_NFE.PENDENTE, progress);
                }

                #region limpar arquivos temporarios
                // Temp files are removed before generation so that files left over from an earlier
                // run are not zipped into this run's package.
                passo++;
                strExportXML = passo + ">   Limpando arquivos temporários ";
                progress.Report(20);
                BotXmlBLL.clearTempFiles(BotXmlBLL.botTempPath); 
                #endregion limpar arquivos temporarios

                #region Nfe
                strExportXML = passo + ">   Gerando arquivos NF-e ";
                progress.Report(20);
                // The returned list is kept for the later pending check; the XML files go into the
                // bot temp folder.
                listNfe = Movimento_NFeBLL.genXML(Login.get.Filial, tipo, (int)status, datain, datafn, BotXmlBLL.botTempPath, Entity.Movimento_NFe.MODELO.NFe, tipoDataRelatorio).ToList();

                passo++;
                strExportXML = passo + ">   Gerando relatório de NF-e emitidas ";
                progress.Report(20);
                // Outgoing reports are written to the temp folder next to the XML files, so they
                // end up in the same zip.
                genReport(Entity.Movimento_NFe.MODELO.NFe, new Util.Collections.DateRangeVr(datain, datafn), (int)status, tipoDataRelatorio, null, Entity.Movimento.TIPO_MOVIMENTO.SAIDA, null, true);

                passo++;
                strExportXML = passo + ">   Gerando relatório de NF-e emitidas por tipo de recebimento";
                progress.Report(20);
                genReportPorRecebimento(Entity.Movimento_NFe.MODELO.NFe, new Util.Collections.DateRangeVr(datain, datafn), tipoDataRelatorio, null, true);

                passo++;
                strExportXML = passo + ">   Gerando relatório de NF-e de saida emitidas agrupadas por CFOP";
                progress.Report(20);
                genReportPorCFOP(Entity.Movimento_NFe.MODELO.NFe, new Util.Collections.DateRangeVr(datain, datafn), (int)status, tipoDataRelatorio, Entity.Movimento.TIPO_MOVIMENTO.SAIDA, null, true);
                #endregion Nfe

                #region Nfce
                passo++;
                strExportXML = passo + ">   Gerando arquivos NFC-e ";
                progress.Report(20);
                listNfce = Movimento_NFeBLL.genXML(Login.get.Filial, tipo, (int)status, datain, datafn, BotXmlBLL.botTempPath, Entity.Movimento_NFe.MODELO.NFCe, tipoDataRelatorio).ToList();

                passo++;
                strExportXML = passo + ">   Gerando relatório de NFC-e emitidas ";
                progress.Report(20);
                genReport(Entity.Movimento_NFe.MODELO.NFCe, new Util.Collections.DateRangeVr(datain, datafn), (int)status, tipoDataRelatorio, null, Entity.Movimento.TIPO_MOVIMENTO.SAIDA, null, true);

                passo++;
                strExportXML = passo + ">   Gerando relatório de NFC-e emitidas por tipo de recebimento";
                progress.Report(20);
                genReportPorRecebimento(Entity.Movimento_NFe.MODELO.NFCe, new Util.Collections.DateRangeVr(datain, datafn), tipoDataRelatorio, null, true);

                passo++;
                strExportXML = passo + ">   Gerando relatório de NFC-e de saida emitidas agrupadas por CFOP";
                progress.Report(20);
                genReportPorCFOP(Entity.Movimento_NFe.MODELO.NFCe, new Util.Collections.DateRangeVr(datain, datafn), (int)status, tipoDataRelatorio, Entity.Movimento.TIPO_MOVIMENTO.SAIDA, null, true);
                #endregion Nfce

                #region Cfe
                passo++;
                strExportXML = passo + ">   Gerando arquivos CF-e ";
                progress.Report(20);
                listCfe = Movimento_NFeBLL.genXML(Login.get.Filial, tipo, (int)status, datain, datafn, BotXmlBLL.botTempPath, Entity.Movimento_NFe.MODELO.CFe, tipoDataRelatorio).ToList();

                passo++;
                strExportXML = passo + ">   Gerando relatório de CF-e emitidas ";
                progress.Report(20);
                genReport(Entity.Movimento_NFe.MODELO.CFe, new Util.Collections.DateRangeVr(datain, datafn), (int)status, tipoDataRelatorio, null, Entity.Movimento.TIPO_MOVIMENTO.SAIDA, null, true);

                passo++;
                strExportXML = passo + ">   Gerando relatório de CF-e emitidas por tipo de recebimento";
                progress.Report(20);
                genReportPorRecebimento(Entity.Movimento_NFe.MODELO.CFe, new Util.Collections.DateRangeVr(datain, datafn), tipoDataRelatorio, null, true);

                passo++;
                strExportXML = passo + ">   Gerando relatório de CF-e de saida emitidas agrupadas por CFOP";
                progress.Report(20);
                genReportPorCFOP(Entity.Movimento_NFe.MODELO.CFe, new Util.Collections.DateRangeVr(datain, datafn), (int)status, tipoDataRelatorio, Entity.Movimento.TIPO_MOVIMENTO.SAIDA, null, true);
                #endregion Cfe

                #region Nfe Entrada
                passo++;
                strExportXML = passo + ">   Gerando arquivos NF-e de entrada";
                progress.Report(20);
                // Entry XML goes to the separate entry folder rather than the temp folder, and the
                // returned list is not kept.
                Movimento_NFeBLL.genXML(Login.get.Filial, Entity.Movimento.TIPO_MOVIMENTO.ENTRADA, (int)status, datain, datafn, BotXmlBLL.strDestinoEntrada, Entity.Movimento_NFe.MODELO.NFe, tipoDataRelatorio);

                // Recipient manifest XML for the same period goes into the temp folder with the
                // outgoing files.
                BLL.ManifestoDestinatarioBLL.genXML(Login.get.Filial, new Util.Collections.DateRangeVr(datain, datafn), BotXmlBLL.botTempPath);

                passo++;
                strExportXML = passo + ">   Gerando relatório de NF-e de entrada";
                progress.Report(20);
                // The first entry report; genReport creates the entry folder when missing, which
                // the CFOP entry report below relies on because it writes there without creating
                // it.
                genReport(Entity.Movimento_NFe.MODELO.NFe, new Util.Collections.DateRangeVr(datain, datafn), (int)status, tipoDataRelatorio, null, Entity.Movimento.TIPO_MOVIMENTO.ENTRADA, null, true);

                passo++;
                strExportXML = passo + ">   Gerando relatório de NF-e de entrada emitidas agrupadas por CFOP";
                progress.Report(20);
                genReportPorCFOP(Entity.Movimento_NFe.MODELO.NFe, new Util.Collections.DateRangeVr(datain, datafn), (int)status, tipoDataRelatorio, Entity.Movimento.TIPO_MOVIMENTO.ENTRADA, null, true);
                #endregion Nfe Entrada

                #region enviando email    
                passo++;
                strExportXML = passo + ">   Compactando arquivos ";
                progress.Report(20);
                // Zipping must come after all files are written and before the e-mail, which sends
                // from the same temp folder.
                BotXmlBLL.zipBotFiles(BotXmlBLL.botTempPath);

                passo++;
                strExportXML = passo + ">   Enviando e-mail para o Contador";
                progress.Report(20);
                // The PERSONALIZADO export type is passed along with the calculated period and the
                // empty batch id.
                BotXmlBLL.sendMailXML(BotXmlBLL.botTempPath, Login.get.Filial, Movimento.TIPO_RELATORIO_EXPORT_NF.PERSONALIZADO, datain, datafn, true, lote, null);
                #endregion enviando email

                // Receives the lists returned by the three genXML calls; adds two numbered steps
                // of its own.
                processVerificarPendencias(progress, listNfe, listNfce, listCfe, datain, datafn);

                passo++;
                strExportXML = passo + ">   Salvando configurações ";
                progress.Report(20);
                // The last export date is saved only after the mail was sent, because any earlier
                // exception skips this line.
                BotXmlBLL.upLastDateExportXML(datafn);

                passo++;
                strExportXML = passo + ">   Limpando arquivos temporários ";
                progress.Report(20);
                // Second cleanup, after zipping and mailing, removes the generated files from the
                // temp folder.
                BotXmlBLL.clearTempFiles(BotXmlBLL.botTempPath);

                passo++;
                strExportXML = passo + ">   Comunicando com o bot ";
                progress.Report(20);
                BotXmlBLL.syncBotExportXML(datain, datafn, lote);

                passo++;
                strExportXML = passo + ">   Processo concluído. Nos vemos em breve :)";
                progress.Report(20);
                // The last 100 report makes the callback show the final step text.
                progress.Report(100);
            }
            #endregion ExportXML

            #region VerificarPendencias
            else if (runPendencias)
            {
                // The pending-only flow generates no files; it checks outgoing documents of the
                // current month.
                blnProcessXML = true;

                passo++;
                strExportXML = passo + ">   Apenas verificando pendências";
                progress.Report(20);

                // For any day of a month the range runs from that month's first day to its last
                // day.
                datain = DateTimeExtension.startOfMonth(DateTime.Today);
                datafn = DateTimeExtension.endOfMonth(DateTime.Today);

                // The three lists are queried inline and also assigned to the locals; the datain
                // and datafn fields set just above are what processVerificarPendencias actually
                // uses.
                processVerificarPendencias(
                    progress,
                    listNfe = MovimentoBLL.listNFe_BySituacao(Login.get.Filial, tipo, (int)status, datain, datafn, Entity.Movimento_NFe.MODELO.NFe, tipoDataRelatorio),
                    listNfce = MovimentoBLL.listNFe_BySituacao(Login.get.Filial, tipo, (int)status, datain, datafn, Entity.Movimento_NFe.MODELO.NFCe, tipoDataRelatorio),
                    listCfe = MovimentoBLL.listNFe_BySituacao(Login.get.Filial, tipo, (int)status, datain, datafn, Entity.Movimento_NFe.MODELO.CFe, tipoDataRelatorio),
                    datain,
                    datafn);

                passo++;
                strExportXML = passo + ">   Processo concluído. Nos vemos em breve :)";
                progress.Report(20);
                progress.Report(100);
            }
            #endregion VerificarPendencias
        }

        /// <summary>
        /// Walks the notes of one model in one status for the export period and, per
        /// Bot_Comportamento, resends them for authorization or voids them. The step label captured
        /// in text has "Verificando" replaced by "Acertando" plus a counter, for example "1&gt;
        /// Acertando NFe pendentes: 3 de 10". A failure on one note skips it, and a failure in the
        /// listing returns quietly, so the export continues either way.
        /// </summary>
        private void execComportamento(Entity.Movimento_NFe.MODELO modelo, int statusNota, IProgress<int> progress)
        {
            try
            {
                List<Entity.Movimento> lo = MovimentoBLL.listNFe_BySituacao(Login.get.Filial, tipo, statusNota, datain, datafn, modelo, tipoDataRelatorio);
                string text = strExportXML;
                var num = 1;
                var count = lo.Count;

                foreach (var movimento in lo)
                {
                    strExportXML = $"{text.Replace("Verificando", "Acertando")}: {num} de {count}";
                    progress.Report(20);
                    try
                    {
                        // In the resend mode the note is loaded again by Ide, and its emission
                        // model is set before sending.
                        if (Login.get.Filial.Bot_Comportamento.Equals((int)Entity.Filial.BOT_COMPORTAMENTO.RESNVIAR_NFISCAL))
                        {
                            Entity.Movimento movimentoEnvio = MovimentoBLL.get(movimento.Ide);
                            movimentoEnvio.setTipo_NFe_Emissao = modelo;

                            // NFSe notes are not sent for authorization; their full XML status is
                            // fetched again through the NFSe service class instead.
                            if (!modelo.Equals(Entity.Movimento_NFe.MODELO.NFSe))
                                NFeBLL.sendAutorizacaoNF(movimentoEnvio);
                            else
                                NfsePlugNotasBLL.atualizaStatusCompletoXmlNfse(movimentoEnvio);
                        }
                        else if (Login.get.Filial.Bot_Comportamento.Equals((int)Entity.Filial.BOT_COMPORTAMENTO.INUTILIZAR_NFISCAL))
                        {
                            // The void request takes the session's branch copy attached to the
                            // listed note.
                            movimento.Filial = Login.get.copyFilial;
                            NFeBLL.sendInutilizarNF(movimento);
                        }
                    }
                    catch
                    {
                        continue;
                    }

                    num++;
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Builds the issued-notes report for one model, period, status and direction and exports
        /// it as PDF into memory. With createFile it also writes "\rel_&lt;model&gt;.pdf" to the
        /// bot temp folder for outgoing notes or to the entry folder for entry notes, for example
        /// "\rel_NFe.pdf". Passing filialBotXml overrides the logged-in branch, and a caller can
        /// pass createFile false to get only the bytes. The result is the PDF content in every
        /// case.
        /// </summary>
        public static byte[] genReport(Entity.Movimento_NFe.MODELO modeloNota, Util.Collections.DateRangeVr periodo, int status, Entity.Movimento_NFe.TIPO_DATA_RELATORIO tipoDataRelatorio, IEnumerable<Movimento> lo = null, Entity.Movimento.TIPO_MOVIMENTO tipo = Movimento.TIPO_MOVIMENTO.SAIDA, Filial filialBotXml = null, bool createFile = true)
        {
            DevExpress.XtraReports.UI.XtraReport xtraReport;
            // SkipValidacao is set on the parameters, and lo, when given, is handed to the report
            // as its Source.
            Entity.Parameters.Reports.Comercial.RelNfeEmitidaParameter nfeEmitidaParams = new Entity.Parameters.Reports.Comercial.RelNfeEmitidaParameter(filialBotXml ?? Login.get.Filial, periodo, tipo, modeloNota, status, tipoDataRelatorio)
            {
                Source = lo,
                SkipValidacao = true
            };

            xtraReport = new Comercial.SaidaUIs.NFeReportSource(nfeEmitidaParams);

            System.IO.MemoryStream ms = new System.IO.MemoryStream();

            xtraReport.ExportToPdf(ms);
            // The stream is rewound after export so the read below starts at the first byte of the
            // PDF.
            ms.Seek(0, System.IO.SeekOrigin.Begin);

            if (createFile)
            {
                string _fileName = @"\rel_" + modeloNota.ToString() + ".pdf";
                string _filePath = (tipo.Equals(Movimento.TIPO_MOVIMENTO.SAIDA)) ? BotXmlBLL.botTempPath + _fileName : BotXmlBLL.strDestinoEntrada + _fileName;

                // The entry folder is created when missing before an entry report is written into
                // it.
                if (_filePath.Contains(BotXmlBLL.strDestinoEntrada ?? ""))
                    if (!System.IO.Directory.Exists(BotXmlBLL.strDestinoEntrada))
                        System.IO.Directory.CreateDirectory(BotXmlBLL.strDestinoEntrada);

                using (System.IO.FileStream fsEntrada = new System.IO.FileStream(_filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    // The whole PDF is copied from memory into the file in a single read and
                    // write.
                    byte[] bytes = new byte[ms.Length];
                    ms.Read(bytes, 0, (int)ms.Length);
                    fsEntrada.Write(bytes, 0, bytes.Length);
                    ms.Close();
                }
            }

            // MemoryStream.ToArray still returns the data after Close, so the bytes come back
            // whether or not a file was written.
            return ms.ToArray();
        }

        /// <summary>
        /// Sales-by-payment-type report; it always uses outgoing direction and the AUTORIZADAS
        /// status, whatever the caller's status. With createFile it always writes
        /// "\relPorRecebimento_&lt;model&gt;.pdf" into the bot temp folder and returns the PDF
        /// bytes either way.
        /// </summary>
        public static byte[] genReportPorRecebimento(Entity.Movimento_NFe.MODELO modeloNota, Util.Collections.DateRangeVr periodo, Entity.Movimento_NFe.TIPO_DATA_RELATORIO tipoDataRelatorio, Filial filialBotXml = null, bool createFile = true)
        {
            Entity.Parameters.Reports.Comercial.RelNfePorTipoRecebimentoParameter nfePorFormaPagto = new Entity.Parameters.Reports.Comercial.RelNfePorTipoRecebimentoParameter(filialBotXml ?? Login.get.Filial, periodo, Movimento.TIPO_MOVIMENTO.SAIDA, modeloNota, (int)Entity.Parameters.Reports.Comercial.RelNfeParameter.STATUS_NFE.AUTORIZADAS, tipoDataRelatorio) { SkipValidacao = true };
            Comercial.RelatorioUIs.RelVendasPorRecebimentoAgrupadoPorCaixaSource report = new Comercial.RelatorioUIs.RelVendasPorRecebimentoAgrupadoPorCaixaSource(nfePorFormaPagto);

            System.IO.MemoryStream ms = new System.IO.MemoryStream();

            report.ExportToPdf(ms);
            ms.Seek(0, System.IO.SeekOrigin.Begin);

            if (createFile)
            {
                using (System.IO.FileStream fsEntrada = new System.IO.FileStream(BotXmlBLL.botTempPath + @"\relPorRecebimento_" + modeloNota.ToString() + ".pdf", System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    byte[] bytes = new byte[ms.Length];
                    ms.Read(bytes, 0, (int)ms.Length);
                    fsEntrada.Write(bytes, 0, bytes.Length);
                    ms.Close();
                }
            }

            return ms.ToArray();
        }

        /// <summary>
        /// CFOP-grouped report, exported to PDF in memory. The file name includes the direction, so
        /// "\relPorCFOP_SAIDA_NFe.pdf" and "\relPorCFOP_ENTRADA_NFe.pdf" do not overwrite each
        /// other. Entry files go to the entry folder, which this method does not create.
        /// </summary>
        public static byte[] genReportPorCFOP(Entity.Movimento_NFe.MODELO modeloNota, Util.Collections.DateRangeVr periodo, int status, Entity.Movimento_NFe.TIPO_DATA_RELATORIO tipoDataRelatorio, Movimento.TIPO_MOVIMENTO tipo = Movimento.TIPO_MOVIMENTO.SAIDA, Filial filialBotXml = null, bool createFile = true)
        {
            Entity.Parameters.Reports.Comercial.RelNfePorCfopParameter nfePorCfopParameter = new Entity.Parameters.Reports.Comercial.RelNfePorCfopParameter(filialBotXml ?? Login.get.Filial, periodo, tipo, modeloNota, status, tipoDataRelatorio) { SkipValidacao = true };
            Comercial.SaidaUIs.NFe_CFOP_ReportUI_Source report = new Comercial.SaidaUIs.NFe_CFOP_ReportUI_Source(nfePorCfopParameter);

            System.IO.MemoryStream ms = new System.IO.MemoryStream();

            report.ExportToPdf(ms);
            ms.Seek(0, System.IO.SeekOrigin.Begin);

            if (createFile)
            {
                string _fileName = @"\relPorCFOP_" + tipo.ToString() + "_" + modeloNota.ToString() + ".pdf";

                using (System.IO.FileStream fsEntrada = new System.IO.FileStream((tipo.Equals(Movimento.TIPO_MOVIMENTO.SAIDA)) ? BotXmlBLL.botTempPath + _fileName : BotXmlBLL.strDestinoEntrada + _fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    byte[] bytes = new byte[ms.Length];
                    ms.Read(bytes, 0, (int)ms.Length);
                    fsEntrada.Write(bytes, 0, bytes.Length);
                    ms.Close();
                }
            }

            return ms.ToArray();
        }

        /// <summary>
        /// NFSe listing report for the datain to datafn period with the status field. It always
        /// writes "\relListagem&lt;model&gt;.pdf" to the temp folder for outgoing notes or to the
        /// entry folder otherwise, and returns nothing.
        /// </summary>
        private void genReportNfseEmitidas(Entity.Movimento_NFe.MODELO modeloNota, Movimento.TIPO_MOVIMENTO tipo = Movimento.TIPO_MOVIMENTO.SAIDA)
        {
            Entity.Parameters.Reports.Comercial.RelNfseParameter nfePorFormaPagto = new Entity.Parameters.Reports.Comercial.RelNfseParameter(Login.get.Filial, new Util.Collections.DateRangeVr(datain, datafn), tipo, modeloNota, status, tipoDataRelatorio) { SkipValidacao = true };
            Comercial.SaidaUIs.NFSeReportSource report = new Comercial.SaidaUIs.NFSeReportSource(nfePorFormaPagto);

            System.IO.MemoryStream ms = new System.IO.MemoryStream();

            report.ExportToPdf(ms);
            ms.Seek(0, System.IO.SeekOrigin.Begin);

            string _fileName = @"\relListagem" + modeloNota.ToString() + ".pdf";

            using (System.IO.FileStream fsEntrada = new System.IO.FileStream((tipo.Equals(Movimento.TIPO_MOVIMENTO.SAIDA)) ? BotXmlBLL.botTempPath + _fileName : BotXmlBLL.strDestinoEntrada + _fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
                byte[] bytes = new byte[ms.Length];
                ms.Read(bytes, 0, (int)ms.Length);
                fsEntrada.Write(bytes, 0, bytes.Length);
                ms.Close();
            }
        } 

        #endregion initialTask

        #region Eventos Nativos

        /// <summary>
        /// Startup checks run on Loaded rather than in the constructor, so the window exists and
        /// can own dialogs.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            validSerialAndLiberacao();
        }

        /// <summary>
        /// Order matters: serial first, then registration, then license, then the bridge indicator.
        /// Each of the first three shuts the application down on failure. trocarFilial runs the
        /// same sequence again for the new branch.
        /// </summary>
        private void validSerialAndLiberacao()
        {
            validSerial();
            checandoRegistro();
            checandoLiberacao();
            atualizaStatusBridge();
        }

        /// <summary>
        /// Shows the bridge indicator only when bridge mode is enabled; the tooltip then carries
        /// the session's bridge token.
        /// </summary>
        public void atualizaStatusBridge()
        {
            Entity.Configs.Bridge_Config bridgeConfig = BLL.Configs.Bridge_ConfigBLL.get(false);

            bBridge.IsVisible = bridgeConfig.Ativado;
            bBridge.ToolTip = bridgeConfig.Ativado ? "Modo Bridge - " + Login.get.TokenBridge.ToString() : String.Empty;
        }

        /// <summary>
        /// ContentRendered comes after Loaded, so the background run starts only once the startup
        /// checks have passed and the window has drawn.
        /// </summary>
        private void DXRibbonWindow_ContentRendered(object sender, EventArgs e)
        {
            if (_shown) return;
            _shown = true;

            callInitialTask();
        }

        /// <summary>
        /// Usable from the worker thread because BeginInvoke queues the window creation on the UI
        /// thread at ContextIdle priority; the queued action reads loPendencias when it runs, not
        /// when it was queued.
        /// </summary>
        private void callAgendaMibevio()
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                using (GeneralUIs.AreaInicialUI agenda = new GeneralUIs.AreaInicialUI(loPendencias))
                {
                    agenda.Show();
                }
            }));
        }

        /// <summary>
        /// Status buttons show "code - name" for the branch and "code - nickname" for the user;
        /// trocarFilial and trocarFuncionario call this after logging in again.
        /// </summary>
        public void fillBottomTrocarFilialFuncionario()
        {
            btnFilial.Content = $"{Login.get.Filial.Codigo} - {Login.get.Filial.Nome}";
            btnFuncionario.Content = $"{Login.get.User.Codigo} - {Login.get.User.Apelido}";
        }

        /// <summary>
        /// Validates the serial and then compares licensed network seats with active users. When
        /// there are fewer seats than active users, for example 3 seats and 4 users, it hides the
        /// splash, opens the active-users dialog and does not register this station. Otherwise the
        /// station is added as active. Any exception ends the application.
        /// </summary>
        private void validSerial()
        {
            bool n = false;

            DevExpress.Xpf.Core.DXSplashScreen.SetState("Validando Serial...");
            try
            {
                KeysBLL.validSerial();

                if (KeysBLL.countRedes(Keys.TIPO.rede) < Usuarios_AtivosBLL.countItems(Keys.TIPO.rede))
                {
                    n = true;
                    CommonVr.hideSplashScreen();
                    Configuracoes.Usuarios_AtivosUI saida = new Configuracoes.Usuarios_AtivosUI(Entity.Keys.TIPO.rede);
                    saida.ShowDialog();
                }

                if (!n) Usuarios_AtivosBLL.insertCurrent(Keys.TIPO.rede, 0, "");
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show($"{ex.getExceptionMessage()} \nValidar serial. O sistema será encerrado.");
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// validSerial may have hidden the splash, so it is shown again before this check.
        /// </summary>
        private void checandoRegistro()
        {
            if (!DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>();
            DevExpress.Xpf.Core.DXSplashScreen.SetState("Checando Registro...");
            try
            {
                int diasParaRegistro = KeysBLL.countDiasParaRegistro();

                // Any count of -1 or more opens the registration dialog with that count; -2 or
                // lower skips it.
                if (diasParaRegistro >= -1)
                {
                    CommonVr.hideSplashScreen();
                    Configuracoes.RegistroUIs.RegistroUI registro = new Configuracoes.RegistroUIs.RegistroUI(diasParaRegistro);
                    registro.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show($"{ex.getExceptionMessage()} \nVerificar registro. O sistema será encerrado.");
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// With 7 or fewer days left, the splash is hidden and the license notice opens when the
        /// permission check returns true or the count is negative. An expired license, for example
        /// -2, therefore always shows the notice. The splash is hidden at the end on every path
        /// that does not shut down.
        /// </summary>
        private void checandoLiberacao()
        {
            if (DevExpress.Xpf.Core.DXSplashScreen.IsActive) DevExpress.Xpf.Core.DXSplashScreen.SetState("Verificando liberação de uso");
            try
            {
                int diasParaVencimento = KeysBLL.countDias_Liberacao();

                if (diasParaVencimento <= 7)
                {
                    CommonVr.hideSplashScreen();
                    if (PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.Nao_Exibir_Aviso_Vencimento, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) || diasParaVencimento < 0)
                    {
                        Configuracoes.LiberacaoUIs.Liberacao_AvisoUI aviso = new Configuracoes.LiberacaoUIs.Liberacao_AvisoUI(diasParaVencimento) { Owner = this };
                        aviso.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show($"{ex.getExceptionMessage()} \nVerificar Liberação. O sistema será encerrado.");
                Application.Current.Shutdown();
            }

            CommonVr.hideSplashScreen();
        }

        /// <summary>
        /// Closing this window always removes the station from the active-user list and shuts the
        /// whole application down; the close is never cancelled. When a contingency is still
        /// pending, the contingency dialog is shown modally first.
        /// </summary>
        private void DXRibbonWindow_Closing(object sender, CancelEventArgs e)
        {
            if (MovimentoBLL.valLastContingenciaPendente())
            {
                using (Comercial.ContingenciaUI contingencia = new Comercial.ContingenciaUI(true, false, Keys.TIPO.rede))
                {
                    contingencia.Owner = this;
                    contingencia.ShowDialog();
                    Usuarios_AtivosBLL.delCurrentFilialLogada(Keys.TIPO.rede);
                    Application.Current.Shutdown();
                }
            }
            else
            {
                Usuarios_AtivosBLL.delCurrentFilialLogada(Keys.TIPO.rede);
                Application.Current.Shutdown();
            }
        }

        #endregion Eventos Nativos

        #region Eventos Do Botões Do Menu Lateral

        /// <summary>
        /// Detail screens open in the document frame through navegateView; construction errors are
        /// caught and shown in the status bar instead of crashing.
        /// </summary>
        private void menuCadFuncionarios_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                navegateView(new Configuracoes.FuncionarioUIs.Funcionario_View(this, Enumerators.ViewTipo.menu));
            }
            catch (Util.Exceptions.ExceptionFP err)
            {
                bResult.Content = err.getExceptionMessage();
            }
            catch (Exception ex)
            {
                bResult.Content = ex.getExceptionMessage();
            }
        }

        private void Menu_cadfiliais_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                navegateView(new Configuracoes.Filial_View(this));
            }
            catch (Util.Exceptions.ExceptionFP err)
            {
                bResult.Content = err.getExceptionMessage();
            }
            catch (Exception ex)
            {
                bResult.Content = ex.getExceptionMessage();
            }
        }

        private void Menu_CadClientes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                navegateView(new Cliente_View(this));
            }
            catch (Util.Exceptions.ExceptionFP err)
            {
                bResult.Content = err.getExceptionMessage();
            }
            catch (Exception ex)
            {
                bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// These navigations have no try block, so an exception thrown while building the view
        /// leaves the event handler.
        /// </summary>
        private void Menu_CadGrupos_Click(object sender, RoutedEventArgs e)
        {
            navegateView(new Estoque.GrupoUIs.GrupoView(this));
        }

        private void Menu_CadFamilias_Click(object sender, RoutedEventArgs e)
        {
            navegateView(new Estoque.FamiliaUIs.FamiliaView(this));
        }

        private void Menu_CadTamanhos_Click(object sender, RoutedEventArgs e)
        {
            navegateView(new Estoque.Tamanho_View(this));
        }

        private void Menu_CadCores_Click(object sender, RoutedEventArgs e)
        {
            navegateView(new Estoque.Cor_View(this));
        }

        private void Menu_CadClasseImposto_Click(object sender, RoutedEventArgs e)
        {
            navegateView(new Estoque.ClasseImpostoView(this));
        }

        private void Menu_cadCFOP_Click(object sender, RoutedEventArgs e)
        {
            navegateView(new Estoque.CfopView(this));
        }

        private void Menu_cadTabPreco_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            navegateView(new Estoque.TabelaPrecoUIs.TabelaPrecoView(this));
        }

        /// <summary>
        /// ExceptionFP messages go to the status bar, while other exceptions are shown in a message
        /// box.
        /// </summary>
        private void Menu_cadProdutos_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                navegateView(new Estoque.Produto_View(this));
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void Menu_cadClasses_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            navegateView(new Estoque.ClasseUIs.ClasseView(this));
        }

        private void Menu_CadSubclasses_Click(object sender, MouseButtonEventArgs e)
        {
            navegateView(new Estoque.SubclasseUIs.SubclasseView(this));
        }

        private void Menu_Saidas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new Comercial.Saidas_View(this, Entity.Movimento.TIPO_TRATAMENTO_MOVIMENTO.VENDA));
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void Menu_OS_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new Comercial.SaidaUIs.OrdemServicoView(this));
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void menuConfigServidorEmail_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            navegateView(new Configuracoes.Servidor_Email_View(this));
        }

        private void menuCadImpressora_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new Configuracoes.ImpressaoUIs.Impressao_View(this));
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void menuContaPagar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new Financeiro.ContaPagarUIs.ContaPagar_View(this));
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void menuRecebiveis_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new Financeiro.RecebiveisUIs.Recebiveis_View(this));
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// openWin resolves the full type name with Type.GetType, which without an assembly name
        /// finds only types in the calling assembly or the core library.
        /// </summary>
        private void menuInfoSerial_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            openWin(typeof(Configuracoes.SerialUI).FullName);
        }

        private void menuCaixa_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new Financeiro.CaixaUIs.Caixa_Mov_View(this));
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void Menu_cadProdutos_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new Estoque.Produto_View(this));
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void Menu_Entradas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            navegateView(new Estoque.EntradaUIs.Entradas_View(this));
        }

        private void Menu_Gourmet_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            navegateView(new Outros.GourmetUIs.Gourmet_View(this));
        }

        private void btnVersion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the version notes page in the default browser; a failure is shown in a
                // message box.
                Util.CustomClasses.AbrirNavegador.padrao("https://releases.example/noticias/versoes/");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void btnFilial_Click(object sender, RoutedEventArgs e)
        {
            trocarFilial();
        }

        private void btnSerial_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Non-modal license window for the current branch.
                Configuracoes.LiberacaoUIs.LiberacaoUI liberacao = new Configuracoes.LiberacaoUIs.LiberacaoUI(Login.get.Filial);
                liberacao.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// From here on, the financial menus show both exception kinds in the status bar rather
        /// than in a message box.
        /// </summary>
        private void menuCredito_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new Financeiro.CreditoUIs.Credito_View(this));
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        private void menuContaCorrente_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new Financeiro.ContaBancariaUIs.ContaBancariaView(this));
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        private void menuOperacao_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new Configuracoes.OperacaoUIs.Operacao_View(this));
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        #endregion Eventos Do Botões Do Menu Lateral

        #region Funções Diversas

        private void DXRibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Applies the current user's theme by name and preloads its resources. trocarFuncionario
        /// calls it without waiting for the preload to finish.
        /// </summary>
        private async void updateTheme()
        {
            DevExpress.Xpf.Core.ApplicationThemeHelper.ApplicationThemeName = Login.get.User.getTheme();
            DevExpress.Xpf.Core.ApplicationThemeHelper.UpdateApplicationThemeName();
            await DevExpress.Xpf.Core.ThemeManager.PreloadThemeResourceAsync(Login.get.User.getTheme());
        }

        #endregion Funções Diversas

        #region documentFrame Methodos

        /// <summary>
        /// Any navigation in the document frame clears the previous status message.
        /// </summary>
        private void documentFrame_Navigating(object sender, DevExpress.Xpf.WindowsUI.Navigation.NavigatingEventArgs e)
        {
            bResult.Content = String.Empty;
        }

        /// <summary>
        /// Abre nova janela do MibeVio
        /// </summary>
        /// <param name="name_class"> Classe da janela que deseja abrir. </param>
        private void openWin(string name_class)
        {
            try
            {
                // The window is created with its parameterless constructor; an unknown name makes
                // Type.GetType return null, and Activator then throws, which is shown in the
                // status bar.
                Window win = (Window)Activator.CreateInstance(Type.GetType(name_class));
                bResult.Content = String.Empty;
                Action action = () => win.Show();
                // Showing is queued on the dispatcher, so the window appears after the current
                // click handler returns.
                this.Dispatcher.BeginInvoke(action);
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bResult.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                bResult.Content = ex.getExceptionMessage();
            }
        }

        #endregion documentFrame Methodos

        #region Funções Base
        /// <summary>
        /// Shared way to put a message in the status bar; the section views receive this window and
        /// can call it too.
        /// </summary>
        public void setResult(string value)
        {
            bResult.Content = value;
        }

        /// <summary>
        /// Detail views get a margin of (0,-4,-8,0); section clicks call resetFrameNavegationMargem
        /// after navigating to restore zero.
        /// </summary>
        private void navegateView(UserControl userControl)
        {
            this.lypFrameNavegation.Margin = new Thickness(0, -4, -8, 0);
            documentFrame.Navigate(userControl);
        }
        #endregion

        #region Eventos Da Status Bar
        private void bResult_ItemDoubleClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Double-clicking the status bar copies its current text to the clipboard.
                CommonBLL.enviarClipboard(bResult.Content.ToString());
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        #endregion Eventos Da Status Bar

        #region menu

        /// <summary>
        /// Launches a companion program by name with optional branch code, user Ide and argument
        /// type. When validUser is set, App.valCurrentUserActive runs first, and its exception
        /// stops the launch and appears in the status bar.
        /// </summary>
        private void openProgramExterno(string programName, int filial = 0, Guid funcionario = new Guid(), string argType = "", bool validUser = true)
        {
            try
            {
                if (validUser) App.valCurrentUserActive();

                CommonBLL.openProgramExterno(programName, filial, funcionario, argType);
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        private void menuBackup_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The check's return value is not used, so it can stop the launch only by
                // throwing; backup then opens without the active-user check.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteAbrirBackup, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                openProgramExterno("ProgramaBackup", validUser: false);
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        private void menuBuscaPreco_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteAbrirBuscaPreco, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                // Price lookup receives the branch code, the user Ide and the "-l" argument.
                openProgramExterno("BuscaPreco", Entity.Login.get.Filial.Codigo, Login.get.User.Ide, "-l");
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        private void menuBrige_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteAbrirBridge, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                openProgramExterno("Bridge");
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        private void menuImportarArquivoTexto_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteAbrirImportarArquivoTexto, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                openProgramExterno("ImportarArquivoTexto");
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        private void menuPDV_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteAbrirPDV, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                openProgramExterno("PDV");
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        private void menuGourmet_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new Outros.GourmetUIs.Gourmet_View(this));
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        private void menuUtilitarioBanco_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteAbrirUtilitarioBanco, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                openProgramExterno("UtilitarioBD");
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        private void menuMonitorKds_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteAbrirMonitorKds, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                openProgramExterno("MonitorKds");
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        private void menuCatraca_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                PermissionValidatorBLL.valPermissaoNegativa(Entity.Tela.NaoPermiteAbrirCatraca, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                // Same call shape as the price lookup, with the active-user check requested
                // explicitly.
                openProgramExterno("Catraca", Entity.Login.get.Filial.Codigo, Entity.Login.get.User.Ide, "-l", validUser: true);
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }
        #endregion

        #region widthMenu - drawer

        private void Inicio_Click(object sender, EventArgs e)
        {
            // The tag records the current section before navigating; trocarFuncionario and
            // btnUpdatePost compare it with "I", "C" and "E".
            documentFrame.Tag = "I";
            navegateView(inicioView);
            resetFrameNavegationMargem();
        }

        private void menuEstoque_Click(object sender, EventArgs e)
        {
            documentFrame.Tag = "E";
            navegateView(estoqueView);
            resetFrameNavegationMargem();
        }

        private void menuComercial_Click(object sender, EventArgs e)
        {
            // Holding Left Shift clears firstTime before fillView; trocarFilial and btnUpdatePost
            // set it to true before calling fillView.
            if (Keyboard.IsKeyDown(Key.LeftShift))
                comercialView.firstTime = false;

            comercialView.fillView();
            documentFrame.Tag = "C";
            navegateView(comercialView);
            resetFrameNavegationMargem();
        }

        /// <summary>
        /// Undoes the margin set by navegateView, so section views fill the frame with no offset.
        /// </summary>
        private void resetFrameNavegationMargem()
        {
            this.lypFrameNavegation.Margin = new Thickness(0);
        }

        private void menuFinanceiro_Click(object sender, EventArgs e)
        {
            try
            {
                documentFrame.Tag = "F";
                navegateView(financeiroView);
                resetFrameNavegationMargem();
            }
            catch (Exception)
            {

                throw;
            }
        }

        private void menuCRM_Click(object sender, EventArgs e)
        {
            documentFrame.Tag = "R";
            navegateView(crmView);
            resetFrameNavegationMargem();
        }

        private void menuConfiguracao_Click(object sender, EventArgs e)
        {
            documentFrame.Tag = "A";
            navegateView(configuracaoView);
            resetFrameNavegationMargem();
        }

        private void menuOutros_Click(object sender, EventArgs e)
        {
            documentFrame.Tag = "O";
            navegateView(outrosView);
            resetFrameNavegationMargem();
        }

        #endregion

        private void Menu_Fuel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new Outros.FuelUIs.Fuel_View(this));
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        private void menuCemiterio_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new Outros.CemiterioUIs.Cemiterio_View(this));
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        private void menuSintegra_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The module serial is checked before the permission, and an empty serial stops
                // the launch with its own message in the status bar.
                if (KeysBLL.getSerial(Keys.TIPO.sintegra, Login.get.Filial).Serie.isEmpty()) throw new Util.Exceptions.ExceptionFP("Não foi encontrado serial para o módulo do Sintegra, verifique!");
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteAbrirSintegra, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                openProgramExterno("Sintegra", Login.get.Filial.Codigo, Login.get.User.Ide, "-l", validUser: true);
            }
            catch (Exception ex)
            {
                bResult.Content = ex.getExceptionMessage();
            }
        }

        private void MenuTransporte_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new MibeVio.Comercial.TransporteUIs.TransporteView(this));
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Closes every open window that does not have focus, unless its Tag reads "MainWindow";
        /// windows without a Tag are always closed.
        /// </summary>
        private void closeAllOtherWindow()
        {
            foreach (Window window in Application.Current.Windows)
            {
                if (window.IsFocused == false)
                {
                    if (window.Tag == null || !window.Tag.ToString().Equals("MainWindow") || window.Tag == null)
                    {
                        window.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Switches the session to another branch after confirmation. It closes other windows, lets
        /// the user pick a branch, deletes this machine's active-user rows, logs in again with the
        /// same user, re-registers the station and re-runs the startup checks. It then reloads
        /// pending cards, commercial charts and the certificate notice, and checks the company
        /// block. The finally block hides the splash on every path, including a cancelled pick.
        /// </summary>
        private void trocarFilial()
        {
            try
            {
                try
                {
                    MessageBoxResult res = DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show(Window.GetWindow(this), string.Empty, "O sistema irá fechar todas as janelas abertas, tem certeza que deseja prosseguir?", MessageBoxButton.YesNo, MessageBoxImage.Warning);

                    if (res == MessageBoxResult.Yes)
                    {
                        closeAllOtherWindow();
                        Configuracoes.FilialUI_Search fs = new Configuracoes.FilialUI_Search("") { Owner = this };
                        fs.ShowDialog();

                        // A zero branch code means the search closed without a selection, and
                        // nothing changes.
                        if (fs.filialSelected.Codigo.isNotZero())
                        {
                            DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>();
                            CommonVr.setSplashScreenState("Efetuando troca de filial...");
                            var filial = FilialBLL.get(fs.filialSelected.Codigo);

                            // Rows for this machine are removed before logging in again so
                            // insertCurrent can register the station under the new branch.
                            Usuarios_AtivosBLL.dellAllByMac(Keys.TIPO.rede);
                            FuncionarioBLL.startLogin(filial, Login.get.User, Util.VersionMibeVio.version(), null, true, false, false, false, true, false);
                            Usuarios_AtivosBLL.insertCurrent(Keys.TIPO.rede, 0, "");
                            fillBottomTrocarFilialFuncionario();
                            // Re-runs serial, registration, license and bridge checks, which may
                            // shut down or open dialogs for the new branch.
                            validSerialAndLiberacao();

                            CommonVr.setSplashScreenState("Recarregando cards de pedência do sistema...");
                            // Fills the window's list first, then asks the home view to reload its
                            // cards.
                            fillPendenciaSistema();
                            inicioView.fillPendenciaSistema();

                            CommonVr.setSplashScreenState("Regarregando gráficos comerciais...");
                            comercialView.firstTime = true;
                            comercialView.fillView();

                            CommonVr.setSplashScreenState("Regarregando aviso certificado...");
                            inicioView.avisoCertificado();

                            CommonVr.hideSplashScreen();

                            checkFilialBloqueioPartner();
                        }
                    }
                }
                catch (Exception ex)
                {
                    setResult(ex.getExceptionMessage());
                }
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Switches the logged-in user after confirmation. It closes other windows, logs in the
        /// chosen user on the same branch, applies that user's theme and rebuilds the home,
        /// commercial and stock views and the report menu. An empty selection or any exception
        /// closes this window, and the Closing handler then shuts the application down.
        /// </summary>
        private void trocarFuncionario()
        {
            try
            {
                MessageBoxResult res = DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show(Window.GetWindow(this), string.Empty, "O sistema irá fechar todas as janelas abertas, tem certeza que deseja prosseguir?", MessageBoxButton.YesNo, MessageBoxImage.Warning);

                if (res == MessageBoxResult.Yes)
                {
                    closeAllOtherWindow();
                    Configuracoes.FuncionarioUIs.FuncionarioUI_Search fs = new Configuracoes.FuncionarioUIs.FuncionarioUI_Search(string.Empty, true) { Owner = this };
                    fs.ShowDialog();

                    if (fs.selectedObject.Ide.isNotEmpty())
                    {
                        DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>();
                        CommonVr.setSplashScreenState("Efetuando troca de usuário no sistema...");
                        var funcionario = FuncionarioBLL.getComPermissao(fs.selectedObject.Codigo);
                        // The selected user is loaded again with permissions before login, so the
                        // checks below use the new user's rights.
                        FuncionarioBLL.startLogin(Login.get.Filial, funcionario, Util.VersionMibeVio.version(), mibevio: true);
                        Usuarios_AtivosBLL.insertCurrent(Keys.TIPO.rede, 0, "");
                        fillBottomTrocarFilialFuncionario();
                        updateTheme();

                        comercialView.showHideWidget();
                        // Only these three views are rebuilt; financial, CRM, settings and other
                        // views keep their earlier instances.
                        inicioView = new Configuracoes.MenuUIs.Inicio_View(this);
                        comercialView = new Configuracoes.MenuUIs.Comercial_View(this);
                        estoqueView = new Configuracoes.MenuUIs.Estoque_View(this);

                        fillMenuRelatorio();

                        // Only the home, commercial and stock tags lead to the rebuilt instance;
                        // in any other section the frame keeps the view it already shows.
                        if (documentFrame.Tag.Equals("I")) navegateView(inicioView);
                        else if (documentFrame.Tag.Equals("C")) navegateView(comercialView);
                        else if (documentFrame.Tag.Equals("E")) navegateView(estoqueView);

                        CommonVr.setSplashScreenState("Recarregando cards de pedência do sistema...");
                        // Only the permission is re-read here; loPendencias itself is not
                        // reloaded, while the home view reloads its cards.
                        fillShowPendencias();
                        inicioView.fillPendenciaSistema();

                        CommonVr.setSplashScreenState("Regarregando gráficos comerciais...");
                        comercialView.showHideWidget();
                    }
                    else this.Close();

                    CommonVr.hideSplashScreen();
                }
            }
            catch (Exception e)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show(e.getExceptionMessage());
                this.Close();
            }
        }

        #region Events

        private void btnFuncionario_Click(object sender, RoutedEventArgs e)
        {
            trocarFuncionario();
        }

        #endregion Events

        #region Menu

        #region Comercialmente

        #region Empréstimo

        private void MenuEmprestimoEntrada_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new Comercial.AcertoEmprestimoUIs.AcertoEmprestimoView(this, Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.ENTRADA));
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        private void MenuEmprestimoSaida_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new Comercial.AcertoEmprestimoUIs.AcertoEmprestimoView(this, Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA));
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        #endregion Empréstimo

        #region Agenda

        private void MenuAgenda_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                bResult.Content = String.Empty;
                // The check's return value is not used, so it can stop the agenda only by
                // throwing; the status bar is cleared first so a stale message is not left behind.
                PermissionValidatorBLL.valPermissao(Tela.AgendaInicial, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                callAgendaMibevio();
            }
            catch (Exception ex)
            {
                bResult.Content = ex.getExceptionMessage();
            }
        }

        #endregion Agenda

        #endregion Comercialmente

        #endregion Menu

        #region QuickAcess

        #region Bridge

        private void BtnBridge_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Double-clicking the bridge indicator copies the session's bridge token to the
                // clipboard when one exists.
                if (Login.get.TokenBridge.isNotEmpty())
                    CommonBLL.enviarClipboard(Login.get.TokenBridge.ToString());
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        #endregion Bridge

        #region SupportOpen

        private void menuTV_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            callOpenSupportApp("tvqs");
        }

        private void menuAny_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            callOpenSupportApp("adqs");
        }

        private void menuRustDesk_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            callOpenSupportApp("rd");
        }

        /// <summary>
        /// Passes the given program name to CommonBLL.openProgramExterno without branch or user
        /// arguments; ExceptionFP goes to the status bar, and other exceptions go to a message box.
        /// </summary>
        private void callOpenSupportApp(string fileName)
        {
            try
            {
                CommonBLL.openProgramExterno(fileName);
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bResult.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        #endregion SupportOpen

        #region Relatorios

        #region Menu Relatório NavNar

        private void menuRelatorio_Click(object sender, EventArgs e)
        {
            try
            {
                // Access is checked first; when it fails, the menu is not rebuilt and the message
                // goes to the status bar.
                PermissionValidatorBLL.valPermissao(Tela.PermiteAcessarModuloRelatorio, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
                fillMenuRelatorio();
            }
            catch (Exception ex)
            {
                bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Builds the report tree: favourites first, then one entry per module, then a summary
        /// entry that counts the distinct leaf reports of all modules except "Favoritos". For
        /// example, modules with 3 and 4 leaf items, one of them the same object, show "Total
        /// geral: 6". Without permission an empty list replaces the tree.
        /// </summary>
        private void fillMenuRelatorio()
        {
            List<Entity.Reports.MenuReportModulo> lo = new List<Entity.Reports.MenuReportModulo>();

            if (PermissionValidatorBLL.valPermissaoBool(Entity.Tela.PermiteAcessarModuloRelatorio, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar))
            {
                lo.Add(BLL.Reports.MenuReportItemBLL.createMenuFavorito());
                lo.AddRange(BLL.Reports.MenuReportItemBLL.createMenuReport());

                lo.Add(new Entity.Reports.MenuReportModulo { Nome = $"Total geral: {lo.Where(f => !f.Nome.Equals("Favoritos")).SelectMany(g => g.ItemFilho.SelectMany(i => i.ItemFilho)).Distinct().Count()}" });
            }

            tvMenuReport.ItemsSource = lo;
        }

        private void lblItemMenuReport_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TextBlock label = (sender as TextBlock);
                // The clicked label's DataContext is expected to be the menu item bound to it, and
                // that item is handed to the report controller to open.
                Entity.Reports.MenuReportItem menuItem = label.DataContext as Entity.Reports.MenuReportItem;
                MibeVio.Relatorio.RelatorioController.openRelatorio(menuItem);
            }
            catch (Exception ex)
            {
                bResult.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Planilhas

        #region Contas a pagar - Receber

        private void menuCalendarioConta_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                bResult.Content = String.Empty;
                // Opens the accounts calendar as a separate, non-modal window once access is
                // allowed.
                PermissionValidatorBLL.valPermissao(Entity.Tela.AcessarTelaCalendarioContas, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
                var cal = new MibeVio.Financeiro.CalendarioUIs.CalendarioUI();
                cal.Show();
            }
            catch (Exception ex)
            {
                bResult.Content = ex.getExceptionMessage();
            }
        }

        #endregion Contas a pagar - Receber

        #endregion Planilhas

        #endregion Relatorios

        #endregion QuickAcess


        private void MenuBenchmark_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            callBenchmark();
        }

        private void callBenchmark()
        {
            try
            {
                bResult.Content = String.Empty;
                // The benchmark window opens only when the negative permission check does not
                // throw.
                PermissionValidatorBLL.valPermissaoNegativa(Entity.Tela.Benchmark, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                GeneralUIs.BenchmarkUI benchmarkUI = new GeneralUIs.BenchmarkUI();
                benchmarkUI.Show();
            }
            catch (Exception ex)
            {
                bResult.Content = ex.getExceptionMessage();
            }
        }

        #region Outros
        #region Contratos

        private void menuContratos_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new Financeiro.ContratosUIs.Contratos_View(this));
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        #endregion

        #endregion

        #region Docks
        private void MenuExpedicao_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Shipping screen opens as a separate window rather than in the document frame.
                var eDock = new MibeVio.Comercial.SaidaUIs.ExpedicaoSaidaUI();
                eDock.Show();
            }
            catch (Exception ex)
            {
                Entity.Extensions.setExceptionMessage(bResult, ex);
            }
        }

        private void StackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Clicking a module header does something only for the module whose name matches
                // the "Meus relatórios" enum description, which opens the custom report filter.
                Entity.Reports.MenuReportModulo context = ((sender as System.Windows.Controls.StackPanel).DataContext as Entity.Reports.MenuReportModulo);
                if (context.Nome.Equals(Entity.Reports.Enums.MenuModulo.MeusRelatorios.toStringDescription()))
                {
                    Window customReportFilter = new Configuracoes.CustomReportUIs.CustomReportUIFilter();
                    customReportFilter.Show();
                }
            }
            catch (Exception ex)
            {
                Entity.Extensions.setExceptionMessage(bResult, ex);
            }
        }
        #endregion

        /// <summary>
        /// Budget opens as a separate, non-modal window; errors go to the status bar.
        /// </summary>
        private void menuBudget_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var budget = new MibeVio.Financeiro.BudgetUIs.BudgetUI();
                budget.Show();
            }
            catch (Exception ex)
            {

                setResult(ex.getExceptionMessage());
            }
        }

        private void DXRibbonWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // While Alt is held WPF reports the letter in SystemKey, and the modifiers must be
            // exactly Alt: Alt+F switches branch and Alt+G switches user.
            if (e.SystemKey == Key.F && Keyboard.Modifiers == ModifierKeys.Alt)
                trocarFilial();

            else if (e.SystemKey == Key.G && Keyboard.Modifiers == ModifierKeys.Alt)
                trocarFuncionario();
        }

        private void menuSPED_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Like Sintegra, the module serial must exist before the permission check and the
                // launch.
                if (KeysBLL.getSerial(Keys.TIPO.sped, Login.get.Filial).Serie.isEmpty()) throw new Util.Exceptions.ExceptionFP("Não foi encontrado serial para o módulo do SPED, verifique!");
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteAbrirSped, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                openProgramExterno("SPED", Login.get.Filial.Codigo, Login.get.User.Ide, "-l", validUser: true);
            }
            catch (Exception ex)
            {
                bResult.Content = ex.getExceptionMessage();
            }
        }

        private void Menu_Transferencias_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new Transferencia_View(this));
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        private void Menu_Indústria_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                navegateView(new MibeVio.Estoque.IndustriaUIs.Composicao_View(this));
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Refreshes the current section: the commercial view reloads its charts, and the home view
        /// starts a forced background run that skips the export and reloads news and pending cards.
        /// Other sections do nothing.
        /// </summary>
        private void btnUpdatePost_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (documentFrame.Tag != null && documentFrame.Tag.Equals("C"))
                {
                    comercialView.firstTime = true;
                    comercialView.fillView(true);
                }
                else if (documentFrame.Tag != null && documentFrame.Tag.Equals("I"))
                {
                    bResult.Content = "Atualizando notícias e pendências!";
                    forceUpdate = true;
                    callInitialTask();
                }
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }
    }
}
