/*
 * Runs the sync modules of the main window on BackgroundWorker instances and mirrors their
 * progress on screen. Each configWorker method attaches the DoWork, ProgressChanged and
 * RunWorkerCompleted handlers, so it must run before a worker is started. Each DoWork calls a BLL
 * sync, appends any exception to that BLL's static logHistory and errorHistory strings, and ends
 * with ReportProgress(100) in finally. ProgressChanged copies those strings into the module's
 * labels and shows or hides the shared groupBoxErros. RunWorkerCompleted returns to the Dispatcher
 * to note a cancel through the shared cydaroCancelada flag, re-enable the buttons, clear Topmost
 * when no errors remain and restart the module's timer.
 */
#region

using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Util;
using Util.CustomClasses;
using Util.Extensions;
using Binding = System.Windows.Data.Binding;

#endregion

namespace Bridge
{
    public partial class PrincipalUI
    {
        #region Bridge

        /*Show*/

        public bool openConfigWindow(bool firstLogin = false)
        {
            // The dialog is owned by this window, so ShowDialog blocks here until the user closes
            // it and the dialog sits on top of the main window.
            var configUI = new Bridge_ConfigUI(firstLogin) { Owner = this };

            configUI.ShowDialog();
            // Only a confirmed dialog (DialogResult true) starts a new login and refreshes the
            // last-sync labels.
            if (configUI.DialogResult.Value)
            {
                if (!firstLogin) bStatus.Content = "Configurações salvas!";

                // The login runs again with the configured default branch object, taken through
                // deepCloneByExpressionTree rather than passed directly, plus the permission list
                // and version value. The positional booleans are passed as they stand.
                BLL.FuncionarioBLL.startLogin(DeepCopyByExpressionTrees.deepCloneByExpressionTree(Login.get.Bridge.FilialPadraoObj, null), BLL.FuncionarioBLL.getComPermissao(1), VersionMibeVio.version(),
                null, true, true, false, false, true, false);

                // Copies the sync table choice from the dialog's edited object onto the live
                // Login.get.Bridge config that the workers read.
                Login.get.Bridge.TabelaSyncBridge = configUI.selObject.TabelaSyncBridge;

                // Every module's last-sync label is refreshed, not only the Bridge one, because
                // the dialog can change settings for any module.
                updateLastDateSync();
                updateLastDateSyncMercos();
                updateLastDateSyncIfood();
                updateLastDateSyncScanntech();
                updateLastDateSyncCcmPedido();
                updateLastDateSyncTelriBex();
                updateLastDateSyncMDe();
                updateLastDateSyncNuvemShop();
                updateLastDateSyncGalnoVia();
                updateLastDateSyncImendes();
                updateLastDateSyncBotXml();
                updateLastDateSyncCalvaTro();
                updateLastDateSyncCresceVendas();
            }
            else if (Login.get.Filial != null && Login.get.Bridge.FilialPadrao != Login.get.Filial.Codigo)
                MessageBox.Show("Reinicie o Bridge para que as alterações tenham efeito.");

            // GetValueOrDefault turns a null DialogResult into false, so the caller gets true only
            // for a confirmed dialog.
            return configUI.DialogResult.GetValueOrDefault();
        }

        #endregion

        #region Init

        /// <summary>
        /// Hooks up the event handlers for the Bridge, MultiNF, Mercos, Ifood, Scanntech,
        /// CcmPedido, TelriBex, MDe, NuvemShop and Imendes workers; calling it a second time would
        /// attach every handler twice.
        /// </summary>
        private void configWorkers()
        {
            configWorkerBridge();
            configWorkerMultiNF();
            configWorkerMercos();
            configWorkerIfood();
            configWorkerScanntech();
            configWorkerCcmPedido();
            configWorkerTelriBex();
            configWorkerMDe();
            configWorkerNuvemShop();
            configWorkerImendes();
        }

        #endregion

        #region Bridge

        private void configWorkerBridge()
        {
            // WorkerReportsProgress must be true before DoWork calls ReportProgress, or
            // BackgroundWorker throws InvalidOperationException from the finally block.
            workerBridge.DoWork += workerBridge_DoWork;
            workerBridge.WorkerReportsProgress = true;
            workerBridge.WorkerSupportsCancellation = true;
            workerBridge.ProgressChanged += OnProgressChangedBridge;
            workerBridge.RunWorkerCompleted += workerBridge_RunWorkerCompleted;
        }

        /// <summary>
        /// Unlike the other DoWork handlers, this one does not call callLogin before syncing.
        /// </summary>
        private void workerBridge_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                activeProgBar();
                callSyncProcess();
            }
            catch (Exception ex)
            {
                // The same message goes into logHistory, so the running log shows the failure, and
                // into errorHistory, so the error panel shows it; setBridgeErro(true) also records
                // the failed run.
                string error = "Erro: " + ex.getExceptionMessage() + Environment.NewLine;
                BLL.BridgeBLL.logHistory += error;
                BLL.BridgeBLL.errorHistory += error;
                BLL.Configs.Bridge_ConfigBLL.setBridgeErro(true);
            }
            finally
            {
                // Reporting from finally makes sure the labels get the final log and error text
                // even when callSyncProcess threw.
                workerBridge.ReportProgress(100);
            }
        }

        /// <summary>
        /// The progress percentage is ignored; each call re-reads the whole logHistory and
        /// errorHistory strings and replaces the label text.
        /// </summary>
        private void OnProgressChangedBridge(object sender, ProgressChangedEventArgs e)
        {
            // BeginInvoke queues the update on the label's dispatcher at Background priority, so
            // it works from whichever thread raises the event and does not block that thread.
            lblHistoricoBridge.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate ()
            {
                lblHistoricoBridge.Text = BLL.BridgeBLL.logHistory;
                svHistoryBridge.ScrollToEnd();
            }));

            lblErrosBridge.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate ()
            {
                // Visibility changes only while biBridge is checked; otherwise the error text is
                // still updated below but the panels keep their current state.
                if (biBridge.IsChecked.Value && BLL.BridgeBLL.errorHistory.isNotEmpty())
                {
                    var d = BLL.BridgeBLL.DateRangeToSync;
                    // The header shows a date only when DateRangeToSync exists and its StartDate
                    // is not the default date; in every other case the previous header text stays.
                    if (d != null && !d.StartDate.isDefaultDate()) groupBoxErros.Header = "Histórico de erros do dia: " + d.StartDate.ToString("dd/MM/yyyy");

                    svErrorBridge.Visibility = lblErrosBridge.Visibility = groupBoxErros.Visibility = Visibility.Visible;
                }
                else if (biBridge.IsChecked.Value && BLL.BridgeBLL.errorHistory.isEmpty())
                {
                    svErrorBridge.Visibility = lblErrosBridge.Visibility = groupBoxErros.Visibility = Visibility.Collapsed;
                }

                // groupBoxErros is shared by all modules, so whichever module handler runs last
                // decides its header and visibility.
                lblErrosBridge.Text = BLL.BridgeBLL.errorHistory;
                svErrorBridge.ScrollToEnd();
            }));
        }

        private void workerBridge_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The work is posted to the window's dispatcher so that the UI updates and the
                // timer restart happen on the UI thread.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate ()
                {
                    // cydaroCancelada is one flag shared by every worker. The first completed
                    // handler to run consumes it and clears it, so a cancel is reported on only
                    // one module.
                    if (cydaroCancelada)
                    {
                        BLL.BridgeBLL.logHistory += Environment.NewLine + "====== Processo cancelado pelo usuário ======";
                        lblHistoricoBridge.Text = BLL.BridgeBLL.logHistory;
                        bStatus.Content = string.Empty;
                        cydaroCancelada = false;
                    }

                    // Refreshes the server status, the last-sync label, buttons, status label and
                    // notify icon in this order after the Bridge run has finished.
                    refreshStatusServ(true);

                    updateLastDateSync();
                    activeProgBar();
                    enableButtons(true, TIPO.BRIDGE);
                    attLabelStatusServer();
                    updateNotifyIcon(false);

                    disableTopMostSeNaoTiverError();

                    // The Bridge timer is set up again only here, after the run has ended, and the
                    // accumulated errors are saved right after it.
                    configTimerBridge(true);
                    BLL.BridgeBLL.saveLogAllErrorBridge();
                }));
            }
            catch
            {
            }
        }

        #endregion

        #region Multi NF

        private void configWorkerMultiNF()
        {
            // Clears both MultiNF labels at setup so no text from an earlier session shows before
            // the first progress report.
            lblHistoricoMultiNf.Text = lblErrosMultiNf.Text = string.Empty;
            workerMultiNF.DoWork += workerMultiNF_DoWork;
            workerMultiNF.WorkerReportsProgress = true;
            workerMultiNF.WorkerSupportsCancellation = true;
            workerMultiNF.ProgressChanged += OnProgressChangedMultiNF;
            workerMultiNF.RunWorkerCompleted += workerMultiNF_RunWorkerCompleted;
        }

        /// <summary>
        /// callLogin runs first, so the sync uses the current login. The worker itself is passed to
        /// runSyncMultiNf, which lets the BLL report progress during the run.
        /// </summary>
        private void workerMultiNF_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                callLogin();
                activeProgBar();
                BLL.MultiNfBLL.runSyncMultiNf(Login.get.Bridge, workerMultiNF);
            }
            catch (Exception ex)
            {
                string error = "Erro: " + ex.getExceptionMessage() + Environment.NewLine;
                BLL.MultiNfBLL.logHistory += error;
                BLL.MultiNfBLL.errorHistory += error;
                // Besides the in-memory histories, MultiNF errors are also written through
                // LogBLL.save under Tela.TelaErroMultiNF.
                BLL.LogBLL.save(TipoPermissionEnumerator.Permitir, error, Tela.TelaErroMultiNF, false);
            }
            finally
            {
                workerMultiNF.ReportProgress(100);
            }
        }

        /// <summary>
        /// Same pattern as the Bridge progress handler, but the shared header is set to a fixed
        /// text with no date.
        /// </summary>
        private void OnProgressChangedMultiNF(object sender, ProgressChangedEventArgs e)
        {
            lblHistoricoMultiNf.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate ()
            {
                lblHistoricoMultiNf.Text = BLL.MultiNfBLL.logHistory;
                svHistoryMultiNf.ScrollToEnd();
            }));

            lblErrosMultiNf.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate ()
            {
                if (biMultiNf.IsChecked.Value && BLL.MultiNfBLL.errorHistory.isNotEmpty())
                {
                    groupBoxErros.Header = "Histórico de erros:";
                    svErrorMultiNf.Visibility = lblErrosMultiNf.Visibility = groupBoxErros.Visibility = Visibility.Visible;
                }
                else if (biMultiNf.IsChecked.Value && BLL.MultiNfBLL.errorHistory.isEmpty())
                {
                    svErrorMultiNf.Visibility = lblErrosMultiNf.Visibility = groupBoxErros.Visibility = Visibility.Collapsed;
                }

                lblErrosMultiNf.Text = BLL.MultiNfBLL.errorHistory;
                svErrorMultiNf.ScrollToEnd();
            }));
        }

        //Quando terminar a cydaro
        private void workerMultiNF_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // This handler does not check cydaroCancelada, so a cancel is never noted in
                // the MultiNF history.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate ()
                {
                    // This handler neither refreshes a last-sync label nor saves an error log; it
                    // only restores the buttons, progress bar, Topmost state and MultiNF timer.
                    enableButtons(true, TIPO.MULTI_NF);
                    activeProgBar();
                    disableTopMostSeNaoTiverError();
                    configTimerMultiNF(true);
                }));
            }
            catch
            {
            }
        }

        #endregion

        #region IFood

        private void validSyncIfood()
        {
        }

        /// <summary>
        /// Runs on the worker thread, so every label change below goes through Dispatcher.Invoke,
        /// which blocks the worker until the UI thread has applied it.
        /// </summary>
        private void verificarStatusLojaIFood()
        {
            // getMerchantStatus is called first so that the StatusLoja values read below come from
            // this call.
            BLL.Ifood.MerchantIfoodBLL.getMerchantStatus(Login.get.Bridge);
            // The store counts as open if any active config reports "Loja aberta"; only when none
            // does is the closed branch taken.
            if (Login.get.Bridge.listBridgeConfigIFoodsOnlyAtivo().Any(i => i.StatusLoja.Equals("Loja aberta")))
            {
                Dispatcher.Invoke(new Action(() => statusMotivoIFood.Visibility = Visibility.Collapsed));
                Dispatcher.Invoke(new Action(() => statusPedidoIfood.Content = "Loja aberta"));
            }
            else
            {
                Dispatcher.Invoke(new Action(() => statusMotivoIFood.Visibility = Visibility.Visible));
                Dispatcher.Invoke(new Action(() => statusPedidoIfood.Content = "Loja fechada"));
                // DefaultIfEmpty turns an empty list into a single null, which the i != null check
                // skips. If no config is "Loja fechada", the ?. leaves the reason label content
                // null.
                Dispatcher.Invoke(new Action(() => statusMotivoIFood.Content = Login.get.Bridge.listBridgeConfigIFoodsOnlyAtivo().DefaultIfEmpty()
                    .FirstOrDefault(i => i != null && "Loja fechada".Equals(i.StatusLoja))?.MotivoStatusLoja));
            }
        }

        //Cria a tarefa para o worker, toda vez que clicar no botão de inicializar.
        private void configWorkerIfood()
        {
            // Clears the labels and fills the last-sync label before hooking the handlers, so the
            // Ifood tab starts blank apart from that date.
            lblHistoricoIfood.Text = lblErrosIfood.Text = string.Empty;
            updateLastDateSyncIfood();
            workerIfood.DoWork += workerIfood_DoWork;
            workerIfood.WorkerReportsProgress = true;
            workerIfood.WorkerSupportsCancellation = true;
            workerIfood.ProgressChanged += OnProgressChangedIfood;
            workerIfood.RunWorkerCompleted += workerIfood_RunWorkerCompleted;
        }

        //Contém as funções que serão executadas em outra thread
        private void workerIfood_DoWork(object sender, DoWorkEventArgs e)
        {
            // validaClickBotao and validaBotaoIFoodFechar select one of three outcomes. Example:
            // both false gives a sync only inside the opening hours; true and false gives a sync
            // at any hour; true and true marks the store closed without syncing.
            try
            {
                callLogin();
                validSyncIfood();
                activeProgBar();
                //funçao para verificar o status da loja.
                if (!validaClickBotao)
                {
                    // On timer-driven runs (validaClickBotao false), the opening hours decide
                    // whether the store status is checked and a sync runs.
                    if (BLL.HorarioFuncionamentoBLL.verificarHorarioFuncionamento(ModuloBridge.IFOOD))
                    {
                        verificarStatusLojaIFood();
                        listMovimentoDeliveryIfoodConhecimentos = BLL.Ifood.IfoodBLL.runSyncIfood(workerIfood, initialDateToSyncIfood, Login.get.Bridge);
                    }
                    else
                    {
                        Dispatcher.Invoke(new Action(() => statusPedidoIfood.Content = "Loja fechada"));
                    }
                }
                else if (!validaBotaoIFoodFechar)
                {
                    // Path where validaClickBotao is set and validaBotaoIFoodFechar is not: the
                    // hours check is skipped and the sync always runs.
                    verificarStatusLojaIFood();
                    listMovimentoDeliveryIfoodConhecimentos = BLL.Ifood.IfoodBLL.runSyncIfood(workerIfood, initialDateToSyncIfood, Login.get.Bridge);
                }
                else
                {
                    // Path where both flags are set: no sync runs, and only the status label is
                    // changed.
                    Dispatcher.Invoke(new Action(() => statusPedidoIfood.Content = "Loja fechada"));
                }
            }
            catch (Exception ex)
            {
                // Unlike the other modules, the Ifood message has no "Erro: " prefix.
                // listMovimentoDeliveryIfoodConhecimentos keeps its previous value when
                // runSyncIfood throws.
                string message = ex.getExceptionMessage() + Environment.NewLine;
                BLL.Ifood.IfoodBLL.logHistory += message;
                BLL.Ifood.IfoodBLL.errorHistory += message;
            }
            finally
            {
                workerIfood.ReportProgress(100);
            }
        }

        private void forceShowWindowBridge()
        {
            // Only the CcmPedido, Ifood and Mercos error labels are checked. Any text in one of
            // them brings the window back to normal size and makes it Topmost.
            if (lblErrosCcmPedido.Text.isNotEmpty() || lblErrosIfood.Text.isNotEmpty() || lblErrosMercos.Text.isNotEmpty())
            {
                showThisWindow();
                WindowState = WindowState.Normal;
                Topmost = true;
            }
        }

        private void disableTopMostSeNaoTiverError()
        {
            // Mirrors forceShowWindowBridge: Topmost is cleared only when all three of those error
            // labels are empty. Errors from other modules do not keep the window on top.
            if (lblErrosCcmPedido.Text.isEmpty() && lblErrosIfood.Text.isEmpty() && lblErrosMercos.Text.isEmpty())
                Topmost = false;
        }

        //Essa parte da thread eh chamada toda vez que algo é atualizado no result.
        //Ele atualiza as label na tela de acordo com as mudanças realizadas no código.
        private void OnProgressChangedIfood(object sender, ProgressChangedEventArgs e)
        {
            // Both updates are only queued here, so the catch sees exceptions raised while
            // queuing, not ones thrown later inside the delegates.
            try
            {
                lblHistoricoIfood.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate ()
                {
                    lblHistoricoIfood.Text = BLL.Ifood.IfoodBLL.logHistory;
                    svHistoryIfood.ScrollToEnd();
                }));

                lblErrosIfood.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate ()
                {
                    if (biIfood.IsChecked.Value && BLL.Ifood.IfoodBLL.errorHistory.isNotEmpty())
                    {
                        groupBoxErros.Header = "Histórico de erros:";
                        svErrorIfood.Visibility = lblErrosIfood.Visibility = groupBoxErros.Visibility = Visibility.Visible;
                    }
                    else if (biIfood.IsChecked.Value && BLL.Ifood.IfoodBLL.errorHistory.isEmpty())
                    {
                        svErrorIfood.Visibility = lblErrosIfood.Visibility = groupBoxErros.Visibility = Visibility.Collapsed;
                    }

                    lblErrosIfood.Text = BLL.Ifood.IfoodBLL.errorHistory;
                    svErrorIfood.ScrollToEnd();
                    // Runs after the error label is updated in the same delegate, so the check
                    // sees the newest Ifood error text.
                    forceShowWindowBridge();
                }));
            }
            catch (Exception ex)
            {
                // A failure here is shown through bStatusRefresh instead of being added to the
                // Ifood histories.
                string error = "Erro: " + ex.getExceptionMessage() + Environment.NewLine;
                bStatusRefresh(error);
            }
        }

        //Quando terminar a cydaro
        private void workerIfood_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate ()
                {
                    // Same cancel handling as the Bridge completed handler; whichever completed
                    // handler runs first after a cancel clears the flag.
                    if (cydaroCancelada)
                    {
                        BLL.Ifood.IfoodBLL.logHistory += Environment.NewLine + "====== Processo cancelado pelo usuário ======";
                        lblHistoricoIfood.Text = BLL.Ifood.IfoodBLL.logHistory;
                        bStatus.Content = string.Empty;
                        cydaroCancelada = false;
                    }

                    updateLastDateSyncIfood();
                    activeProgBar();
                    enableButtons(true, TIPO.IFOOD);
                    disableTopMostSeNaoTiverError();
                    BLL.Ifood.IfoodBLL.saveLogAllErrorIfood();
                    // The Ifood timer is set up again only while Login.get.Bridge.isIfood is true,
                    // so clearing that flag stops further timed runs after this one.
                    if (Login.get.Bridge.isIfood) configTimerIfood(true);
                }));
            }
            catch
            {
            }
        }

        #endregion

        #region Mercos

        private void configWorkerMercos()
        {
            // Same setup as Ifood: blank labels and a filled last-sync date before the handlers
            // are attached.
            lblHistoricoMercos.Text = lblErrosMercos.Text = string.Empty;
            updateLastDateSyncMercos();
            workerMercos.DoWork += workerMercos_DoWork;
            workerMercos.WorkerReportsProgress = true;
            workerMercos.WorkerSupportsCancellation = true;
            workerMercos.ProgressChanged += OnProgressChangedMercos;
            workerMercos.RunWorkerCompleted += workerMercos_RunWorkerCompleted;
        }

        //Contém as funções que serão executadas em outra thread
        private void workerMercos_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                callLogin();
                activeProgBar();
                // The starting point comes from getMercosLastSync() at the moment the worker runs,
                // not from a value cached when the worker was set up.
                BLL.Mercos.MercosBLL.runSyncMercos(Login.get.Bridge, workerMercos, Login.get.Bridge.getMercosLastSync());
            }
            catch (Exception ex)
            {
                string message = "Erro: " + ex.getExceptionMessage() + Environment.NewLine;
                BLL.Mercos.MercosBLL.logHistory += message;
                BLL.Mercos.MercosBLL.errorHistory += message;
            }
            finally
            {
                workerMercos.ReportProgress(100);
            }
        }

        //Essa parte da thread eh chamada toda vez que algo é atualizado no result.
        //Ele atualiza as label na tela de acordo com as mudanças realizadas no código.
        private void OnProgressChangedMercos(object sender, ProgressChangedEventArgs e)
        {
            lblHistoricoMercos.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate ()
            {
                lblHistoricoMercos.Text = BLL.Mercos.MercosBLL.logHistory;
                svHistoryMercos.ScrollToEnd();
            }));

            lblErrosMercos.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate ()
            {
                if (biMercos.IsChecked.Value && BLL.Mercos.MercosBLL.errorHistory.isNotEmpty())
                {
                    groupBoxErros.Header = "Histórico de erros:";
                    svErrorMercos.Visibility = lblErrosMercos.Visibility = groupBoxErros.Visibility = Visibility.Visible;
                }
                else if (biMercos.IsChecked.Value && BLL.Mercos.MercosBLL.errorHistory.isEmpty())
                {
                    svErrorMercos.Visibility = lblErrosMercos.Visibility = groupBoxErros.Visibility = Visibility.Collapsed;
                }

                lblErrosMercos.Text = BLL.Mercos.MercosBLL.errorHistory;
                svErrorMercos.ScrollToEnd();
                // Mercos errors can force the window to the front, as Ifood errors can.
                forceShowWindowBridge();
            }));
        }

        //Quando terminar a cydaro
        private void workerMercos_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate ()
                {
                    if (cydaroCancelada)
                    {
                        BLL.Mercos.MercosBLL.logHistory += Environment.NewLine + "====== Processo cancelado pelo usuário ======";
                        lblHistoricoMercos.Text = BLL.Mercos.MercosBLL.logHistory;
                        bStatus.Content = string.Empty;
                        cydaroCancelada = false;
                    }

                    updateLastDateSyncMercos();
                    activeProgBar();
                    enableButtons(true, TIPO.MERCOS);
                    disableTopMostSeNaoTiverError();
                    configTimerMercos(true);
                    // The error log is saved after the timer is set up; saveLogAllErrorMercos
                    // reads the errorHistory filled during this run.
                    BLL.Mercos.MercosBLL.saveLogAllErrorMercos();
                }));
            }
            catch
            {
            }
        }

        #endregion

        #region Scanntech

        /// <summary>
        /// Same setup as the other modules; the worker reads initialDateToSyncScanntech when DoWork
        /// runs.
        /// </summary>
        private void configWorkerScanntech()
        {
            lblHistoricoScanntech.Text = lblErrosScanntech.Text = string.Empty;
            updateLastDateSyncScanntech();
            workerScanntech.DoWork += workerScanntech_DoWork;
            workerScanntech.WorkerReportsProgress = true;
            workerScanntech.WorkerSupportsCancellation = true;
            workerScanntech.ProgressChanged += OnProgressChangedScanntech;
            workerScanntech.RunWorkerCompleted += workerScanntech_RunWorkerCompleted;
        }

        private void validSyncScanntech()
        {
            // Throwing here sends the refusal through the DoWork catch, so it shows in both the
            // Scanntech log and its error panel.
            if (Login.get.ModoBridge) throw new Exception("Não é possível sincronizar em micros com o bridge ativo.");
        }

        private void workerScanntech_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                callLogin();
                // Validation runs after callLogin, since it reads Login.get.ModoBridge.
                validSyncScanntech();
                activeProgBar();
                BLL.Scanntech.ScanntechBLL.runSyncScanntech(Login.get.Bridge, workerScanntech, initialDateToSyncScanntech);
            }
            catch (Exception ex)
            {
                string message = "Erro: " + ex.getExceptionMessage() + Environment.NewLine;
                BLL.Scanntech.ScanntechBLL.logHistory += message;
                BLL.Scanntech.ScanntechBLL.errorHistory += message;
            }
            finally
            {
                workerScanntech.ReportProgress(100);
            }
        }

        private void OnProgressChangedScanntech(object sender, ProgressChangedEventArgs e)
        {
            lblHistoricoScanntech.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate ()
            {
                lblHistoricoScanntech.Text = BLL.Scanntech.ScanntechBLL.logHistory;
                svHistoryScanntech.ScrollToEnd();
            }));

            lblErrosScanntech.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate ()
            {
                // Nested form of the same rule as the other modules: visibility changes only while
                // biScanntech is checked.
                if (biScanntech.IsChecked.Value)
                {
                    if (BLL.Scanntech.ScanntechBLL.errorHistory.isNotEmpty())
                    {
                        groupBoxErros.Header = "Histórico de erros: ";
                        svErrorScanntech.Visibility = lblErrosScanntech.Visibility = groupBoxErros.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        svErrorScanntech.Visibility = lblErrosScanntech.Visibility = groupBoxErros.Visibility = Visibility.Collapsed;
                    }
                }

                lblErrosScanntech.Text = BLL.Scanntech.ScanntechBLL.errorHistory;
                svErrorScanntech.ScrollToEnd();
            }));
        }

        /// <summary>
        /// Follows the same steps as the Mercos completed handler, using the Scanntech label, TIPO
        /// value, timer and error log.
        /// </summary>
        private void workerScanntech_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate ()
                {
                    if (cydaroCancelada)
                    {
                        BLL.Scanntech.ScanntechBLL.logHistory += Environment.NewLine + "====== Processo cancelado pelo usuário ======";
                        lblHistoricoScanntech.Text = BLL.Scanntech.ScanntechBLL.logHistory;
                        bStatus.Content = string.Empty;
                        cydaroCancelada = false;
                    }

                    updateLastDateSyncScanntech();
                    activeProgBar();
                    enableButtons(true, TIPO.SCANNTECH);
                    disableTopMostSeNaoTiverError();
                    // Timer setup comes before saving the error log, as in the Mercos handler.
                    configTimerScanntech(true);
                    BLL.Scanntech.ScanntechBLL.saveLogAllErrorScanntech();
                }));
            }
            catch
            {
            }
        }

        #endregion

        #region CCM Pedido

        private void validSyncCcmPedido()
        {
        }

        //Cria a tarefa para o worker, toda vez que clicar no botão de inicializar.
        private void configWorkerCcmPedido()
        {
            // Clears the labels that forceShowWindowBridge and disableTopMostSeNaoTiverError read,
            // so a fresh session starts without forcing the window on top.
            lblHistoricoCcmPedido.Text = lblErrosCcmPedido.Text = string.Empty;
            updateLastDateSyncCcmPedido();
            workerCcmPedido.DoWork += workerCcmPedido_DoWork;
            workerCcmPedido.WorkerReportsProgress = true;
            workerCcmPedido.WorkerSupportsCancellation = true;
            workerCcmPedido.ProgressChanged += OnProgressChangedCcmPedido;
            workerCcmPedido.RunWorkerCompleted += workerCcmPedido_RunWorkerCompleted;
        }

        //Contém as funções que serão executadas em outra thread
        private void workerCcmPedido_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The worker passes through callLogin and validSyncCcmPedido, then updates the
                // status label synchronously on the UI thread before the sync runs.
                callLogin();
                validSyncCcmPedido();
                activeProgBar();
                //funçao para verificar o status da loja.
                Dispatcher.Invoke(new Action(() => attLabelStatusCcmPedido()));
                // The sync runs when verificarHorarioFuncionamento or horarioFuncionamentoVazio
                // returns true for CCM. Otherwise ping is set to "Loja fechada" and nothing is
                // synced.
                if (BLL.HorarioFuncionamentoBLL.verificarHorarioFuncionamento(ModuloBridge.CCM) || BLL.HorarioFuncionamentoBLL.horarioFuncionamentoVazio(ModuloBridge.CCM))
                    BLL.CcmPedido.CcmPedidoBLL.runSyncCcmPedido(Login.get.Bridge, workerCcmPedido, initialDateToSyncCcmPedido);
                else
                    BLL.CcmPedido.CcmPedidoBLL.ping = "Loja fechada";
            }
            catch (Exception ex)
            {
                // Errors go into both histories and are also written through LogBLL.save under
                // Tela.TelaErroCcm, as MultiNF errors are.
                string error = "Erro: " + ex.getExceptionMessage() + Environment.NewLine;
                BLL.CcmPedido.CcmPedidoBLL.logHistory += error;
                BLL.CcmPedido.CcmPedidoBLL.errorHistory += error;
                BLL.LogBLL.save(TipoPermissionEnumerator.Permitir, error, Tela.TelaErroCcm, false);
            }
            finally
            {
                workerCcmPedido.ReportProgress(100);
            }
        }
        #endregion
    }
}
