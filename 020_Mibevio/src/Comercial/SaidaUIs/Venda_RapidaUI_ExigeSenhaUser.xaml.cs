/*
 * A permission-release dialog where a supervisor authorises a screen by typing a user code and
 * password, or, when a reader model is configured for the PDV, by fingerprint captured on a
 * background worker. Both paths check the same screen and permission type, using the
 * negative-permission check when the constructor asks for it, and log a release. Callers read
 * blnValidado and userLiberou after the window closes. The worker stops capturing when the window
 * closes, and setResult marshals status text to the UI thread so the capture thread can use it.
 */
using BLL;
using BLL.Configs;
using BLL.LeitorBiometrico;
using DevExpress.Xpf.Ribbon;
using Entity;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Exceptions;
using DevExpress.Xpf.Core;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System.ComponentModel;
using Util.Extensions;
using Entity.Enumerators.GourmetEnumerators;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class Venda_RapidaUI_ExigeSenhaUser : ThemedWindow
    {
        private Tela telaPermissao;
        private bool permissaoNegativa;
        /// <summary>
        /// Static, so each new dialog overwrites the value held by any other instance still open.
        /// </summary>
        private static TipoPermissionEnumerator tipoPermissao;
        private BackgroundWorker worker = new BackgroundWorker();
        public bool blnValidado = false;
        /// <summary>
        /// Starts as an empty Funcionario; worker_RunWorkerCompleted treats a non-empty Ide as
        /// "someone was identified" and closes the window.
        /// </summary>
        public Funcionario userLiberou = new Funcionario();
        /// <summary>
        /// Swallows one stray KeyUp, such as the release of the Enter that opened the dialog, so it
        /// does not submit the empty form straight away.
        /// </summary>
        public bool skipKeyInitializeWindow = false;

        #region CONSTRUTOR
        public Venda_RapidaUI_ExigeSenhaUser(Tela tela, TipoPermissionEnumerator type = TipoPermissionEnumerator.Permitir, bool validaPermissaoNegativa = false)
        {
            this.permissaoNegativa = validaPermissaoNegativa;
            tipoPermissao = type;

            // The theme is set before InitializeComponent so the controls are built with the
            // logged-in user's theme.
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();

            telaPermissao = tela;
            txtUsuario.Focus();

            this.setDadosPermissao(tela, type);

            // Fingerprint capture starts only when there is a PDV and its configured reader model
            // is not NAO_UTILIZA; otherwise only the typed login is offered.
            if (Login.get.PDV != null && !Venda_Rapida_PDV_ConfigBLL.getModeloLeitorDigital().Equals((int)ModeloLeitorDigitalEnumerator.NAO_UTILIZA))
            {
                this.fingerImage.Visibility = Visibility.Visible;
                this.worker.WorkerSupportsCancellation = true;
                this.worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                this.worker.WorkerReportsProgress = true;
                this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                this.worker.RunWorkerAsync();
            }
            // ContentRendered clears this again, so the swallow only covers a KeyUp that arrives
            // before the window has rendered.
            this.skipKeyInitializeWindow = true;
        }
        #endregion CONSTRUTOR

        #region CONFIRMAR FORM
        /// <summary>
        /// Checks run in order: user code present, user exists, user holds the permission, then
        /// password present; the first failure throws and moves focus to the field at fault.
        /// </summary>
        private void isValid()
        {
            if (string.IsNullOrEmpty(txtUsuario.Text))
            {
                txtUsuario.Focus();
                throw new ExceptionFP("Informe o código de usuário");
            }
            if (!string.IsNullOrEmpty(txtUsuario.Text))
            {
                var usuario = FuncionarioBLL.get(txtUsuario.getIntValue());
                // A Codigo of 0 is how a lookup with no match is recognised here.
                if (usuario.Codigo == 0)
                {
                    this.txtUsuario.Focus();
                    this.txtUsuario.SelectAll();
                    throw new ExceptionFP("Usuário inexistente");
                }
                // The permission check reports refusal by throwing; the catch only puts focus back
                // on the user code and rethrows the same exception.
                try {
                    if (this.permissaoNegativa)
                        PermissionValidatorBLL.valPermissaoNegativa(this.telaPermissao, Venda_RapidaUI_ExigeSenhaUser.tipoPermissao, FuncionarioBLL.get(this.txtUsuario.getIntValue()));
                    else
                        PermissionValidatorBLL.valPermissao(this.telaPermissao, Venda_RapidaUI_ExigeSenhaUser.tipoPermissao, FuncionarioBLL.get(this.txtUsuario.getIntValue()));
                } catch {
                    this.txtUsuario.Focus();
                    this.txtUsuario.SelectAll();
                    throw;
                }
            }
            if (string.IsNullOrEmpty(txtSenha.Password))
            {
                txtSenha.Focus();
                throw new ExceptionFP("Informe uma senha");
            }
        }
        /// <summary>
        /// Typed-login path: reads both fields, runs isValid, then compares passwords; blnValidado
        /// becomes true only on a match.
        /// </summary>
        private void confirmForm()
        {
            try
            {
                int codigo = this.txtUsuario.getIntValue();
                string senha = this.txtSenha.Password;
                this.blnValidado = false;
                this.isValid();
                Funcionario usuario = FuncionarioBLL.get(codigo);
                // userLiberou is set before the password comparison, so it also holds the user
                // after a wrong password.
                this.userLiberou = usuario;
                // The comparison ignores case because both sides are upper-cased.
                if (usuario.CryptoSenha.ToUpper().Equals(senha.ToUpper()))
                {
                    this.blnValidado = true;
                    LogBLL.save(TipoPermissionEnumerator.Permitir, "Liberou a permissão.", this.telaPermissao, usuario);
                    this.Close();
                }
                else
                    throw new ExceptionFP("Usuário ou senha incorretos");
            }
            catch (ExceptionFP e)
            {
                // Validation messages go to the status bar; any other exception is shown in a
                // message box.
                setResult(e.getExceptionMessage());
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
            finally
            {
                // Focus always returns to the password with its text selected, whether the attempt
                // passed or failed.
                this.txtSenha.Focus();
                this.txtSenha.SelectAll();
            }
        }
        private void setDadosPermissao(Tela tela, TipoPermissionEnumerator type)
        {
            this.txtNomePermissao.Text = tela.Nome;
            this.txtCodigoPermissao.Text = tela.Codigo.toString();
            this.txtTipoPermissao.Text = type.ToString();
        }
        #endregion CONFIRMAR FORM

        #region EVENTOS
        private void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Only a running capture needs stopping; cancelCaptura is called along with
                // CancelAsync, since CancelAsync only sets a flag that the loop checks between
                // reads.
                if (worker.IsBusy)
                {
                    worker.CancelAsync();
                    LeitorBiometricoBLL.cancelCaptura();
                }
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
            }
        }
        private void btnLiberar_Click(object sender, RoutedEventArgs e)
        {
            confirmForm();
        }
        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (this.skipKeyInitializeWindow)
            {
                this.skipKeyInitializeWindow = false;
                return;
            }
            // Enter submits the form and Escape closes it without setting blnValidado.
            if (e.Key.Equals(Key.Return))
            {
                confirmForm();
                e.Handled = true;
            }
            else if (e.Key.Equals(Key.Escape))
            {
                e.Handled = true;
                this.Close();
            }
        }
        #endregion Form

        #region Leitor Biométrico
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            captureDigital();
        }
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs once capture finishes; the window closes whenever a user was identified, even
            // if the permission was refused, so callers must check blnValidado.
            if (this.userLiberou.Ide.isNotEmpty())
                this.Close();
        }
        /// <summary>
        /// Loops until the reader returns a nonzero code, checking for cancellation before and
        /// after each identify call. A validation error shows its message and starts a new capture;
        /// any other error ends the capture.
        /// </summary>
        private void captureDigital()
        {
            try
            {
                int codigoColaborador = 0;
                while (codigoColaborador.isZero())
                {
                    if (this.worker.CancellationPending)
                        return;
                    codigoColaborador = LeitorBiometricoBLL.identifyFuncionario();
                    if (this.worker.CancellationPending)
                        return;
                    if (codigoColaborador.isNotZero())
                        this.confirmFormDigital(codigoColaborador);
                }
            }
            catch (ExceptionFP ex)
            {
                setResult(ex.getExceptionMessage());
                captureDigital();
            }
            catch (Exception ex)
            {
                setResult(ex.getExceptionMessage());
                worker.ReportProgress(100);
            }
        }
        /// <summary>
        /// Fingerprint path: no password is needed, the permission checks return a bool, and a log
        /// entry is saved only when the permission is granted.
        /// </summary>
        private void confirmFormDigital(int usuario)
        {
            this.blnValidado = false;
            var funcionario = FuncionarioBLL.get(usuario);

            if(this.permissaoNegativa)
                this.blnValidado = PermissionValidatorBLL.valPermissaoNegativa(this.telaPermissao, Venda_RapidaUI_ExigeSenhaUser.tipoPermissao, funcionario);
            else
                this.blnValidado = PermissionValidatorBLL.valPermissao(this.telaPermissao, Venda_RapidaUI_ExigeSenhaUser.tipoPermissao, funcionario);

            if (this.blnValidado)
                LogBLL.save(tipoPermissao, "Liberou a permissão.", this.telaPermissao, funcionario);

            this.userLiberou = funcionario;
            this.worker.ReportProgress(100);
        }
        #endregion Leitor Biométrico

        /// <summary>
        /// Can be called from the worker thread, because Dispatcher.Invoke runs the update on the
        /// UI thread; the label shows the first 82 characters and the tooltip shows the full text.
        /// </summary>
        public void setResult(string value)
        {
            Dispatcher.Invoke((Action)(() => {
                bStatus.Content = value.left(82);
                bStatus.ToolTip = value;
            }));
        }


        private void DXWindow_ContentRendered(object sender, EventArgs e)
        {
            this.skipKeyInitializeWindow = false;
        }
    }
}
