/*
 * Edits one brand by code and name. Opening the window runs the access checks, logs the access and
 * clears the form. Typing an existing code and leaving the box loads that brand and locks the
 * code. saveForm validates, writes through MarcaBLL, stores the result in marca and locks the
 * code, so further saves go to the same record until the form is cleared.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Windows;
using System.Windows.Input;

namespace MibeVio.Estoque.MarcaUIs
{
    /// <summary>
    /// Register window of one marca: code and name, saved through MarcaBLL. The caller reads the
    /// saved record back from marca (an empty Marca when nothing was saved).
    /// </summary>
    public partial class MarcaUI : ThemedWindow, IDisposable
    {
        public Entity.Marca marca = new Entity.Marca();

        public MarcaUI()
        {
            initializeWindow();
        }

        public MarcaUI(Entity.Marca o)
        {
            initializeWindow();
            // fillForm acts only for a code above zero, so passing a new Marca leaves the cleared
            // form as it is.
            fillForm(o);
        }

        private void initializeWindow()
        {
            this.InitializeComponent();
            App.valCurrentUserActive(Login.get.TipoSerial);
            CommonBLL.verifBlockedByModoBridge();
            PermissionValidatorBLL.valPermissao(Tela.Marca, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
            // The access log is written only after the user, bridge and save permission checks
            // have all returned.
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Marca.logAcessou(), Tela.Marca);
            clearForm();
        }

        public void Dispose()
        {
        }

        private void clearForm()
        {
            txtCodigo.Text = string.Empty;
            // Re-enabling the code box is what turns the window back into a new entry after a save
            // or a load.
            txtCodigo.IsEnabled = true;
            txtNome.Text = string.Empty;
            bStatus.Content = string.Empty;
            txtCodigo.Focus();
        }

        private bool validForm()
        {
            // Checks stop at the first empty field. That field gets the focus and the status
            // message, and nothing is saved.
            if (string.IsNullOrEmpty(txtCodigo.Text))
            {
                bStatus.Content = "Código é obrigatório.";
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
                    // Saving a code that already exists updates that record.
                    Entity.Marca o = MarcaBLL.get(txtCodigo.getIntValue());
                    o.Codigo = txtCodigo.getIntValue();
                    o.Nome = txtNome.getStringValue();
                    o.Data_Alteracao = DateTime.Now;
                    MarcaBLL.saveTransaction(o);
                    // The caller reads the saved record from marca after the window closes. The
                    // locked code makes Save and continue keep editing this same brand.
                    marca = o;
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

        private void fillForm(Entity.Marca o)
        {
            // A code of zero or below leaves the typed values and the open code box untouched.
            if (o.Codigo > 0)
            {
                txtCodigo.Text = o.Codigo.ToString();
                txtNome.Text = o.Nome;
                txtCodigo.IsEnabled = false;
            }
        }

        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            // An empty box skips the lookup. A filled one loads that brand and, when its code is
            // above zero, locks the code.
            if (!string.IsNullOrEmpty(txtCodigo.Text))
                fillForm(MarcaBLL.get(txtCodigo.getIntValue()));
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves and closes, F3 saves and stays open, F5 clears the form and Escape closes
            // without saving.
            if (e.Key == Key.F2)
                saveForm(true);
            else if (e.Key == Key.F3)
                saveForm(false);
            else if (e.Key == Key.F5)
                clearForm();
            else if (e.Key == Key.Escape)
                Close();
        }

        private void win_Closed(object sender, EventArgs e)
        {
        }

        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            // A locked code box means an existing brand is open, so no new code is generated over
            // it.
            if (txtCodigo.IsEnabled)
            {
                txtCodigo.Text = MarcaBLL.nextCodigo().ToString();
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
