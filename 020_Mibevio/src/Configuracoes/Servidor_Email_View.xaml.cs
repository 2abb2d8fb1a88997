/*
 * Lists e-mail server records in a grid and opens the register dialog for new and edited rows.
 * searchCriteria keeps the last search text. updateGrid reloads with it, whether called from the
 * search box or from the dialog after a save, so a refresh keeps the current filter. Edit and
 * delete need exactly one selected row, and every handler reports errors in the main window's
 * status bar.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Configuracoes
{
    /// <summary>
    /// The list of servidores de e-mail: search by text, new, edit and delete.
    /// </summary>
    public partial class Servidor_Email_View : UserControl
    {
        Principal winPai;
        /// <summary>
        /// Empty means no filter. Only callBuscar changes it.
        /// </summary>
        string searchCriteria = string.Empty;

        public Servidor_Email_View(Principal p)
        {
            InitializeComponent();
            winPai = p;
            updateGrid();
            txtBuscar.Focus();
        }

        public void updateGrid()
        {
            // Always starts at 0 and passes the user's Linhas setting. Nothing here loads further
            // rows as the grid scrolls.
            gridControl.ItemsSource = BLL.Servidor_EmailBLL.list(searchCriteria, "", 0, Login.get.User.Linhas);
        }

        Servidor_Email selectedObject()
        {
            // Both no selection and several selected rows throw; the handlers show the message in
            // bResult.
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1) throw new Util.Exceptions.ExceptionFP("Selecione um registro.");
            return gridControl.getSelectedItem<Servidor_Email>();
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new MenuUIs.Configuracao_View(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The dialog calls updateGrid itself after saving, so nothing needs to happen here
                // once it closes.
                using (Servidor_EmailUI ui = new Servidor_EmailUI(this)) ui.ShowDialog();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        void callEdit()
        {
            try
            {
                Servidor_Email obj = selectedObject();
                // The record is read again by Codigo instead of taking the grid row, so the dialog
                // starts from the stored values.
                using (Servidor_EmailUI ui = new Servidor_EmailUI(BLL.Servidor_EmailBLL.get(obj.Codigo), this)) ui.ShowDialog();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e) => callEdit();

        private void TableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => callEdit();

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                Servidor_Email obj = selectedObject();
                // Checked after selection but before the prompt, so a user without Apagar is never
                // asked to confirm.
                BLL.PermissionValidatorBLL.valPermissao(Tela.Servidor_Email, TipoPermissionEnumerator.Apagar, null);
                if (WinUIMessageBox.Show(Window.GetWindow(this), String.Format("Código: {0} - Nome: {1}", obj.Codigo, obj.Nome), "Tem certeza que deseja remover este registro?", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    // If this throws, the catch reports it and nothing is deleted or logged.
                    BLL.Servidor_EmailBLL.isValidDelete(obj.Codigo);
                    BLL.Servidor_EmailBLL.del(obj.Codigo);
                    // The log text uses the code and name of the row object taken before deletion.
                    BLL.LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Servidor_Email.logApagou(String.Format("Código: {0} - Nome: {1}", obj.Codigo, obj.Nome)), Tela.Servidor_Email);
                    updateGrid();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void callBuscar()
        {
            // A null Text becomes empty, so searchCriteria is never null.
            searchCriteria = txtBuscar.Text ?? string.Empty;
            updateGrid();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => callBuscar();

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) callBuscar();
        }
    }
}
