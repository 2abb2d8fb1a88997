/*
 * Window that creates or edits a color identified by a numeric code. Opening it checks the active
 * user, bridge mode and save permission, logs the access and clears the form. Leaving the code
 * field loads the record for that code. Saving fills the record that CorBLL.get returns for the
 * code and stores it. When the window closes, the parent view's list is refreshed if a parent was
 * given.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Ribbon;
using Entity;
using Entity.Enumerators;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MibeVio.Estoque
{
    public partial class CorUI : ThemedWindow
    {
        Cor_View formPai;
        /// <summary>
        /// Last saved record, readable by whoever opened the window after a save.
        /// </summary>
        public Cor corCreated;

        public CorUI()
        {
            initializeWindow();
        }

        public CorUI(Cor_View pai)
        {
            formPai = pai;
            initializeWindow();
        }

        /// <summary>
        /// Fills the form from the given record after initializeWindow, because initializeWindow
        /// clears every field.
        /// </summary>
        public CorUI(Cor o, Cor_View pai)
        {
            initializeWindow();
            fillForm(o);
            formPai = pai;
        }

        private void initializeWindow()
        {
            this.InitializeComponent();
            App.valCurrentUserActive(Login.get.TipoSerial);
            // Checks run in the constructor, so a failing check throws from the constructor and no
            // window is created.
            CommonBLL.verifBlockedByModoBridge();
            PermissionValidatorBLL.valPermissao(Tela.Cor, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Cor.logAcessou(), Tela.Cor);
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

        private bool validForm()
        {
            if (string.IsNullOrEmpty(txtCodigo.Text))
            {
                bStatus.Content = "Código é obrigatório.";
                txtCodigo.Focus();
                return false;
            }

            // Accepts codes from 1 to 9998 inclusive: 0 and 9999 are rejected, 1 and 9998 pass.
            if (int.Parse(txtCodigo.Text) < 1 || int.Parse(txtCodigo.Text) > 9998)
            {
                bStatus.Content = "Código deve ser maior que 1 e menor que 9998.";
                txtCodigo.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(txtNome.Text))
            {
                bStatus.Content = "Nome é obrigatório.";
                txtNome.Focus();
                return false;
            }

            return true;
        }

        private void saveForm(bool close)
        {
            try
            {
                if (validForm())
                {
                    // The record comes from CorBLL.get for the typed code and is overwritten with
                    // the form values, so saving an existing code updates that record.
                    Cor o = CorBLL.get(txtCodigo.getIntValue());
                    o.Codigo = txtCodigo.getIntValue();
                    o.Nome = txtNome.getStringValue();
                    o.DataAlteracao = DateTime.Now;
                    CorBLL.saveTransaction(o);
                    corCreated = o;
                    // Locks the code after a successful save so later saves in this window keep
                    // using the same record.
                    txtCodigo.IsEnabled = false;
                    bStatus.Content = "Gravado.";
                    if (close)
                        this.Close();
                }
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void fillForm(Cor o)
        {
            // Loads the fields and locks the code only when the record's Codigo is above zero;
            // otherwise the form is left as it is.
            if (o.Codigo > 0)
            {
                txtCodigo.Text = o.Codigo.ToString();
                txtNome.Text = o.Nome;
                txtCodigo.IsEnabled = false;
            }
        }

        private void fillForm()
        {
            if (!string.IsNullOrEmpty(txtCodigo.Text))
            {
                Cor o = CorBLL.get(int.Parse(txtCodigo.Text));
                fillForm(o);
            }
        }

        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            fillForm();
        }

        /// <summary>
        /// F2 saves and closes, F3 saves and keeps the window open, F5 clears the form.
        /// </summary>
        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)
                saveForm(true);
            else if (e.Key == Key.F3)
                saveForm(false);
            else if (e.Key == Key.F5)
                clearForm();
        }

        private void win_Closed(object sender, EventArgs e)
        {
            if (formPai != null)
                formPai.updateLinq();
        }

        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            // Only while the code is still editable, so a loaded or saved record's code is never
            // replaced.
            if (txtCodigo.IsEnabled)
            {
                txtCodigo.Text = CorBLL.nextCodigo().ToString();
                txtNome.Focus();
            }
        }

        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e)
        {
            saveForm(true);
        }

        private void biSalvarContinue_ItemClick(object sender, ItemClickEventArgs e)
        {
            saveForm(false);
        }

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e)
        {
            clearForm();
        }
    }
}
