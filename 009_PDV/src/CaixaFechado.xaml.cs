/*
 * Shows the closed-till screen and routes its four actions: opening the till, closing the
 * application, the price-lookup kiosk and the fiscal menu. The constructor wires the shared header
 * labels and shapes the buttons from configuration, and the keyboard handler maps Return, Escape,
 * F2 and F3 to the same actions as the buttons. Opening the till goes through a modal login and
 * then hands control to the owning Principal window. The kiosk path first runs a silent login that
 * checks for database updates and enforces a single running instance, and only opens the kiosk
 * after that login succeeds. Errors of type ExceptionFP go to Principal.setResult, and other
 * errors go to a message box.
 */
using System;
using Util.Exceptions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entity.Configs;
using Util.Extensions;
using Entity;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.WindowsUI;
using Mibevio.Outros;

namespace PDV
{
    public partial class CaixaFechado : UserControl
    {
        /// <summary>
        /// Owning main window; it supplies header setup, startup, exit and the place where error
        /// text is shown.
        /// </summary>
        private Principal principal;
        /// <summary>
        /// Set only by login(); callTotem reads it straight after login() returns to decide whether
        /// the kiosk may open.
        /// </summary>
        private bool logado;

        public CaixaFechado(Principal prc)
        {
            this.InitializeComponent();
            this.principal = prc;
            // Principal fills the partner phone and name labels of this view with the shared
            // header data.
            this.principal.configHeaderViews(this.lblPartnerTelefone, this.lblPartnerNome);
            this.btnAbrirCaixa.Focus();
            // Runs after InitializeComponent because it rewrites the button contents defined in
            // XAML.
            configButtonsContent();
        }

        public void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // F2 and F3 reuse the same methods as the buttons, and those methods check their
            // button's visibility first, so a hidden feature can't be reached from the keyboard
            // either.
            if (e.Key == Key.Return)
                callAbrirCaixa();
            else if ((e.Key == Key.Escape) && principal.caixaFechadoView.IsVisible)
                this.callClose();
            else if (e.Key == Key.F2)
                callTotem();
            else if (e.Key.Equals(Key.F3))
                callMenuFiscal();
        }
        private void btnAbrirCaixa_Click(object sender, RoutedEventArgs e)
        {
            callAbrirCaixa();
        }

        public void callAbrirCaixa()
        {
            try
            {
                // Runs before the login dialog, so an ExceptionFP thrown here reaches setResult
                // without any login prompt.
                principal.verifyPrintTicket();

                using (var loginUI = new LoginUI())
                {
                    loginUI.Owner = principal;
                    var ret = loginUI.ShowDialog();
                    // ShowDialog returns a nullable bool, and only an explicit true counts as a
                    // successful login.
                    if (ret != null && ret == true)
                    {
                        // Switches the theme to HybridApp before startUpPDV builds the sale
                        // screens.
                        ApplicationThemeHelper.ApplicationThemeName = Theme.HybridApp.Name;
                        ApplicationThemeHelper.UpdateApplicationThemeName();
                        principal.startUpPDV();
                    }
                }
            }
            catch (ExceptionFP ex)
            {
                // Any active splash screen is closed before the error is reported, so it doesn't
                // stay over the message.
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();
                principal.setResult(ex.Message);
            }
            catch (Exception ex)
            {
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        public void callClose()
        {
            try
            {
                MessageBoxResult result = WinUIMessageBox.Show(Window.GetWindow(this), string.Empty, "Deseja fechar o PDV?", MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.None, MessageBoxOptions.None);

                // Answering No does not just dismiss the prompt: when automatic login is valid,
                // Principal re-runs its till check.
                if (result == MessageBoxResult.Yes)
                    principal.exit();
                else if (BLL.ArqIDBLL.isValidLoginAutomatico())
                    principal.verificaCaixa();
            }
            catch (ExceptionFP ex)
            {
                principal.setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void btnSair_Click(object sender, RoutedEventArgs e) { this.callClose(); }
        private void btnConsultarProdutos_Click(object sender, RoutedEventArgs e) { this.callTotem(); }
        private void callTotem()
        {
            try
            {
                // Returns quietly when configuration hides the kiosk button; this also blocks the
                // F2 shortcut.
                if (!this.btnConsultarProdutos.Visibility.Equals(Visibility.Visible))
                    return;

                // login swallows its own errors and can return without logging in; the kiosk
                // then stays closed.
                login();
                if (!logado)
                    return;

                // Opens the product search in price-lookup mode as a modal dialog owned by the
                // main window.
                TotemUI totemUI = new TotemUI(principal, Produto_Search_Config.WINDOWS_PROD_SEARCH.BUSCA_PRECO, null);
                totemUI.Owner = principal;
                totemUI.ShowDialog();

                // Focus goes back to the open-till button so that Return works again after the
                // kiosk closes.
                btnAbrirCaixa.Focus();

            }
            catch (ExceptionFP ex) { principal.setResult(ex.getExceptionMessage()); }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void configButtonsContent()
        {
            // Each XAML button content is used as a format string whose {0} becomes a line break,
            // which splits the caption over two lines; any other brace in the content would make
            // string.Format throw.
            this.btnAbrirCaixa.Content = string.Format(this.btnAbrirCaixa.Content.ToString(), Environment.NewLine);
            this.btnConsultarProdutos.Content = string.Format(this.btnConsultarProdutos.Content.ToString(), Environment.NewLine);
            this.btnMenuFiscal.Content = string.Format(this.btnMenuFiscal.Content.ToString(), Environment.NewLine);
            this.btnSair.Content = string.Format(this.btnSair.Content.ToString(), Environment.NewLine);

            // The kiosk button is collapsed unless configuration enables the initial kiosk, and
            // callTotem relies on this visibility as its gate.
            if (BLL.Configs.Venda_Rapida_PDV_ConfigBLL.getHabilitarTotemInicial())
                this.btnConsultarProdutos.Visibility = Visibility.Visible;
            else
                this.btnConsultarProdutos.Visibility = Visibility.Collapsed;

            this.btnMenuFiscal.Visibility = BLL.Configs.Venda_Rapida_PDV_ConfigBLL.getMenuFiscal().toVisibility();
        }
        /// <summary>
        /// Logs in without a dialog, using the default branch and the employee returned for
        /// permission 1, and sets logado only when every step succeeds.
        /// </summary>
        private void login()
        {
            try
            {
                // Reset first so that a failure in this call can't leave the value true from an
                // earlier call.
                logado = false;
                // checkVersion returns false when a database update is pending, so the login is
                // skipped and logado stays false.
                if(checkVersion())
                {
                    Filial filial = BLL.FilialBLL.get(BLL.Configs.Venda_Rapida_PDV_ConfigBLL.getFilial_Padrao());
                    Funcionario funcionario = BLL.FuncionarioBLL.getComPermissao(1);

                    BLL.FuncionarioBLL.startLogin(filial, funcionario, Util.VersionMibeVio.version());

                    Login.get.PDV = BLL.Configs.Venda_Rapida_PDV_ConfigBLL.get();
                    // Set before the single-instance check, because that check either passes or
                    // ends the process.
                    logado = true;

                    if (!Login.get.PDV.Multiplas_Intancias)
                    {

                        // When multiple instances are not allowed, waits up to two seconds for the
                        // shared App.mutex; if it can't be acquired, the process ends with exit
                        // code 0.
                        if (!App.mutex.WaitOne(TimeSpan.FromSeconds(2), true))
                        {
                            MessageBox.Show("Uma instância do PDV já está em execução no momento.");
                            Environment.Exit(0);
                        }
                    }                    
                }
            }
            catch (ExceptionFP ex)
            {
                this.principal.setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                // Errors are matched by the text of the SQL Server network failure, and only those
                // get the database-connection prefix.
                if (ex.ToString().Contains("A network-related or instance-specific error occurred while establishing a connection to SQL Server."))
                    MessageBox.Show("ERRO AO CONECTAR NO BANCO DE DADOS. ENCONTRADO UM PROBLEMA NA REDE: " + ex.getExceptionMessage());
                else
                    MessageBox.Show(ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// Returns true only when the database has no pending update. A pending update returns
        /// false once the updater is launched; declining it ends the process.
        /// </summary>
        private bool checkVersion()
        {
            if (BLL.VersionBLL.checkVersionDbUpdate(App.VersionMibeVio))
            {
                var result = MessageBox.Show("Foi detectado ao menos um atualização pendente no Banco de Dados, para continuar precisaremos atualizar o banco. \n\nDeseja prosseguir?",
                    "Atualização banco de dados", MessageBoxButton.YesNo);

                if (result == MessageBoxResult.Yes)
                {
                    // The updater is looked for next to the running application's base directory.
                    var path = AppDomain.CurrentDomain.BaseDirectory + "UpdateAutomatic.exe";
                    if (System.IO.File.Exists(path))
                    {
                        var autoClose = BLL.ConfiguracaoBLL.getAutoUpdate();
                        System.Diagnostics.Process process = new System.Diagnostics.Process();
                        // When the auto-update setting is on, the updater is started with the -a
                        // argument.
                        process.StartInfo = autoClose ? new System.Diagnostics.ProcessStartInfo(path, "-a") : new System.Diagnostics.ProcessStartInfo(path);
                        process.Start();
                        // Disposing the Process object releases only this handle; the updater
                        // keeps running on its own.
                        process.Dispose();
                        return false;
                    }
                    else
                        throw new Exception("Não foi possível localizar o Atualizador Automático. Entre em contato com o suporte");
                }
                else
                {
                    MessageBox.Show("O sistema será encerrado!");
                    Environment.Exit(0);
                }

                return false;
            }
            else
                return true;
        }

        public void hidePartnerTelefone()
        {
            // Hidden, rather than Collapsed, keeps the label's layout space, so the header doesn't
            // shift.
            lblPartnerTelefone.Visibility = Visibility.Hidden;
        }

        private void btnMenuFiscal_Click(object sender, RoutedEventArgs e) { this.callMenuFiscal(); }
        private void callMenuFiscal()
        {
            try
            {
                // Same gate as the kiosk: a menu button hidden by configuration makes F3 do
                // nothing.
                if (!FrameworkElementExtensions.IsVisible(btnMenuFiscal)) 
                    return;

                // Opened as a modal dialog without an owner; any failure, of any exception type,
                // goes to setResult.
                MenuFiscalUI menuFiscal = new MenuFiscalUI(false);
                menuFiscal.ShowDialog();
            }
            catch(Exception ex)
            {
                principal.setResult(ex.getExceptionMessage());
            }
        }
    }
}
