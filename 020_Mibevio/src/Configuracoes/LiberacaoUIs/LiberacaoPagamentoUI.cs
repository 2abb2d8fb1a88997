/*
 * Lets the user pay for a branch's usage release by Pix or bank slip. Both payment buttons request
 * payment data from KeysBLL with the branch and main serial given at construction, keep it in a
 * shared view model, then swap the visible panel. The copy, download and view buttons read that
 * view model. Only a Pix request that returns a value sets a flag, and while it is set the Closing
 * handler asks KeysBLL to confirm the payment before the window goes away; Boleto, Back and Pay
 * later clear it.
 */
using BLL;
using Entity;
using Entity.Models.View.LiberacaoViewModels;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Util.Extensions;

namespace MibeVio.Configuracoes.LiberacaoUIs
{
    public partial class LiberacaoPagamentoUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Replaced on each payment request; the download and view buttons use the bankSlipUrl of
        /// the latest one.
        /// </summary>
        PaymentBrireTraViewModel paymentBrireTraViewModel = new PaymentBrireTraViewModel();

        /// <summary>
        /// When true, closing the window triggers a payment confirmation call.
        /// </summary>
        Boolean verficarPagamento = false;
        Filial filial = new Filial();
        Keys serialPrincipal = new Keys();
        public LiberacaoPagamentoUI(Filial filial, Keys serialPrincipal)
        {
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            this.filial = filial;
            this.serialPrincipal = serialPrincipal;
            // Start state: only the deadline alert and the two payment buttons are visible.
            hideAll();
            lycAlertaPagamentoPrazo.Visibility = lycBotoesPagamento.Visibility = Visibility.Visible;
        }
        void hideAll()
        {
            // Every panel is hidden first so each handler can then show just the ones it needs.
            lycAlertaPagamentoPrazo.Visibility = lycBoletoPagamento.Visibility = lycPixPagamento.Visibility = lycBotaoVoltar.Visibility = lycBotoesPagamento.Visibility = Visibility.Hidden;
        }
        private void btnPix_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both payment buttons are disabled during the blocking request so it cannot be
                // started twice; finally turns them back on whether or not it failed.
                btnBoleto.IsEnabled = btnPix.IsEnabled = false;

                DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>();
                // The current view model is passed in and the returned one replaces it.
                paymentBrireTraViewModel = KeysBLL.createPaymentBrireTra(paymentBrireTraViewModel, this.filial, this.serialPrincipal);

                // The Pix panel and Back button are shown even when no value came back; in that
                // case the QR code and code keep their earlier content and the flag is not set.
                hideAll();
                lycBotaoVoltar.Visibility = lycPixPagamento.Visibility = Visibility.Visible;

                if (paymentBrireTraViewModel.value.isNotEmpty())
                {
                    imgPixQrCode.Source = paymentBrireTraViewModel.getImageQrCode();
                    txtPixCode.EditValue = paymentBrireTraViewModel.pixCode;
                    // From here on, closing the window by any route except Back or Pay later asks
                    // the server to confirm the payment.
                    verficarPagamento = true;
                }
            }
            catch (Exception ex)
            {
                // The finally block hides the splash screen again on every path, including
                // success.
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.getCompleteExceptionMessage());
            }
            finally
            {
                CommonVr.hideSplashScreen();
                btnBoleto.IsEnabled = btnPix.IsEnabled = true;
            }
        }

        private void btnBoleto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                btnBoleto.IsEnabled = btnPix.IsEnabled = false;

                DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>();
                paymentBrireTraViewModel = KeysBLL.createPaymentBrireTra(paymentBrireTraViewModel, this.filial, this.serialPrincipal);

                hideAll();
                lycBotaoVoltar.Visibility = lycBoletoPagamento.Visibility = Visibility.Visible;

                if (paymentBrireTraViewModel.value.isNotEmpty())
                {
                    txtLinhaDigitavel.EditValue = paymentBrireTraViewModel.barCode;
                    // A bank slip does not arm the confirmation on close, and it also disarms one
                    // left from an earlier Pix request.
                    verficarPagamento = false;
                }
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.getCompleteExceptionMessage());
            }
            finally
            {
                CommonVr.hideSplashScreen();
                btnBoleto.IsEnabled = btnPix.IsEnabled = true;
            }
        }
        private void btnCopyPix_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CommonBLL.enviarClipboard(txtPixCode.getStringValue());
                MessageBox.Show("Copiado!");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void btnCopyLinhaDigitavel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Spaces are removed so the copied digit line is one unbroken number.
                CommonBLL.enviarClipboard(txtLinhaDigitavel.getStringValue().Replace(" ", string.Empty));
                MessageBox.Show("Copiado!");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void btnDownloadBoleto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Slips are saved in a Boletos folder next to the executable, created on first
                // use.
                String path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Boletos";
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                using (var client = new WebClient())
                {
                    // The file name carries the current time as ddMMyyyy_HHmmss, so each download
                    // normally gets its own file.
                    client.DownloadFile(new Uri(paymentBrireTraViewModel.bankSlipUrl), Path.Combine(path, "liberacao_"+DateTime.Now.ToString("ddMMyyyy_HHmmss")+".pdf"));
                }

                // Opens the folder in the shell, not the PDF itself.
                Process.Start(path);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnVisualizarBoleto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The shell opens the slip URL with its default handler; if that throws, Internet
                // Explorer is tried with the same URL.
                System.Diagnostics.Process.Start(paymentBrireTraViewModel.bankSlipUrl);
            }
            catch (Exception ex)
            {
                try
                {
                    System.Diagnostics.Process.Start("IEXPLORE.EXE", paymentBrireTraViewModel.bankSlipUrl);
                }
                catch (Exception exFallback)
                {
                    MessageBox.Show(exFallback.Message);
                    return;
                }
                // Reached only when the fallback starts, so the first error is still shown; a
                // failing fallback shows its own error instead.
                MessageBox.Show(ex.Message);
            }
        }
        private void btnVoltar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                hideAll();
                lycBotoesPagamento.Visibility = lycAlertaPagamentoPrazo.Visibility = Visibility.Visible;
                // Going back disarms the confirmation, so closing from the choice screen does not
                // query the server.
                verficarPagamento = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnPagamentoEfetuado_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Closes with the flag unchanged, so after a Pix request the Closing handler runs
                // the confirmation.
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void btnPagarDepois_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing the flag first makes the Closing handler skip confirmation.
                verficarPagamento = false;
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void ThemedWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Runs on every close, including the window's close box.
                if (verficarPagamento)
                {
                    if (!DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                        DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>();
                    DevExpress.Xpf.Core.DXSplashScreen.SetState("Aguarde estamos verificando se existe uma Liberação de Uso válida");

                    // Blocking call; if it throws, the catch hides the splash and shows the
                    // message, and the window still closes because e.Cancel is never set.
                    VerificarLiberacaoViewModel resum = KeysBLL.confirmarPagamentoLiberacao(this.filial, this.serialPrincipal);

                    if (DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                        DevExpress.Xpf.Core.DXSplashScreen.Close();

                    // Shows the release end date returned by the confirmation.
                    MessageBox.Show("Sistema liberado até " + resum.ValidadeFinal.ToShortDateString());
                }
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.Message);
            }
        }
    }
}
