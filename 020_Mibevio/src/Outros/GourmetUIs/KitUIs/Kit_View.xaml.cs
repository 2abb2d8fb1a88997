/*
 * Lists kits as products through ProdutoBLL.listJoinAdicional with the Kit model, filtered by
 * searchCriteria. The grid rows are Produto objects handled by Codigo rather than Ide. New and
 * edit open KitUI without waiting, passing this view; edit first loads the product by Codigo
 * through getOnlyProduto. Delete checks the Cadastrar_Kit erase permission and asks for
 * confirmation. It then removes through AdicionalBLL by product code and the Kit model, logs and
 * reloads. Errors from each handler go to the main window's bResult.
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

namespace MibeVio.Outros.GourmetUIs.KitUIs
{
    /// <summary>
    /// The list of kits: search by text, new, edit and delete.
    /// </summary>
    public partial class Kit_View : UserControl
    {
        /// <summary>
        /// Host window: the target of Home navigation and the place where every error from this
        /// page is shown.
        /// </summary>
        Principal winPai;
        /// <summary>
        /// Changed only by callBuscar, so a reload started elsewhere repeats the last search.
        /// </summary>
        string searchCriteria = string.Empty;

        public Kit_View(Principal p)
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
        /// Unlike the other lists here, no row limit from the user's Linhas is passed, only the
        /// text and the Kit model.
        /// </summary>
        public void updateGrid()
        {
            gridControl.ItemsSource = BLL.ProdutoBLL.listJoinAdicional(searchCriteria, Adicional.MODELO_ADICIONAL.Kit);
        }

        Produto selectedObject()
        {
            // Exactly one selected row is required. Otherwise the message reaches bResult through
            // the caller's catch.
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1) throw new Util.Exceptions.ExceptionFP("Selecione um registro.");
            return gridControl.getSelectedItem<Produto>();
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
                // Show returns at once, so more than one KitUI window can be open at the same
                // time. Errors raised inside KitUI after it appears are not caught here.
                new KitUI(this).Show();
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
                Produto obj = selectedObject();
                // Reloads by Codigo, so the editor gets the product from storage instead of the
                // joined grid row.
                new KitUI(BLL.ProdutoBLL.getOnlyProduto(obj.Codigo), this).Show();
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
                Produto obj = selectedObject();
                // The permission is checked after the selection and before the confirmation is
                // shown.
                BLL.PermissionValidatorBLL.valPermissao(Tela.Cadastrar_Kit, TipoPermissionEnumerator.Apagar, null);
                if (WinUIMessageBox.Show(Window.GetWindow(this), String.Format("Código: {0} - Nome: {1}", obj.Codigo, obj.Nome), "Tem certeza que deseja remover este registro?", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    // The delete goes through AdicionalBLL, keyed by the product's Codigo and the
                    // Kit model, not through ProdutoBLL.
                    BLL.AdicionalBLL.delByProdutoTransaction(obj.Codigo, Adicional.MODELO_ADICIONAL.Kit);
                    // Logged only once the delete call has returned, using the same text as the
                    // confirmation.
                    BLL.LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Cadastrar_Kit.logApagou(String.Format("Código: {0} - Nome: {1}", obj.Codigo, obj.Nome)), Tela.Cadastrar_Kit);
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
