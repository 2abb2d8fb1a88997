/*
 * Lists ICMS state-pair records in a DevExpress grid that loads pages on demand, and opens the
 * edit and import windows. updateGrid captures the search text in criteria and installs a new
 * InfiniteSource. Its FetchRows handler asks the business layer for one page at a time. Edit and
 * delete read the record's Guid from the display text of grid column 0 of the single selected row.
 * Errors from each action go to the status label of the parent Principal window.
 */
using DevExpress.Data.Linq;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Estoque.ImpostoUIs
{
    /// <summary>
    /// Interaction logic for ICMS_UFs_View.xaml
    /// </summary>
    public partial class ICMS_UFs_View : UserControl
    {
        private Principal winPai;

        public ICMS_UFs_View(Principal p)
        {
            App.valCurrentUserActive(Entity.Login.get.TipoSerial);
            InitializeComponent();
            winPai = p;
            txtSearch_Nome.Focus();
            gridControl.ShowLoadingPanel = false;
        }

        private void validSelectedRow()
        {
            // Edit and delete act on exactly one row. Zero or several selected rows throw, and the
            // callers show the message in the status label.
            if (gridControl.GetSelectedRowHandles().Length != 1)
                throw new Exception("Selecione um registro.");
        }

        #region Nova
        private void biNew_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // The window constructor runs the permission and state checks. A failure there
                // lands in the catch below, and the window is never shown.
                ICMS_UFsUI wForm = new ICMS_UFsUI(this);
                wForm.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region Alterar
        private void callEdit()
        {
            try
            {
                validSelectedRow();
                // Column 0 must hold the record's Guid as display text; the first selected row
                // handle is parsed back to an int to read it. The record is then reloaded from the
                // business layer by that Guid.
                var ide = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();
                ICMS_UFsUI wForm = new ICMS_UFsUI(BLL.ICMS_UFsBLL.get(Guid.Parse(ide)), this);
                wForm.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callEdit();
        }
        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = false;
        }

        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = true;
        }
        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callEdit();
        }
        #endregion

        #region Remover
        private void biDelete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callDelete();
        }
        private void callDelete()
        {
            try
            {
                // Checks run in this order: bridge mode, single selection, delete permission. Any
                // failure stops before the confirmation dialog.
                BLL.CommonBLL.verifBlockedByModoBridge();
                validSelectedRow();
                BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.ICMS_UFs, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                var ide = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();
                // Column 2's display text is used only as the label in the confirmation and in the
                // log entry.
                var ufDestino = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[2]).ToString();
                var ret = WinUIMessageBox.Show(Window.GetWindow(this), "ICMS: " + ufDestino, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel);
                // Cancel leaves the record and the grid untouched. After OK the record is deleted,
                // the deletion is logged and the grid is reloaded.
                if (ret == MessageBoxResult.OK)
                {
                    BLL.ICMS_UFsBLL.del(Guid.Parse(ide));
                    BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.ICMS_UFs.logApagou("ICMS destino " + ufDestino), Tela.ICMS_UFs, false);
                    updateGrid();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region Buscar
        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateGrid();
        }

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the search box runs the same search as the button.
            if (e.Key == Key.Enter)
                updateGrid();
        }
        #endregion

        private void biHome_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Replaces this view in the parent's frame with the product list.
                winPai.documentFrame.Navigate(new Produto_View(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biImportar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                ICMS_UFs_Import wFrom = new ICMS_UFs_Import();
                // ShowDialog blocks here until the import window is closed.
                wFrom.ShowDialog();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        #region Metodos
        DevExpress.Data.Linq.LinqInstantFeedbackSource linq = new LinqInstantFeedbackSource();

        string criteria = string.Empty;
        private InfiniteSource currentSource;
        /// <summary>
        /// Atualiza o grid de acordo com a pesquisa
        /// </summary>
        public void updateGrid()
        {
            try
            {
                // This check runs before any new source is built, so a refusal leaves the current
                // grid content in place.
                BLL.PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarIcmsUfs, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                // FetchRows reads criteria on every page request, so later edits to the search box
                // take effect only when updateGrid runs again.
                criteria = txtSearch_Nome.getStringValue();

                InfiniteSource lsPec = new InfiniteSource() { ElementType = typeof(ICMS_UFs) };
                // The Unloaded handler is added once and disposes the current source.
                if (currentSource == null)
                    this.Unloaded += (object o, RoutedEventArgs e) => { if (currentSource != null) currentSource.Dispose(); }; // to prevent memory leaks
                lsPec.FetchRows += (object o, FetchRowsEventArgs e) =>
                {
                    FetchRowsResult res = FetchRows(e);
                    e.Result = res.Rows;
                    e.HasMoreRows = res.HasMoreRows;
                };

                // The new source is bound before the old one is disposed, so the grid is never
                // left pointing at a disposed source.
                gridControl.ItemsSource = lsPec;
                if (currentSource != null)
                    currentSource.Dispose();
                currentSource = lsPec;
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // Each request asks for Login.get.User.Linhas rows starting at e.Skip, in the grid's
            // current sort order.
            var list = BLL.ICMS_UFsBLL.list(criteria, e.getOrderBy(), e.Skip, Login.get.User.Linhas);
            object[] rows = list.ToArray();
            // A full page means more may follow. With Linhas 50, a page of 50 rows makes the grid
            // ask again at Skip 50, while a page of 37 rows ends the fetching.
            bool hasMoreRows = list.Count.Equals(Login.get.User.Linhas);
            return new FetchRowsResult(rows, hasMoreRows);
        }
        #endregion
    }
}
