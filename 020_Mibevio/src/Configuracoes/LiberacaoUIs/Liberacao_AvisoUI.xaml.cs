/*
 * Shows the license-expiry warning and keeps the user in it until the situation is resolved or
 * postponed. The constructor turns the remaining day count into a message and a warning label, and
 * hides the "later" and payment buttons depending on how overdue the license is and on the company
 * and partner flags. After the content renders, a splash is shown and the window may hide itself
 * when an automatic payment check passes. A closing guard cancels user-initiated closes, so the
 * window only closes through the handlers that clear the guard first.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Controls;
using Util.Exceptions;

using Entity;
using Entity.Models.View.LiberacaoViewModels;
using BLL;
using Entity.Configs;
using BLL.Configs;

namespace MibeVio.Configuracoes.LiberacaoUIs
{
    public partial class Liberacao_AvisoUI : DevExpress.Xpf.Core.ThemedWindow, IDisposable
    {
        #region ATTRIBUTES

        /// <summary>
        /// DXWindow_Closing copies this into e.Cancel, so closing from the title bar is cancelled;
        /// each exit path sets it to false just before calling Close.
        /// </summary>
        private bool preventClose = true;

        /// <summary>
        /// When dias &gt;= 0 this keeps the state of a freshly constructed instance; it is only
        /// replaced from verificarUltimaSituacao when the license is overdue, and
        /// checkConfirmarLiberacao reads it afterwards.
        /// </summary>
        private VerificarSituacaoEmpresaConfig configSituacaoBloqueioPartner = new VerificarSituacaoEmpresaConfig();

        #endregion ATTRIBUTES

        #region CONSTRUCTORS

        public Liberacao_AvisoUI(int dias)
        {
            InitializeComponent();

            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            // Zero counts as not yet expired, so dias = 0 shows "Faltam 0 dias".
            if (dias >= 0) lblMensagem.Text = string.Format("Faltam {0} dias para o vencimento do sistema", dias);
            else
            {
                configSituacaoBloqueioPartner = VerificarSituacaoEmpresaConfigBLL.verificarUltimaSituacao(Login.get.Filial, false);
                // The negative count is shown as positive, e.g. dias = -3 gives "vencida há 3
                // dias", unless the partner is blocked.
                lblMensagem.Text = configSituacaoBloqueioPartner.BloquearPartner ? "Licença de Uso vencida" : string.Format("Licença de Uso vencida há {0} dias", dias*-1);
                // The three labels split the overdue range: -1 to -5 shows lblVencido1, exactly -6
                // shows lblVencido2, and -7 or lower shows lblVencido3.
                if (dias <= -1 && dias >= -5) lblVencido1.Visibility = Visibility.Visible;
                else if (dias == -6) lblVencido2.Visibility = Visibility.Visible;
                else lblVencido3.Visibility = Visibility.Visible;

                // From day -7 onward, or whenever blocked, the user can no longer postpone; at -6
                // the button is still there.
                if (dias < -6 || configSituacaoBloqueioPartner.BloquearPartner) btnMaisTarde.Visibility = System.Windows.Visibility.Hidden;
            }

            Partner partner = PartnerBLL.get();
            // This applies whatever the day count, so a blocked boleto removes the payment path
            // even before expiry.
            if (partner.Bloquear_Boleto) btnEfetuarPagamento.Visibility = System.Windows.Visibility.Hidden;
        }

        public void Dispose()
        {
        }

        #endregion CONSTRUCTORS

        #region METHODS

        /// <summary>
        /// Hide only makes the window invisible and does not close it, so preventClose stays true.
        /// The window is hidden only when the partner is not blocked, the branch requests the check
        /// at startup, and the automatic payment check returns true.
        /// </summary>
        private void checkConfirmarLiberacao()
        {
            try
            {
                if (!DevExpress.Xpf.Core.DXSplashScreen.IsActive) DevExpress.Xpf.Core.DXSplashScreen.Show<MibeVio.SplashScreen_View>(WindowStartupLocation.CenterScreen);

                if (!configSituacaoBloqueioPartner.BloquearPartner && Login.get.Filial.isInicializarConfirmarLiberacao() && KeysBLL.autoCheckPagamentoLiberacao())
                {
                    this.Hide();
                }

                CommonVr.hideSplashScreen();
            }
            catch (Exception Ex)
            {
                CommonVr.hideSplashScreen();
                checkErroInternet(Ex);
            }
        }

        public static void checkErroInternet(Exception ex)
        {
            // The lower-cased message is matched against an English and a Portuguese prefix of
            // remote-name errors; any other exception shows its own message.
            if(ex.Message.ToLower().StartsWith("the remote") || ex.Message.ToLower().StartsWith("o nome remoto")) MessageBox.Show("Não foi possível conectar na internet.");
            else MessageBox.Show(ex.getExceptionMessage());
        }

        #endregion METHODS

        #region EVENTS

        private void btnMaisTarde_Click(object sender, RoutedEventArgs e)
        {
            preventClose = false;
            this.Close();
        }

        private void btnConfirmarPagamento_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!DevExpress.Xpf.Core.DXSplashScreen.IsActive) DevExpress.Xpf.Core.DXSplashScreen.Show<MibeVio.SplashScreen_View>(WindowStartupLocation.CenterScreen);
                DevExpress.Xpf.Core.DXSplashScreen.SetState("Aguarde estamos verificando se existe uma Liberação de Uso válida");
                // ret is used only in the else branch below, for the expiry date.
                VerificarLiberacaoViewModel ret = KeysBLL.confirmarPagamentoLiberacao(Login.get.Filial, KeysBLL.getSerial(Keys.TIPO.SERIE, Login.get.Filial));
                if (Entity.Login.get.Filial.isVerificarSituacaoEmpresa())
                {
                    // This local shadows the field and passes true instead of the constructor's
                    // false.
                    VerificarSituacaoEmpresaConfig configSituacaoBloqueioPartner = VerificarSituacaoEmpresaConfigBLL.verificarUltimaSituacao(Login.get.Filial, true);
                    CommonVr.hideSplashScreen();
                    // The ExceptionFP is caught below and shown; preventClose is not cleared, so
                    // the window stays open.
                    if (configSituacaoBloqueioPartner.BloquearPartner) throw new ExceptionFP("Sistema está bloqueado");
                    MessageBox.Show("Sistema está liberado");
                }
                else
                {
                    CommonVr.hideSplashScreen();
                    MessageBox.Show("Sistema liberado até " + ret.ValidadeFinal.ToShortDateString());
                }
                preventClose = false;
                this.Close();
            }
            catch (Util.Exceptions.ExceptionFP Ex) {
                CommonVr.hideSplashScreen();
                MessageBox.Show(Ex.getExceptionMessage());
            }
            catch (Exception Ex)
            {
                CommonVr.hideSplashScreen();
                checkErroInternet(Ex);
            }
            finally
            {
                // The splash is hidden here on every path, including after the earlier hides in
                // the try and catch blocks.
                CommonVr.hideSplashScreen();
            }

        }

        private void btnEfetuarPagamento_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LiberacaoPagamentoUI ba = new LiberacaoPagamentoUI(Login.get.Filial, KeysBLL.getSerial(Keys.TIPO.SERIE, Login.get.Filial));
                ba.ShowDialog();

                // If this is null, dias > 7 is false and the window stays open, as it does for 7
                // or fewer days.
                int? dias = KeysBLL.countDias_Liberacao();

                if (dias > 7)
                {
                    preventClose = false;
                    this.Close();
                }
            }
            catch (Util.Exceptions.ExceptionFP Ex) { bStatus.Content = Ex.getExceptionMessage(); }
            catch (Exception Ex)
            {
                checkErroInternet(Ex);
            }
        }

        private void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = preventClose;
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("O sistema será encerrado!");
            // Ends the whole application, not just this window.
            Application.Current.Shutdown();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Lets the shell open the link in its default handler; Handled stops the hyperlink
            // from navigating itself.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void DXRibbonWindow_ContentRendered(object sender, EventArgs e)
        {
            checkConfirmarLiberacao();
        }

        #endregion EVENTS
    }
}
