/*
 * Drives a set of recurring sync jobs from a DevExpress ribbon window, where each ribbon page
 * shows one job's buttons, status panel and history. Some jobs run on BackgroundWorkers and others
 * as Tasks, and each has a System.Timers.Timer that the job arms again when its run ends. A task
 * job follows one path: callLogin makes sure a session exists, the job's history is cleared, the
 * start date is taken from Login.get.Bridge or from the caller, and the BLL runs off the UI
 * thread. A done method then copies the BLL's static logHistory/errorHistory strings to the labels
 * through the Dispatcher, enables the buttons again and rearms the timer. Closing and configuring
 * the window both pass through the branch's Bridge password.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Core.Native;
using MibeVio.Configuracoes.BridgeUIs;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Entity;
using Usuarios_Ativos_LogBLL = BLL.Usuarios_Ativos_LogBLL;
using DevExpress.Xpf.Bars;
using BLL.Configs;
using BLL;
using BLL.CalvaTro;
using DevExpress.Xpf.Grid;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;

namespace Bridge
{
    /// <summary>
    /// Interação lógica para PrincipalUI.xam
    /// </summary>
    public partial class PrincipalUI : DXRibbonWindow
    {
        /// <summary>
        /// The jobs of the ribbon pages; each page's buttons, status panel and history are chosen by it.
        /// </summary>
        public enum TIPO { BRIDGE, IFOOD, MERCOS, SCANNTECH, CCM_PEDIDO, TelriBex, MDE, MULTI_NF, NUVEMSHOP, GalnoVia, Imendes, BotXml, CalvaTro, CresceVendas }

        // The jobs that run on a BackgroundWorker, each configured once by configWorkers.
        private readonly System.ComponentModel.BackgroundWorker workerBridge = new System.ComponentModel.BackgroundWorker(), workerMultiNF = new System.ComponentModel.BackgroundWorker(),
            workerIfood = new System.ComponentModel.BackgroundWorker(), workerMercos = new System.ComponentModel.BackgroundWorker(), workerScanntech = new System.ComponentModel.BackgroundWorker(),
            workerCcmPedido = new System.ComponentModel.BackgroundWorker(), workerTelriBex = new System.ComponentModel.BackgroundWorker(), workerMDe = new System.ComponentModel.BackgroundWorker(),
            workerNuvemShop = new System.ComponentModel.BackgroundWorker(), workerImendes = new System.ComponentModel.BackgroundWorker();

        // The jobs that run as tasks.
        private Task taskGalnoVia, taskBotXml, taskCalvaTro, taskCresceVendas;
        /// <summary>
        /// Only GalnoVia and CresceVendas get a token source; the BotXml and CalvaTro tasks started
        /// below take no cancellation token.
        /// </summary>
        private System.Threading.CancellationTokenSource cancellationTokenSourceGalnoVia = new System.Threading.CancellationTokenSource(), cancellationTokenSourceCresceVendas = new System.Threading.CancellationTokenSource();

        // One timer a job; each configTimer* sets its interval from the Bridge settings.
        private readonly System.Timers.Timer timerBridge = new System.Timers.Timer(), timerMultiNf = new System.Timers.Timer(), timerIfood = new System.Timers.Timer(),
            timerMercos = new System.Timers.Timer(), timerScanntech = new System.Timers.Timer(), timerCcmPedido = new System.Timers.Timer(), timerTelriBex = new System.Timers.Timer(),
            timerPingTelriBex = new System.Timers.Timer(), timerMDe = new System.Timers.Timer(), timerNuvemShop = new System.Timers.Timer(), timerGalnoVia = new System.Timers.Timer(),
            timerImendes = new System.Timers.Timer(), timerBotXml = new System.Timers.Timer(), timerCalvaTro = new System.Timers.Timer(), timerCresceVendas = new System.Timers.Timer();

        // The date each job syncs from on its next run.
        private DateTime initialDateToSync, initialDateToSyncIfood, initialDateToSyncScanntech, initialDateToSyncCcmPedido, initialDateToSyncTelriBex, initialDateToSyncNuvemShop,
            initialDateToSyncGalnoVia, initialDateToSyncImendes, initialDateToSyncBotXml, initialDateToSyncCalvaTro, initialDateToSyncCresceVendas;

        /// <summary>
        /// A Windows Forms tray icon hosted by this WPF window.
        /// </summary>
        private readonly System.Windows.Forms.NotifyIcon notIcon = new System.Windows.Forms.NotifyIcon();
        /// <summary>
        /// statServidor caches the last connection test, and refreshStatusServ reuses it when
        /// called with false. requestReenvioXml is read once per BotXml run, cleared in doneBotXml,
        /// and while it is set it keeps the resend button disabled.
        /// </summary>
        private bool firstLogin, statServidor, cydaroCancelada, requestReenvioXml, validaClickBotao, validaBotaoIFoodFechar;
        // Only a first activation that is not finished leaves the Bridge unconfigured.
        private bool configurado = true;
        /// <summary>
        /// This text and the brush below are only computed by refreshStatusServ, and
        /// attLabelStatusServer later copies them to the label, so the label shows nothing new
        /// until that second call.
        /// </summary>
        private string textBridgeStatus = string.Empty;
        private Brush corBridgeStatus = Brushes.Black;
        private List<MovimentoDeliveryIfoodConhecimento> listMovimentoDeliveryIfoodConhecimentos = new List<MovimentoDeliveryIfoodConhecimento>();

        /// <summary>
        /// Only builds the UI and wires the workers; no job starts here, because initializeModules
        /// does that.
        /// </summary>
        public PrincipalUI()
        {
            InitializeComponent();
            MibeVio.App.initializeSplashScreen("Inicializando componentes...");
            configWorkers();
        }

        /// <summary>
        /// Starts the first run of every active job once the window is up; each job's timer is
        /// armed again when its run ends.
        /// </summary>
        private void initializeModules()
        {
            // The worker-based jobs are called without a check, but the four task-based ones below
            // start only when their flag in Login.get.Bridge is set.
            initializeBridge();
            initializeMultiNf();
            initializeIfood();
            initializeMercos();
            initializeScanntech();
            initializeCcmPedido();
            initializeTelriBex();
            initializeMDe();
            initializeNuvemShop();
            initializeImendes();
            if (Login.get.Bridge.isGalnoVia) initializeGalnoViaSync();
            if (Login.get.Bridge.isBotXml) initializeBotXmlSync();
            if (Login.get.Bridge.isCalvaTro) initializeCalvaTroSync();
            if (Login.get.Bridge.isCresceVendas) initializeCresceVendasSync();
        }

        #region Funçoes GalnoVia

        /// <summary>
        /// Manual start from a chosen date. Unlike the BotXml and CalvaTro initializers, it does
        /// not disable the page's buttons before starting.
        /// </summary>
        private async void execSyncGalnoViaSync(DateTime syncDate)
        {
            // A sync may start only when no previous task exists or the last one has completed;
            // otherwise a status message is shown instead of a second concurrent sync.
            if (taskGalnoVia == null || taskGalnoVia.IsCompleted)
            {
                // Login comes first so the session and the Bridge config exist before the history
                // is cleared and the date is stored for the run.
                callLogin();
                clearHistoricosGalnoVia();
                initialDateToSyncGalnoVia = syncDate;
                await Task.Run(() => startGalnoVia());
            }
            else
                bStatusRefresh("Uma cydaro do MibeVio Web já está em execução no momento.");
        }

        /// <summary>
        /// Switches the window to the GalnoVia page: its status panel alone is shown, its ribbon
        /// item is the only one checked, its buttons and scroll viewer are set, and the progress
        /// bar and cancel button are refreshed.
        /// </summary>
        private void setupWindowForGalnoVia()
        {
            setupStatusGalnoVia(Visibility.Visible);
            checkBarItem(TIPO.GalnoVia);
            setupSyncButtons(TIPO.GalnoVia);
            setupScrollViewer(TIPO.GalnoVia);
            activeProgBar();
            setupBiCancelar();
        }

        /// <summary>
        /// The emptiness test uses getGalnoViaLastSync(), but the text comes from the
        /// GalnoViaLastSync property. A default DateTime gives "(Sem última data)".
        /// </summary>
        private void updateLastDateSyncGalnoVia() => statusGalnoVia.Content = Login.get.Bridge.getGalnoViaLastSync().isDefaultDate() ? "(Sem última data)" : Login.get.Bridge.GalnoViaLastSync.ToString();

        /// <summary>
        /// hideAllStatus runs first so that only one job's status panel is visible at a time.
        /// </summary>
        private void setupStatusGalnoVia(Visibility visibility)
        {
            hideAllStatus();
            lcStatusGalnoVia.Visibility = visibility;
        }

        #endregion

        #region Funcoes BotXml
        
        /// <summary>
        /// Automatic start from the last stored BotXml sync date. If a run is still in progress it
        /// does nothing at all, with no status message, unlike execSyncBotXmlSync.
        /// </summary>
        private async void initializeBotXmlSync()
        {
            if(taskBotXml == null || taskBotXml.IsCompleted)
            {
                // The buttons stay disabled for the whole run; doneBotXml enables them again.
                enableButtons(false, TIPO.BotXml);
                callLogin();
                clearHistoricosBotXml();
                initialDateToSyncBotXml = Login.get.Bridge.getBotXmlLastSync();
                // startBotXml only queues another task and returns, so this await finishes as soon
                // as the sync is queued, not when it ends. The end of the run is signalled by
                // doneBotXml.
                await Task.Run(() => startBotXml(false));
            }
        }
        
        /// <summary>
        /// Manual BotXml start from a chosen date; forceSync is passed through to
        /// BotXmlBLL.runSyncBotXml.
        /// </summary>
        private async void execSyncBotXmlSync(DateTime syncDate, bool forceSync = false)
        {
            // Uses IsCompleted, so a task that is merely scheduled but not yet running also counts
            // as busy.
            if (taskBotXml == null || taskBotXml.IsCompleted)
            {
                callLogin();
                clearHistoricosBotXml();
                initialDateToSyncBotXml = syncDate;
                await Task.Run(() => startBotXml(forceSync));
            }
            else
                bStatusRefresh("Uma cydaro do bot xml já está em execução no momento");
        }
        
        /// <summary>
        /// Runs the XML bot from initialDateToSyncBotXml; a resend asked for on the ribbon is
        /// passed on and cleared when the run ends.
        /// </summary>
        private void startBotXml(Boolean forceSync = false)
        {
            // The percent value is ignored, so every report only refreshes both history labels.
            // fillLabelForReportProgressBotXml marshals to the Dispatcher itself, so the thread
            // the Progress callback runs on does not matter.
            var progress = new Progress<int>(percent => fillLabelForReportProgressBotXml());
            // The resend flag is copied before the task starts, so a click during the run does not
            // change what this run sends.
            bool reenviarXml = requestReenvioXml;
            taskBotXml = Task.Factory.StartNew(() =>
            {
                // Exceptions never leave the task; they are appended to both histories as "Erro:
                // message" plus a newline, so the task always completes normally.
                try
                {
                    BotXmlBLL.runSyncBotXml(progress, initialDateToSyncBotXml, forceSync, reenviarXml);
                }
                catch (Exception ex)
                {
                    string log = "Erro: " + ex.getExceptionMessage() + Environment.NewLine;
                    BotXmlBLL.logHistory += log;
                    BotXmlBLL.errorHistory += log;
                }
                finally
                {
                    // Runs after both success and failure, so the buttons and the timer are always
                    // restored.
                    doneBotXml();
                }
            });
        }

        /// <summary>
        /// Queued at Background priority from any thread. The error panel is shown or hidden only
        /// while the BotXml page is checked, so a background run does not change another page's
        /// error box.
        /// </summary>
        private void fillLabelForReportProgressBotXml() => Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
        {
            lblHistoricoBotXml.Text = BotXmlBLL.logHistory;
            lblErrosBotXml.Text = BotXmlBLL.errorHistory;
            if (biBotXml.IsChecked.Value)
                groupBoxErros.Visibility = svErrorBotXml.Visibility = lblErrosBotXml.Visibility = BotXmlBLL.errorHistory.isNotEmpty() ? Visibility.Visible : Visibility.Collapsed;
        }));

        /// <summary>
        /// Finishes a BotXml run. The UI block and the label refresh are two Dispatcher posts at
        /// the same priority, so they run in the order they are posted.
        /// </summary>
        private void doneBotXml()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                // The flag is cleared before enableButtons because that method sets the resend
                // button to !requestReenvioXml. With the flag still true, the button would stay
                // disabled after the run.
                requestReenvioXml = false;
                updateLastDateSyncBotXml();
                activeProgBar();
                enableButtons(true, TIPO.BotXml);
                // The timer is set again only once the run has finished.
                configTimerBotXml(true);
            }));
            fillLabelForReportProgressBotXml();
        }

        /// <summary>
        /// Switches the window to the BotXml page in the same order as the other setupWindowFor
        /// methods.
        /// </summary>
        private void setupWindowForBotXml()
        {
            setupStatusBotXml(Visibility.Visible);
            checkBarItem(TIPO.BotXml);
            setupSyncButtons(TIPO.BotXml);
            setupScrollViewer(TIPO.BotXml);
            activeProgBar();
            setupBiCancelar();
        }
        
        /// <summary>
        /// Same pattern as the other last-sync labels: the test goes through getBotXmlLastSync()
        /// and the text comes from the BotXmlLastSync property.
        /// </summary>
        private void updateLastDateSyncBotXml() => statusBotXml.Content = Login.get.Bridge.getBotXmlLastSync().isDefaultDate() ? "(Sem última data)" : Login.get.Bridge.BotXmlLastSync.ToString();
        
        /// <summary>
        /// Hides every status panel, then shows the BotXml one with the given visibility.
        /// </summary>
        private void setupStatusBotXml(Visibility visibility)
        {
            hideAllStatus();
            lcStatusBotXml.Visibility = visibility;
        }

        #endregion

        #region Funcoes CalvaTro
        /// <summary>
        /// Automatic CalvaTro start from the stored last sync date. The buttons are disabled here
        /// and enabled again in doneCalvaTro.
        /// </summary>
        private async void initializeCalvaTroSync()
        {
            // Any task that has not completed, even one not yet Running, blocks a new start.
            if (taskCalvaTro == null || taskCalvaTro.IsCompleted)
            {
                enableButtons(false, TIPO.CalvaTro);
                callLogin();
                clearHistoricosCalvaTro();
                initialDateToSyncCalvaTro = Login.get.Bridge.getCalvaTroLastSync();
                await Task.Run(() => startCalvaTro(false));
            }
        }

        

        /// <summary>
        /// Manual CalvaTro start from a chosen date. A run still in progress only produces a status
        /// message.
        /// </summary>
        private async void execSyncCalvaTro(DateTime syncDate, bool forceSync = false)
        {
            if (taskCalvaTro == null || taskCalvaTro.IsCompleted)
            {
                callLogin();
                clearHistoricosCalvaTro();
                initialDateToSyncCalvaTro = syncDate;
                await Task.Run(() => startCalvaTro(forceSync));
            }
            else
               bStatusRefresh("Uma cydaro do bot xml já está em execução no momento");
        }

        /// <summary>
        /// Runs the CalvaTro sync from initialDateToSyncCalvaTro: the payments received in the club
        /// integrator's database since then are posted here.
        /// </summary>
        private void startCalvaTro(Boolean forceSync = false)
        {
            // Same shape as startBotXml but with no progress reporter, so the CalvaTro history
            // labels change only once, in doneCalvaTro.
            taskCalvaTro = Task.Factory.StartNew(() =>
            {
                try
                {
                    CalvaTroBLL.runSyncCalvaTro(initialDateToSyncCalvaTro);
                }
                catch (Exception ex)
                {
                    // The error is kept in both histories and not rethrown, so the finally block
                    // always reaches doneCalvaTro.
                    string log = "Erro: " + ex.getExceptionMessage() + Environment.NewLine;
                    CalvaTroBLL.logHistory += log;
                    CalvaTroBLL.errorHistory += log;
                }
                finally
                {
                    doneCalvaTro();
                }
            });
        }

        /// <summary>
        /// Does the whole finish in one Dispatcher block: it fills both labels, sets the error
        /// panel only if the CalvaTro page is checked, enables the buttons and rearms the timer.
        /// </summary>
        private void doneCalvaTro()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                lblHistoricoCalvaTro.Text = CalvaTroBLL.logHistory;
                lblErrosCalvaTro.Text = CalvaTroBLL.errorHistory;
                if (biCalvaTro.IsChecked.Value)
                    groupBoxErros.Visibility = svErrorCalvaTro.Visibility = lblErrosCalvaTro.Visibility = CalvaTroBLL.errorHistory.isNotEmpty() ? Visibility.Visible : Visibility.Collapsed;
                activeProgBar();
                enableButtons(true, TIPO.CalvaTro);
                configTimerCalvaTro(true);
            }));
        }

        /// <summary>
        /// Switches the window to the CalvaTro page, in the same sequence as the other pages.
        /// </summary>
        private void setupWindowForCalvaTro()
        {
            setupStatusCalvaTro(Visibility.Visible);
            checkBarItem(TIPO.CalvaTro);
            setupSyncButtons(TIPO.CalvaTro);
            setupScrollViewer(TIPO.CalvaTro);
            activeProgBar();
            setupBiCancelar();
        }

        /// <summary>
        /// Shows the last CalvaTro sync, or "(Sem última data)" for a default DateTime.
        /// </summary>
        private void updateLastDateSyncCalvaTro() => statusCalvaTro.Content = Login.get.Bridge.getCalvaTroLastSync().isDefaultDate() ? "(Sem última data)" : Login.get.Bridge.CalvaTroLastSync.ToString();

        /// <summary>
        /// Leaves only the CalvaTro status panel in the given visibility.
        /// </summary>
        private void setupStatusCalvaTro(Visibility visibility)
        {
            hideAllStatus();
            lcStatusCalvaTro.Visibility = visibility;
        }
        #endregion

        #region Funções CRESCE VENDAS
        /// <summary>
        /// Automatic CresceVendas start. It is skipped silently while an earlier task is still
        /// incomplete.
        /// </summary>
        private async void initializeCresceVendasSync()
        {
            if (taskCresceVendas == null || taskCresceVendas.IsCompleted)
            {
                enableButtons(false, TIPO.CresceVendas);
                callLogin();
                clearHistoricosCresceVendas();
                initialDateToSyncCresceVendas = Login.get.Bridge.getCresceVendasLastSync();
                await Task.Run(() => startCresceVendas(false));
            }
        }

        /// <summary>
        /// Manual CresceVendas start; syncDate replaces the stored last-sync date for this run
        /// only.
        /// </summary>
        private async void execSyncCresceVendasSync(DateTime syncDate, bool forceSync = false)
        {
            if (taskCresceVendas == null || taskCresceVendas.IsCompleted)
            {
                callLogin();
                clearHistoricosCresceVendas();
                initialDateToSyncCresceVendas = syncDate;
                await Task.Run(() => startCresceVendas(forceSync));
            }
            else
                bStatusRefresh("Uma cydaro do bot xml já está em execução no momento");
        }

        /// <summary>
        /// Switches the window to the CresceVendas page.
        /// </summary>
        private void setupWindowForCresceVendas()
        {
            setupStatusCresceVendas(Visibility.Visible);
            checkBarItem(TIPO.CresceVendas);
            setupSyncButtons(TIPO.CresceVendas);
            setupScrollViewer(TIPO.CresceVendas);
            activeProgBar();
            setupBiCancelar();
        }

        /// <summary>
        /// The test uses getCresceVendasLastSync(), while the text comes from the
        /// CresceVendasLastSync property.
        /// </summary>
        private void updateLastDateSyncCresceVendas() => statusCresceVendas.Content = Login.get.Bridge.getCresceVendasLastSync().isDefaultDate() ? "(Sem última data)" : Login.get.Bridge.CresceVendasLastSync.ToString();

        /// <summary>
        /// Leaves only the CresceVendas status panel in the given visibility.
        /// </summary>
        private void setupStatusCresceVendas(Visibility visibility)
        {
            hideAllStatus();
            lcStatusCresceVendas.Visibility = visibility;
        }
        #endregion
            
        #region Funções Bridge
        /// <summary>
        /// Compares the local database's version with VersionMibeVio.versionDb(). On a pending
        /// update it offers to launch UpdateAutomatic.exe from the application folder, with "-a"
        /// when auto-update is configured. A SqlException makes it wait 30 s and call itself again,
        /// so a server that is down for 5 minutes costs about 10 nested retries.
        /// </summary>
        private void checkVersion()
        {
            try
            {
                // The version check reads the local connection, so the switch must come before the
                // query.
                Connection.Instance.changeToLocal();
                if (BLL.VersionBLL.checkVersionDbUpdate(VersionMibeVio.versionDb()))
                {
                    if (MessageBox.Show("Foi detectada ao menos uma atualização pendente no Banco de Dados, para continuar precisaremos atualizar o banco. \n\nDeseja prosseguir?", "Atualização banco de dados", MessageBoxButton.YesNo).Equals(MessageBoxResult.Yes))
                    {
                        var exePath = AppDomain.CurrentDomain.BaseDirectory + "UpdateAutomatic.exe";
                        // A missing updater throws a plain Exception, which the SqlException
                        // handler below does not catch, so it reaches the caller.
                        if (File.Exists(exePath))
                        {
                            bool autoUpdate = BLL.ConfiguracaoBLL.getAutoUpdate();
                            var proc = new Process();
                            proc.StartInfo =  autoUpdate ? new ProcessStartInfo(exePath, "-a") : new ProcessStartInfo(exePath);
                            proc.Start();
                        }
                        else
                            throw new Exception("Não foi possível localizar o Atualizador Automático. Entre em contato com o suporte");
                    }

                    // Reached whether the user said yes or no: any pending database update ends
                    // the process, and only the launched updater keeps running.
                    Environment.Exit(0);
                }
            }
            catch (System.Data.SqlClient.SqlException)
            {
                System.Threading.Thread.Sleep(30000);
                checkVersion();
            }
        }

        /// <summary>
        /// True only when no Bridge sync has ever run and no default branch is set; the result is
        /// also stored in firstLogin.
        /// </summary>
        private bool checkFirstLogin()
            => firstLogin = (Login.get.Bridge.BridgeLastSync.isDefaultDate() && Login.get.Bridge.FilialPadrao.isZero());

        /// <summary>
        /// Touches controls, so it must run on the UI thread after refreshStatusServ has filled the
        /// two fields.
        /// </summary>
        private void attLabelStatusServer()
        {
            statusBridge.Text = textBridgeStatus;
            statusBridge.Foreground = corBridgeStatus;
        }

        /// <summary>
        /// Makes the ribbon items act like radio buttons: only the item matching tipo ends up
        /// checked.
        /// </summary>
        private void checkBarItem(TIPO tipo)
        {
            biIfood.IsChecked = tipo.Equals(TIPO.IFOOD);
            biBridge.IsChecked = tipo.Equals(TIPO.BRIDGE);
            biMultiNf.IsChecked = tipo.Equals(TIPO.MULTI_NF);
            biMercos.IsChecked = tipo.Equals(TIPO.MERCOS);
            biScanntech.IsChecked = tipo.Equals(TIPO.SCANNTECH);
            biCcmPedido.IsChecked = tipo.Equals(TIPO.CCM_PEDIDO);
            biTelriBex.IsChecked = tipo.Equals(TIPO.TelriBex);
            biMDe.IsChecked = tipo.Equals(TIPO.MDE);
            biNuvemShop.IsChecked = tipo.Equals(TIPO.NUVEMSHOP);
            biGalnoVia.IsChecked = tipo.Equals(TIPO.GalnoVia);
            biImendes.IsChecked = tipo.Equals(TIPO.Imendes);
            biBotXml.IsChecked = tipo.Equals(TIPO.BotXml);
            biCalvaTro.IsChecked = tipo.Equals(TIPO.CalvaTro);
            biCresceVendas.IsChecked = tipo.Equals(TIPO.CresceVendas);
        }

        /// <summary>
        /// Can be called from any thread; the label update is queued at Background priority.
        /// </summary>
        public void bStatusRefresh(string status) => Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => bStatus.Content = status));

        /// <summary>
        /// The checks run in order and the first one that fails sets the status. For example, a
        /// reachable server with Bridge enabled but this machine pending gives "Pendente" in
        /// orange, even if Ativado is false. Any exception gives "Off-line".
        /// </summary>
        private void refreshStatusServ(bool atualizaStatServidor = true)
        {
            try
            {
                CommonVr.setSplashScreenState("Verificando conexão com o servidor...");

                // With false, the connection result cached from the previous call is reused and no
                // new test is made.
                if (atualizaStatServidor)
                    statServidor = ConnectionBLL.testConnection();

                if (!statServidor)
                {
                    textBridgeStatus = "Off-line";
                    corBridgeStatus = Brushes.Red;
                }
                else if (!Login.get.Bridge.isBridge)
                {
                    textBridgeStatus = "Desativado";
                    // Unlike the other branches, this one writes a control directly, so the method
                    // must run on the UI thread.
                    statusSinc.Content = "(Sem última data)";
                    corBridgeStatus = Brushes.Red;
                }
                else if (BridgeBLL.isPendente())
                {
                    textBridgeStatus = "Pendente";
                    corBridgeStatus = Brushes.DarkOrange;
                }
                else if (!Usuarios_Ativos_LogBLL.validCurrentMAC(Keys.TIPO.BRIDGE))
                {
                    textBridgeStatus = "Desautorizado";
                    corBridgeStatus = Brushes.DarkOrange;
                }
                else if (!Login.get.Bridge.Ativado)
                {
                    textBridgeStatus = "Inativo";
                    corBridgeStatus = Brushes.Red;
                }
                else if (statServidor)
                {
                    textBridgeStatus = "On-line";
                    corBridgeStatus = Brushes.LightGreen;
                }
                else
                {
                    textBridgeStatus = "Off-line";
                    corBridgeStatus = Brushes.Red;
                }
            }
            catch
            {
                textBridgeStatus = "Off-line";
                corBridgeStatus = Brushes.Red;
            }
        }

        /// <summary>
        /// Repeats the pending, MAC-authorisation and active checks in the same order as
        /// refreshStatusServ, but throws a message for the first one that fails. situacaoAtual is
        /// the caller's active flag.
        /// </summary>
        private void validStatusMaquina(bool situacaoAtual)
        {
            if (BridgeBLL.isPendente())
                throw new Exception("Computador pendente de autorização para uso do Bridge.");

            if (!Usuarios_Ativos_LogBLL.validCurrentMAC(Keys.TIPO.BRIDGE))
                throw new Exception("Computador não autorizado para uso do Bridge.");

            if (!situacaoAtual)
                throw new Exception("Modo Bridge não está ativo nesse banco.");
        }


        /// <summary>
        /// Hides every job button, then shows only the selected page's buttons. The ccmPedido
        /// opening-hours button is shown for both IFOOD and CCM_PEDIDO.
        /// </summary>
        private void setupSyncButtons(TIPO tipo)
        {
            biSyncCalvaTro.IsVisible = biSyncCresceVendas.IsVisible = biReenviarXmlBotXml.IsVisible = biSyncBotXml.IsVisible = biPausarRestauranteIFood.IsVisible = biRetomarRestauranteIFood.IsVisible =
            biVerificarPendenciaIFood.IsVisible = biHorarioFuncionamentoTelriBex.IsVisible = biHorarioFuncionamentoccmPedido.IsVisible = biAbrirRestaurante.IsVisible = biFecharRestaurante.IsVisible =
            biSyncImendes.IsVisible = biSyncGalnoVia.IsVisible = biSyncNuvemShop.IsVisible = biSyncMDe.IsVisible = biSyncTelriBex.IsVisible = biSyncCcmPedido.IsVisible = biSyncScanntech.IsVisible = biSyncIfood.IsVisible = biSyncMercos.IsVisible = biSendMultiNf.IsVisible = biSyncCadastro.IsVisible = biSyncUltima.IsVisible = false;

            if (tipo.Equals(TIPO.BRIDGE))
                biSyncCadastro.IsVisible = biSyncUltima.IsVisible = true;

            else if (tipo.Equals(TIPO.MULTI_NF))
                biSendMultiNf.IsVisible = true;

            else if (tipo.Equals(TIPO.MERCOS))
                biSyncMercos.IsVisible = true;

            else if (tipo.Equals(TIPO.IFOOD))
                biAbrirRestaurante.IsVisible = biFecharRestaurante.IsVisible = biSyncIfood.IsVisible = biHorarioFuncionamentoccmPedido.IsVisible = 
                biPausarRestauranteIFood.IsVisible = biRetomarRestauranteIFood.IsVisible = biVerificarPendenciaIFood.IsVisible = true;

            else if (tipo.Equals(TIPO.SCANNTECH))
                biSyncScanntech.IsVisible = true;

            else if (tipo.Equals(TIPO.CCM_PEDIDO))
                biSyncCcmPedido.IsVisible = biHorarioFuncionamentoccmPedido.IsVisible = true;

            else if (tipo.Equals(TIPO.TelriBex))
                biSyncTelriBex.IsVisible = biHorarioFuncionamentoTelriBex.IsVisible = true;

            else if (tipo.Equals(TIPO.MDE))
                biSyncMDe.IsVisible = true;

            else if (tipo.Equals(TIPO.NUVEMSHOP))
                biSyncNuvemShop.IsVisible = true;

            else if (tipo.Equals(TIPO.GalnoVia))
                biSyncGalnoVia.IsVisible = true;

            else if (tipo.Equals(TIPO.Imendes))
                biSyncImendes.IsVisible = true;

            else if (tipo.Equals(TIPO.BotXml))
                biSyncBotXml.IsVisible = biReenviarXmlBotXml.IsVisible = true;
            
            else if (tipo.Equals(TIPO.CalvaTro))
                biSyncCalvaTro.IsVisible = true;
            
            else if (tipo.Equals(TIPO.CresceVendas))
                biSyncCresceVendas.IsVisible = true;
        }

        /// <summary>
        /// The cancel button appears only on the Bridge page while workerBridge is busy; no other
        /// job gets it.
        /// </summary>
        private void setupBiCancelar()
            => biCancelar.IsVisible = biBridge.IsChecked.Value && workerBridge.IsBusy;

        /// <summary>
        /// Marshals to the Dispatcher, so it can be called from worker threads. For BotXml the
        /// resend button ignores ativar and follows requestReenvioXml: with the flag false,
        /// enableButtons(false, BotXml) still leaves it enabled.
        /// </summary>
        private void enableButtons(bool ativar, TIPO tipo)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                if (tipo.Equals(TIPO.BRIDGE))
                {
                    biSyncCadastro.IsEnabled = ativar;
                    biSyncUltima.IsEnabled = ativar;
                }

                else if (tipo.Equals(TIPO.MULTI_NF))
                    biSendMultiNf.IsEnabled = ativar;

                else if (tipo.Equals(TIPO.MERCOS))
                    biSyncMercos.IsEnabled = ativar;

                else if (tipo.Equals(TIPO.IFOOD))
                    biAbrirRestaurante.IsEnabled = biFecharRestaurante.IsEnabled = biSyncIfood.IsEnabled = biHorarioFuncionamentoccmPedido.IsEnabled = 
                    biPausarRestauranteIFood.IsEnabled = biRetomarRestauranteIFood.IsEnabled = biVerificarPendenciaIFood.IsEnabled = ativar;

                else if (tipo.Equals(TIPO.SCANNTECH))
                    biSyncScanntech.IsEnabled = ativar;

                else if (tipo.Equals(TIPO.CCM_PEDIDO))
                    biSyncCcmPedido.IsEnabled = biHorarioFuncionamentoccmPedido.IsEnabled = ativar;

                else if (tipo.Equals(TIPO.TelriBex))
                    biSyncTelriBex.IsEnabled = biHorarioFuncionamentoTelriBex.IsEnabled = ativar;

                else if (tipo.Equals(TIPO.MDE))
                    biSyncMDe.IsEnabled = ativar;

                else if (tipo.Equals(TIPO.NUVEMSHOP))
                    biSyncNuvemShop.IsEnabled = ativar;

                else if (tipo.Equals(TIPO.GalnoVia))
                    biSyncGalnoVia.IsEnabled = ativar;

                else if (tipo.Equals(TIPO.BotXml))
                {
                    biSyncBotXml.IsEnabled = ativar;
                    biReenviarXmlBotXml.IsEnabled = !requestReenvioXml;
                }
                
                else if (tipo.Equals(TIPO.CalvaTro))
                    biSyncCalvaTro.IsEnabled = ativar;
                else if (tipo.Equals(TIPO.CresceVendas))
                    biSyncCresceVendas.IsEnabled = ativar;
                
                // Runs for every tipo, so the cancel button is refreshed after each enable or
                // disable.
                setupBiCancelar();
            }));
        }

        /// <summary>
        /// Finds the DevExpress window's close button and the PART_Buttons grid by name and hides
        /// them. A null lookup is skipped, so a template without these parts is left as it is.
        /// </summary>
        private void removeCloseButton()
        {
            Dispatcher.BeginInvoke(new Action(() => 
            {
                var button = (System.Windows.Controls.Button)LayoutHelper.FindElementByName(this, DXWindow.ButtonParts.PART_CloseButton.ToString());
                if (button != null)
                {
                    // Collapsing alone would still leave the element in the tree, so hit testing
                    // and opacity are also turned off.
                    button.IsHitTestVisible = false;
                    button.Opacity = 0.0;
                    button.Visibility = Visibility.Collapsed;
                }

                var grid = (System.Windows.Controls.Grid)LayoutHelper.FindElementByName(this, "PART_Buttons");
                if (grid != null)
                {
                    grid.Visibility = Visibility.Collapsed;
                }
            }));
        }

        private void callLogin()
        {
            // Login is rebuilt only when no one is logged in (the start loads a branch to read the
            // settings), so repeated sync starts reuse the existing session; the Bridge config must
            // be reloaded first because the login uses its default branch.
            if (Login.get.User == null)
            {
                Connection.Instance.changeToLocal();
                Login.get.Bridge = BLL.Configs.Bridge_ConfigBLL.get(false);
                FuncionarioBLL.startLogin(DeepCopyByExpressionTrees.deepCloneByExpressionTree(Login.get.Bridge.FilialPadraoObj, null), FuncionarioBLL.getComPermissao(1), VersionMibeVio.version(), null, true, true, false, false, true, false);
            }

            // The Gourmet config is loaded once, and only when CcmPedido or TelriBex is enabled.
            if ((Login.get.Bridge.isCcmPedido || Login.get.Bridge.isTelriBex) && Login.get.Gourmet == null)
                Login.get.Gourmet = BLL.Configs.Gourmet_ConfigBLL.get(true, false);
        }

        /// <summary>
        /// The stored password must parse as a nonzero integer: "1234" continues, while "abc" or an
        /// empty value parses to 0 and throws ExceptionFP. It returns true only when the modal
        /// dialog's DialogResult is true; a null result counts as false.
        /// </summary>
        private bool inputsenha()
        {
            bStatus.Content = string.Empty;

            int.TryParse(Login.get.Bridge.FilialPadraoObj.CryptoSenhaBridge, out int senha);
            if (senha.isZero()) throw new ExceptionFP("Senha bridge não cadastrada na filial");

            InputSenha senhaWindow = new InputSenha(Entity.Login.get.Bridge.FilialPadraoObj.Codigo) { Owner = this };
            senhaWindow.ShowDialog();
            return senhaWindow.DialogResult.GetValueOrDefault();
        }
        /// <summary>
        /// A correct password with no busy Bridge worker exits at once. With a busy worker, Yes
        /// exits and No returns true with the app still running. A wrong password returns false and
        /// shows a status message.
        /// </summary>
        public bool callEncerrar()
        {
            try
            {
                // Dropped before any dialog so the password window and message boxes are not
                // covered by this window.
                Topmost = false;

                var senha = inputsenha();
                if (senha)
                {
                    if (workerBridge.IsBusy)
                    {
                        MessageBoxResult resultado = MessageBox.Show("Foi detectada uma sincronização no momento. Deseja realmente interrompe-la?", string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                        if (resultado == MessageBoxResult.Yes) Environment.Exit(0);
                    }
                    else
                    {
                        Environment.Exit(0);
                    }
                }
                else
                    bStatus.Content = "Senha incorreta.";

                return senha;
            }
            catch
            {
                Environment.Exit(0);
                return false;
            }
        }

        /// <summary>
        /// On the first login, the startup configuration must be completed, and then the session is
        /// started with the default branch. Otherwise the Bridge password opens the configuration
        /// window. Errors end up as status text, not as exceptions.
        /// </summary>
        public void callConfigurar()
        {
            try
            {
                Topmost = false;

                if (checkFirstLogin())
                {
                    if (startupConfigsBridge(true))
                        FuncionarioBLL.startLogin(DeepCopyByExpressionTrees.deepCloneByExpressionTree(Login.get.Bridge.FilialPadraoObj, null), FuncionarioBLL.getComPermissao(1),VersionMibeVio.version(), null, true, true, false, false, true, false);
                    else
                        throw new Exception("Necessário finalizar a configuração para utilizar o módulo Bridge.");
                }
                else
                {
                    bool senha = inputsenha();

                    if (senha)
                        openConfigWindow(false);
                    else
                        bStatus.Content = "Senha incorreta.";
                }
            }
            catch (Exception ex)
            {
                // The splash screen is hidden on any failure before the error text is written. SQL
                // errors get a fixed communication message; other errors show their own message.
                CommonVr.hideSplashScreen();
                if (ex is System.Data.SqlClient.SqlException)
                    bStatus.Content = "Erro: Não foi possível se comunicar com o servidor ou estação.";
                else
                    bStatus.Content = "Erro: " + ex.getExceptionMessage();
            }
        }
        #endregion
    }
}
