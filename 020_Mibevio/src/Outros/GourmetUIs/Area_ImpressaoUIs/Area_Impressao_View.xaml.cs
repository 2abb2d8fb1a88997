/*
 * Checks the Gourmet serial before building the page, then fills the grid from the current
 * searchCriteria. New and edit open Area_ImpressaoUI modally with this view as its parent, and
 * that window calls updateGrid after a save. Edit reloads the record by Ide rather than passing
 * the grid row. Delete requires the erase permission and a confirmation, then removes the record,
 * logs it and reloads. Each handler reports errors, including the selection message, in the main
 * window's bResult.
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

namespace MibeVio.Outros.GourmetUIs.Area_ImpressaoUIs
{
    /// <summary>
    /// The list of áreas de impressão: search by text, new, edit and delete.
    /// </summary>
    public partial class Area_Impressao_View : UserControl
    {
        /// <summary>
        /// The host window: its documentFrame receives navigation, and its bResult shows every
        /// error raised on this page.
        /// </summary>
        Principal winPai;
        /// <summary>
        /// Changed only by callBuscar. When an edit window calls updateGrid, the last search is
        /// repeated, not text typed into the box but not yet searched.
        /// </summary>
        string searchCriteria = string.Empty;

        public Area_Impressao_View(Principal p)
        {
            // Runs before InitializeComponent, so the serial check comes before any control or
            // data is loaded.
            App.valCurrentUserActive(Entity.Keys.TIPO_SERIAL.AppGourmet);
            InitializeComponent();
            winPai = p;
            updateGrid();
            txtBuscar.Focus();
        }

        /// <summary>
        /// Public because Area_ImpressaoUI calls it after a save.
        /// </summary>
        public void updateGrid()
        {
            gridControl.ItemsSource = BLL.Area_ImpressaoBLL.list(searchCriteria, "", 0, Login.get.User.Linhas);
        }

        Area_Impressao selectedObject()
        {
            // Exactly one row must be selected. The message thrown here reaches bResult through
            // the caller's catch.
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1) throw new Util.Exceptions.ExceptionFP("Selecione um registro.");
            return gridControl.getSelectedItem<Area_Impressao>();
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
                // ShowDialog blocks until the window closes, and the using block then calls
                // Dispose, whose body is empty.
                using (Area_ImpressaoUI ui = new Area_ImpressaoUI(this)) ui.ShowDialog();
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
                Area_Impressao obj = selectedObject();
                // Fetches the record again by Ide, so the form works on a stored copy rather than
                // the object bound to the grid row.
                using (Area_ImpressaoUI ui = new Area_ImpressaoUI(BLL.Area_ImpressaoBLL.get(obj.Ide), this)) ui.ShowDialog();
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
                Area_Impressao obj = selectedObject();
                // The permission is checked after the selection, so with no row selected the
                // selection message is shown first.
                BLL.PermissionValidatorBLL.valPermissao(Tela.Area_Impressao, TipoPermissionEnumerator.Apagar, null);
                if (WinUIMessageBox.Show(Window.GetWindow(this), String.Format("Código: {0} - Nome: {1}", obj.Codigo, obj.Nome), "Tem certeza que deseja remover este registro?", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    BLL.Area_ImpressaoBLL.del(obj.Ide);
                    // The log entry repeats the confirmation text and is written only after del
                    // returns.
                    BLL.LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Area_Impressao.logApagou(String.Format("Código: {0} - Nome: {1}", obj.Codigo, obj.Nome)), Tela.Area_Impressao);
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
            // Enter in the box and the Buscar button both end up here.
            updateGrid();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => callBuscar();

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) callBuscar();
        }
    }
}
