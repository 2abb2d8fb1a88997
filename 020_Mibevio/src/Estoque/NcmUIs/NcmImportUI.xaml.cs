/*
 * Imports NCM data on a background thread, from a chosen CSV/TXT file or with no file path given,
 * and keeps the window open until the import ends. Each import button first sets the path and then
 * calls callInitialTask, which starts at most one run and keeps it in initialTask. The worker
 * writes its text into statusImportacao, and progress reports copy that text to the status bar.
 * When the run ends, the import controls are disabled and the task is cleared.
 */
using BLL;
using Entity;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Util;

namespace MibeVio.Estoque.NcmUIs
{
    public partial class NcmImportUI : IDisposable
    {
        #region CONSTRUTORES
        public NcmImportUI() => InitializeComponent();

        public void Dispose()
        {
        }
        #endregion

        #region DECLARAÇÕES
        private Task initialTask;
        /// <summary>
        /// Static, so it holds the last status text shown by any instance of this window.
        /// </summary>
        public static string status = string.Empty;
        /// <summary>
        /// Written by the worker thread, through the ref argument or the catch, and read by
        /// asyncProgress on the UI thread.
        /// </summary>
        private string statusImportacao = string.Empty;
        private string caminhoArquivo = string.Empty;
        #endregion

        #region TASK
        /// <summary>
        /// Owned by this NcmImportUI; startInitialWork replaces it on each
        /// run.
        /// </summary>
        private IProgress<int> progressList = new Progress<int>();

        private void work(IProgress<int> progress)
        {
            try
            {
                // Lowers only the thread-pool thread running this import, so the UI thread stays
                // responsive.
                Thread.CurrentThread.Priority = ThreadPriority.Lowest;
                NcmBLL.importNcm(progress, ref statusImportacao, caminhoArquivo);
            }
            catch (Exception er)
            {
                // A failure becomes the status text instead of faulting the task, so
                // startInitialWork still reaches asyncComplete.
                statusImportacao = er.getExceptionMessage();
            }
            finally
            {
                // Reported even on failure, so the final status or error message is always pushed
                // to the screen.
                progress.Report(100);
            }
        }

        public Task callInitialTask()
        {
            // A second click while an import runs gets the running task back instead of starting
            // another import.
            if (initialTask != null)
                return initialTask;

            initialTask = startInitialWork();
            return initialTask;
        }

        public async Task startInitialWork()
        {
            // Created here on the UI thread, so the Progress callbacks are posted back to this
            // thread.
            progressList = new Progress<int>(perc => {
                asyncProgress();
            });

            await Task.Run(() => work(progressList));

            asyncComplete();
            // Cleared only after completion; winNcm_Closing relies on a non-null task to block
            // closing during the import.
            initialTask = null;
        }

        /// <summary>
        /// Progress callbacks only trigger a refresh; the shown text is this window's status,
        /// not the reported percentage.
        /// </summary>
        private void asyncProgress() => Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate
        {
            bStatus.Content = status = statusImportacao;
        }));

        private void asyncComplete()
        {
            // Runs after every import, successful or not, so a second import cannot be started
            // from this window.
            biImportarManual.IsEnabled = biImportarDownload.IsEnabled = btnLocalizar.IsEnabled = txtDestino.IsEnabled = false;
        }
        #endregion

        #region CONTROLE DE EVENTOS
        private void btnLocalizar_Click(object sender, RoutedEventArgs e) => callLocalizar();

        private void clearForm()
        {
            caminhoArquivo = string.Empty;
            txtDestino.EditValue = string.Empty;
            bStatus.resetContent();
        }

        private void callLocalizar()
        {
            try
            {
                caminhoArquivo = CommonBLL.searchFileCsvOrTxt();
                txtDestino.EditValue = caminhoArquivo;
                bStatus.resetContent();
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        private void biImportarManual_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {                
                Tool.validImportManual(txtDestino.getStringValue());
                // The path is taken from the text box, so a path typed by hand is imported too,
                // once it has been validated.
                caminhoArquivo = txtDestino.getStringValue();
                bStatus.resetContent();
                callInitialTask();
            }
            catch (Exception err)
            {
                bStatus.Content = err.getExceptionMessage();
                txtDestino.Focus();
            }
        }

        private void biImportarDownload_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // The download path runs with caminhoArquivo empty and the manual file inputs
            // disabled.
            clearForm();
            lygLocalizarArquivo.IsEnabled = biImportarManual.IsEnabled = false;
            callInitialTask();
        }

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => Process.Start("https://ajuda.example/publico/post/importacao-manual-de-arquivo-csv---cest-ncm-e/69346194-5aef-4ee8-bc0b-10770e5b5ce4");

        private void winNcm_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Closing is refused while initialTask is non-null, which is from the first click
                // until the import finishes.
                if (initialTask != null)
                    e.Cancel = true;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion
    }
}
