/*
 * Checks the Gourmet serial before building the page. Tables are then listed from MesaBLL with the
 * current searchCriteria and the user's Linhas. New opens MesaUI in INDIVIDUAL mode, and edit
 * opens it with the record reloaded by Ide. Both use Show, so this page stays usable while MesaUI
 * is open. Delete checks the Mesa erase permission, confirms by table number, deletes by Ide, logs
 * and reloads. Failures in any handler, including a missing or multiple selection, are shown in
 * the main window's bResult.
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

namespace MibeVio.Outros.GourmetUIs.MesaUIs
{
    /// <summary>
    /// The list of mesas: search by text, new, edit and delete.
    /// </summary>
    public partial class Mesa_View : UserControl
    {
        /// <summary>
        /// Host window: the target of Home navigation and the place where every error from this
        /// page is shown.
        /// </summary>
        Principal winPai;
        /// <summary>
        /// Set only in callBuscar, and updateGrid reuses it.
        /// </summary>
        string searchCriteria = string.Empty;

        public Mesa_View(Principal p)
        {
            App.valCurrentUserActive(Entity.Keys.TIPO_SERIAL.AppGourmet);
            InitializeComponent();
            winPai = p;
            updateGrid();
            txtBuscar.Focus();
        }

        /// <summary>
        /// Public and reads only searchCriteria, so any caller reloads with the last search rather
        /// than the box's current text.
        /// </summary>
        public void updateGrid()
        {
            gridControl.ItemsSource = BLL.MesaBLL.list(searchCriteria, "", 0, Login.get.User.Linhas);
        }

        Mesa selectedObject()
        {
            // Exactly one selected row is required. Otherwise the message reaches bResult through
            // the caller's catch.
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1) throw new Util.Exceptions.ExceptionFP("Selecione um registro.");
            return gridControl.getSelectedItem<Mesa>();
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new Gourmet_View(winPai));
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
                // A new table gets TIPO_CADASTRO.INDIVIDUAL, while the edit path passes no mode.
                new MesaUI(this, Mesa.TIPO_CADASTRO.INDIVIDUAL).Show();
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
                Mesa obj = selectedObject();
                // Reloads the table by Ide, so the editor gets the stored record instead of the
                // grid row.
                new MesaUI(BLL.MesaBLL.get(obj.Ide), this).Show();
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
                Mesa obj = selectedObject();
                BLL.PermissionValidatorBLL.valPermissao(Tela.Mesa, TipoPermissionEnumerator.Apagar, null);
                // The confirmation and the log identify the table by Numero alone.
                if (WinUIMessageBox.Show(Window.GetWindow(this), String.Format("Número: {0}", obj.Numero), "Tem certeza que deseja remover este registro?", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    BLL.MesaBLL.del(obj.Ide);
                    // Written only after del returns, so a failed delete is not logged.
                    BLL.LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Mesa.logApagou(String.Format("Número: {0}", obj.Numero)), Tela.Mesa);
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
            searchCriteria = txtBuscar.Text ?? string.Empty;
            updateGrid();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => callBuscar();

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the search box runs the same search as the Buscar button.
            if (e.Key == Key.Return) callBuscar();
        }
    }
}
