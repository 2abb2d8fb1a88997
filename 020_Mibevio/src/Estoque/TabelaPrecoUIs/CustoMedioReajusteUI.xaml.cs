/*
 * Runs the average-cost readjustment in a background task as soon as the window is constructed,
 * and shows its progress text and completion in the window. The constructor checks the mode and
 * the permission, loads the entry configuration and starts the task through callInitialTask. The
 * work runs on the thread pool, while a Progress<int> created on the UI thread passes updates back
 * to lblStatus. The message text travels in the shared static status string, and the int progress
 * value is never displayed. Closing the window while the task runs asks the user before cancelling
 * the token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.ComponentModel;
using DevExpress.Xpf.Core;
using Entity.Enumerators.PermissionValidatorEnumerators;
using BLL.Configs;
using BLL;
using Entity.Enumerators;
using Entity.Configs;
using Entity;
using static BLL.CommonBLL;

namespace MibeVio.Estoque.TabelaPrecoUIs {
    /// <summary>
    /// Interação lógica para CustoMedioReajusteUI.xaml
    /// </summary>
    public partial class CustoMedioReajusteUI : ThemedWindow {
        /// <summary>
        /// Passed by ref to the BLL so it can write the current message; it is static, so every
        /// instance of this window shares one value.
        /// </summary>
        public static string status = string.Empty;
        private Task initialTask;
        private static IProgress<int> progressList = new Progress<int>();
        private CancellationTokenSource cts;
        Entrada_Config configEntrada;

        #region INIT
        public CustoMedioReajusteUI() => initializeWindow();

        void initializeWindow() {
            verifBlockedByModoBridge();
            BLL.PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteReajustarCustoMedio, TipoPermissionEnumerator.Permitir);

            InitializeComponent();
            configEntrada = Entrada_ConfigBLL.get();
            // Stays hidden until asyncComplete runs, so this button cannot close the window while
            // the process is running.
            btnFechar.Visibility = Visibility.Hidden;
            callInitialTask();
        }
        #endregion EVENTS

        #region FUNCTIONS
        public Task callInitialTask() {
            // Returns the task that was already started, so repeated calls never launch a second
            // readjustment.
            if (initialTask != null) return initialTask;

            initialTask = startInitialWork();
            return initialTask;
        }

        public async Task startInitialWork() {
            try {
                // Created before the first await, while still on the UI thread, so it captures the
                // UI synchronization context and asyncProgress can update labels.
                progressList = new Progress<int>(i => {
                    asyncProgress(i);
                });

                cts = new CancellationTokenSource();
                var token = cts.Token;

                // Execution resumes on the UI context after the await, so asyncComplete can set
                // control properties; an exception from work lands in the catch and is shown in
                // bStatus.
                await Task.Run(() => work(token));
                asyncComplete();
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        void asyncProgress(int progress) => lblStatus.Content = status;
        void work(CancellationToken token) => BLL.ProdutoPrecoBLL.reajustarCustoMedio(token, progressList, ref status, configEntrada.IgnorarDescontoCusto, configEntrada.AdicionarDifalAntecipacaoIcmsCusto);

        void asyncComplete() {
            lblStatus.Content = "Processo concluído.";
            btnFechar.Visibility = Visibility.Visible;
        }
        #endregion FUNCTIONS

        #region INTERFACE
        private void btnFechar_Click(object sender, RoutedEventArgs e) => this.Close();

        private void DXWindow_Closing(object sender, CancelEventArgs e) {
            try {
                // The task of an async method reports WaitingForActivation while it is still
                // running; once it finishes, the window closes without asking.
                if (initialTask.Status.Equals(TaskStatus.WaitingForActivation)) {
                    if (MessageBox.Show("Processo de reajuste em andamento. Deseja realmente interrompe-lo?", "", MessageBoxButton.YesNo, MessageBoxImage.Question).Equals(MessageBoxResult.No))
                        e.Cancel = true;
                    else
                        cts.Cancel();
                }
            } catch (Exception ex) { status = "Error: " + ex.getExceptionMessage(); }
        }
        #endregion
    }
}
