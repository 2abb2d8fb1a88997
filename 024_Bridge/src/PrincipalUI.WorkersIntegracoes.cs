/*
 * Connects the main window to its background sync jobs: BackgroundWorker jobs for TelriBex, MDe,
 * Nuvem Shop and Imendes, progress and completion handlers for CCM Pedido, and a Task-based
 * MibeVio Web job driven by GalnoViaBLL. Each worker job follows one path: configWorker attaches
 * the handlers, DoWork logs in and calls the BLL sync, any exception becomes an "Erro:" line
 * appended to that BLL's static logHistory and errorHistory, and a final ReportProgress(100) makes
 * the progress handler copy those strings into the job's labels through the dispatcher. Completion
 * handlers then add a cancel banner when the shared cydaroCancelada flag is set, refresh the last
 * sync date, re-enable the job's buttons and configure its timer again. The cancel flag, the
 * groupBoxErros panel and the bStatus label are shared by all jobs here and are changed inside
 * dispatcher callbacks.
 */
using BLL;
using BLL.TelriBex;
using BLL.NuvemShop;
using BLL.CcmPedido;
using BLL.GalnoVia;
using BLL.Imendes;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Util;
using Util.Extensions;

namespace Bridge
{
    /// <summary>
    /// Interação lógica para PrincipalUI.xam
    /// </summary>
    public partial class PrincipalUI : DevExpress.Xpf.Ribbon.DXRibbonWindow
    {
        #region CCM Pedido
        /// <summary>
        /// Ignores e.ProgressPercentage: every report redraws the whole static logHistory and
        /// errorHistory text, so any number of reports, including a final one, leaves the labels
        /// showing the full current strings. The log and error updates are queued as two separate
        /// Background-priority dispatcher calls.
        /// </summary>
        private void OnProgressChangedCcmPedido(object sender, ProgressChangedEventArgs e)
        {
            //Log da atualização
            lblHistoricoCcmPedido.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                lblHistoricoCcmPedido.Text = CcmPedidoBLL.logHistory;
                svHistoryCcmPedido.ScrollToEnd();
            }));

            //Históricode erros
            lblErrosCcmPedido.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                // groupBoxErros is one panel shared by every job, so only the job whose bar item
                // is checked shows or hides it; when biCcmPedido is unchecked, visibility is left
                // as another job set it. With errors present the panel is shown, and with an empty
                // history it is collapsed.
                if (((bool)biCcmPedido.IsChecked) && CcmPedidoBLL.errorHistory.isNotEmpty())
                {
                    groupBoxErros.Header = "Histórico de erros:";
                    groupBoxErros.Visibility = lblErrosCcmPedido.Visibility = svErrorCcmPedido.Visibility = Visibility.Visible;
                }
                else if (((bool)biCcmPedido.IsChecked) && CcmPedidoBLL.errorHistory.isEmpty())
                {
                    groupBoxErros.Visibility = lblErrosCcmPedido.Visibility = svErrorCcmPedido.Visibility = Visibility.Collapsed;
                }

                // The error text is copied whether or not this job is checked, so switching to
                // this job later shows errors that are already current.
                lblErrosCcmPedido.Text = CcmPedidoBLL.errorHistory;
                svErrorCcmPedido.ScrollToEnd();

                // Runs after every progress report, so each log update can bring the window
                // forward. Among these jobs, only CCM Pedido and TelriBex do this.
                forceShowWindowBridge();
            }));
        }

        /// <summary>
        /// The try only covers queuing the action with BeginInvoke; the queued lambda runs later on
        /// the UI thread, outside this catch.
        /// </summary>
        private void workerCcmPedido_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    // cydaroCancelada is a single flag shared by every job. The first job to
                    // complete after a cancel appends the banner and clears it, so other jobs
                    // running at the same time will not see it.
                    if (cydaroCancelada)
                    {
                        CcmPedidoBLL.logHistory = CcmPedidoBLL.logHistory + Environment.NewLine + "====== Processo cancelado pelo usuário ======";
                        lblHistoricoCcmPedido.Text = CcmPedidoBLL.logHistory;
                        bStatus.Content = string.Empty;
                        cydaroCancelada = false;
                    }

                    // Completion order: last sync date, progress bar, buttons for this job type,
                    // TopMost handling, and the timer last. activeProgBar is called here as well
                    // as at the start of the worker jobs' DoWork.
                    updateLastDateSyncCcmPedido();
                    activeProgBar();
                    enableButtons(true, TIPO.CCM_PEDIDO);
                    disableTopMostSeNaoTiverError();

                    // The timer is configured only after the run has finished and the buttons are
                    // enabled again.
                    configTimerCcmPedido(true);
                }));
            }
            catch { }
        }

        /// <summary>
        /// Shows whatever status text the BLL left in ping.
        /// </summary>
        private void attLabelStatusCcmPedido() => statusPedidoCcmPedido.Content = CcmPedidoBLL.ping;
        #endregion

        #region TelriBex
        /// <summary>
        /// Reports the bridge-mode refusal by throwing rather than returning a value, and reads
        /// Login.get, so it needs callLogin to have run first.
        /// </summary>
        private void validSyncTelriBex()
        {
            // Both TelriBex and Nuvem Shop refuse to run when the machine is in bridge mode. The
            // exception is caught by DoWork and shown as an ordinary error line.
            if (Login.get.ModoBridge)
                throw new Exception("Não é possível sincronizar o TelriBex em micros com o bridge ativo.");
        }

        /// <summary>
        /// Handlers are attached with +=, so this must run once per worker; a second call would
        /// attach every handler again and each event would run it twice.
        /// </summary>
        private void configWorkerTelriBex()
        {
            // Both labels start empty, and later text comes only from the static history strings
            // through the progress handler.
            lblHistoricoTelriBex.Text = lblErrosTelriBex.Text = string.Empty;

            updateLastDateSyncTelriBex();

            workerTelriBex.DoWork += new DoWorkEventHandler(workerTelriBex_DoWork);
            // Must stay true: DoWork's finally calls ReportProgress, which throws
            // InvalidOperationException on a worker that does not report progress.
            workerTelriBex.WorkerReportsProgress = true;
            // DoWork itself does not read CancellationPending; the worker object is passed to the
            // BLL sync call, and the UI learns of a cancel through cydaroCancelada at completion.
            workerTelriBex.WorkerSupportsCancellation = true;
            workerTelriBex.ProgressChanged += new ProgressChangedEventHandler(OnProgressChangedTelriBex);
            workerTelriBex.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerTelriBex_RunWorkerCompleted);
        }

        /// <summary>
        /// Runs on a thread-pool thread, so UI elements are reached through the dispatcher.
        /// </summary>
        void workerTelriBex_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Login must happen first, because both validSyncTelriBex and the sync call read
                // Login.get.
                callLogin();
                validSyncTelriBex();
                activeProgBar();

                // Invoke blocks this background thread until the UI thread has written the status
                // label.
                Dispatcher.Invoke(new Action(() => attLabelStatusTelriBex()));

                // Syncs when the current time falls inside TelriBex's configured hours or when no
                // hours are configured. Otherwise it only sets ping to "Loja fechada" and writes
                // no log line; since the status label was already filled above, that text shows
                // only on a later attLabelStatusTelriBex call.
                if (HorarioFuncionamentoBLL.verificarHorarioFuncionamento(ModuloBridge.TelriBex) || HorarioFuncionamentoBLL.horarioFuncionamentoVazio(ModuloBridge.TelriBex))
                    TelriBexBLL.runSyncTelriBex(Login.get.Bridge, workerTelriBex, initialDateToSyncTelriBex);
                else
                    TelriBexBLL.ping = "Loja fechada";
            }
            catch (Exception ex)
            {
                // Every failure, including the bridge-mode refusal, becomes one line "Erro:
                // <message>" plus a newline. It is appended to both strings so it shows in the log
                // and in the error panel, and it is saved through LogBLL with the TelriBex error
                // screen.
                string strMsgErro = "Erro: " + ex.getExceptionMessage() + Environment.NewLine;

                TelriBexBLL.logHistory += strMsgErro;
                TelriBexBLL.errorHistory += strMsgErro;

                LogBLL.save(TipoPermissionEnumerator.Acessar, strMsgErro, Tela.TelaErroTelriBex, false);
            }
            finally
            {
                // This final report runs on success and on failure, and it is what pushes any
                // error text just appended into the labels; the completion handler copies
                // logHistory only when a cancel is pending and never copies errorHistory.
                workerTelriBex.ReportProgress(100); //Report fechando a operação
            }
        }

        /// <summary>
        /// Same redraw pattern as CCM Pedido, reading the TelriBex static strings and its own bar
        /// item biTelriBex.
        /// </summary>
        private void OnProgressChangedTelriBex(object sender, ProgressChangedEventArgs e)
        {
            //Log da atualização
            lblHistoricoTelriBex.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                lblHistoricoTelriBex.Text = TelriBexBLL.logHistory;
                svHistoryTelriBex.ScrollToEnd();
            }));

            //Históricode erros
            lblErrosTelriBex.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                if (((bool)biTelriBex.IsChecked) && TelriBexBLL.errorHistory.isNotEmpty())
                {
                    groupBoxErros.Header = "Histórico de erros:";
                    groupBoxErros.Visibility = lblErrosTelriBex.Visibility = svErrorTelriBex.Visibility = Visibility.Visible;
                }
                else if (((bool)biTelriBex.IsChecked) && TelriBexBLL.errorHistory.isEmpty())
                {
                    groupBoxErros.Visibility = lblErrosTelriBex.Visibility = svErrorTelriBex.Visibility = Visibility.Collapsed;
                }

                lblErrosTelriBex.Text = TelriBexBLL.errorHistory;
                svErrorTelriBex.ScrollToEnd();

                forceShowWindowBridge();
            }));
        }

        /// <summary>
        /// Same completion sequence as CCM Pedido, with this job's BLL strings, button type and
        /// timer.
        /// </summary>
        void workerTelriBex_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    // The banner goes onto the TelriBex log only if this job is the first to
                    // complete while the shared flag is set.
                    if (cydaroCancelada)
                    {
                        TelriBexBLL.logHistory = TelriBexBLL.logHistory + Environment.NewLine + "====== Processo cancelado pelo usuário ======";
                        lblHistoricoTelriBex.Text = TelriBexBLL.logHistory;
                        bStatus.Content = string.Empty;
                        cydaroCancelada = false;
                    }

                    updateLastDateSyncTelriBex();
                    activeProgBar();
                    enableButtons(true, TIPO.TelriBex);
                    disableTopMostSeNaoTiverError();

                    configTimerTelriBex(true);
                }));
            }
            catch { }
        }

        /// <summary>
        /// After a run outside opening hours, ping holds "Loja fechada" set by DoWork.
        /// </summary>
        private void attLabelStatusTelriBex() => statusPedidoTelriBex.Content = TelriBexBLL.ping;
        #endregion

        #region MDe
        /// <summary>
        /// Runs once per worker for the same reason as configWorkerTelriBex.
        /// </summary>
        private void configWorkerMDe()
        {
            lblHistoricoMDe.Text = lblErrosMDe.Text = string.Empty;

            updateLastDateSyncMDe();

            workerMDe.DoWork += new DoWorkEventHandler(workerMDe_DoWork);
            workerMDe.WorkerReportsProgress = true;
            workerMDe.WorkerSupportsCancellation = true;
            workerMDe.ProgressChanged += new ProgressChangedEventHandler(OnProgressChangedMDe);
            workerMDe.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerMDe_RunWorkerCompleted);
        }

        /// <summary>
        /// MDe has no bridge-mode check and no opening-hours check here; it runs whenever the login
        /// succeeds.
        /// </summary>
        void workerMDe_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                callLogin();
                activeProgBar();

                // Unlike TelriBex and Nuvem Shop, this call takes the worker first and the bridge
                // second, and passes no initial sync date.
                ManifestoDestinatarioBLL.runSyncMDe(workerMDe, Login.get.Bridge);
            }
            catch (Exception ex)
            {
                // Errors follow the same "Erro:" format and are saved with the MDe error screen.
                string strMsgErro = "Erro: " + ex.getExceptionMessage() + Environment.NewLine;

                ManifestoDestinatarioBLL.logHistory += strMsgErro;
                ManifestoDestinatarioBLL.errorHistory += strMsgErro;

                LogBLL.save(TipoPermissionEnumerator.Acessar, strMsgErro, Tela.TelaErroMDe, false);
            }
            finally
            {
                workerMDe.ReportProgress(100); //Report fechando a operação
            }
        }

        /// <summary>
        /// Same redraw pattern as the other worker jobs, reading ManifestoDestinatarioBLL's static
        /// strings.
        /// </summary>
        private void OnProgressChangedMDe(object sender, ProgressChangedEventArgs e)
        {
            //Log da atualização
            lblHistoricoMDe.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                lblHistoricoMDe.Text = ManifestoDestinatarioBLL.logHistory;
                svHistoryMDe.ScrollToEnd();
            }));

            //Históricode erros
            lblErrosMDe.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                if (((bool)biMDe.IsChecked) && ManifestoDestinatarioBLL.errorHistory.isNotEmpty())
                {
                    groupBoxErros.Header = "Histórico de erros:";
                    groupBoxErros.Visibility = lblErrosMDe.Visibility = svErrorMDe.Visibility = Visibility.Visible;
                }
                else if (((bool)biMDe.IsChecked) && ManifestoDestinatarioBLL.errorHistory.isEmpty())
                {
                    groupBoxErros.Visibility = lblErrosMDe.Visibility = svErrorMDe.Visibility = Visibility.Collapsed;
                }

                lblErrosMDe.Text = ManifestoDestinatarioBLL.errorHistory;
                svErrorMDe.ScrollToEnd();
            }));
        }

        /// <summary>
        /// The MDe timer is configured with true, as in the CCM Pedido and TelriBex completions.
        /// </summary>
        void workerMDe_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    if (cydaroCancelada)
                    {
                        ManifestoDestinatarioBLL.logHistory = ManifestoDestinatarioBLL.logHistory + Environment.NewLine + "====== Processo cancelado pelo usuário ======";
                        lblHistoricoMDe.Text = ManifestoDestinatarioBLL.logHistory;
                        bStatus.Content = string.Empty;
                        cydaroCancelada = false;
                    }

                    updateLastDateSyncMDe();
                    activeProgBar();
                    enableButtons(true, TIPO.MDE);
                    disableTopMostSeNaoTiverError();

                    configTimerMDe(true);
                }));
            }
            catch { }
        }
        #endregion

        #region Nuvem Shop
        /// <summary>
        /// Same bridge-mode refusal as TelriBex, with a message that does not name the module.
        /// </summary>
        private void validSyncNuvemShop()
        {
            if (Login.get.ModoBridge)
                throw new Exception("Não é possível sincronizar em micros com o bridge ativo.");
        }
        /// <summary>
        /// Runs once per worker; repeated calls would attach the handlers twice.
        /// </summary>
        private void configWorkerNuvemShop()
        {
            lblHistoricoNuvemShop.Text = lblErrosNuvemShop.Text = string.Empty;

            updateLastDateSyncNuvemShop();

            workerNuvemShop.DoWork += new DoWorkEventHandler(workerNuvemShop_DoWork);
            workerNuvemShop.WorkerReportsProgress = true;
            workerNuvemShop.WorkerSupportsCancellation = true;
            workerNuvemShop.ProgressChanged += new ProgressChangedEventHandler(OnProgressChangedNuvemShop);
            workerNuvemShop.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerNuvemShop_RunWorkerCompleted);
        }
        /// <summary>
        /// Login comes first, then the bridge-mode check and the progress bar, then the sync with
        /// this job's initial date.
        /// </summary>
        void workerNuvemShop_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                callLogin();
                validSyncNuvemShop();
                activeProgBar();

                NuvemShopBLL.runSyncNuvemShop(Login.get.Bridge, workerNuvemShop, initialDateToSyncNuvemShop);
            }
            catch (Exception ex)
            {
                // Unlike the other worker jobs, this catch does not call LogBLL.save; the errors
                // stay in the two strings until completion calls saveLogAllErrorNuvemShop.
                string strMsgErro = "Erro: " + ex.getExceptionMessage() + Environment.NewLine;

                NuvemShopBLL.logHistory += strMsgErro;
                NuvemShopBLL.errorHistory += strMsgErro;
            }
            finally
            {
                // The final report makes the progress handler show the collected errors before
                // completion.
                workerNuvemShop.ReportProgress(100); //Report fechando a operação
            }
        }
        /// <summary>
        /// Same redraw pattern as the other worker jobs, reading NuvemShopBLL's static strings.
        /// </summary>
        private void OnProgressChangedNuvemShop(object sender, ProgressChangedEventArgs e)
        {
            //Log da atualização
            lblHistoricoNuvemShop.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                lblHistoricoNuvemShop.Text = NuvemShopBLL.logHistory;
                svHistoryNuvemShop.ScrollToEnd();
            }));

            //Históricode erros
            lblErrosNuvemShop.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                if (((bool)biNuvemShop.IsChecked) && NuvemShopBLL.errorHistory.isNotEmpty())
                {
                    groupBoxErros.Header = "Histórico de erros:";
                    groupBoxErros.Visibility = lblErrosNuvemShop.Visibility = svErrorNuvemShop.Visibility = Visibility.Visible;
                }
                else if (((bool)biNuvemShop.IsChecked) && NuvemShopBLL.errorHistory.isEmpty())
                {
                    groupBoxErros.Visibility = lblErrosNuvemShop.Visibility = svErrorNuvemShop.Visibility = Visibility.Collapsed;
                }

                lblErrosNuvemShop.Text = NuvemShopBLL.errorHistory;
                svErrorNuvemShop.ScrollToEnd();
            }));
        }
        /// <summary>
        /// The completion action runs later on the UI thread, so the try here does not cover it.
        /// </summary>
        void workerNuvemShop_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    if (cydaroCancelada)
                    {
                        NuvemShopBLL.logHistory = NuvemShopBLL.logHistory + Environment.NewLine + "====== Processo cancelado pelo usuário ======";
                        lblHistoricoNuvemShop.Text = NuvemShopBLL.logHistory;
                        bStatus.Content = string.Empty;
                        cydaroCancelada = false;
                    }

                    updateLastDateSyncNuvemShop();
                    activeProgBar();
                    // Nuvem Shop and MibeVio Web skip disableTopMostSeNaoTiverError, unlike the
                    // other jobs. Their completion persists all collected errors only after the
                    // timer has been re-armed.
                    enableButtons(true, TIPO.NUVEMSHOP);

                    configTimerNuvemShop(true);
                    // Runs after the banner and the timer, so a cancelled run's error list is
                    // still passed on.
                    NuvemShopBLL.saveLogAllErrorNuvemShop();
                }));
            }
            catch { }
        }
        #endregion

        #region MibeVio Web
        /// <summary>
        /// Uses a Task and Progress&lt;int&gt; instead of a BackgroundWorker. Progress&lt;int&gt;
        /// captures the SynchronizationContext of the thread that creates it, so when this runs on
        /// the UI thread its callbacks are posted back there.
        /// </summary>
        private void startGalnoVia()
        {
            // A new Progress object is built on every call, even when the check below starts no
            // task.
            Progress<int> progress = reportProgressGalnoVia();
            // The token is taken from the shared source, so a cancel on that source reaches the
            // running sync through GalnoViaBLL.startAsync.
            var token = cancellationTokenSourceGalnoVia.Token;

            // Starts a new task only when none exists or the previous one is no longer Running or
            // WaitingToRun. A second click while a sync is in progress does nothing, so two
            // MibeVio Web syncs never overlap. A task that is still WaitingForActivation or
            // Created counts as not running and would be replaced.
            if (taskGalnoVia == null || !(taskGalnoVia.Status.Equals(TaskStatus.Running) || taskGalnoVia.Status.Equals(TaskStatus.WaitingToRun)))
            {
                // The lambda blocks on Wait, so one thread-pool thread stays busy for the whole
                // sync. Wait rethrows failures wrapped in AggregateException, so ex below is that
                // wrapper, and its message text comes from getExceptionMessage.
                taskGalnoVia = Task.Factory.StartNew(() =>
                {
                    try
                    {
                        GalnoViaBLL.startAsync(progress, token, initialDateToSyncGalnoVia).Wait();
                    }
                    catch (Exception ex)
                    {
                        // Errors are only appended to the two strings here; completion passes them
                        // on through saveLogAllErrorGalnoVia.
                        string strMsgErro = "Erro: " + ex.getExceptionMessage() + Environment.NewLine;

                        GalnoViaBLL.logHistory += strMsgErro;
                        GalnoViaBLL.errorHistory += strMsgErro;
                    }
                    finally
                    {
                        // Runs once per run, on success as well as on failure, as in the other
                        // task-based jobs: the cancel banner check, the timer restart and the
                        // error-log save.
                        doneGalnoVia();
                    }
                });
            }
        }
        /// <summary>
        /// The percent value is ignored; each report redraws the full log and error text.
        /// </summary>
        private Progress<int> reportProgressGalnoVia()
        {
            return new Progress<int>((percent) =>
            {
                fillLabelForReportProgressGalnoVia();
            });
        }
        /// <summary>
        /// The log label is queued at Send priority and the error panel at Background, so the log
        /// text is drawn ahead of other pending Background work. This is called both from the
        /// Progress callback and from doneGalnoVia on the task thread.
        /// </summary>
        private void fillLabelForReportProgressGalnoVia()
        {
            //Log da atualização
            lblHistoricoGalnoVia.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
            {
                lblHistoricoGalnoVia.Text = GalnoViaBLL.logHistory;
                svHistoryGalnoVia.ScrollToEnd();
            }));

            //Históricode erros
            lblErrosGalnoVia.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                if (((bool)biGalnoVia.IsChecked) && GalnoViaBLL.errorHistory.isNotEmpty())
                {
                    groupBoxErros.Header = "Histórico de erros:";
                    groupBoxErros.Visibility = lblErrosGalnoVia.Visibility = svErrorGalnoVia.Visibility = Visibility.Visible;
                }
                else if (((bool)biGalnoVia.IsChecked) && GalnoViaBLL.errorHistory.isEmpty())
                {
                    groupBoxErros.Visibility = lblErrosGalnoVia.Visibility = svErrorGalnoVia.Visibility = Visibility.Collapsed;
                }

                lblErrosGalnoVia.Text = GalnoViaBLL.errorHistory;
                svErrorGalnoVia.ScrollToEnd();
            }));
        }

        /// <summary>
        /// Runs on the task's thread from its finally block: it queues the UI completion, then
        /// queues one more label refresh.
        /// </summary>
        private void doneGalnoVia()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                // Cancellation is honoured from either the shared flag or this job's own token.
                // Clearing cydaroCancelada keeps the flag from marking the next job's
                // completion as cancelled. The token source is not reset here, so once cancelled
                // its IsCancellationRequested stays true for every later run that reuses it.
                if (cydaroCancelada || cancellationTokenSourceGalnoVia.IsCancellationRequested)
                {
                    GalnoViaBLL.logHistory = GalnoViaBLL.logHistory + Environment.NewLine + "====== Processo cancelado pelo usuário ======";
                    lblHistoricoGalnoVia.Text = GalnoViaBLL.logHistory;
                    bStatus.Content = string.Empty;
                    cydaroCancelada = false;
                }

                // Same completion order as the worker jobs, without the TopMost handling.
                updateLastDateSyncGalnoVia();
                activeProgBar();
                enableButtons(true, TIPO.GalnoVia);

                configTimerGalnoVia(true);
                GalnoViaBLL.saveLogAllErrorGalnoVia();
            }));

            // Refreshes the labels even when the sync reported no progress, which the worker jobs
            // get from ReportProgress(100). Its log update is queued at Send priority, so it can
            // run before the Background completion above; in the cancel case that completion
            // writes the log label again after adding the banner, so the banner stays visible.
            fillLabelForReportProgressGalnoVia();
        }
        #endregion

        #region Imendes
        /// <summary>
        /// Runs once per worker; repeated calls would attach the handlers twice.
        /// </summary>
        private void configWorkerImendes()
        {
            lblHistoricoImendes.Text = lblErrosImendes.Text = string.Empty;

            updateLastDateSyncImendes();

            workerImendes.DoWork += new DoWorkEventHandler(workerImendes_DoWork);
            workerImendes.WorkerReportsProgress = true;
            workerImendes.WorkerSupportsCancellation = true;
            workerImendes.ProgressChanged += new ProgressChangedEventHandler(OnProgressChangedImendes);
            workerImendes.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerImendes_RunWorkerCompleted);
        }

        /// <summary>
        /// No bridge-mode or opening-hours check runs before this sync.
        /// </summary>
        void workerImendes_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                callLogin();
                activeProgBar();


                // A new ImendesBLL instance is made for each run, while logHistory and
                // errorHistory are read from the class itself, so the history text carries over
                // between runs.
                ImendesBLL imendesBLL = new ImendesBLL();
                // Passes the purchase and sale operation values from the logged-in bridge, the
                // application version and null as the last argument.
                imendesBLL.runSyncImendes(workerImendes, Login.get.Bridge.OperacaoCompraImendes, Login.get.Bridge.OperacaoVendaImendes, VersionMibeVio.version(), null);
            }
            catch (Exception ex)
            {
                // Errors follow the same "Erro:" format and are saved with the Imendes error
                // screen.
                string strMsgErro = "Erro: " + ex.getExceptionMessage() + Environment.NewLine;

                ImendesBLL.logHistory += strMsgErro;
                ImendesBLL.errorHistory += strMsgErro;

                LogBLL.save(TipoPermissionEnumerator.Acessar, strMsgErro, Tela.TelaErroImendes, false);
            }
            finally
            {
                workerImendes.ReportProgress(100); //Report fechando a operação
            }
        }

        /// <summary>
        /// Same redraw pattern as the other worker jobs, reading ImendesBLL's static strings.
        /// </summary>
        private void OnProgressChangedImendes(object sender, ProgressChangedEventArgs e)
        {
            //Log da atualização
            lblHistoricoImendes.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                lblHistoricoImendes.Text = ImendesBLL.logHistory;
                svHistoryImendes.ScrollToEnd();
            }));

            //Históricode erros
            lblErrosImendes.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                if (((bool)biImendes.IsChecked) && ImendesBLL.errorHistory.isNotEmpty())
                {
                    groupBoxErros.Header = "Histórico de erros:";
                    groupBoxErros.Visibility = lblErrosImendes.Visibility = svErrorImendes.Visibility = Visibility.Visible;
                }
                else if (((bool)biImendes.IsChecked) && ImendesBLL.errorHistory.isEmpty())
                {
                    groupBoxErros.Visibility = lblErrosImendes.Visibility = svErrorImendes.Visibility = Visibility.Collapsed;
                }

                lblErrosImendes.Text = ImendesBLL.errorHistory;
                svErrorImendes.ScrollToEnd();
            }));
        }

        void workerImendes_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    if (cydaroCancelada)
                    {
                        ImendesBLL.logHistory = ImendesBLL.logHistory + Environment.NewLine + "====== Processo cancelado pelo usuário ======";
                        lblHistoricoImendes.Text = ImendesBLL.logHistory;
                        bStatus.Content = string.Empty;
                        cydaroCancelada = false;
                    }

                    updateLastDateSyncImendes();
                    activeProgBar();
                    enableButtons(true, TIPO.Imendes);
                    disableTopMostSeNaoTiverError();

                    // Unlike the other jobs' timer calls, this one passes no argument.
                    configTimerImendes();
                }));
            }
            catch { }
        }
        #endregion
    }
}
