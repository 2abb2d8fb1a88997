/*
 * Runs a tax-load import on a background thread and shows the import's status text in the window
 * while it runs. The file path comes from the file search, from the text typed into the path box,
 * or is left empty when the download button is used. callInitialTask starts startInitialWork only
 * when no run is active. work calls Carga_TributariaBLL on a thread-pool thread, and each progress
 * report copies statusImportacao to the status bar. When the run ends, the import controls are
 * disabled and initialTask is cleared, which lets the window close again.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Util;

namespace MibeVio.Estoque.Carga_TributariaUIs
{
    public partial class CargaTributariaImportUI : ThemedWindow, IDisposable
    {
        #region CONSTRUTORES
        public CargaTributariaImportUI()
        {
            // This check runs before any control is built, so if it throws, the window is never
            // constructed.
            CommonBLL.verifBlockedByModoBridge();
            InitializeComponent();
        }
        #endregion

        #region DECLARAÇÕES
        private Task initialTask;
        /// <summary>
        /// Static, so every instance of this window shares it; asyncProgress overwrites it with
        /// this instance's latest status.
        /// </summary>
        public static string status = string.Empty;
        /// <summary>
        /// Written by the import through a ref parameter on the worker thread and read on the UI
        /// thread when a refresh runs.
        /// </summary>
        private string statusImportacao = string.Empty;
        private string caminhoArquivo = string.Empty;
        #endregion

        #region TASK
        /// <summary>
        /// Owned by this window and replaced by every call to startInitialWork.
        /// </summary>
        private IProgress<int> progressList = new Progress<int>();

        private void work(IProgress<int> progress)
        {
            try
            {
                // This is a thread-pool thread, so lowering its priority favors the UI thread
                // while the import runs.
                Thread.CurrentThread.Priority = ThreadPriority.Lowest;
                Carga_TributariaBLL.importCargaTributaria(progress, ref statusImportacao, caminhoArquivo);
            }
            catch (Exception er)
            {
                // The exception text replaces the status, so the user sees the error at the next
                // refresh.
                statusImportacao = er.getExceptionMessage();
            }
            finally
            {
                // Reporting in finally means at least one refresh happens, even when the import
                // throws; the value 100 itself is ignored by the callback.
                progress.Report(100);
            }
        }

        public Task callInitialTask()
        {
            // Returning the active task means repeated clicks never start a second import at the
            // same time.
            if (initialTask != null)
                return initialTask;

            initialTask = startInitialWork();
            return initialTask;
        }

        public async Task startInitialWork()
        {
            // Because this is created on the calling UI thread, Progress posts each callback to
            // that thread; the reported percentage is discarded.
            progressList = new Progress<int>(perc => {
                asyncProgress();
            });

            await Task.Run(() => work(progressList));

            // The await resumes on the UI context, so asyncComplete can touch controls directly.
            asyncComplete();
            // Clearing the task lets DXWindow_Closing allow the close and lets a later call start
            // a new run.
            initialTask = null;
        }

        /// <summary>
        /// Reads this window's status instead of the reported value, at Background priority so
        /// input stays responsive.
        /// </summary>
        private void asyncProgress() => Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate
        {
            bStatus.Content = status = statusImportacao;
        }));

        private void asyncComplete()
        {
            // With both import buttons and the path controls disabled, each window performs one
            // import.
            biImportarManual.IsEnabled = biImportarDownload.IsEnabled = false;
            btnLocalizar.IsEnabled = txtDestino.IsEnabled = false;
        }
        #endregion

        #region CONTROLE DE EVENTOS
        private void DXWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Closing is refused while an import is still running.
                if (initialTask != null)
                    e.Cancel = true;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        public void Dispose()
        {

        }

        private void btnLocalizar_Click(object sender, RoutedEventArgs e) => callLocalizar();

        private void clearForm()
        {
            caminhoArquivo = string.Empty;
            txtDestino.EditValue = string.Empty;
            bStatus.Content = string.Empty;
        }

        private void callLocalizar()
        {
            try
            {
                caminhoArquivo = CommonBLL.searchFileCsvOrTxt();
                txtDestino.EditValue = caminhoArquivo;
                bStatus.Content = string.Empty;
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
                // Validation throws on a bad path; the catch shows the message and returns focus
                // to the path box.
                Tool.validImportManual(txtDestino.DisplayText);
                caminhoArquivo = txtDestino.DisplayText;
                bStatus.Content = string.Empty;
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
            clearForm();
            // The download path stays empty after clearForm, and the manual controls are disabled
            // for this run.
            lygLocalizarArquivo.IsEnabled = biImportarManual.IsEnabled = false;
            callInitialTask();
        }


        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => Process.Start("https://ajuda.example/publico/post/importacao-manual-de-arquivo-csv---cest-ncm-e/69346194-5aef-4ee8-bc0b-10770e5b5ce4");
        #endregion
    }
}
