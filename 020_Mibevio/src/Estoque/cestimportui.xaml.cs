/*
 * Runs a CEST file import on a background thread while the window stays responsive and shows
 * status text. Both import buttons lead to callInitialTask, which starts startInitialWork unless
 * an import is already running. startInitialWork runs work through Task.Run, and work calls
 * CestBLL.importCest, which writes its progress text into statusImportacao. Each progress report
 * goes back to the UI thread and copies that text into the status bar. When the import ends, the
 * input controls are disabled and the window can be closed again.
 */
using BLL;
using Entity;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Interaction logic for CestImportUI.xaml
    /// </summary>
    public partial class CestImportUI : ThemedWindow
    {
        /// <summary>
        /// Static; asyncProgress copies this window's status here on the UI thread. The import
        /// writes progress text into statusImportacao, owned by this window.
        /// </summary>
        public static string status = string.Empty;
        private string statusImportacao = string.Empty;
        /// <summary>
        /// Replaced in startInitialWork before each run; the initial instance has no handler.
        /// </summary>
        private IProgress<int> progressList = new Progress<int>();
        /// <summary>
        /// Non-null while an import is running; callInitialTask and WinCest_Closing both read it,
        /// and startInitialWork clears it once the import has finished.
        /// </summary>
        private Task initialTask;
        private string caminhoArquivo = string.Empty;

        public CestImportUI()
        {
            BLL.CommonBLL.verifBlockedByModoBridge();
            InitializeComponent();
            BLL.PermissionValidatorBLL.valPermissao(Tela.Cest, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
        }

        private void work(IProgress<int> progress)
        {
            try
            {
                // Lowers the worker thread's priority so the long import competes less with the UI
                // thread.
                System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Lowest;
                // importCest gets statusImportacao by ref and writes progress text into it;
                // caminhoArquivo is empty when the import was started from biImportarDownload.
                CestBLL.importCest(progress, ref statusImportacao, caminhoArquivo);
            }
            catch (Exception ex)
            {
                // A failure becomes the final status text instead of propagating, so the task
                // awaited in startInitialWork still completes normally.
                statusImportacao = ex.getExceptionMessage();
            }
            finally
            {
                // Reports once more in every case, so the final status or error text reaches the
                // status bar even if the import itself never reported.
                progress.Report(100);
            }
        }

        public Task callInitialTask()
        {
            // Returning the running task instead of starting another keeps two imports from
            // writing the same status field at once.
            if (initialTask != null)
                return initialTask;

            initialTask = this.startInitialWork();
            return initialTask;
        }

        public async Task startInitialWork()
        {

            // Created here on the UI thread, so Progress captures its synchronization context and
            // the callback runs there; the reported percentage is ignored and only the status text
            // is shown.
            progressList = new Progress<int>((perc) =>
            {
                asyncProgress();
            });

            await Task.Run(() => this.work(progressList));

            asyncComplete();

            // Cleared only after completion, so WinCest_Closing keeps blocking the close for the
            // whole import.
            this.initialTask = null;
        }

        /// <summary>
        /// Queued at Background priority; it reads statusImportacao when it runs, so several queued
        /// reports may all show the same latest text.
        /// </summary>
        private void asyncProgress()
            => base.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => bStatus.Content = status = statusImportacao));

        private void asyncComplete()
        {
            // Disables every way of starting an import, so a window cannot start another one after
            // an import has finished.
            biImportarManual.IsEnabled = false;
            biImportarDownload.IsEnabled = false;
            btnLocalizar.IsEnabled = false;
            txtDestino.IsEnabled = false;
        }

        private void WinCest_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Cancels the close while an import is running, because the worker still writes to
                // this window's fields.
                if (initialTask != null)
                    e.Cancel = true;
            }
            catch(Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnLocalizar_Click(object sender, RoutedEventArgs e)
            => callLocalizar();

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
            catch(Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biImportarManual_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Throws on an invalid path; the catch then shows the message and returns focus to
                // the path box without starting the import.
                Util.Tool.validImportManual(txtDestino.DisplayText);
                caminhoArquivo = txtDestino.DisplayText;
                bStatus.Content = string.Empty;
                callInitialTask();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
                txtDestino.Focus();
            }
        }


        private void biImportarDownload_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Locks file selection before clearing the form, so this import runs with an empty
            // caminhoArquivo.
            lygLocalizarArquivo.IsEnabled = false;
            biImportarManual.IsEnabled = false;
            clearForm();
            callInitialTask();
        }

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
            => Process.Start("https://wiki.example/publico/post/importacao-manual-de-arquivo-csv---cest-ncm-e/69346194-5aef-4ee8-bc0b-10770e5b5ce4");
    }
}
