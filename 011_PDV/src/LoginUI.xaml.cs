/*
 * Runs the PDV sign-in window, which collects a branch code, an employee code and a password and
 * logs in through the business layer. On entry, login checks the database version, checks the
 * initial configuration, validates the fields, reloads the branch and employee by code, starts the
 * session, enforces a single running instance and checks the movement date. When all of these pass
 * it sets DialogResult to true and shows the splash screen. Branch and employee fields are filled
 * by lookups on lost focus or by search dialogs opened with the Down arrow. The Tab keys are
 * rerouted so focus moves branch, then employee, then password.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Entity;
using DevExpress.Xpf.Core;
using System.Diagnostics;
using System.Threading;
using MibeVio;
using MibeVio.Configuracoes.FuncionarioUIs;
using MibeVio.Comercial.SaidaUIs;
using Util.Exceptions;
using Util.Extensions;
using MibeVio.Configuracoes;

namespace PDV
{
    public partial class LoginUI : ThemedWindow, IDisposable
    {

        /// <summary>
        /// Holds the employee found by lookup or search; fillFuncionario reads it. It starts as an
        /// empty Funcionario, so its Ide is empty and the fields stay blank until a lookup
        /// succeeds.
        /// </summary>
        private Funcionario selFuncionario = new Funcionario();
        private Filial selFilial = new Filial();

        public LoginUI()
        {
            InitializeComponent();

            // The shared session user is reset before the theme is read, so the window's theme
            // comes from a fresh Funcionario rather than from a previous session's user.
            Login.get.User = new Funcionario();

            ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            bVersion.Content = "Versão: " + Util.VersionMibeVio.versionAndCodeName();
            bDatabase.Content = "Conexão: " + ArqID.getArqIdDataSource();

            txtFilial.focusAndSelectAll();
        }


        #region EVENTS FORM
        private void btnSair_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnEntrar_Click(object sender, RoutedEventArgs e)
        {
            login();
        }

        /// <summary>
        /// Static so every login attempt in the process reuses one named mutex; its name makes it
        /// visible to other PDV processes on the machine.
        /// </summary>
        public static System.Threading.Mutex mutex;

        /// <summary>
        /// The steps run in a fixed order and any throw stops the rest, leaving the window open for
        /// another try. Errors of type ExceptionFP go to the status bar; all other errors show a
        /// message box.
        /// </summary>
        private void login()
        {
            try
            {
                // checkVersion returns false only after it has closed the window, either for the
                // updater or because the user declined. That case falls to the else branch, whose
                // ExceptionFP only sets the status text.
                if (checkVersion())
                {
                    checkConfigInicial();

                    validForm();

                    // Branch and employee are reloaded from the typed codes rather than taken from
                    // selFilial or selFuncionario. A lookup that failed on lost focus is therefore
                    // repeated here, and its exception is caught below.
                    var fil = BLL.FilialBLL.get(txtFilial.getIntValue(), false);

                    Funcionario func = BLL.FuncionarioBLL.getComPermissao(txtFuncionario__Codigo.getIntValue());

                    // Typing "?" as the password opens the recovery dialog. The flow then
                    // continues with the same text.
                    if (txtSenha.Text.Equals("?"))
                    {
                        FuncionarioRecuperarSenhaUI recSenha = new FuncionarioRecuperarSenhaUI(fil, func, Util.VersionMibeVio.version());
                        recSenha.ShowDialog();
                    }

                    // Created once per process with a request for initial ownership, so a second
                    // click on Enter does not create another handle.
                    if (LoginUI.mutex == null)
                        LoginUI.mutex = new System.Threading.Mutex(true, "PDV_SINGLE_STANCE");
                    BLL.FuncionarioBLL.startLoginByPdv(fil, func, Util.VersionMibeVio.version(), txtSenha.Text, true);

                    // Must follow startLoginByPdv, which is the call that precedes this read of
                    // Login.get.PDV. When multiple instances are disallowed, the code waits up to
                    // 2 seconds for the mutex and exits the process with code 0 if it cannot get
                    // it.
                    if (!Login.get.PDV.Multiplas_Intancias)
                        if (!mutex.WaitOne(TimeSpan.FromSeconds(2), true))
                        {
                            System.Windows.MessageBox.Show("Uma instância do PDV já está em execução no momento.");
                            System.Environment.Exit(0);
                        }

                    // The logged-in employee becomes the waiter only when the PDV is not set to
                    // ask for the seller when the screen is cleared.
                    if (!Login.get.PDV.SolicVendLimparTela)
                        Login.get.Garcom = func;

                    // When the date check returns true, a supervisor must authorize in the
                    // password dialog; a refusal fails the login with this message.
                    if (BLL.MovimentoBLL.validDataUltimoMovimentoAndPermissao(fil) && !callLiberarPassword(Tela.Permite_Data_Anterior_Ultima_Movimentacao))
                        throw new ExceptionFP("Data do sistema anterior à data do último movimento");

                    // For a window opened with ShowDialog, this closes it and hands true back to
                    // the caller.
                    DialogResult = true;

                    DXSplashScreen.Show<SplashScreen_View>(WindowStartupLocation.CenterScreen);
                }
                else
                    throw new ExceptionFP("Usuário ou senha incorretos");

            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                // The full exception text, including inner exceptions, is searched for the SQL
                // Server network error text, so a network failure nested deep inside other
                // exceptions still gets the connection message.
                if (ex.ToString().Contains("A network-related or instance-specific error occurred while establishing a connection to SQL Server."))
                    MessageBox.Show("ERRO AO CONECTAR NO BANCO DE DADOS. ENCONTRADO UM PROBLEMA NA REDE: " + ex.getExceptionMessage());
                else
                    MessageBox.Show(ex.getExceptionMessage());
            }

        }

        /// <summary>
        /// Static and overwritten on every login attempt.
        /// </summary>
        static List<Keys> selKeys = new List<Keys>();
        /// <summary>
        /// When no Abstrato keys exist, the modal initial configuration dialog is shown. Login then
        /// continues whatever the dialog's outcome.
        /// </summary>
        private static void checkConfigInicial()
        {
            selKeys = BLL.KeysBLL.listByTipo((short)Keys.TIPO.Abstrato);
            if (!selKeys.Any())
            {
                using (ConfiguracaoInicialUI confIniUI = new ConfiguracaoInicialUI())
                {
                    confIniUI.ShowDialog();
                }
            }

        }

        /// <summary>
        /// Returns true only when no database update is pending. Answering Yes runs
        /// UpdateAutomatic.exe from the application folder, with "-a" when auto-update is
        /// configured, then closes the window. A missing updater throws a plain Exception, which
        /// the caller shows in a message box.
        /// </summary>
        private Boolean checkVersion()
        {
            if (BLL.VersionBLL.checkVersionDbUpdate(Util.VersionMibeVio.versionDb()))
            {
                MessageBoxResult result = MessageBox.Show("Foi detectado ao menos um atualização pendente no Banco de Dados, para continuar precisaremos atualizar o banco. \n\nDeseja prosseguir?", "Atualização banco de dados", MessageBoxButton.YesNo);

                if (result == MessageBoxResult.Yes)
                {
                    String path = AppDomain.CurrentDomain.BaseDirectory + "UpdateAutomatic.exe";
                    if (File.Exists(path))
                    {
                        Boolean autoUpdate = BLL.ConfiguracaoBLL.getAutoUpdate();

                        Process process = new Process();
                        process.StartInfo = (autoUpdate) ? new ProcessStartInfo(path, "-a") : new ProcessStartInfo(path);

                        process.Start();

                        Close();
                        return false;
                    }
                    else
                        throw new Exception("Não foi possível localizar o Atualizador Automático. Entre em contato com o suporte");
                }
                else
                {
                    MessageBox.Show("O sistema será encerrado!");

                    Close();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Shows the password dialog for the given screen and returns its validated flag. On
        /// success it writes a log entry with the ADMINISTRADOR type, the past-date screen and the
        /// user who authorized.
        /// </summary>
        private Boolean callLiberarPassword(Tela telaPermissao, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator type = Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.ADMINISTRADOR, Boolean validaPermissaoNegativa = false)
        {
            Boolean result = false;
            Venda_RapidaUI_ExigeSenhaUser UserSenha = new Venda_RapidaUI_ExigeSenhaUser(telaPermissao, type, validaPermissaoNegativa);
            UserSenha.ShowDialog();

            result = UserSenha.blnValidado;

            if (result) BLL.LogBLL.save(Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.ADMINISTRADOR,
                          Tela.Permite_Data_Anterior_Ultima_Movimentacao.logPermitiu("Permitiu logar com data anterior à ultima movimentação"),
                          Tela.Permite_Data_Anterior_Ultima_Movimentacao, UserSenha.userLiberou);
            return result;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Fields are checked in screen order; the first empty one gets focus and its message is
        /// thrown. The password field is checked through Password, not Text.
        /// </summary>
        private void validForm()
        {
            if (txtFilial.DisplayText.isEmpty())
            {
                txtFilial.focusAndSelectAll();
                throw new ExceptionFP("Filial inválida.");
            }

            if (txtFuncionario__Codigo.DisplayText.isEmpty())
            {
                txtFuncionario__Codigo.focusAndSelectAll();
                throw new ExceptionFP("Usuário inválido");
            }

            if (txtSenha.Password.isEmpty())
            {
                txtSenha.Focus();
                throw new ExceptionFP("Senha inválida");
            }
        }
        #endregion

        private void btnTV_Click(object sender, RoutedEventArgs e)
        {
            callOpenSupportApp("tvqs");
        }

        private void btnAny_Click(object sender, RoutedEventArgs e)
        {
            callOpenSupportApp("adqs");
        }

        private void btnDistantDesktop_Click(object sender, RoutedEventArgs e)
        {
            callOpenSupportApp("dd");
        }

        /// <summary>
        /// The short name is passed unchanged to the business layer. Launch failures are shown in
        /// the status bar instead of escaping the click handler.
        /// </summary>
        private void callOpenSupportApp(String fileName)
        {
            try
            {
                BLL.CommonBLL.openProgramExterno(fileName);
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        #region Funcionario
        /// <summary>
        /// Runs on lost focus. If the lookup throws, the status bar shows the error and the
        /// previous selFuncionario stays in place.
        /// </summary>
        private void verificaFuncionario()
        {
            try
            {
                selFuncionario = BLL.FuncionarioBLL.getComPermissao(txtFuncionario__Codigo.getIntValue());
                fillFuncionario();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillFuncionario()
        {
            // A non-empty Ide is the test for a found employee; otherwise both the code and the
            // name are cleared.
            txtFuncionario__Codigo.EditValue = (selFuncionario.Ide.isNotEmpty()) ? selFuncionario.Codigo.ToString() : string.Empty;
            lblFuncionario__Nome.Label = (selFuncionario.Ide.isNotEmpty()) ? selFuncionario.Nome : string.Empty;
        }

        private void callSearchFuncionario()
        {
            try
            {
                // The dialog opens with the text already typed and searches only sellers. Its
                // selected object replaces selFuncionario once it closes.
                using (FuncionarioUI_Search funcUISearch = new FuncionarioUI_Search(txtFuncionario__Codigo.DisplayText, isShowDialog: true, tipoBusca: FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.VENDEDOR))
                {
                    funcUISearch.ShowDialog();
                    selFuncionario = funcUISearch.selectedObject;
                    fillFuncionario();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
                // The status bar is updated, and the exception is not passed on to the event
                // handler.
            }
        }
        #endregion

        #region FUNCIONARIO EVENTS
        private void txtFuncionario__Codigo_LostFocus(object sender, RoutedEventArgs e)
        {
            verificaFuncionario();
        }

        private void searchFuncionario_Click(object sender, RoutedEventArgs e)
        {
            callSearchFuncionario();
        }

        private void txtFuncionario__Codigo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchFuncionario();
        }

        /// <summary>
        /// Marking the key handled stops WPF's own focus navigation, so Tab goes to the password
        /// and Shift+Tab goes back to the branch.
        /// </summary>
        private void txtFuncionario__Codigo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Tab) && (Keyboard.Modifiers == ModifierKeys.None))
            {
                e.Handled = true;
                txtSenha.Focus();
            }
            else if (e.Key.Equals(Key.Tab) && (Keyboard.Modifiers == ModifierKeys.Shift))
            {
                e.Handled = true;
                txtFilial.focusAndSelectAll();
            }
        }
        #endregion FUNCIONARIO EVENTS

        #region Filial
        /// <summary>
        /// Unlike the employee search, there is no try/catch here, so an exception from the dialog
        /// reaches the click or key handler.
        /// </summary>
        private void callFilialSearch()
        {
            using (FilialUI_Search filialSearch = new FilialUI_Search(txtFilial.getStringValue()))
            {
                filialSearch.ShowDialog();
                selFilial = filialSearch.filialSelected;
                fillFilial();
            }
        }

        private void fillFilial()
        {
            // A code greater than zero marks a found branch; zero clears both the field and the
            // name label.
            txtFilial.EditValue = (selFilial.Codigo.isGreaterThanZero()) ? selFilial.Codigo.ToString() : string.Empty;
            lblFilial__Nome.Label = (selFilial.Codigo.isGreaterThanZero()) ? selFilial.Nome : string.Empty;
        }
        #endregion

        #region FILIAL EVENTS
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // The lost-focus lookup passes true as the second argument, whereas login passes
                // false for the same code.
                selFilial = BLL.FilialBLL.get(txtFilial.getIntValue(), true);
                fillFilial();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            callFilialSearch();
        }

        private void txtFilial_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callFilialSearch();
        }

        private void txtFilial_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only a plain Tab is rerouted to the employee field; Shift+Tab keeps the default
            // navigation.
            if (e.Key.Equals(Key.Tab) && (Keyboard.Modifiers == ModifierKeys.None))
            {
                e.Handled = true;
                txtFuncionario__Codigo.focusAndSelectAll();
            }
        }
        #endregion FILIAL EVENTS

        private void txtSenha_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Shift+Tab is rerouted back to the employee field; a plain Tab from the password
            // keeps the default navigation.
            if (e.Key.Equals(Key.Tab) && (Keyboard.Modifiers == ModifierKeys.Shift))
            {
                e.Handled = true;
                txtFuncionario__Codigo.focusAndSelectAll();
            }
        }
    }
}
