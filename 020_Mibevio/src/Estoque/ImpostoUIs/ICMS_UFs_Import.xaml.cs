/*
 * Imports ICMS rates from a CSV list as soon as the window opens, running on a BackgroundWorker so
 * the window stays responsive. The worker thread writes progress text into the static status field
 * and raises ProgressChanged. That handler copies the text to the label on the UI thread. The
 * close button stays hidden until the worker completes.
 */
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace MibeVio.Estoque.ImpostoUIs
{
    /// <summary>
    /// Interação lógica para ICMS_UFs_Import.xaml
    /// </summary>
    public partial class ICMS_UFs_Import : ThemedWindow
    {
        public readonly BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Static, so it is shared between the worker thread and the UI handler, and between any
        /// open instances of this window.
        /// </summary>
        public static string status = string.Empty;
        public ICMS_UFs_Import()
        {
            InitializeComponent();
            BLL.CommonBLL.verifBlockedByModoBridge();
            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.ICMS_UFs_Import, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Entity.Tela.ICMS_UFs_Import.logPermitiu("Importou ICMS dos destinatários"), Entity.Tela.ICMS_UFs_Import, false);
            btnFechar.Visibility = Visibility.Collapsed;
            // Handlers are attached before RunWorkerAsync, and the import starts from the
            // constructor itself.
            worker.DoWork += worker_DoWork;
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += OnProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.RunWorkerAsync();
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var list = BLL.ICMS_UFsBLL.GetCSV();
                int i = 0;
                foreach (var itemv in list)
                {
                    i++;
                    status = "Importando linha " + i;
                    // OnProgressChanged ignores the percentage, so this call only pushes the
                    // current status text to the label.
                    worker.ReportProgress(23);
                    BLL.ICMS_UFsBLL.importICMS(itemv);
                }
            }
            catch (Exception ex)
            {
                // The exception is caught here, so the import stops at the failing line and
                // e.Result carries the message. On success e.Result stays null.
                status = "Error: " + ex.getExceptionMessage();
                e.Result = status;
            }
            finally
            {
                // Runs on success and on failure, before the completed handler sets the final
                // text.
                worker.ReportProgress(100);
            }
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            lblStatus.Content = status;
        }

        /// <summary>
        /// Runs after the final progress report and overwrites its text, unless the import
        /// stopped with an error message.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnFechar.Visibility = Visibility.Visible;
            lblStatus.Content = e.Result ?? "Processo concluído";
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            worker.Dispose();
            this.Close();
        }
    }
}
