/*
 * Edits one unit of measure. initializeWindow runs the user and bridge-mode checks and blanks the
 * form. fillForm loads a given unit, and saveForm copies the fields back onto selObj and saves it.
 * selObj is the shared state: whether its Ide is empty decides both whether the code can be edited
 * and whether the save is an insert or an update. A successful save closes the window, and closing
 * reloads the parent list when one was given.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Windows;
using System.Windows.Input;

namespace MibeVio.Estoque.UnidadesUI
{
    /// <summary>
    /// Register window of one unit of measure (code, description, fractional quantity), saved
    /// through UnidadeMedidaBLL. The caller reads the saved unit back from selObj.
    /// </summary>
    public partial class UnidadeUI : ThemedWindow, IDisposable
    {
        Unidade_View formPai;
        public UnidadeMedida selObj = new UnidadeMedida();

        public UnidadeUI()
        {
            initializeWindow();
        }

        public UnidadeUI(Unidade_View pai)
        {
            formPai = pai;
            initializeWindow();
        }

        public UnidadeUI(Unidade_View pai, UnidadeMedida o)
        {
            formPai = pai;
            initializeWindow();
            // Must follow initializeWindow, whose clearForm replaces selObj with a new unit.
            fillForm(o);
        }

        private void initializeWindow()
        {
            this.InitializeComponent();
            App.valCurrentUserActive(Login.get.TipoSerial);
            CommonBLL.verifBlockedByModoBridge();
            clearForm();
        }

        public void Dispose()
        {
        }

        private void clearForm()
        {
            // A fresh unit has an empty Ide, so the next save is an insert.
            selObj = new UnidadeMedida();
            txtCodigo.Text = string.Empty;
            txtCodigo.IsEnabled = true;
            txtNome.Text = string.Empty;
            chkQtdeFracionada.IsChecked = false;
            bStatus.Content = string.Empty;
            txtCodigo.Focus();
        }

        private void fillForm(UnidadeMedida o)
        {
            selObj = o;
            txtCodigo.Text = o.Codigo;
            txtNome.Text = o.Nome;
            chkQtdeFracionada.IsChecked = o.QtdeFracionada;
            // The code names the unit on products, so a saved unit keeps it.
            txtCodigo.IsEnabled = o.Ide.Equals(Guid.Empty);
        }

        private void saveForm()
        {
            try
            {
                // A unit loaded for editing is saved as an update.
                bool atualizacao = !selObj.Ide.Equals(Guid.Empty);
                // Codes are stored upper-case, so typing kg saves KG.
                selObj.Codigo = txtCodigo.getStringValue().ToUpper();
                selObj.Nome = txtNome.getStringValue();
                // IsChecked is a nullable bool, so an indeterminate check box counts as false.
                selObj.QtdeFracionada = chkQtdeFracionada.IsChecked == true;
                selObj.DataAlteracao = DateTime.Now;
                UnidadeMedidaBLL.save(selObj, atualizacao);
                // Every successful save closes the window; there is no save-and-continue here.
                this.Close();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                // ExceptionFP messages stay in the status bar with the window open; other
                // exceptions open a message box.
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves, F5 clears and Escape closes.
            if (e.Key == Key.F2)
                saveForm();
            else if (e.Key == Key.F5)
                clearForm();
            else if (e.Key == Key.Escape)
                Close();
        }

        private void win_Closed(object sender, EventArgs e)
        {
            if (formPai != null)
                formPai.updateLinq();
        }

        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e)
        {
            saveForm();
        }

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e)
        {
            clearForm();
        }
    }
}
