/*
 * Runs the adjustment with one shared text as its only feedback. The BLL receives status by ref
 * and may rewrite it. Each progress report posts the current text to the status bar at background
 * priority, and the reported percentage is never shown. After the task ends, the success text or
 * the exception's message is shown. The tarefa field serves as the running flag for both the start
 * handler and the closing handler.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using BLL.Mercos;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using Entity;

namespace MibeVio.Estoque.ProdutoUIs
{
    /// <summary>
    /// Runs AjusteIdMercosBLL.adjustmentIdMercos on a pool thread, showing its status, with a
    /// cancel; the window cannot close while it runs.
    /// </summary>
    public partial class AjusteIdMercosUI : ThemedWindow
    {
        /// <summary>
        /// Static, so every instance of this window shares it; it is written on the pool thread, by
        /// the BLL through ref and by the task, and read on the UI thread.
        /// </summary>
        private static string status = string.Empty;
        private Task tarefa;
        private CancellationTokenSource cancelamento;

        public AjusteIdMercosUI() => InitializeComponent();

        private async void biIniciar_ItemClick(object sender, ItemClickEventArgs e)
        {
            // A second click during a run does nothing.
            if (tarefa != null) return;
            cancelamento = new CancellationTokenSource();
            // Each report ignores the percentage and only copies whatever status holds at that
            // moment into the status bar.
            var progress = new Progress<int>(perc => Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => bStatus.Content = status)));
            biIniciar.IsEnabled = false;
            biCancelar.IsEnabled = true;
            var token = cancelamento.Token;
            tarefa = Task.Run(() =>
            {
                try
                {
                    // Every exception, cancellation included, is caught inside the task, so
                    // awaiting it never throws and the cleanup after the await always runs.
                    AjusteIdMercosBLL.adjustmentIdMercos(token, progress, ref status);
                    status = "Processo concluído.";
                }
                catch (Exception ex)
                {
                    status = ex.getExceptionMessage();
                }
            });
            await tarefa;
            // biIniciar is not enabled again, so one window performs one run; clearing tarefa is
            // what lets the window close.
            bStatus.Content = status;
            biCancelar.IsEnabled = false;
            tarefa = null;
        }

        /// <summary>
        /// Only signals the token; the task ends when the BLL returns, and until then the window
        /// stays open.
        /// </summary>
        private void biCancelar_ItemClick(object sender, ItemClickEventArgs e) => cancelamento?.Cancel();

        private void ThemedWindow_Closing(object sender, CancelEventArgs e)
        {
            if (tarefa != null) e.Cancel = true;
        }
    }
}
