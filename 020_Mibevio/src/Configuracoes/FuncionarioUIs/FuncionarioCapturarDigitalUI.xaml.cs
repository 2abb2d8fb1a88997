/*
 * Captures an employee's fingerprint three times on a background worker, merges the three
 * templates and stores the result on the employee passed to the constructor. The worker thread
 * writes the prompt, the error text and the latest image into shared fields and then calls
 * ReportProgress. The progress handler copies those fields onto the label, the status bar and the
 * image control. The completion handler shows the captured marker only when no error text was set,
 * and it re-enables the capture button. Once the window loads, its title-bar close button and
 * button strip are hidden.
 */
using BLL.LeitorBiometrico;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Ribbon;
using Entity;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Util.Extensions;

namespace MibeVio.Configuracoes.FuncionarioUIs {
    /// <summary>
    /// Interação lógica para FuncionarioCapturarDigitalUI.xaml
    /// </summary>
    public partial class FuncionarioCapturarDigitalUI : DXRibbonWindow, IDisposable {
        /// <summary>
        /// These three fields are written on the worker thread in captureDigital and read on the UI
        /// thread in updateTela, so each ReportProgress call shows whatever they hold at that
        /// moment.
        /// </summary>
        private string mensagem;
        private string status;
        private BitmapImage imagem;

        public Funcionario selectedObject { get; private set; }

        private readonly BackgroundWorker worker = new BackgroundWorker();

        public FuncionarioCapturarDigitalUI(Funcionario funcionario) {
            InitializeComponent();
            selectedObject = funcionario;

            // An employee who already has a template sees the captured marker and a hint before
            // any new capture.
            if (selectedObject.TemplateDigital.isNotEmpty()) {
                llyCapturada.Visibility = Visibility.Visible;
                lblMensagem.Visibility = Visibility.Visible;
                lblMensagem.Text = "Faça uma nova captura para atualizar a digital cadastrada.";
            }

            Loaded += OnLoaded;

            worker.DoWork += worker_DoWork;
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += OnProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
        }
        private void OnLoaded(object sender, RoutedEventArgs e) => removeCloseButton();

        private void removeCloseButton() {
            // The lookup is queued on the dispatcher, so it runs after the Loaded handler has
            // returned.
            Dispatcher.BeginInvoke(new Action(() => {
                var buttonClose = (Button)LayoutHelper.FindElementByName(this, DXWindow.ButtonParts.PART_CloseButton.ToString());

                if (buttonClose != null) {
                    buttonClose.IsHitTestVisible = false;
                    buttonClose.Opacity = 0; // define transparencia
                    buttonClose.Visibility = Visibility.Hidden;
                }

                var buttons = (Grid)LayoutHelper.FindElementByName(this, "PART_Buttons");
                if (buttons != null)
                    buttons.Visibility = Visibility.Hidden;
            }));
        }


        public void Dispose() {
        }

        private void DXRibbonWindow_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            // Escape hides the window instead of closing it, and it does nothing while WindowStyle
            // is None.
            if (e.Key == System.Windows.Input.Key.Escape && WindowStyle != System.Windows.WindowStyle.None) {
                e.Handled = true;
                Hide();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();

        private void btnCapturar_Click(object sender, RoutedEventArgs e) {
            // The button stays disabled until worker_RunWorkerCompleted, so a second click cannot
            // start the busy worker again, which BackgroundWorker rejects with an exception.
            btnCapturar.IsEnabled = false;
            worker.RunWorkerAsync();
        }

        private void captureDigital() {
            try {
                var template1 = string.Empty;
                var template2 = string.Empty;
                var template3 = string.Empty;

                // Clearing status lets a retry after a failed attempt reach the captured marker.
                status = string.Empty;
                mensagem = "Pressione 1ª vez o dedo sobre o leitor para capturar a  digital.";
                worker.ReportProgress(10);

                LeitorBiometricoBLL.captureDigital(selectedObject, out var _template1, out BitmapImage _img1);
                worker.ReportProgress(20);

                template1 = _template1;
                imagem = _img1;
                // The bitmap is created on the worker thread and is frozen so the UI thread can
                // read it.
                imagem.Freeze();

                worker.ReportProgress(30);
                mensagem = "Pressione 2ª vez o mesmo dedo sobre o leitor para confirmar a digital.";
                worker.ReportProgress(40);

                LeitorBiometricoBLL.captureDigital(selectedObject, out var _template2, out BitmapImage _img2);
                worker.ReportProgress(50);

                template2 = _template2;
                imagem = _img2;
                imagem.Freeze();

                worker.ReportProgress(60);
                mensagem = "Pressione 3ª vez o mesmo dedo sobre o leitor para confirmar a digital.";
                worker.ReportProgress(70);

                LeitorBiometricoBLL.captureDigital(selectedObject, out var _template3, out BitmapImage _img3);
                worker.ReportProgress(80);

                template3 = _template3;
                imagem = _img3;
                imagem.Freeze();

                worker.ReportProgress(90);
                // TemplateDigital is replaced only after all three captures succeed. An exception
                // in any capture jumps to the catch block and leaves the previous template
                // unchanged.
                selectedObject.TemplateDigital = LeitorBiometricoBLL.mergeTemplates(template1, template2, template3);
                worker.ReportProgress(100);
            }
            catch(Exception ex) {
                // The final report at 100 paints the error in the status bar, and the non-empty
                // status then keeps the completion handler from showing the marker.
                status = ex.getExceptionMessage();
                worker.ReportProgress(100);
            }
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e) => captureDigital();

        /// <summary>
        /// This also runs after a failure, so the captured marker is shown only when no error
        /// was reported.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            Dispatcher.Invoke(() => {
                if (string.IsNullOrEmpty(status)) {
                    llyCapturada.Visibility = Visibility.Visible;
                    lblMensagem.Visibility = Visibility.Collapsed;
                }
                btnCapturar.IsEnabled = true;
            });
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e) {
            updateTela();
            App.DoEvents();
        }

        public void updateTela() {
            Dispatcher.Invoke(() => {
                lblMensagem.Visibility = Visibility.Visible;
                lblMensagem.Text = mensagem;
                bStatus.Content = status;
            });

            // imagem stays null until the first capture returns, and a frozen copy is handed to
            // the image control.
            if (imagem != null) {
                fingerImage.Dispatcher.BeginInvoke(new Action(() => {
                    var imagemFrozen = imagem.GetAsFrozen();
                    fingerImage.EditValue = imagemFrozen;
                }));
            }
        }
    }
}
