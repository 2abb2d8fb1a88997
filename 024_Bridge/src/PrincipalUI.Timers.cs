/*
 * Runs the main ribbon window's scheduled sync jobs and its tray-icon behaviour. configTimers
 * reads the flags in Login.get.Bridge and, for each enabled integration, sets one System.Timers
 * timer's interval from its configured minutes or seconds and attaches exactly one Elapsed
 * handler. Each handler checks that its BackgroundWorker or Task is idle, stops the timer from
 * repeating and calls the matching initialize method. On an exception it turns AutoReset back on.
 * In the CresceVendas region the sync runs as a Task, and doneCresceVendas hands the UI updates to
 * the dispatcher and calls configTimerCresceVendas to re-arm the timer.
 */
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using MibeVio;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using Util;
using Util.Enumerators;
using Util.Extensions;
using System.Windows.Media;
using Color = System.Drawing.Color;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Grid;
using System.ComponentModel;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using System.Threading.Tasks;
using System.Threading;
using DevExpress.Xpf.Printing;
using static DevExpress.Utils.HashCodeHelper.Primitives;
using BLL.Configs;
using DevExpress.Xpf.Ribbon;

namespace Bridge
{
    /// <summary>
    /// Lógica interna para PrincipalUI.xaml
    /// </summary>
    public partial class PrincipalUI : DXRibbonWindow
    {
        #region CresceVendas
        /// <summary>
        /// Starts one CresceVendas sync on a thread-pool task. The lambda contains no await, so the
        /// stored task stays Running until both execSyncCresceVendas and doneCresceVendas have
        /// returned. forceSync, progress and token are not read after they are set.
        /// </summary>
        private void startCresceVendas(Boolean forceSync = false)
        {
            try
            {
                var progress = reportProgressCresceVendas();
                CancellationToken token = cancellationTokenSourceCresceVendas.Token;
                // A new task is started only when none exists or the previous one is neither
                // Running nor WaitingToRun. Otherwise the call does nothing, so a timer tick or a
                // click during a sync cannot start a second one at the same time. A Faulted,
                // Canceled or RanToCompletion task is replaced.
                if (taskCresceVendas == null || (!taskCresceVendas.Status.Equals(TaskStatus.Running) && !taskCresceVendas.Status.Equals(TaskStatus.WaitingToRun)))
                {
                    taskCresceVendas = Task.Factory.StartNew(async () =>
                    {
                        BLL.CresceVendas.CresceVendasBLL.execSyncCresceVendas();
                        doneCresceVendas();
                    });
                }
            }
            catch (Exception e)
            {
                // A failure to start the task is appended to both logHistory and errorHistory, so
                // it shows in both panels, and is also stored through LogBLL.save under the
                // CresceVendas error screen.
                String log = "Erro: " + e.getExceptionMessage() + Environment.NewLine;
                BLL.CresceVendas.CresceVendasBLL.logHistory += log;
                BLL.CresceVendas.CresceVendasBLL.errorHistory += log;
                BLL.LogBLL.save(TipoPermissionEnumerator.Acessar, log, Tela.TelaErroCresceVendas);
            }
        }

        /// <summary>
        /// Progress&lt;T&gt; captures the synchronization context of the thread that builds it. Its
        /// callback ignores the percent value and only refreshes both text panels from the shared
        /// BLL history strings.
        /// </summary>
        private Progress<int> reportProgressCresceVendas()
        {
            Progress<int> progress = new Progress<int>(percent =>
            {
                fillLabelForReportProgressCresceVendas();
            });
            return progress;
        }

        /// <summary>
        /// Can be called from any thread because both updates are posted to the labels' dispatcher.
        /// The history post uses Send priority, so it runs ahead of pending Background work. The
        /// error-panel post uses Background priority and runs after posts already queued at that
        /// level.
        /// </summary>
        private void fillLabelForReportProgressCresceVendas()
        {
            lblHistoricoCresceVendas.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new Action(() =>
            {
                // Copies the whole accumulated logHistory string each time rather than appending
                // to it, so the label always mirrors the BLL field exactly.
                lblHistoricoCresceVendas.Text = BLL.CresceVendas.CresceVendasBLL.logHistory;
                svHistoryCresceVendas.ScrollToEnd();
            }));

            lblErrosCresceVendas.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
            {
                // The error group is shown only while the CresceVendas item is checked and
                // errorHistory has text. It is collapsed when the item is checked and there are no
                // errors. When the item is unchecked its visibility is left as it was.
                if (biCresceVendas.IsChecked.Value && BLL.CresceVendas.CresceVendasBLL.errorHistory.isNotEmpty())
                {
                    groupBoxErros.Header = "Histórico de erros:";
                    groupBoxErros.Visibility = svErrorCresceVendas.Visibility = lblErrosCresceVendas.Visibility = Visibility.Visible;
                }
                else if (biCresceVendas.IsChecked.Value && BLL.CresceVendas.CresceVendasBLL.errorHistory.isEmpty())
                {
                    groupBoxErros.Visibility = svErrorCresceVendas.Visibility = lblErrosCresceVendas.Visibility = Visibility.Collapsed;
                }
                // The error text is refreshed whichever branch ran, so it is current whenever the
                // panel becomes visible.
                lblErrosCresceVendas.Text = BLL.CresceVendas.CresceVendasBLL.errorHistory;
                svErrorCresceVendas.ScrollToEnd();

            }));
        }

        /// <summary>
        /// Called at the end of the sync task on its worker thread, so every control change is
        /// posted to the window's dispatcher.
        /// </summary>
        private void doneCresceVendas()
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
            new Action(() =>
            {
                // A run counts as cancelled if either the cydaroCancelada flag or the CresceVendas
                // token source reports it. The flag is reset to false here so that the next run is
                // not treated as cancelled as well.
                if (cydaroCancelada || cancellationTokenSourceCresceVendas.IsCancellationRequested)
                {
                    BLL.CresceVendas.CresceVendasBLL.logHistory += Environment.NewLine + "====== Processo cancelado pelo usuário ======";
                    lblHistoricoCresceVendas.Text = BLL.CresceVendas.CresceVendasBLL.logHistory;
                    bStatus.Content = string.Empty;
                    cydaroCancelada = false;
                }
                // After every run, cancelled or not, the last sync date is updated, the buttons
                // for this integration are enabled again and configTimerCresceVendas(true) is
                // asked to start the timer for the next interval.
                updateLastDateSyncCresceVendas();
                activeProgBar();
                enableButtons(true, TIPO.CresceVendas);
                configTimerCresceVendas(true);
            })
                                      );

            // Posts its own dispatcher work, so it can be called from the worker thread. Its
            // error-panel post is queued at Background after the block above and so runs after it.
            fillLabelForReportProgressCresceVendas();
        }
        #endregion


        /// <summary>
        /// Moves the window to the notification area. It shows the tray icon before hiding the
        /// window and removing it from the taskbar, then shows the balloon with a timeout argument
        /// of 2.
        /// </summary>
        private void minimizeToTray()
        {
            WindowState = WindowState.Minimized;
            notIcon.Visible = true;
            ShowInTaskbar = false;
            Hide();
            notIcon.ShowBalloonTip(2);
        }

        /// <summary>
        /// Acts only when the window is minimized. It shows the window, hides the tray icon, puts
        /// it back on the taskbar and restores Normal state. Any other state is left untouched.
        /// </summary>
        public void showThisWindow()
        {
            if (WindowState.Minimized == WindowState)
            {
                Show();
                notIcon.Visible = false;
                ShowInTaskbar = true;
                WindowState = WindowState.Normal;
            }
        }

        /// <summary>
        /// Attached to the tray icon's Click in SetUpTrayIcon despite its name, so a single click
        /// on the icon restores the window.
        /// </summary>
        private void PrincipalUI_Resize(object sender, System.EventArgs e)
        {
            showThisWindow();
        }

        /// <summary>
        /// Restores the window state and taskbar entry and hides the tray icon. It does not call
        /// Show().
        /// </summary>
        private void notifyIcon_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            WindowState = WindowState.Normal;
            ShowInTaskbar = true;
            notIcon.Visible = false;
        }

        /// <summary>
        /// Sets the tray tooltip. sync selects the text with the syncing suffix.
        /// </summary>
        public void updateNotifyIcon(Boolean sync = false)
        {
            if (sync)
                notIcon.Text = "Bridge - MibeVio (Sincronizando)";
            else
                notIcon.Text = "Bridge - MibeVio";
        }

        /// <summary>
        /// Overload that sets the tray tooltip to any caller-supplied text.
        /// </summary>
        public void updateNotifyIcon(String mensagem)
        {
            notIcon.Text = mensagem;
        }

        /// <summary>
        /// Loads the icon from the application's embedded resource through a pack URI and sets the
        /// balloon texts used by minimizeToTray. It passes onLoaded on as the sync flag, so a call
        /// made on load shows the syncing tooltip.
        /// </summary>
        private void SetUpTrayIcon(Boolean onLoaded = false)
        {
            System.Windows.Resources.StreamResourceInfo sri = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/Bridge;component/Resources/Bridge.ico"));
            notIcon.Icon = new System.Drawing.Icon(sri.Stream);
            notIcon.BalloonTipTitle = "Bridge - MibeVio";
            notIcon.BalloonTipText = "Executando em segundo plano";

            updateNotifyIcon(onLoaded);
            // Each call adds another Click subscription. showThisWindow does nothing unless the
            // window is minimized, so extra calls to it after the first do not change the result.
            notIcon.Click += new EventHandler(PrincipalUI_Resize);
        }

        /// <summary>
        /// Configures only the timers whose integration flag is set on the login. The startTimer
        /// argument is passed on to each of them except Imendes, whose method takes none and always
        /// starts its timer.
        /// </summary>
        private void configTimers(Boolean startTimer = false)
        {
            if (Login.get.Bridge.isBridge) configTimerBridge(startTimer);
            if (Login.get.Bridge.isMultiNf) configTimerMultiNF(startTimer);
            if (Login.get.Bridge.isIfood) configTimerIfood(startTimer);
            if (Login.get.Bridge.isMercos) configTimerMercos(startTimer);
            if (Login.get.Bridge.isCcmPedido) configTimerCcmPedido(startTimer);
            if (Login.get.Bridge.isTelriBex) configTimerTelriBex(startTimer);
            if (Login.get.Bridge.isMDe) configTimerMDe(startTimer);
            if (Login.get.Bridge.isNuvemShop) configTimerNuvemShop(startTimer);
            if (Login.get.Bridge.isGalnoVia) configTimerGalnoVia(startTimer);
            if (Login.get.Bridge.isImendes) configTimerImendes();
            if (Login.get.Bridge.isBotXml) configTimerBotXml(startTimer);
            if (Login.get.Bridge.isCalvaTro) configTimerCalvaTro(startTimer);
            if (Login.get.Bridge.isCresceVendas) configTimerCresceVendas(startTimer);

        }

        /// <summary>
        /// The interval is configured in minutes and multiplied into milliseconds as an int. For
        /// example, 5 gives 300000. Values above 35791 minutes go past int.MaxValue in this
        /// multiplication.
        /// </summary>
        private void configTimerBridge(Boolean starTimer = false)
        {
            int intervaloAtualizacaoBridge = Login.get.Bridge.IntervaloAtualizacaoBridge * 60000;
            // Only on the first login does a configured 0 become a 1-minute default. Otherwise 0
            // leaves the timer unconfigured.
            if (firstLogin && intervaloAtualizacaoBridge.Equals(0)) intervaloAtualizacaoBridge = 60000;
            if (intervaloAtualizacaoBridge.isGreaterThanZero())
            {
                // Leaves the timer alone while a Bridge run is in progress, so its interval is
                // never changed in the middle of a run.
                if (!workerBridge.IsBusy)
                {
                    timerBridge.Interval = intervaloAtualizacaoBridge;
                    // Removing the handler before adding it keeps exactly one subscription however
                    // many times this method is called. Removal with a new delegate works because
                    // delegates with the same target and method compare equal.
                    timerBridge.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEventBridge);
                    timerBridge.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEventBridge);
                    // AutoReset false makes the timer fire once per Start instead of repeating.
                    timerBridge.AutoReset = false;
                    if (starTimer) timerBridge.Start();
                }
            }
        }

        /// <summary>
        /// The worker is checked again because it may have been started by other means after the
        /// timer was armed.
        /// </summary>
        private void OnTimedEventBridge(Object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (!workerBridge.IsBusy)
                {
                    timerBridge.AutoReset = false;
                    initializeBridge(true);
                }
            }
            catch (Exception ex)
            {
                // On failure AutoReset is set back to true and the message is written to the
                // status bar.
                timerBridge.AutoReset = true;
                bStatus.Content = "Erro: " + ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Configured in seconds, so 30 gives 30000 ms. There is no first-login default, so 0
        /// leaves the timer unconfigured.
        /// </summary>
        private void configTimerMultiNF(Boolean starTimer = false)
        {
            int intervaloAtualizacaoMultiNf = Login.get.Bridge.IntervaloAtualizacaoMultiNf * 1000; //1.000 milisegundos (1 segundo)
            if (intervaloAtualizacaoMultiNf.isGreaterThanZero())
            {
                if (!workerMultiNF.IsBusy)
                {
                    timerMultiNf.Interval = intervaloAtualizacaoMultiNf;
                    timerMultiNf.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEventMultiNF);
                    timerMultiNf.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEventMultiNF);
                    timerMultiNf.AutoReset = false;
                    if (starTimer) timerMultiNf.Start();
                }
            }
        }

        private void OnTimedEventMultiNF(Object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (!workerMultiNF.IsBusy)
                {
                    timerMultiNf.AutoReset = false;
                    initializeMultiNf();
                }
            }
            catch (Exception ex)
            {
                timerMultiNf.AutoReset = true;
                bStatus.Content = "Erro: " + ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Configured in seconds like MultiNF. The Elapsed handler starts the worker directly
        /// instead of through an initialize method.
        /// </summary>
        private void configTimerIfood(Boolean starTimer = false)
        {
            int intervaloAtualizacaoIfood = Login.get.Bridge.IntervaloAtualizacaoIfood * 1000; //1.000 milisegundos (1 segundo)
            if (intervaloAtualizacaoIfood.isGreaterThanZero())
            {
                if (!workerIfood.IsBusy)
                {
                    timerIfood.Interval = intervaloAtualizacaoIfood;
                    timerIfood.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEventIfood);
                    timerIfood.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEventIfood);
                    timerIfood.AutoReset = false;
                    if (starTimer) timerIfood.Start();
                }
            }
        }

        private void OnTimedEventIfood(Object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // The IsBusy check is needed because BackgroundWorker.RunWorkerAsync throws
                // InvalidOperationException if the worker is already running.
                if (!workerIfood.IsBusy)
                {
                    timerIfood.AutoReset = false;
                    workerIfood.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                timerIfood.AutoReset = true;
                bStatus.Content = "Erro: " + ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Minutes are converted through TimeSpan as a double, so large values do not overflow. For
        /// example, 15 gives 900000 ms. On the first login a configured 0 becomes 60 minutes.
        /// </summary>
        private void configTimerMercos(Boolean starTimer = false)
        {
            double intervaloAtualizacaoMercos = TimeSpan.FromMinutes(Login.get.Bridge.IntervaloAtualizacaoMercos).TotalMilliseconds;
            if (firstLogin && intervaloAtualizacaoMercos.Equals(0.0)) intervaloAtualizacaoMercos = TimeSpan.FromMinutes(60.0).TotalMilliseconds;
            if (intervaloAtualizacaoMercos > 0.0)
            {
                if (!workerMercos.IsBusy)
                {
                    timerMercos.Interval = intervaloAtualizacaoMercos;
                    timerMercos.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEventMercos);
                    timerMercos.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEventMercos);
                    timerMercos.AutoReset = false;
                    if (starTimer) timerMercos.Start();
                }
            }
        }

        private void OnTimedEventMercos(Object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (!workerMercos.IsBusy)
                {
                    timerMercos.AutoReset = false;
                    initializeMercos();
                }
            }
            catch (Exception ex)
            {
                timerMercos.AutoReset = true;
                bStatus.Content = "Erro: " + ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Minute-based worker timer with the same arm-once pattern as Bridge but no first-login
        /// default. It is not among the timers that configTimers configures.
        /// </summary>
        private void configTimerScanntech(Boolean starTimer = false)
        {
            int intervaloAtualizacaoScanntech = Login.get.Bridge.IntervaloAtualizacaoScanntech * 60000; //60.000 milisegundos (1 minuto)
            if (intervaloAtualizacaoScanntech.isGreaterThanZero())
            {
                if (!workerScanntech.IsBusy)
                {
                    timerScanntech.Interval = intervaloAtualizacaoScanntech;
                    timerScanntech.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEventScanntech);
                    timerScanntech.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEventScanntech);
                    timerScanntech.AutoReset = false;
                    if (starTimer) timerScanntech.Start();
                }
            }
        }

        private void OnTimedEventScanntech(Object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (!workerScanntech.IsBusy)
                {
                    timerScanntech.AutoReset = false;
                    initializeScanntech();
                }
            }
            catch (Exception ex)
            {
                timerScanntech.AutoReset = true;
                bStatus.Content = "Erro: " + ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Configured in seconds, with no first-login default.
        /// </summary>
        private void configTimerCcmPedido(Boolean starTimer = false)
        {
            int intervaloAtualizacaoCcmPedido = Login.get.Bridge.IntervaloAtualizacaoCcmPedido * 1000; //1.000 milisegundos (1 segundo)
            if (intervaloAtualizacaoCcmPedido.isGreaterThanZero())
            {
                if (!workerCcmPedido.IsBusy)
                {
                    timerCcmPedido.Interval = intervaloAtualizacaoCcmPedido;
                    timerCcmPedido.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEventCcmPedido);
                    timerCcmPedido.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEventCcmPedido);
                    timerCcmPedido.AutoReset = false;
                    if (starTimer) timerCcmPedido.Start();
                }
            }
        }

        private void OnTimedEventCcmPedido(Object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (!workerCcmPedido.IsBusy)
                {
                    timerCcmPedido.AutoReset = false;
                    initializeCcmPedido();
                }
            }
            catch (Exception ex)
            {
                timerCcmPedido.AutoReset = true;
                bStatus.Content = "Erro: " + ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Configured in seconds. It also arms a second timer that calls the ping on the same
        /// interval.
        /// </summary>
        private void configTimerTelriBex(Boolean starTimer = false)
        {
            int intervaloAtualizacaoTelriBex = Login.get.Bridge.IntervaloAtualizacaoTelriBex * 1000; //1.000 milisegundos (1 segundo)
            if (intervaloAtualizacaoTelriBex.isGreaterThanZero())
            {
                if (!workerTelriBex.IsBusy)
                {
                    timerTelriBex.Interval = intervaloAtualizacaoTelriBex;
                    timerTelriBex.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEventTelriBex);
                    timerTelriBex.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEventTelriBex);
                    timerTelriBex.AutoReset = false;
                    if (starTimer)
                    {
                        // Each timer is started only if it is not already enabled, so calling this
                        // again does not restart a countdown that is running.
                        if (!timerTelriBex.Enabled) timerTelriBex.Start();
                        if (!timerPingTelriBex.Enabled)
                        {
                            timerPingTelriBex.Interval = intervaloAtualizacaoTelriBex;
                            timerPingTelriBex.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEventPingTelriBex);
                            timerPingTelriBex.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEventPingTelriBex);
                            // Unlike the sync timer, the ping timer repeats on its own, so pings
                            // continue during a sync and after a failed one.
                            timerPingTelriBex.AutoReset = true;
                            timerPingTelriBex.Start();
                        }
                    }
                }
            }
        }

        private void OnTimedEventTelriBex(Object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (!workerTelriBex.IsBusy)
                {
                    timerTelriBex.AutoReset = false;
                    initializeTelriBex();
                }
            }
            catch (Exception ex)
            {
                timerTelriBex.AutoReset = true;
                bStatus.Content = "Erro: " + ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Calls PingBLL.eventPing on every tick. An exception only updates the status bar, and the
        /// repeating timer keeps firing.
        /// </summary>
        private void OnTimedEventPingTelriBex(Object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                BLL.TelriBex.PingBLL.eventPing();
            }
            catch (Exception ex)
            {
                bStatus.Content = "Erro: " + ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Minutes through TimeSpan with a 60-minute first-login default. The busy check is merged
        /// into the same condition, so a busy worker skips the whole setup.
        /// </summary>
        private void configTimerMDe(Boolean starTimer = false)
        {
            double intervaloAtualizacaoMDe = TimeSpan.FromMinutes(Login.get.Bridge.IntervaloAtualizacaoMDe).TotalMilliseconds;
            if (firstLogin && intervaloAtualizacaoMDe.Equals(0.0)) intervaloAtualizacaoMDe = TimeSpan.FromMinutes(60.0).TotalMilliseconds;
            if (intervaloAtualizacaoMDe > 0.0 && !workerMDe.IsBusy)
            {
                timerMDe.Interval = intervaloAtualizacaoMDe;
                timerMDe.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEventMDe);
                timerMDe.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEventMDe);
                timerMDe.AutoReset = false;
                if (starTimer) timerMDe.Start();
            }
        }

        private void OnTimedEventMDe(Object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (!workerMDe.IsBusy)
                {
                    timerMDe.AutoReset = false;
                    initializeMDe();
                }
            }
            catch (Exception ex)
            {
                timerMDe.AutoReset = true;
                // Errors here are shown with MessageBox.Show, which blocks the calling thread
                // until the user closes it, rather than being written to the status bar.
                System.Windows.MessageBox.Show("Erro: " + ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Same minute-based setup and 60-minute first-login default as MDe.
        /// </summary>
        private void configTimerNuvemShop(Boolean starTimer = false)
        {
            double intervaloAtualizacaoNuvemShop = TimeSpan.FromMinutes(Login.get.Bridge.IntervaloAtualizacaoNuvemShop).TotalMilliseconds;
            if (firstLogin && intervaloAtualizacaoNuvemShop.Equals(0.0)) intervaloAtualizacaoNuvemShop = TimeSpan.FromMinutes(60.0).TotalMilliseconds;
            if (intervaloAtualizacaoNuvemShop > 0.0 && !workerNuvemShop.IsBusy)
            {
                timerNuvemShop.Interval = intervaloAtualizacaoNuvemShop;
                timerNuvemShop.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEventNuvemShop);
                timerNuvemShop.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEventNuvemShop);
                timerNuvemShop.AutoReset = false;
                if (starTimer) timerNuvemShop.Start();
            }
        }

        private void OnTimedEventNuvemShop(Object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (!workerNuvemShop.IsBusy)
                {
                    timerNuvemShop.AutoReset = false;
                    initializeNuvemShop();
                }
            }
            catch (Exception ex)
            {
                timerNuvemShop.AutoReset = true;
                System.Windows.MessageBox.Show("Erro: " + ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Task-based integration. Setup is skipped while the timer is enabled, so a repeated call
        /// cannot change the interval of an armed timer. It is also skipped while the sync task is
        /// Running.
        /// </summary>
        private void configTimerGalnoVia(Boolean starTimer = false)
        {
            double intervaloAtualizacaoGalnoVia = TimeSpan.FromMinutes(Login.get.Bridge.BridgeConfigGalnoVia.IntervaloAtualizacaoGalnoVia).TotalMilliseconds;
            if (firstLogin && intervaloAtualizacaoGalnoVia.Equals(0.0)) intervaloAtualizacaoGalnoVia = TimeSpan.FromMinutes(60.0).TotalMilliseconds;
            if (intervaloAtualizacaoGalnoVia > 0.0 && !timerGalnoVia.Enabled && (taskGalnoVia == null || !taskGalnoVia.Status.Equals(TaskStatus.Running)))
            {
                timerGalnoVia.Interval = intervaloAtualizacaoGalnoVia;
                timerGalnoVia.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEventGalnoVia);
                timerGalnoVia.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEventGalnoVia);
                // AutoReset true makes the timer keep ticking while no sync is in progress. The
                // handler stops it before a run begins.
                timerGalnoVia.AutoReset = true;
                if (starTimer) timerGalnoVia.Start();
            }
        }

        private void OnTimedEventGalnoVia(Object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Only the Running status counts as busy, so a null, completed, faulted or
                // WaitingToRun task lets a new sync begin.
                if (taskGalnoVia == null || !taskGalnoVia.Status.Equals(TaskStatus.Running))
                {
                    // The timer is stopped and made non-repeating before the sync starts, so no
                    // tick can arrive during the run.
                    if (timerGalnoVia.Enabled) timerGalnoVia.Stop();
                    timerGalnoVia.AutoReset = false;
                    initializeGalnoViaSync();
                }
            }
            catch (Exception ex)
            {
                // On failure the timer is set to repeat and restarted if it is stopped, so the
                // schedule continues after an error.
                timerGalnoVia.AutoReset = true;
                if (!timerGalnoVia.Enabled) timerGalnoVia.Start();
                System.Windows.MessageBox.Show("Erro: " + ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// A fixed one-minute repeating poll that is always started when the worker is idle.
        /// Whether a sync is due on a given tick is not decided here.
        /// </summary>
        private void configTimerImendes()
        {
            double interval = TimeSpan.FromMinutes(1).TotalMilliseconds;
            if (!workerImendes.IsBusy)
            {
                timerImendes.Interval = interval;
                timerImendes.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEventImendes);
                timerImendes.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEventImendes);
                timerImendes.AutoReset = true;
                timerImendes.Start();
            }
        }

        private void OnTimedEventImendes(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Each tick starts initializeImendes only when the worker is idle, and the timer
                // keeps repeating regardless.
                if (!workerImendes.IsBusy)
                {
                    initializeImendes();
                }
            }
            catch (Exception ex)
            {
                timerImendes.AutoReset = true;
                System.Windows.MessageBox.Show("Erro: " + ex.getExceptionMessage());
            }

        }

        /// <summary>
        /// Returns true at most once per calendar day: when no sync is recorded for today, the
        /// configured time of day has passed and today's weekday is in the configured day set.
        /// </summary>
        private Boolean EvalTimeToRunImendes()
        {
            var timeAtual = DateTime.Now;
            // The last sync date and today are compared as short date strings, so a sync earlier
            // today blocks any new run whatever its time.
            if (Login.get.Bridge.ImendesLastSync.ToShortDateString() == timeAtual.Date.ToShortDateString()) return false;
            // Builds today's date in dd-MM-yyyy form, adds the configured time and appends ":00"
            // as the seconds. If the configured time is 08:30 and it is now 07:00, the result is
            // later than now and the method returns false. At 09:00 the check passes.
            if (StringExtension.toDateTime(timeAtual.ToString("dd-MM-yyyy") + " " + Login.get.Bridge.HorarioSincronizarImendes + ":00") > timeAtual) return false;
            // The days are read from Bridge_ConfigBLL.get() on each call, while the time and last
            // sync date come from Login.get.Bridge. Each weekday is tested against its own
            // DiasSemana value within this combined value.
            var dias = Bridge_ConfigBLL.get().DiaSemanaSincronizarImendes;
            if (timeAtual.DayOfWeek == DayOfWeek.Sunday && dias.containsBitwise(DiasSemana.Domingo.toInt())) return true;
            if (timeAtual.DayOfWeek == DayOfWeek.Monday && dias.containsBitwise(DiasSemana.SegundaFeira.toInt())) return true;
            if (timeAtual.DayOfWeek == DayOfWeek.Tuesday && dias.containsBitwise(DiasSemana.TercaFeira.toInt())) return true;
            if (timeAtual.DayOfWeek == DayOfWeek.Wednesday && dias.containsBitwise(DiasSemana.QuartaFeira.toInt())) return true;
            if (timeAtual.DayOfWeek == DayOfWeek.Thursday && dias.containsBitwise(DiasSemana.QuintaFeira.toInt())) return true;
            if (timeAtual.DayOfWeek == DayOfWeek.Friday && dias.containsBitwise(DiasSemana.SextaFeira.toInt())) return true;
            if (timeAtual.DayOfWeek == DayOfWeek.Saturday && dias.containsBitwise(DiasSemana.Sabado.toInt())) return true;
            return false;
        }

        /// <summary>
        /// Same repeating-timer pattern as GalnoVia, with a 60-minute first-login default. This
        /// setup does not check taskBotXml.
        /// </summary>
        private void configTimerBotXml(Boolean starTimer = false)
        {

            double interval = TimeSpan.FromMinutes(Login.get.Bridge.BridgeConfigBotXml.IntervaloAtualizacao).TotalMilliseconds;
            if (firstLogin && interval.IsZero())
                interval = TimeSpan.FromMinutes(60).TotalMilliseconds;
            if (interval > 0 && !timerBotXml.Enabled)
            {
                timerBotXml.Interval = interval;
                timerBotXml.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEventBotXml);
                timerBotXml.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEventBotXml);
                timerBotXml.AutoReset = true;
                if (starTimer)
                    timerBotXml.Start();
            }
        }

        private void OnTimedEventBotXml(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Uses IsCompleted, so a faulted or canceled task also counts as finished. A task
                // that is still WaitingToRun counts as busy.
                if (taskBotXml == null || taskBotXml.IsCompleted)
                {
                    if (timerBotXml.Enabled)
                        timerBotXml.Stop();
                    timerBotXml.AutoReset = false;
                    initializeBotXmlSync();
                }
            }
            catch (Exception exception)
            {
                // On failure the timer is set to repeat and restarted, and the user is shown the
                // error.
                timerBotXml.AutoReset = true;
                if (!timerBotXml.Enabled)
                    timerBotXml.Start();
                System.Windows.MessageBox.Show("Erro: " + exception.getExceptionMessage());
            }
        }

        /// <summary>
        /// Same pattern as GalnoVia: minutes, 60-minute first-login default, and setup skipped
        /// while the timer is enabled or the task is Running.
        /// </summary>
        private void configTimerCalvaTro(Boolean startTimer = false)
        {
            double interval = TimeSpan.FromMinutes(Login.get.Bridge.BridgeConfigCalvaTro.IntervaloAtualizacao).TotalMilliseconds;
            if (firstLogin && interval.IsZero())
                interval = TimeSpan.FromMinutes(60).TotalMilliseconds;
            if (interval > 0 && !timerCalvaTro.Enabled && (taskCalvaTro == null || !taskCalvaTro.Status.Equals(TaskStatus.Running)))
            {
                timerCalvaTro.Interval = interval;
                timerCalvaTro.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEventCalvaTro);
                timerCalvaTro.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEventCalvaTro);
                timerCalvaTro.AutoReset = true;
                if (startTimer)
                    timerCalvaTro.Start();
            }
        }

        /// <summary>
        /// Stops the repeating timer and makes it non-repeating before starting a CalvaTro sync, so
        /// that ticks do not overlap a run.
        /// </summary>
        private void OnTimedEventCalvaTro(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (taskCalvaTro == null || !taskCalvaTro.Status.Equals(TaskStatus.Running))
                {
                    if (timerCalvaTro.Enabled)
                        timerCalvaTro.Stop();
                    timerCalvaTro.AutoReset = false;
                    initializeCalvaTroSync();
                }
            }
            catch (Exception exception)
            {
                timerCalvaTro.AutoReset = true;
                if (!timerCalvaTro.Enabled)
                    timerCalvaTro.Start();
                System.Windows.MessageBox.Show("Erro: " + exception.getExceptionMessage());
            }
        }

        /// <summary>
        /// The timer is re-armed here both at setup and from doneCresceVendas after each run. The
        /// enabled and Running checks stop a second call from resetting a countdown that is already
        /// running.
        /// </summary>
        private void configTimerCresceVendas(Boolean starTimer = false)
        {
            double interval = TimeSpan.FromMinutes(Login.get.Bridge.BridgeConfigCresceVendas.IntervaloAtualizacao).TotalMilliseconds;
            if (firstLogin && interval.IsZero())
                interval = TimeSpan.FromMinutes(60).TotalMilliseconds;
            if (interval > 0 && !timerCresceVendas.Enabled && (taskCresceVendas == null || !taskCresceVendas.Status.Equals(TaskStatus.Running)))
            {
                timerCresceVendas.Interval = interval;
                timerCresceVendas.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedEventCresceVendas);
                timerCresceVendas.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEventCresceVendas);
                timerCresceVendas.AutoReset = true;
                if (starTimer)
                    timerCresceVendas.Start();
            }
        }

        /// <summary>
        /// Stops the timer before starting the sync, so ticks do not pile up during a run.
        /// doneCresceVendas starts it again afterwards through configTimerCresceVendas.
        /// </summary>
        private void OnTimedEventCresceVendas(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (taskCresceVendas == null || !taskCresceVendas.Status.Equals(TaskStatus.Running))
                {
                    if (timerCresceVendas.Enabled)
                        timerCresceVendas.Stop();
                    timerCresceVendas.AutoReset = false;
                    initializeCresceVendasSync();
                }
            }
            catch (Exception exception)
            {
                timerCresceVendas.AutoReset = true;
                if (!timerCresceVendas.Enabled)
                    timerCresceVendas.Start();
                System.Windows.MessageBox.Show("Erro: " + exception.getExceptionMessage());
            }
        }

        /// <summary>
        /// Only collapses bars and never shows them. Each integration's bar is hidden when its
        /// ribbon item is unchecked or its worker or task is idle.
        /// </summary>
        private void hideAllProgBars()
        {
            setProgBarVisibility(biBridge, workerBridge, progBarBridge);
            setProgBarVisibility(biMultiNf, workerMultiNF, progBarMultiNf);
            setProgBarVisibility(biMercos, workerMercos, progBarMercos);
            setProgBarVisibility(biIfood, workerIfood, progBarIfood);
            setProgBarVisibility(biScanntech, workerScanntech, progBarScanntech);
            setProgBarVisibility(biCcmPedido, workerCcmPedido, progBarCcmPedido);
            setProgBarVisibility(biTelriBex, workerTelriBex, progBarTelriBex);
            setProgBarVisibility(biMDe, workerMDe, progBarMDe);
            setProgBarVisibility(biNuvemShop, workerNuvemShop, progBarNuvemShop);
            setProgBarVisibility(biGalnoVia, taskGalnoVia, progBarGalnoVia);
            setProgBarVisibility(biImendes, workerImendes, progBarImendes);
            setProgBarVisibility(biBotXml, taskBotXml, progBarBotXml);
            setProgBarVisibility(biCalvaTro, taskCalvaTro, progBarCalvaTro);
            setProgBarVisibility(biCresceVendas, taskCresceVendas, progBarCresceVendas);
        }

        /// <summary>
        /// Worker overload: the bar is collapsed when the item is unchecked or the worker is not
        /// busy. Otherwise its visibility is left unchanged.
        /// </summary>
        private void setProgBarVisibility(DevExpress.Xpf.Bars.BarCheckItem bi, System.ComponentModel.BackgroundWorker worker, ProgressBarEdit progBar)
        {
            if (!bi.IsChecked.Value || !worker.IsBusy) progBar.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Task overload: a null task or any status other than Running counts as idle, so a
        /// WaitingToRun task also collapses the bar.
        /// </summary>
        private void setProgBarVisibility(DevExpress.Xpf.Bars.BarCheckItem bi, Task task, ProgressBarEdit progBar)
        {
            if (!bi.IsChecked.Value || (task == null || !task.Status.Equals(TaskStatus.Running))) progBar.Visibility = Visibility.Collapsed;
        }

    }
}
