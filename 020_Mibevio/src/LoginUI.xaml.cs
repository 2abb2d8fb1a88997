/*
 * Runs the sign-in window for either the main MibeVio module or the PDV, choosing the title and
 * database connection before the user can log in. The constructor resets the logged user, applies
 * the theme, shows version and connection, and fills the connection picker. Entrar runs login():
 * database version check, initial keys check, form validation, loading branch and employee from
 * the typed codes, then a PDV start guarded by a named mutex or a regular start. A last check may
 * demand an authorised password before DialogResult is set. The branch and employee fields look
 * records up on lost focus, open search dialogs on Down arrow, and redirect Tab between the three
 * inputs.
 */
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Enumerators;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Configuracoes;
using MibeVio.Configuracoes.FuncionarioUIs;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;
using VersionMibeVio = Util.VersionMibeVio;

namespace MibeVio
{
    /// <summary>
    /// Interação lógica para LoginUI.xam
    /// </summary>
    public partial class LoginUI : ThemedWindow, IDisposable
    {

        //Variaveis Não Heranca
        Keys.TIPO modulo;
        /// <summary>
        /// Static, so it is created on the first PDV login in the process and reused by later
        /// attempts, even from another instance of this window.
        /// </summary>
        public static System.Threading.Mutex mutex = null;
        ArqID arqID;
        /// <summary>
        /// Holds the employee from the last lookup or search, and is what fillFuncionario writes
        /// back into the code field and name label.
        /// </summary>
        Funcionario selFuncionario = new Funcionario();
        /// <summary>
        /// Holds the branch from the last lookup or search, and is what fillFilial writes back into
        /// the code field and name label.
        /// </summary>
        Filial selFilial = new Filial();
        /// <summary>
        /// Backs the connection combo and is passed whole to ArqIDBLL.selecionarConexao, so the
        /// choice can be applied across the full list.
        /// </summary>
        System.Collections.Generic.List<ArqID> arqIDs = new System.Collections.Generic.List<ArqID>();

        #region Construtores
        /// <summary>
        /// tipo picks the module title and the PDV or regular login path; exceptionMessage is shown
        /// in the status bar as soon as the window opens.
        /// </summary>
        public LoginUI(Keys.TIPO tipo, string exceptionMessage = "")
        {
            InitializeComponent();

            // Login.get.User is replaced with an empty Funcionario before its theme is read, so
            // the window theme comes from that empty user.
            Login.get.User = new Funcionario();
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            bStatus.Content = exceptionMessage;
            bVersion.Content = "Versão: " + VersionMibeVio.versionAndCodeName();
            bDatabase.Content = "Conexão: " + ArqID.getArqIdDataSource();

            // The cursor starts in the branch field, the first of the three inputs that validForm
            // checks.
            txtFilial.focusAndSelectAll();
            modulo = tipo;

            VerificaModuloTitulo(tipo);
            listarConexoes();
        }
        public LoginUI()
        {
        }
        #endregion

        private void temp()
        {
        }

        /// <summary>
        /// Each expected failure throws ExceptionFP and ends in the status bar; the window only
        /// closes successfully when DialogResult is set at the end of the try block.
        /// </summary>
        void login()
        {


            //Testa Versao
            try
            {
                // Returns false when the update is started, which ends in the ExceptionFP branch
                // below; refusing it ends the process.
                bool checkVersao = checkVersion();

                if (checkVersao)
                {
                    checkConfigInicial();
                    validForm();
                    // Branch and employee are loaded again from the field text here, not taken
                    // from selFilial or selFuncionario, so what is typed at submit time is what
                    // logs in.
                    Filial filial = BLL.FilialBLL.get(txtFilial.getIntValue());
                    Funcionario funcionario = BLL.FuncionarioBLL.getComPermissao(txtFuncionario__Codigo.getIntValue());


                    //SE SENHA FOR ? BUSCA DA TELA DO CONTATO O CODIGO DE ALTERACAO DE SENHA.
                    if (txtSenha.Text.Equals("?"))
                    {
                        // When the password is exactly "?", the recovery dialog opens for this
                        // branch and employee; once it closes, the flow goes on into the login
                        // calls below with the same text.
                        FuncionarioRecuperarSenhaUI frUI = new FuncionarioRecuperarSenhaUI(filial, funcionario, VersionMibeVio.version());
                        frUI.ShowDialog();
                    }

                    if (modulo.Equals(Keys.TIPO.PDV))
                    {
                        // Mutex(true, name) asks for initial ownership of the named mutex; if
                        // another process already holds it, ownership is not granted and the
                        // WaitOne below decides.
                        mutex = mutex ?? new System.Threading.Mutex(true, "PDV_SINGLE_STANCE");


                        // Runs before the single-instance check, which reads
                        // Login.get.PDV.Multiplas_Intancias.
                        FuncionarioBLL.startLoginByPdv(filial, funcionario, VersionMibeVio.version(), txtSenha.Text);

                        if (!Login.get.PDV.Multiplas_Intancias)
                        {
                            // A Mutex is re-entrant for the thread that owns it, so this returns
                            // true at once when this process already holds it; otherwise it waits
                            // up to two seconds for another process to release it.
                            if (!mutex.WaitOne(TimeSpan.FromSeconds(2), true))
                            {
                                MessageBox.Show("Uma instância do PDV já está em execução no momento.");
                                // Exit code 0 ends the process before DialogResult is set.
                                System.Environment.Exit(0);
                            }
                        }

                        // With SolicVendLimparTela off, the employee who logs in becomes the
                        // Garcom, and Vendedor2 is loaded from that employee's preferred second
                        // seller.
                        if (!Login.get.PDV.SolicVendLimparTela)
                        {
                            Login.get.Garcom = funcionario;
                            Login.get.Vendedor2 = FuncionarioBLL.getVendedorForComissao(Login.get.Garcom.Vendedor2Preferencial__Ide);
                        }
                    }
                    else
                        FuncionarioBLL.startLogin(filial, funcionario, VersionMibeVio.version(), txtSenha.Text);

                    // The && short-circuits, so the password dialog only appears when
                    // validDataUltimoMovimentoAndPermissao returns true; refusing it throws and
                    // keeps the window open.
                    if (MovimentoBLL.validDataUltimoMovimentoAndPermissao(filial) && !callLiberarPassword(Tela.Permite_Data_Anterior_Ultima_Movimentacao))
                        throw new Util.Exceptions.ExceptionFP("Data do sistema anterior à data do último movimento");


                    // Closes the dialog with a true result for the caller, then shows the splash
                    // screen.
                    DialogResult = true;
                    DXSplashScreen.Show<SplashScreen_View>();
                }
                else
                    throw new Util.Exceptions.ExceptionFP("Usuário ou senha incorretos");

            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                // Expected errors go to the status bar with no popup, and the user can correct the
                // fields and try again.
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                // ToString() includes inner exceptions, so a SQL Server network failure is found
                // by its message text anywhere in the chain and gets a database connection prefix.
                if (ex.ToString().Contains("A network-related or instance-specific error occurred while establishing a connection to SQL Server."))
                    MessageBox.Show("ERRO AO CONECTAR NO BANCO DE DADOS. ENCONTRADO UM PROBLEMA NA REDE: " + ex.getExceptionMessage());
                else
                    MessageBox.Show(ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// Static and rewritten by each checkConfigInicial call.
        /// </summary>
        static System.Collections.Generic.List<Keys> selKeys = new System.Collections.Generic.List<Keys>();
        private static void checkConfigInicial()
        {
            // If no MibeVio keys exist, the initial configuration dialog is shown before the login
            // continues.
            selKeys = KeysBLL.listByTipo((short)Keys.TIPO.MibeVio);

            //12/01/2017 - Acredito que não seja mais necessário essa tela
            if (!selKeys.Any())
            {
                using (ConfiguracaoInicialUI tela = new ConfiguracaoInicialUI())
                {
                    tela.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Returns true only when VersionBLL reports no pending database update. On Yes it starts
        /// UpdateAutomatic.exe from the application folder, adding "-a" when
        /// ConfiguracaoBLL.getAutoUpdate is on, and returns false; a missing updater throws a plain
        /// Exception that login shows in a message box.
        /// </summary>
        public static bool checkVersion()
        {
            //Database
            if (VersionBLL.checkVersionDbUpdate(Util.VersionMibeVio.versionDb()))
            {
                MessageBoxResult result = MessageBox.Show(
                "Foi detectado ao menos um atualização pendente no Banco de Dados, para continuar precisaremos atualizar o banco. \n\nDeseja prosseguir?",
                "Atualização banco de dados",
                MessageBoxButton.YesNo);

                if (result == MessageBoxResult.Yes)
                {
                    string updateAutomaticPatch = AppDomain.CurrentDomain.BaseDirectory + "UpdateAutomatic.exe";

                    if (File.Exists(updateAutomaticPatch))
                    {
                        bool isAutoUpdate = BLL.ConfiguracaoBLL.getAutoUpdate();


                        Process processUpdateAutomatic = new Process();
                        processUpdateAutomatic.StartInfo = isAutoUpdate ? new ProcessStartInfo(updateAutomaticPatch, "-a") : new ProcessStartInfo(updateAutomaticPatch);

                        processUpdateAutomatic.Start();
                        // Dispose only releases this Process object's handle; the started updater
                        // keeps running.
                        processUpdateAutomatic.Dispose();
                        return false;
                    }
                    else
                        throw new Exception("Não foi possível localizar o Atualizador Automático. Entre em contato com o suporte");
                }
                else
                {
                    MessageBox.Show("O sistema será encerrado!");
                    Environment.Exit(0);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Shows the user password dialog for the given screen permission and returns its
        /// blnValidado. On success it saves a Permitir log entry naming the user in
        /// win.userLiberou, with the text and screen of the date-before-last-movement permission.
        /// </summary>
        bool callLiberarPassword(Tela telaPermissao, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator type = Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, bool validaPermissaoNegativa = false)
        {
            bool result = false;
            Venda_RapidaUI_ExigeSenhaUser win = new Venda_RapidaUI_ExigeSenhaUser(telaPermissao, type, validaPermissaoNegativa);
            win.ShowDialog();

            result = win.blnValidado;

            if (result)
                LogBLL.save(
                    Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                    Tela.Permite_Data_Anterior_Ultima_Movimentacao.logPermitiu("Permitiu logar com data anterior à ultima movimentação"),
                    Tela.Permite_Data_Anterior_Ultima_Movimentacao,
                    win.userLiberou);

            return result;
        }

        public void Dispose()
        {
        }

        #region MetodosFormulario
        /// <summary>
        /// Checks branch, user and password in that order; the first empty one gets focus and
        /// throws, so login stops before any database lookup of branch or employee.
        /// </summary>
        private void validForm()
        {
            if (txtFilial.DisplayText.isEmpty())
            {
                Extensions.focusAndSelectAll(txtFilial);
                throw new Util.Exceptions.ExceptionFP("Filial inválida.");
            }

            if (txtFuncionario__Codigo.DisplayText.isEmpty())
            {
                Extensions.focusAndSelectAll(txtFuncionario__Codigo);
                throw new Util.Exceptions.ExceptionFP("Usuário inválido");
            }

            if (txtSenha.Password.isEmpty())
            {
                txtSenha.Focus();
                throw new Util.Exceptions.ExceptionFP("Senha inválida");
            }
        }
        #endregion

        #region Eventos
        #region Rodape
        private void btnSair_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void btnEntrar_Click(object sender, RoutedEventArgs e)
        {
            login();
        }
        private void btnTV_Click(object sender, RoutedEventArgs e)
        {
            callOpenSupportApp("tvqs");
        }
        private void btnAny_Click(object sender, RoutedEventArgs e)
        {
            callOpenSupportApp("adqs");
        }

        private void btnRustDesk_Click(object sender, RoutedEventArgs e)
        {
            callOpenSupportApp("rd");
        }

        /// <summary>
        /// Passes the short name to CommonBLL.openProgramExterno; any failure, such as the program
        /// not starting, is shown in the status bar instead of a popup.
        /// </summary>
        private void callOpenSupportApp(string fileName)
        {
            try
            {
                CommonBLL.openProgramExterno(fileName);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region Vendedor
        /// <summary>
        /// Runs when the employee code field loses focus; fillFuncionario then rewrites the field
        /// from the record that was found.
        /// </summary>
        private void verificaFuncionario()
        {
            try
            {
                selFuncionario = FuncionarioBLL.getComPermissao(txtFuncionario__Codigo.getIntValue());
                fillFuncionario();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void fillFuncionario()
        {
            // An employee with an empty Ide clears both the code and the name, so a code that
            // matches no employee is wiped from the field.
            txtFuncionario__Codigo.EditValue = selFuncionario.Ide.isNotEmpty() ? selFuncionario.Codigo.ToString() : string.Empty;
            lblFuncionario__Nome.Label = selFuncionario.Ide.isNotEmpty() ? selFuncionario.Nome : string.Empty;
        }
        void callSearchFuncionario()
        {
            try
            {
                // The search dialog opens pre-filled with the current text, and its selectedObject
                // replaces selFuncionario when it closes.
                using (FuncionarioUI_Search tela = new FuncionarioUI_Search(txtFuncionario__Codigo.DisplayText, true))
                {
                    tela.ShowDialog();
                    selFuncionario = tela.selectedObject;
                    fillFuncionario();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
                // Shown in the status bar and not passed on to the key or click handler that called
                // this.
            }
        }
        private void txtFuncionario__Codigo_LostFocus(object sender, RoutedEventArgs e) => verificaFuncionario();
        private void searchFuncionario_Click(object sender, RoutedEventArgs e) => callSearchFuncionario();
        /// <summary>
        /// Down arrow opens the employee search; KeyUp is used, so the search opens when the key is
        /// released.
        /// </summary>
        private void txtFuncionario__Codigo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchFuncionario();
        }
        /// <summary>
        /// Tab jumps to the password and Shift+Tab back to the branch; Handled stops WPF's own
        /// focus move.
        /// </summary>
        private void txtFuncionario__Codigo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Tab) && Keyboard.Modifiers == ModifierKeys.None)
            {
                e.Handled = true;
                txtSenha.Focus();
            }
            else if (e.Key.Equals(Key.Tab) && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                e.Handled = true;
                txtFilial.focusAndSelectAll();
            }
        }
        #endregion
        #region Filial
        /// <summary>
        /// Opens the branch search with the current text, and its filialSelected replaces
        /// selFilial.
        /// </summary>
        void callFilialSearch()
        {
            using (FilialUI_Search tela = new FilialUI_Search(txtFilial.getStringValue()))
            {
                tela.ShowDialog();
                selFilial = tela.filialSelected;
                fillFilial();
            }
        }
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs when the branch field loses focus; lookup errors go to the status bar and
                // leave selFilial unchanged.
                selFilial = FilialBLL.get(txtFilial.getIntValue(), true);
                fillFilial();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void searchFilial_Click(object sender, RoutedEventArgs e) => callFilialSearch();
        private void fillFilial()
        {
            // A code of 0 or less clears both field and label; for example, a branch with Codigo 3
            // shows "3" and its name.
            txtFilial.EditValue = selFilial.Codigo.isGreaterThanZero() ? selFilial.Codigo.ToString() : string.Empty;
            lblFilial__Nome.Label = selFilial.Codigo.isGreaterThanZero() ? selFilial.Nome : string.Empty;
        }
        private void txtFilial_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callFilialSearch();
        }
        /// <summary>
        /// Only plain Tab is intercepted here, moving to the employee code; other keys keep their
        /// default behavior.
        /// </summary>
        private void txtFilial_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Tab) && Keyboard.Modifiers == ModifierKeys.None)
            {
                e.Handled = true;
                txtFuncionario__Codigo.focusAndSelectAll();
            }
        }
        #endregion
        #region Texto
        /// <summary>
        /// Only Shift+Tab is intercepted here, moving back to the employee code; plain Tab keeps
        /// its default behavior.
        /// </summary>
        private void txtSenha_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Tab) && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                e.Handled = true;
                txtFuncionario__Codigo.focusAndSelectAll();
            }
        }
        #endregion

        private void VerificaModuloTitulo(Keys.TIPO tipo)
        {
            // Any type other than MibeVio is labelled PDV, and the logo is hidden for it.
            if (tipo.Equals(Keys.TIPO.MibeVio))
                lbModulo.Content = "MibeVio";
            else
            {
                lbModulo.Content = "PDV";
                imgLogin.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        /// <summary>
        /// When a connection list exists, it binds the combo and selects the entry flagged
        /// Selected, or else the first one. With one entry the picker stays hidden, and only two or
        /// more make it visible.
        /// </summary>
        private void listarConexoes()
        {
            if (ArqIDBLL.isArqIdLista())
            {
                arqIDs = ArqIDBLL.listarConexoes();
                cbxConexoes.ItemsSource = arqIDs;
                // On an empty list both operands are null, so nothing is selected.
                cbxConexoes.SelectedItem = arqIDs.Find(i => i.Selected) ?? arqIDs.FirstOrDefault();
                llgConexoes.Visibility = (arqIDs.Count > 1).toVisibility();
            }
            else
                llgConexoes.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Marks the chosen entry as current through ArqIDBLL.selecionarConexao, then refreshes the
        /// footer from getDataSourceAtual.
        /// </summary>
        private void cbxConexoes_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {

                ArqID arqIDSel = cbxConexoes.toObj<ArqID>();

                ArqIDBLL.selecionarConexao(arqIDs, arqIDSel);
                bDatabase.Content = string.Format("Conexão: {0}", ArqIDBLL.getDataSourceAtual());
            }
            catch (Exception ex)
            {
                // Shows ex.Message directly, not the getExceptionMessage text used elsewhere in
                // this window.
                MessageBox.Show(string.Format("Erro ao trocar conexão: {0}", ex.Message));
            }
        }
    }
}
