/*
 * A window that creates or edits one Tamanho record with a numeric code and a name. Every
 * constructor calls initializeWindow, which checks the active user, the bridge-mode block and the
 * access permission, logs the access, then clears the form. Leaving the code field looks the code
 * up and, if a record with a positive code comes back, loads it and locks the field. saveForm
 * validates the fields, writes them into the object fetched for that code, saves it and keeps it
 * in tamanhoCreated. When the window closes, the owning Tamanho_View, if one was given, refreshes
 * its grid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using BLL;
using Util;
using Util.Exceptions;
using Entity;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Interação lógica para TamanhoUI.xam
    /// </summary>
    public partial class TamanhoUI : ThemedWindow, IDisposable
    {
        // Instância que representa outra classe
        #region windows
        Tamanho_View formPai;
        #endregion windows
        #region instances
        public Tamanho tamanhoCreated;
        #endregion instances

        #region start form
        public void Dispose()
        {
         
        }
        public TamanhoUI()
        {
            initializeWindow();
        }

        public TamanhoUI(Tamanho_View pai)
        {
            this.formPai = pai;
            initializeWindow();
        }

        /// <summary>
        /// fillForm must run after initializeWindow, because initializeWindow ends with clearForm,
        /// which would wipe the loaded values.
        /// </summary>
        public TamanhoUI(Tamanho o, Tamanho_View pai)
        {
            initializeWindow();
            fillForm(o);
            this.formPai = pai;
        }

        private void initializeWindow()
        {
            InitializeComponent();
            App.valCurrentUserActive(Login.get.TipoSerial);
            CommonBLL.verifBlockedByModoBridge();
            PermissionValidatorBLL.valPermissao(Tela.Tamanho, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, null);
            LogBLL.save(Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Tamanho.logAcessou(), Tela.Tamanho, false);
            // Runs last, so the window opens empty with the code field enabled and focused.
            clearForm();
        }

        private void clearForm()
        {
            txtCodigo.Text = string.Empty;
            txtCodigo.IsEnabled = true;
            txtNome.Text = string.Empty;
            bStatus.Content = string.Empty;
            txtCodigo.Focus();
        }
        #endregion start form

        #region validate form
        private bool validForm()
        {
            if (string.IsNullOrEmpty(txtCodigo.Text))
            {
                bStatus.Content = "Código é obrigatório.";
                txtCodigo.Focus();
                return false;
            }
            else if (int.Parse(txtCodigo.Text) < 1 || int.Parse(txtCodigo.Text) > 9998)
            {
                bStatus.Content = "Código deve ser maior que 1 e menor que 9998.";
                txtCodigo.Focus();
                return false;
            }
            else if (string.IsNullOrEmpty(txtNome.Text))
            {
                bStatus.Content = "Nome é obrigatório.";
                txtNome.Focus();
                return false;
            }            
            return true;
        }
        #endregion validate form

        #region basics
        private void saveForm(bool close)
        {
            try
            {
                if (validForm())
                {
                    // The object returned for the typed code has its fields overwritten and is
                    // passed to saveTransaction, so saving acts on whatever record that lookup
                    // yields.
                    Tamanho o = TamanhoBLL.get(txtCodigo.getIntValue());
                    o.Codigo = txtCodigo.getIntValue();
                    o.Nome = txtNome.getStringValue();
                    TamanhoBLL.saveTransaction(o);
                    tamanhoCreated = o;
                    // Locking the code after a save means a further "save and continue" writes to
                    // the same code until the form is cleared.
                    txtCodigo.IsEnabled = false;
                    bStatus.Content = "Gravado.";
                    if (close)
                    {
                        this.Close();
                    }
                }
            }
            catch (ExceptionFP exFp)
            {
                // ExceptionFP messages go to the status bar. Any other exception is shown in a
                // message box.
                bStatus.Content = exFp.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        
        private void fillForm(Tamanho o)
        {
            // An object with Codigo 0 or less leaves the form untouched, so the user's typed code
            // and name stay as entered.
            if (o.Codigo > 0)
            {
                txtCodigo.Text = o.Codigo.ToString();
                txtNome.Text = o.Nome;
                txtCodigo.IsEnabled = false;
            }
        }
        private void fillForm()
        {
            int codigo;
            // TryParse keeps non-numeric or empty text from triggering a lookup when focus leaves
            // the field.
            if (!string.IsNullOrEmpty(txtCodigo.Text) && int.TryParse(txtCodigo.Text, out codigo))
            {
                Tamanho o = TamanhoBLL.get(codigo);
                fillForm(o);
            }
        }
        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            fillForm();
        }
        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves and closes, F3 saves and keeps the window open, F5 clears the form.
            if (e.Key == Key.F2)
                saveForm(true);
            else if (e.Key == Key.F3)
                saveForm(false);
            else if (e.Key == Key.F5)
                clearForm();
        }
        
        private void win_Closed(object sender, EventArgs e)
        {
            // formPai is null when the window was built with the parameterless constructor, so no
            // refresh happens then.
            if (formPai != null)
                formPai.updateLinq();
        }
        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            // New codes are only fetched while the code is editable, which prevents renumbering a
            // record that was loaded or already saved.
            if (txtCodigo.IsEnabled)
            {
                txtCodigo.Text = TamanhoBLL.nextCodigo().ToString();
                txtNome.Focus();
            }
        }
        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            saveForm(true);
        }
        private void biSalvarContinue_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            saveForm(false);
        }

        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            clearForm();
        }
        #endregion basics
    }
}
