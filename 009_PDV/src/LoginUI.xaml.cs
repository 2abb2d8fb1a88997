/*
 * Drives the point-of-sale login window, which logs an employee into a branch either by typed code
 * and password or by a fingerprint match. The constructor loads the PDV configuration and, if a
 * fingerprint reader model is configured, starts a BackgroundWorker that loops in captureDigital
 * until a reader match fills userLiberado. On completion it calls the same login routine as the
 * Enter button. login runs a fixed sequence: database version check, initial setup check, form
 * validation, credential check, single-instance mutex, movement-date permission and wholesale
 * price table check. Only if every step passes does it set DialogResult and show the splash
 * screen.
 */
namespace PDV
{
    using BLL;
    using BLL.Configs;
    using BLL.LeitorBiometrico;
    using Entity.Enumerators;
    using Entity.Enumerators.PermissionValidatorEnumerators;
    using MibeVio.Comercial;
    using MibeVio.Comercial.SaidaUIs;
    using MibeVio.Configuracoes;
    using MibeVio.Configuracoes.FilialUIs;
    using MibeVio.Configuracoes.FuncionarioUIs;
    using DevExpress.Data;
    using DevExpress.Mvvm.UI.Interactivity;
    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Editors.Settings;
    using DevExpress.Xpf.Grid;
    using Entity;
    using Entity.Configs;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Entity.Enumerators.GourmetEnumerators;
    using Util.Exceptions;
    using Util.Extensions;
    using System.Threading;
    using MibeVio;

    public partial class LoginUI : DevExpress.Xpf.Core.ThemedWindow, IDisposable
    {
        /// <summary>
        /// Static, so it is shared by the whole process; login creates it once with the ?? and
        /// reuses it on later attempts.
        /// </summary>
        public static Mutex mutex;

        public bool skipKeyInitializeWindow = false;
        #region Attributes
        private BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Filled by checkConfigInicial with the keys of type 0; an empty result triggers the
        /// initial setup dialog.
        /// </summary>
        private static List<Keys> selKeys = new List<Keys>();
        private Funcionario selFuncionario = new Funcionario();
        /// <summary>
        /// Employee found by the fingerprint reader. An empty Ide means a manual login, and login,
        /// validForm and worker_RunWorkerCompleted all branch on that.
        /// </summary>
        private Funcionario userLiberado = new Funcionario();
        private Filial selFilial = new Filial ();
        #region [ Arq ID ]
        /// <summary>
        /// Backs the connection combo box; cbxConexoes_SelectedIndexChanged passes this same list
        /// back to ArqIDBLL.selecionarConexao.
        /// </summary>
        private List<ArqID> arqIDs = new List<ArqID>();
        #endregion
        #endregion
        #region Constructor

        public LoginUI()
        {
            this.InitializeComponent();

            // Resets the session user before the theme is read from it, so the window uses the
            // theme a blank Funcionario reports.
            Login.get.User = new Funcionario();

            // Preenche o tema do scamatico por enquanto
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            this.bVersion.Content = "Versão: " + Util.VersionMibeVio.versionAndCodeName();
            this.bDatabase.Content = "Conexão: " + ArqID.getArqIdDataSource();

            this.txtFilial.focusAndSelectAll();
            // Loaded before the biometric check because that condition needs a non-null PDV
            // configuration.
            Login.get.PDV = Venda_Rapida_PDV_ConfigBLL.leXmlPDV_Config();

            // Caso a biometria esteja ativa, mostra a modal de digital.
            if (Login.get.PDV != null && !Venda_Rapida_PDV_ConfigBLL.getModeloLeitorDigital().Equals(ModeloLeitorDigitalEnumerator.Nenhuma.toInt()))
            {
                // The worker is wired only in this branch; with no reader configured it is never
                // started, and DXWindow_Closing's IsBusy check then skips cancellation.
                this.fingerImage.Visibility = Visibility.Visible;

                // Biometria
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += worker_DoWork;
                worker.WorkerReportsProgress = true;
                worker.RunWorkerCompleted += worker_RunWorkerCompleted;
                worker.RunWorkerAsync();
            }
            this.listarConexao();
        }

        void login()
        {
            try
            {
                Boolean validVersion = checkVersion();

                if (validVersion)
                {
                    checkConfigInicial();
                    validForm();
                    Filial filial = FilialBLL.get(this.txtFilial.getIntValue(), false);
                    // With a fingerprint match the typed code is ignored and the matched employee
                    // is used as is.
                    Funcionario funcionario = userLiberado.Ide.isEmpty() ? FuncionarioBLL.getComPermissao(this.txtFuncionario__Codigo.getIntValue()) : userLiberado;

                    // A password of "?" opens the recovery dialog; after it closes, the flow goes
                    // on to startLoginByPdv with "?" as the password.
                    if (txtSenha.Text.Equals("?"))
                    {
                        FuncionarioRecuperarSenhaUI frs = new FuncionarioRecuperarSenhaUI(filial, funcionario, Util.VersionMibeVio.version());
                        frs.ShowDialog();
                    }

                    // The mutex is created with initial ownership, which Windows grants only if
                    // this call creates the named mutex. If another process already holds it,
                    // WaitOne below waits up to two seconds.
                    mutex = mutex ?? new Mutex(true, "PDV_SINGLE_STANCE");
                    // Fingerprint logins send the stored CryptoSenha, so no typed password is
                    // needed.
                    FuncionarioBLL.startLoginByPdv(filial, funcionario, Util.VersionMibeVio.version(), (userLiberado.Ide.isEmpty() ? this.txtSenha.Text : userLiberado.CryptoSenha), true);

                    if (!Login.get.PDV.Multiplas_Intancias)
                    {
                        // Reached only when multiple instances are disabled. A timeout means
                        // another process holds the mutex, and the application exits.
                        if (!mutex.WaitOne(TimeSpan.FromSeconds(2), true))
                        {
                            MessageBox.Show("Uma instância do PDV já está em execução no momento.");
                            Environment.Exit(0);
                        }
                    }

                    // When the PDV is not set to ask for the seller at each sale, the logged-in
                    // employee becomes the waiter and the preferred second seller is loaded for
                    // commission.
                    if (!Login.get.PDV.SolicVendLimparTela)
                    {
                        Login.get.Garcom = funcionario;
                        Login.get.Vendedor2 = FuncionarioBLL.getVendedorForComissao(Login.get.Garcom.Vendedor2Preferencial__Ide);
                    }

                    // If the last-movement date check reports a problem, a supervisor must
                    // authorise through callLiberarPassword; a refusal aborts the login with an
                    // ExceptionFP.
                    if (MovimentoBLL.validDataUltimoMovimentoAndPermissao(filial))
                    {
                        if (!this.callLiberarPassword(Tela.Permite_Data_Anterior_Ultima_Movimentacao, TipoPermissionEnumerator.Permitir, false))
                            throw new ExceptionFP("Data do sistema anterior à data do último movimento");
                    }
                    if (Login.get.PDV.TabelaParaAtacado.isNotEmpty())
                    {
                        TabelaPreco tabela = TabelaPrecoBLL.get(Login.get.PDV.TabelaParaAtacado);

                        // An inactive or deleted wholesale table is removed from the
                        // configuration. The table Guid and both minimums are reset and saved
                        // before throwing, so the next attempt skips this check.
                        if (tabela.Inativo || tabela.Status.isApagado())
                        {
                            Entity.Configs.Venda_Rapida_PDV_Config conf = new Entity.Configs.Venda_Rapida_PDV_Config();
                            conf = Venda_Rapida_PDV_ConfigBLL.get();
                            conf.TabelaParaAtacado = Guid.Empty;
                            conf.ValorMinimo = conf.QtdMinimo = 0;
                            Venda_Rapida_PDV_ConfigBLL.save(conf);

                            // This is a plain Exception, so the general catch shows it in a
                            // MessageBox rather than the status bar.
                            throw new Exception("Tabela configurada para tabela automatica foi inativada ou apagada. Configure uma nova tabela para utilização da troca de tabela automática.");
                        }
                    }

                    // Setting DialogResult closes the window when it was opened with ShowDialog.
                    DialogResult = true;
                    DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>();
                }
                else
                {
                    // A false from checkVersion ends up here, so a pending database update also
                    // stops the login.
                    throw new ExceptionFP("Usuário ou senha incorretos");
                }
            }
            catch (ExceptionFP ex)
            {
                // Clears a fingerprint match so the next attempt falls back to the typed code and
                // password.
                this.userLiberado = new Funcionario();
                this.setResult(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                this.userLiberado = new Funcionario();
                // Connection failures are recognised by their SQL Server text and shown with a
                // network-problem prefix.
                if (ex.ToString().Contains("A network-related or instance-specific error occurred while establishing a connection to SQL Server."))
                    MessageBox.Show("ERRO AO CONECTAR NO BANCO DE DADOS. ENCONTRADO UM PROBLEMA NA REDE: " + ex.getExceptionMessage());
                else
                    MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private static void checkConfigInicial()
        {
            // Stores the result in the static selKeys.
            selKeys = KeysBLL.listByTipo(0);
            // With no keys of type 0 the initial setup dialog opens modally, and login continues
            // after it closes.
            if (!selKeys.Any())
            {
                MibeVio.Configuracoes.ConfiguracaoInicialUI c = new MibeVio.Configuracoes.ConfiguracaoInicialUI();

                using (c)
                    c.ShowDialog();
            }
        }

        /// <summary>
        /// Returns true only when VersionBLL reports no pending database update. With one pending,
        /// the user either launches UpdateAutomatic.exe from the application folder or the process
        /// exits. Either way the result is false.
        /// </summary>
        public static bool checkVersion()
        {
            if (VersionBLL.checkVersionDbUpdate(Util.VersionMibeVio.versionDb()))
            {
                var result = MessageBox.Show("Foi detectado ao menos um atualização pendente no Banco de Dados, para continuar precisaremos atualizar o banco. \n\nDeseja prosseguir?", "Atualização banco de dados", MessageBoxButton.YesNo);

                if (result == MessageBoxResult.Yes)
                {
                    string participeCaminhoCompleto = AppDomain.CurrentDomain.BaseDirectory + "UpdateAutomatic.exe";

                    if (System.IO.File.Exists(participeCaminhoCompleto))
                    {
                        bool updateAutomatico = ConfiguracaoBLL.getAutoUpdate();

                        Process processo = new Process();
                        // The "-a" argument is added only when ConfiguracaoBLL.getAutoUpdate is
                        // enabled.
                        processo.StartInfo = updateAutomatico ? new ProcessStartInfo(participeCaminhoCompleto, "-a") : new ProcessStartInfo(participeCaminhoCompleto);
                        processo.Start();
                        processo.Dispose();
                    }
                    else
                    {
                        // A missing updater throws, and login's general catch shows the message.
                        throw new Exception("Não foi possível localizar o Atualizador Automático. Entre em contato com o suporte");
                    }
                }
                else
                {
                    MessageBox.Show("O sistema será encerrado!");
                    Environment.Exit(0);
                }

                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Método lida com o chamado da tela de LiberarCredential na tela de login
        /// </summary>
        private bool callLiberarPassword(Tela telaPermissao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator type = TipoPermissionEnumerator.Permitir, bool validaPermissaoNegativa  = false)
        {
            bool acesso = false;

            // The dialog checks the given screen and permission type. Its blnValidado and
            // userLiberou are read after the modal closes.
            Venda_RapidaUI_ExigeSenhaUser login = new Venda_RapidaUI_ExigeSenhaUser(telaPermissao, type, validaPermissaoNegativa);

            login.ShowDialog();
            acesso = login.blnValidado;

            // An approval is logged under the last-movement-date permission with the employee who
            // authorised it.
            if (acesso)
                LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.Permite_Data_Anterior_Ultima_Movimentacao.logPermitiu("Permitiu logar com data anterior à ultima movimentação"), Tela.Permite_Data_Anterior_Ultima_Movimentacao, login.userLiberou);

            return acesso;
        }
        #endregion

        #region Methods
        public void Dispose()
        {
        }

        /// <summary>
        /// Throws ExceptionFP on the first empty field, in the order branch, employee, password,
        /// after moving focus to that field. With a fingerprint match only the branch is required.
        /// </summary>
        private void validForm()
        {
            if (this.txtFilial.DisplayText.isEmpty())
            {
                this.txtFilial.focusAndSelectAll();
                throw new ExceptionFP("Filial inválida.");
            }
            if (this.txtFuncionario__Codigo.DisplayText.isEmpty() && userLiberado.Ide.isEmpty())
            {
                this.txtFuncionario__Codigo.focusAndSelectAll();
                throw new ExceptionFP("Usuário inválido");
            }
            if (this.txtSenha.Password.isEmpty() && userLiberado.Ide.isEmpty())
            {
                this.txtSenha.Focus();
                throw new ExceptionFP("Senha inválida");
            }
        }
        #endregion
        #region Events
        /// <summary>
        /// Closing triggers DXWindow_Closing, which stops the fingerprint worker.
        /// </summary>
        private void btnSair_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnEntrar_Click(object sender, RoutedEventArgs e)
        {
            this.login();
        }

        void btnTV_Click(object sender, RoutedEventArgs e)
        {
            this.callOpenSupportApp("tvqs");
        }

        void btnAny_Click(object sender, RoutedEventArgs e)
        {
            this.callOpenSupportApp("adqs");
        }

        void btnRustDesk_Click(object sender, RoutedEventArgs e)
        {
            this.callOpenSupportApp("rd");
        }

        void btnDistantDesktop_Click(object sender, RoutedEventArgs e)
        {
            this.callOpenSupportApp("dd");
        }

        /// <summary>
        /// Each support button passes its own short name. Failures go to the status bar instead of
        /// a dialog.
        /// </summary>
        void callOpenSupportApp(string fileName)
        {
            try
            {
                CommonBLL.openProgramExterno(fileName, 0);
            }
            catch (System.Exception ex)
            {
                this.setResult(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Runs when the employee code loses focus. An unknown code gives an empty Funcionario,
        /// which fillFuncionario turns into cleared fields.
        /// </summary>
        void verificaFuncionario()
        {
            try
            {
                selFuncionario = FuncionarioBLL.getComPermissao(this.txtFuncionario__Codigo.getIntValue());
                fillFuncionario();
            }
            catch (Exception ex)
            {
                this.setResult(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Shows the code and name only when the employee has a non-empty Ide; otherwise both
        /// fields are cleared.
        /// </summary>
        void fillFuncionario()
        {
            this.txtFuncionario__Codigo.EditValue = selFuncionario.Ide.isNotEmpty() ? selFuncionario.Codigo.ToString() : string.Empty;
            this.lblFuncionario__Nome.Label = selFuncionario.Ide.isNotEmpty() ? selFuncionario.Nome : string.Empty;
        }

        void callSearchFuncionario()
        {
            try
            {
                // The search starts from the typed text and lists active employees only.
                using (FuncionarioUI_Search search = new FuncionarioUI_Search(this.txtFuncionario__Codigo.DisplayText, true, FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.APENAS_ATIVOS))
                {
                    search.ShowDialog();
                    selFuncionario = search.selectedObject;
                    fillFuncionario();
                }
            }
            catch (Exception ex)
            {
                this.setResult(ex.getExceptionMessage());
                // The error is shown in the status bar and not passed on to the event handler.
            }
        }

        private void txtFuncionario__Codigo_LostFocus(object sender, RoutedEventArgs e)
        {
            this.verificaFuncionario();
        }

        private void searchFuncionario_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchFuncionario();
        }

        private void txtFuncionario__Codigo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                this.callSearchFuncionario();
        }

        /// <summary>
        /// Handling Tab here replaces WPF's default traversal. Tab moves to the password and
        /// Shift+Tab moves back to the branch, with its text selected.
        /// </summary>
        private void txtFuncionario__Codigo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Tab) && Keyboard.Modifiers == ModifierKeys.None)
            {
                e.Handled = true;
                this.txtSenha.Focus();
            }
            else if (e.Key.Equals(Key.Tab) && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                e.Handled = true;
                this.txtFilial.focusAndSelectAll();

            }
        }

        void callFilialSearch()
        {
            // If the search ends without a selection, fillFilial clears the fields as long as the
            // returned branch has no positive Codigo.
            using (FilialUI_Search c = new FilialUI_Search(this.txtFilial.getStringValue()))
            {
                c.ShowDialog();
                selFilial = c.filialSelected;
                fillFilial();
            }
        }

        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unlike verificaFuncionario, errors here are written straight to bStatus, which
                // is safe because this runs on the UI thread.
                selFilial = FilialBLL.get(this.txtFilial.getIntValue(), true);
                fillFilial();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            this.callFilialSearch();
        }

        void fillFilial()
        {
            // A branch counts as found only when Codigo is greater than zero; for example, a code
            // of 0 clears both the code box and the name label.
            this.txtFilial.EditValue = selFilial.Codigo.isGreaterThanZero() ? selFilial.Codigo.ToString() : string.Empty;
            this.lblFilial__Nome.Label = selFilial.Codigo.isGreaterThanZero() ? selFilial.Nome : string.Empty;
        }
        private void txtFilial_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                this.callFilialSearch();
        }

        private void txtFilial_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Tab) && Keyboard.Modifiers == ModifierKeys.None)
            {
                e.Handled = true;
                this.txtFuncionario__Codigo.focusAndSelectAll();
            }
        }

        private void txtSenha_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Tab) && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                e.Handled = true;
                this.txtFuncionario__Codigo.focusAndSelectAll();
            }
        }

        #region [ Arq ID ]
        private void listarConexao()
        {
            // In list mode the entry flagged Selected is chosen, or else the first. The combo
            // group is visible only with more than one connection, so a single connection stays
            // hidden.
            if (ArqIDBLL.isArqIdLista())
            {
                arqIDs = ArqIDBLL.listarConexoes();
                cbxConexoes.ItemsSource = arqIDs;
                cbxConexoes.SelectedItem = arqIDs.Find(i => i.Selected) ?? arqIDs.FirstOrDefault();
                llgConexoes.Visibility = (arqIDs.Count > 1).toVisibility(false);
            }
            else
                llgConexoes.Visibility = Visibility.Collapsed;
        }

        private void cbxConexoes_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                ArqID selecionado = this.cbxConexoes.toObj<ArqID>();
                ArqIDBLL.selecionarConexao(arqIDs, selecionado);
                // Refreshes the status-bar label with the data source now in use.
                this.bDatabase.Content = string.Format("Conexão: {0}", ArqIDBLL.getDataSourceAtual());
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Erro ao trocar conexão: {0}", ex.Message));
            }
        }
        #endregion
        #region Biometria
        private void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // CancelAsync only sets CancellationPending, which captureDigital checks between
                // reads. cancelCaptura is also called so the reader stops its current capture.
                if (worker.IsBusy)
                {
                    worker.CancelAsync();
                    LeitorBiometricoBLL.cancelCaptura();
                }
            }
            catch (Exception ex)
            {
                this.setResult(ex.getExceptionMessage());
            }
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            this.captureDigital();
        }

        /// <summary>
        /// Raised on the UI thread because the worker was started from it. A login is attempted
        /// only if the capture produced a match.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (userLiberado.Ide.isNotEmpty())
                this.login();
        }

        void captureDigital()
        {
            try
            {

                // The loop runs until a read returns a non-zero employee code.
                int usuario = 0;

                do
                {
                    if (worker.CancellationPending)
                        return;

                    bool temFilial = false;

                    // Dispatcher.Invoke is synchronous, so the flag is set before it is tested. It
                    // is true when the branch box is empty.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        temFilial = this.txtFilial.DisplayText.isEmpty();
                    }));

                    if (temFilial)
                    {
                        // Without a branch the loop waits one second and checks again rather than
                        // reading the reader.
                        this.setResult("Selecione a filial para habilitar a biometria.");
                        System.Threading.Thread.Sleep(1000);
                    }
                    else
                    {
                        usuario = (int)LeitorBiometricoBLL.identifyFuncionario();

                        // Checked again after the read so a window closed during capture does not
                        // load an employee.
                        if (worker.CancellationPending)
                            return;

                        if (usuario.isNotZero())
                            this.confirmFormDigital(usuario);
                    }
                } while (usuario.isZero());
            }
            catch (ExceptionFP ex)
            {
                this.setResult(ex.getExceptionMessage());
                // Business errors restart capture by recursion with usuario reset to 0. Other
                // exceptions end the worker without a match.
                this.captureDigital();
            }
            catch (Exception ex)
            {
                this.setResult(ex.getExceptionMessage());
                worker.ReportProgress(100);
            }
        }

        void confirmFormDigital(int usuario)
        {
            // Loads the matched employee. A non-zero usuario then ends the loop, and
            // worker_RunWorkerCompleted calls login.
            this.userLiberado = FuncionarioBLL.get(usuario);

            worker.ReportProgress(100);
        }

        /// <summary>
        /// Atualiza o status da janela
        /// </summary>
        public void setResult(string value)
        {
            // Marshals to the UI thread so the worker can call it. The bar gets value.left(82) and
            // the tooltip keeps the full text.
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.bStatus.Content = value.left(82);
                this.bStatus.ToolTip = value;
            }), null);
        }
        #endregion
        #endregion
    }
}
