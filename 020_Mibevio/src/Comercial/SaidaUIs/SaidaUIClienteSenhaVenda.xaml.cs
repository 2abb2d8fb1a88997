/*
 * Gates a sale behind a customer's sale password and closes with DialogResult true only when
 * access is granted. Access is granted when the typed password passes cli_For.verificaSenha or
 * when a release succeeds. Enter in the password box runs the check, and F3 or the pinpad button
 * reads the password from the SiTef pinpad and runs the same check. F12 tries the release path and
 * Escape closes with false. Release checks the user's own permission first, then a PDV
 * barcode-password prompt, then a user/password prompt, and logs the customer code on every
 * granted release.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Exceptions;
using Util.Extensions;
using Entity;
using DevExpress.Xpf.Editors;
using DevExpress.Data;
using BLL;
using BLL.Tef.SoftwareExpress;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class SaidaUIClienteSenhaVenda : DevExpress.Xpf.Core.ThemedWindow
    {
        #region Atributos
        /// <summary>
        /// Holds the user/password prompt created by the third release path, so its finally block
        /// can close it.
        /// </summary>
        Venda_RapidaUI_ExigeSenhaUser pass;
        #endregion Atributos

        #region Propriedades
        public Cli_For cli_For { get; set; }
        #endregion Propriedades

        public SaidaUIClienteSenhaVenda(Cli_For cliente)
        {
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            InitializeComponent();
            this.cli_For = cliente;

            txtSenhaVenda.Focus();
            // The pinpad button is visible only when the branch uses the TEF DLL that
            // isTefSkyTefDll checks.
            btnPinpad.Visibility = Login.get.Filial.isTefSkyTefDll().toVisibility(false);
        }

        #region Eventos
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it, so Escape ends
            // the dialog as refused.
            if(e.Key.Equals(Key.Escape)) { this.DialogResult = false; }
            else if(e.Key.Equals(Key.F12)) { callLiberarPasswordForClienteSenha(); }
            else if(e.Key.Equals(Key.F3)) { callPinpad(); }
        }

        private void txtSenhaVenda_KeyUp(object sender, KeyEventArgs e) { if(e.Key.Equals(Key.Return)) { callLiberarVendaCliente(); } }
        #endregion Eventos

        #region Metodos Privados
        private void callLiberarVendaCliente()
        {
            try {

                // A wrong password throws ExceptionFP, which the catch below shows in bStatus.
                // DialogResult stays unset, so the window remains open for another try.
                if(!cli_For.verificaSenha(txtSenhaVenda.getStringValue())) { throw new ExceptionFP("Senha inválida"); }

                this.DialogResult = true;
            } catch(Exception ex) { bStatus.setExceptionMessage(ex); }

        }

        public void callLiberarPasswordForClienteSenha() 
        {
            // The user's own permission is checked first and grants release without any prompt.
            if (PermissionValidatorBLL.valPermissaoBool(Tela.PermiteLiberarClienteSenhaVenda, TipoPermissionEnumerator.Permitir)) 
            {
                // Closing the dialog does not stop this method, so the log entry below is still
                // written.
                this.DialogResult = true;
                LogBLL.save(TipoPermissionEnumerator.Permitir, string.Format("Senha do cliente {0} - {1} liberada", this.cli_For.Codigo, this.cli_For.Ide), Tela.PermiteLiberarClienteSenhaVenda, false);
            }
            else if (Login.get.isPdv() && Login.get.PDV.UsarSenhaBarras) 
            {
                // PDV terminals configured with UsarSenhaBarras get the barcode-password prompt
                // instead of the user/password one.
                Venda_RapidaUI_ExigeSenha passPdv = new Venda_RapidaUI_ExigeSenha(Tela.PermiteLiberarClienteSenhaVenda, false, TipoPermissionEnumerator.Permitir);
                try
                {
                    passPdv.ShowDialog();

                    if(passPdv.blnValidado) { 
                        LogBLL.save(TipoPermissionEnumerator.Permitir, string.Format("Senha do cliente {0} - {1} liberada", this.cli_For.Codigo, this.cli_For.Ide), Tela.PermiteLiberarClienteSenhaVenda, false);
                        // DialogResult is set only on success, so a failed or cancelled prompt
                        // leaves this window open.
                        this.DialogResult = passPdv.blnValidado;
                    }
                } catch (Exception ex)
                {
                    CommonVr.mensagemPdv(this, ex.getExceptionMessage());
                }
                finally { passPdv.Close(); }
            }
            else 
            {
                try
                {
                    // This is the fallback for any case not covered above: the user/password
                    // prompt for the same screen permission.
                    this.pass = new Venda_RapidaUI_ExigeSenhaUser(Tela.PermiteLiberarClienteSenhaVenda, TipoPermissionEnumerator.Permitir, false);
                    this.pass.ShowDialog();

                    if (pass.blnValidado) 
                    { 
                        LogBLL.save(TipoPermissionEnumerator.Permitir, string.Format("Senha do cliente {0} - {1} liberada", this.cli_For.Codigo, this.cli_For.Ide), Tela.PermiteLiberarClienteSenhaVenda, false);
                        this.DialogResult = pass.blnValidado; 
                    }
                }
                catch (Exception ex) { CommonVr.mensagemPdv(this, ex.getExceptionMessage()); } 
                finally { this.pass.Close(); }
            }
        }

        private void btnPinpad_Click(object sender, RoutedEventArgs e) { callPinpad(); }
        private void callPinpad()
        {
            try
            {
                // Clears any earlier error before a new pinpad read, so a stale message is not
                // left showing.
                bStatus.resetContent();
                   
                // Rechecked here because F3 reaches this method even when the button is hidden.
                if(Login.get.Filial.isTefSkyTefDll()) { 
                    // The pinpad value is placed in the password box and then validated exactly as
                    // if typed and confirmed with Enter.
                    txtSenhaVenda.Password = SiTefCoreBLL.getCampoAbertoSenha();
                    callLiberarVendaCliente();
                }

            } catch(Exception ex) { bStatus.setExceptionMessage(ex); }
        }

        #endregion Metodos Privados

    }
}
