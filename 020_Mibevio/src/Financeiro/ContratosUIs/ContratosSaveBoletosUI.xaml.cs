/*
 * Lets the user pick a folder and saves boleto files for a list of contracts into it in the
 * background, showing a running text log. The generate button calls gerarPdfs, which validates the
 * input, copies the control values into fields and calls startSaveBoletosContrato. That method
 * runs the BLL save on a worker task and passes it a progress reporter and a cancellation token.
 * The progress callbacks and the final done step copy the static BLL logHistory into the label
 * through the dispatcher.
 */
using BLL;
using Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Util.Exceptions;
using Util.Extensions;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using System.Data.Linq;
using System.IO.Compression;
using System.Threading;
using System.Diagnostics;

namespace MibeVio.Financeiro.ContratosUIs {
    public partial class ContratosSaveBoletosUI : ThemedWindow, IDisposable {
        /// <summary>
        /// Passed unchanged to the BLL save call.
        /// </summary>
        public bool gerarBoletosComVencimentoOriginal = false;
        public void Dispose()
        {
        }

        public List<FinanceiroContaContrato> contratos = new List<FinanceiroContaContrato>();
        public string strHistory = string.Empty;
        /// <summary>
        /// Filled from the text box in gerarPdfs on the UI thread, so the worker task reads this
        /// field and never the control.
        /// </summary>
        public string destinoArquivo = string.Empty;
        public bool compactarArquivos = false;
        public string strStatus = string.Empty;

        /// <summary>
        /// Its token goes to the BLL save; the done step reads IsCancellationRequested to decide
        /// whether to write the cancel message.
        /// </summary>
        CancellationTokenSource cancellationTokenSourceSaveBoletosContrato = new CancellationTokenSource();

        /// <summary>
        /// Static, so it is shared by every instance of this window, and a second window cannot
        /// start a save while one is queued or running.
        /// </summary>
        public static Task taskSaveBoletosContrato = null;
        private static IProgress<int> progressList = new Progress<int>();

        public ContratosSaveBoletosUI()
        {
            InitializeComponent();
        }

        public ContratosSaveBoletosUI(List<FinanceiroContaContrato> contratos, bool gerarBoletosComVencimentoOriginal)
        {
            InitializeComponent();
            this.contratos = contratos;
            this.gerarBoletosComVencimentoOriginal = gerarBoletosComVencimentoOriginal;
            this.strHistory = string.Empty;
        }

        /// <summary>
        /// The path is copied to the text box only when the dialog returns OK.
        /// </summary>
        private void btnProcurar_Click(object sender, RoutedEventArgs e) {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            if (dlg.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK)) {
                txtDestino.Text = dlg.SelectedPath;
            }
        }

        public void gerarPdfs() {
            try {
                // Lets the BLL judge from the label's current text whether the log from an earlier
                // run should be reset before this one starts.
                if (FinanceiroContaContratoBLL.verificaProgressSaveBoletos(lliProgresso.Content.ToString())) clearHistoricoSaveBoletosContrato();
                FinanceiroContaContratoBLL.validFinanceirosGeradosFromListContratosForEnvioBoletos(contratos);
                // Checked after contract validation, so contract errors are reported first; any
                // exception here stops before the task starts and goes to bStatus.
                if (txtDestino.EditText.isEmpty()) throw new Util.Exceptions.ExceptionFP("Caminho inválido");
                gbHistorico.Visibility = Visibility.Visible;
                destinoArquivo = txtDestino.getStringEditValue();
                compactarArquivos = chkCompactarArquivos.IsChecked.Value;
                btnAbrirDestino.Visibility = Visibility.Visible;
                // Pumps pending UI messages so the newly visible history group and button draw
                // before the save starts.
                App.DoEvents();
                startSaveBoletosContrato();
            }
            catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Called from the worker thread's finally block, so UI work is queued to the dispatcher.
        /// The cancel message replaces logHistory rather than adding to it.
        /// </summary>
        public void doneSaveBoletosContratoSync() {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (Action)(() => {
                if (cancellationTokenSourceSaveBoletosContrato.IsCancellationRequested) {
                    FinanceiroContaContratoBLL.logHistory = Environment.NewLine + "====== Processo cancelado pelo usuário ======";
                    lliProgresso.Content = FinanceiroContaContratoBLL.logHistory;
                    App.DoEvents();
                }
            }));
            fillLabelForReportProgressSaveBoletosContrato();
        }

        /// <summary>
        /// Resets the static BLL log and step counter, and clears the label asynchronously.
        /// </summary>
        public void clearHistoricoSaveBoletosContrato() {
            FinanceiroContaContratoBLL.logHistory = string.Empty;
            FinanceiroContaContratoBLL.step = 0;
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (Action)(() => {
                lliProgresso.Content = string.Empty;
            }));
        }

        private void startSaveBoletosContrato() {
            // Created here on the UI thread, so its callbacks are posted back to the UI thread.
            IProgress<int> progress = reportProgressSaveBoletosContrato();
            var token = cancellationTokenSourceSaveBoletosContrato.Token;
            // If a task is still running or waiting to run, the call quietly does nothing.
            if (taskSaveBoletosContrato == null || (!taskSaveBoletosContrato.Status.Equals(TaskStatus.Running) && !taskSaveBoletosContrato.Status.Equals(TaskStatus.WaitingToRun))) {
                taskSaveBoletosContrato = Task.Factory.StartNew(() => {
                    try {

                        try {
                            // Wait blocks the worker until the async save ends, so its exceptions
                            // are caught below and not lost.
                            FinanceiroContaContratoBLL.startSaveBoletosContratoAsync(progress, token, contratos, gerarBoletosComVencimentoOriginal, destinoArquivo, compactarArquivos).Wait();
                        }
                        catch (Exception ex) {
                            // Added to the shared log so the error text appears in the history
                            // label.
                            string exceptionDate = "Erro: " + ex.getExceptionMessage() + Environment.NewLine;
                            FinanceiroContaContratoBLL.logHistory += exceptionDate;
                        }
                    }
                    finally {
                        // Runs even after an error, so the label always shows the final log.
                        doneSaveBoletosContratoSync();
                    }
                });
            }
        }

        private IProgress<int> reportProgressSaveBoletosContrato() {
            // The percent value is ignored; each report redraws the whole log.
            return new Progress<int>((int percent) => {
                fillLabelForReportProgressSaveBoletosContrato();
            });
        }

        private void fillLabelForReportProgressSaveBoletosContrato() {
            lliProgresso.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, (Action)(() => {
                lliProgresso.Content = FinanceiroContaContratoBLL.logHistory;
                scrollRepostHistory.ScrollToEnd();
            }));
        }

        private void btnGerar_Click(object sender, RoutedEventArgs e) => gerarPdfs();

        private void btnAbrirDestino_Click(object sender, RoutedEventArgs e) {
            // Opens the path stored when generation started, not the current text box value.
            Process.Start(this.destinoArquivo);
        }
    }
}
