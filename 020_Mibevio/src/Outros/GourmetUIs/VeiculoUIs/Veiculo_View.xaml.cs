/*
 * Unlike the other lists here, this page runs no serial check. It keeps the ViewTipo it was opened
 * with, so Home returns either to Gourmet_View or to MdfeView. The grid is loaded from
 * VeiculoBLL.list with searchCriteria and true, with no row limit from the user. New and edit open
 * VeiculoUI without waiting, passing this view, and edit reloads by Ide. Delete checks the Veiculo
 * erase permission, confirms with code and plate, deletes, logs and reloads. Each failure is shown
 * in bResult.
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

namespace MibeVio.Outros.GourmetUIs.VeiculoUIs
{
    /// <summary>
    /// The list of veículos: search by text, new, edit and delete.
    /// </summary>
    public partial class Veiculo_View : UserControl
    {
        /// <summary>
        /// Host window: the target of Home navigation and the place where every error from this
        /// page is shown.
        /// </summary>
        Principal winPai;
        /// <summary>
        /// Decides where Home navigates: Gourmet goes to Gourmet_View, and any other value goes to
        /// MdfeView.
        /// </summary>
        Entity.Enumerators.ViewTipo viewTipo;
        string searchCriteria = string.Empty;

        public Veiculo_View(Principal p, Entity.Enumerators.ViewTipo viewTipo)
        {
            this.viewTipo = viewTipo;
            InitializeComponent();
            winPai = p;
            updateGrid();
            txtBuscar.Focus();
        }

        public void updateGrid()
        {
            // Reads only searchCriteria, so a reload requested from VeiculoUI repeats the last
            // search instead of the box's current text.
            gridControl.ItemsSource = BLL.VeiculoBLL.list(searchCriteria, true).ToList();
        }

        /// <summary>
        /// The same reload under a second public name; both names end in updateGrid.
        /// </summary>
        public void updateLinq() => updateGrid();

        Veiculo selectedObject()
        {
            // Exactly one selected row is required. Otherwise the message reaches bResult through
            // the caller's catch.
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1) throw new Util.Exceptions.ExceptionFP("Selecione um registro.");
            return gridControl.getSelectedItem<Veiculo>();
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The cast to object lets the conditional choose between two different page types.
                winPai.documentFrame.Navigate(viewTipo.Equals(Entity.Enumerators.ViewTipo.Gourmet) ? (object)new Gourmet_View(winPai) : new Comercial.MdfeUIs.MdfeView(winPai, Entity.Enumerators.ComercialEnumerators.MdfeEnumerator.MdfeTelaOrigem.Configuracoes));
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
                // Show returns at once, so this page stays usable while VeiculoUI is open.
                new VeiculoUI(this).Show();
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
                Veiculo obj = selectedObject();
                // Reloads the vehicle by Ide, so the editor gets the stored record instead of the
                // grid row.
                new VeiculoUI(BLL.VeiculoBLL.get(obj.Ide), this).Show();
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
                Veiculo obj = selectedObject();
                // The permission is checked after the selection, so with no row selected the
                // selection message is shown first.
                BLL.PermissionValidatorBLL.valPermissao(Tela.Veiculo, TipoPermissionEnumerator.Apagar, null);
                if (WinUIMessageBox.Show(Window.GetWindow(this), String.Format("Código: {0} - Placa: {1}", obj.Codigo, obj.Placa), "Tem certeza que deseja remover este registro?", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    BLL.VeiculoBLL.del(obj.Ide);
                    // Logged with the same code and plate text as the confirmation, and only after
                    // del returns.
                    BLL.LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Veiculo.logApagou(String.Format("Código: {0} - Placa: {1}", obj.Codigo, obj.Placa)), Tela.Veiculo);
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
