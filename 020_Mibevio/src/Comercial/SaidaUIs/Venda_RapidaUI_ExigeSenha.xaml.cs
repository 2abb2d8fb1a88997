/*
 * Asks an employee to authorize an action on a Tela, either with a typed password code or, when a
 * fingerprint reader model is configured, with a fingerprint read on a BackgroundWorker. The typed
 * code must be at least 13 characters and start with a fixed prefix; the next three digits pick
 * the employee and the following six are compared with the stored CryptoSenha. Both paths check
 * the permission, in normal or negative form, log it when granted, fill blnValidado and
 * userLiberou, and close the window. skipKeyInitializeWindow keeps an early key release from
 * confirming or closing the dialog.
 */
using BLL;
using BLL.Configs;
using BLL.LeitorBiometrico;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.GourmetEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using MibeVio.Comercial.SaidaUIs;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class Venda_RapidaUI_ExigeSenha
    {
        /// <summary>
        /// Reset to false at the start of each attempt, so it stays false after a wrong password, a
        /// failed check or a cancel.
        /// </summary>
        public bool blnValidado = false;
        private Tela telaPermissao;
        private bool permissaoNegativa;
        TipoPermissionEnumerator tipoPermissao = TipoPermissionEnumerator.Gravar;
        /// <summary>
        /// Set at the end of the constructors and cleared when content renders or by the first
        /// key-up reaching the window; while set, Enter in the password box and Escape are ignored.
        /// </summary>
        public bool skipKeyInitializeWindow = false;
        /// <summary>
        /// Employee whose credentials were checked; it is set even when the permission check
        /// returns false.
        /// </summary>
        public Funcionario userLiberou;
        private readonly BackgroundWorker worker = new BackgroundWorker();

        /// <summary>
        /// Permission screen, negative-permission mode and permission type are stored for both the
        /// typed and the fingerprint paths.
        /// </summary>
        public Venda_RapidaUI_ExigeSenha(Tela telaPermissao, bool validaPermissaoNegativa = false, TipoPermissionEnumerator tipoPermissao = TipoPermissionEnumerator.Gravar)
        {
            permissaoNegativa = validaPermissaoNegativa;
            InitializeComponent();
            txtSenha.EditValue = string.Empty;
            txtSenha.Focus();
            this.telaPermissao = telaPermissao;
            this.tipoPermissao = tipoPermissao;
            lblPermissao.Text = telaPermissao.Nome;
            
            if (Venda_Rapida_PDV_ConfigBLL.getModeloLeitorDigital().isNotEquals((int)ModeloLeitorDigitalEnumerator.Desabilitado))
            {
                fingerImage.Visibility = System.Windows.Visibility.Visible;
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += worker_DoWork;
                // ReportProgress is called from confirmFormDigital, which BackgroundWorker only
                // allows when progress reporting is enabled.
                worker.WorkerReportsProgress = true;
                worker.RunWorkerCompleted += worker_RunWorkerCompleted;
                worker.RunWorkerAsync();
            }

            skipKeyInitializeWindow = true;
        }

        /// <summary>
        /// Used with no screen: the permission label area is hidden and telaPermissao stays null.
        /// </summary>
        public Venda_RapidaUI_ExigeSenha()
        {
            InitializeComponent();
            llyPermissao.Visibility = System.Windows.Visibility.Collapsed;
            txtSenha.EditValue = string.Empty;
            txtSenha.Focus();
            
            if (!Venda_Rapida_PDV_ConfigBLL.getModeloLeitorDigital().Equals((int)ModeloLeitorDigitalEnumerator.Desabilitado))
            {
                fingerImage.Visibility = System.Windows.Visibility.Visible;
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += worker_DoWork;
                worker.WorkerReportsProgress = true;
                worker.RunWorkerCompleted += worker_RunWorkerCompleted;
                worker.RunWorkerAsync();
            }

            skipKeyInitializeWindow = true;
        }

        /// <summary>
        /// Stops both the worker loop and the reader's pending capture so the background thread can
        /// finish when the window closes.
        /// </summary>
        private void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (worker.IsBusy)
                {
                    worker.CancelAsync();
                    LeitorBiometricoBLL.cancelCaptura();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region "XAML Validation Procedures"
        /// <summary>
        /// Length and prefix are checked before confirmForm takes substrings, so Substring(6, 6)
        /// always has the 12 characters it needs.
        /// </summary>
        void isValid()
        {
            if (String.IsNullOrEmpty(txtSenha.Password))
                throw new ExceptionFP("Informe uma senha");

            if (txtSenha.Password.ToString().Length < 13)
                throw new ExceptionFP("Senha no formato incorreto");

            if (!txtSenha.Password.Substring(0, 3).Equals("666"))
                throw new ExceptionFP("Senha no formato incorreto");
        }

        void confirmForm()
        {
            try
            {
                blnValidado = false;

                isValid();

                // Worked example with made-up digits: after the prefix, "042" selects employee 42
                // and "001234" parses to 1234, compared as text with the upper-cased stored
                // CryptoSenha.
                string senhaLogin = (txtSenha.Password.Substring(3, 3));
                String senhaCriptografada = (txtSenha.Password.Substring(6, 6));

                Funcionario userLogin = FuncionarioBLL.get(int.Parse(senhaLogin));

                if (userLogin.CryptoSenha.ToUpper().Equals(int.Parse(senhaCriptografada).ToString()))
                {
                    // Negative mode calls the boolean negative check; otherwise the normal
                    // permission check gives the result.
                    blnValidado = permissaoNegativa ? PermissionValidatorBLL.valPermissaoNegativaBoolean(telaPermissao, tipoPermissao, userLogin) : PermissionValidatorBLL.valPermissao(telaPermissao, tipoPermissao, userLogin);

                    if (blnValidado && telaPermissao != null)
                        LogBLL.save(tipoPermissao, "Liberou a permissão.", telaPermissao, userLogin);

                    userLiberou = userLogin;

                    Close();
                }
                else
                    throw new ExceptionFP("Usuário ou senha incorretos");
            }
            catch (Exception ex)
            {
                // Any failure, including a wrong password, closes the window before rethrowing.
                Close();
                throw ex;
            }
        }

        /// <summary>
        /// Runs on the worker thread with the employee id returned by the reader.
        /// </summary>
        void confirmFormDigital(int usuario)
        {
            blnValidado = false;

            Funcionario userLogin = FuncionarioBLL.get(usuario);

            if (permissaoNegativa)
                blnValidado = PermissionValidatorBLL.valPermissaoNegativaBoolean(telaPermissao, tipoPermissao, userLogin);
            else
                blnValidado = PermissionValidatorBLL.valPermissao(telaPermissao, tipoPermissao, userLogin);

            if (blnValidado)
                LogBLL.save(tipoPermissao, "Liberou a permissão.", telaPermissao, userLogin);

            userLiberou = userLogin;
            // Reports progress 100 after the result fields are set.
            this.worker.ReportProgress(100);
        }
        #endregion

        #region "XAML Events"

        private void txtSenha_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Enter) && !skipKeyInitializeWindow)
                confirmForm();
        }

        /// <summary>
        /// The first key-up only clears the skip flag; after that, Escape closes the window and is
        /// marked handled.
        /// </summary>
        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (skipKeyInitializeWindow)
                skipKeyInitializeWindow = false;
            else
            {
                if (e.Key.Equals(Key.Escape))
                {
                    e.Handled = true;
                    Close();
                }
            }
        }
        #endregion "XAML Events"

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            captureDigital();
        }
        /// <summary>
        /// Runs on the UI thread, so closing here is allowed; a worker error is rethrown after the
        /// close.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Close();

            if (e.Error != null)
                throw e.Error;
        }

        /// <summary>
        /// Zero from identifyFuncionario means no match, so the loop retries until a nonzero id
        /// arrives; cancellation is checked before and after each blocking read so a closed window
        /// stops the loop.
        /// </summary>
        private void captureDigital()
        {
            try
            {
                int resCapture = 0;
                do
                {
                    if (worker.CancellationPending)
                        return;

                    resCapture = LeitorBiometricoBLL.identifyFuncionario();

                    if (worker.CancellationPending)
                        return;

                    if (resCapture.isNotZero()) confirmFormDigital(resCapture);
                }
                while (resCapture.isZero());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void DXWindow_ContentRendered(object sender, EventArgs e)
        {
            skipKeyInitializeWindow = false;
        }
    }
}
