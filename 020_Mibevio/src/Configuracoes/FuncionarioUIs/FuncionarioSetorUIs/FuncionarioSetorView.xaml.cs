/*
 * Lists setores inside the main window's document frame and handles their upkeep. updateGrid fills
 * the grid from the last submitted search and is called back by FuncionarioSetorUI after saving.
 * New and edit open that window modally, while delete asks, validates, removes and logs. Errors
 * from these actions, permission refusals from the window's constructor among them, go to the main
 * window's status bar.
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

namespace MibeVio.Configuracoes.FuncionarioUIs.FuncionarioSetorUIs
{
    /// <summary>
    /// The list of setores: search by text, new, edit and delete.
    /// </summary>
    public partial class FuncionarioSetorView : UserControl
    {
        Principal winPai;
        Funcionario_View formPai;
        /// <summary>
        /// Keeps the text from the last Buscar or Enter, so a refresh after a save reruns that
        /// search and ignores unsubmitted typing in the box.
        /// </summary>
        string searchCriteria = string.Empty;

        public FuncionarioSetorView(Funcionario_View pai, Principal p)
        {
            formPai = pai;
            InitializeComponent();
            winPai = p;
            updateGrid();
            txtBuscar.Focus();
        }

        public void updateGrid()
        {
            gridControl.ItemsSource = BLL.FuncionarioSetorBLL.list(searchCriteria, "", 0, Login.get.User.Linhas);
        }

        FuncionarioSetor selectedObject()
        {
            // Throws unless exactly one row is selected, so edit and delete never guess between
            // rows.
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1) throw new Util.Exceptions.ExceptionFP("Selecione um registro.");
            return gridControl.getSelectedItem<FuncionarioSetor>();
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Returns the frame to the Funcionario_View this list came from.
                winPai.documentFrame.Navigate(formPai);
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
                using (FuncionarioSetorUI ui = new FuncionarioSetorUI(this)) ui.ShowDialog();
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
                FuncionarioSetor obj = selectedObject();
                // The setor is fetched again by its Ide before editing instead of handing over the
                // grid row; the window is disposed when ShowDialog returns.
                using (FuncionarioSetorUI ui = new FuncionarioSetorUI(BLL.FuncionarioSetorBLL.get(obj.Ide), this)) ui.ShowDialog();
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
                FuncionarioSetor obj = selectedObject();
                // The delete permission is checked once a row is chosen and before the
                // confirmation, so a refused user is never asked.
                BLL.PermissionValidatorBLL.valPermissao(Tela.FuncionarioSetor, TipoPermissionEnumerator.Apagar, null);
                if (WinUIMessageBox.Show(Window.GetWindow(this), String.Format("Código: {0} - Setor: {1}", obj.Codigo, obj.Nome), "Tem certeza que deseja remover este registro?", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    // isValidDelete throws to block the removal; the log is written only after del
                    // has returned, reusing the code and name from the confirmation text.
                    BLL.FuncionarioSetorBLL.isValidDelete(obj.Ide);
                    BLL.FuncionarioSetorBLL.del(obj.Ide);
                    BLL.LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.FuncionarioSetor.logApagou(String.Format("Código: {0} - Setor: {1}", obj.Codigo, obj.Nome)), Tela.FuncionarioSetor);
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
            if (e.Key == Key.Return) callBuscar();
        }
    }
}
