/*
 * Lists product label records in a grid that loads rows page by page. updateGrid checks the
 * permission, takes the search text and gives the grid a new InfiniteAsyncSource, whose FetchRows
 * calls FetchRowsAsync for each page. Each fetch asks EtiquetaReportBLL for one page of product
 * labels, filtered by name and ordered by the grid's sort. The toolbar opens
 * EtiquetaReportProdutoUI for a new or the selected record, deletes after a confirmation, or
 * returns to the printing view. Errors are written to the parent window's status label.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Enumerators;
using static Entity.Keys;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Util;
using Util.Extensions;
using static Entity.EtiquetaReport;
using static Entity.Tela;

namespace MibeVio.Configuracoes.ImpressaoUIs.Etiqueta_ReportUIs.Produto {
    /// <summary>
    /// Interaction logic for EtiquetaReportProdutoView.xaml
    /// </summary>
    public partial class EtiquetaReportProdutoView {
        #region Attributes
        private Principal winPai;
        /// <summary>
        /// Captured when a search runs, so later page fetches keep using that text even after the
        /// box is edited.
        /// </summary>
        private string strNome;
        #endregion
        #region Construct
        public EtiquetaReportProdutoView(Principal p) {
            InitializeComponent();
            App.valCurrentUserActive(TIPO_SERIAL.PRODUCAO);
            winPai = p;
            strNome = string.Empty;
            gridControl.ShowLoadingPanel = false;
            this.Unloaded += (o, e) => (gridControl.ItemsSource as DevExpress.Xpf.Data.InfiniteAsyncSource)?.Dispose();
        }
        private async Task<DevExpress.Xpf.Data.FetchRowsResult> FetchRowsAsync(DevExpress.Xpf.Data.FetchRowsAsyncEventArgs e) {
            // Page size is the user's Linhas setting and e.Skip is the offset the grid asks for.
            System.Collections.Generic.List<EtiquetaReport> issues = await EtiquetaReportBLL.list(strNome, EtiquetaReport.TIPO.Produto, customOrderBy(e), e.Skip, Login.get.User.Linhas);
            object[] collection = issues.ToArray();
            // More rows are requested only after a full page. With Linhas at 50, a page of 50 asks
            // again, while a page of 37 ends the list.
            return new DevExpress.Xpf.Data.FetchRowsResult(collection, issues.Count.Equals(Login.get.User.Linhas));
        }
        /// <summary>
        /// Builds an ORDER BY list from the grid's sort. For example, Nome ascending then Ide
        /// descending gives "Nome ASC, Ide DESC", and no sort gives an empty string.
        /// </summary>
        private static string customOrderBy(DevExpress.Xpf.Data.FetchRowsAsyncEventArgs e) {
            if(e.SortOrder.Length.isGreaterThanZero()) {
                string ret = string.Empty;
                foreach(DevExpress.Xpf.Data.SortDefinition sort in e.SortOrder) {
                    string nameProp = sort.PropertyName;
                    // The comma goes only before the second and later entries.
                    string slice = string.IsNullOrEmpty(ret) ? string.Empty : ", ";
                    ret += sort.Direction.Equals(System.ComponentModel.ListSortDirection.Ascending) ? $@"{slice}{nameProp} ASC" : $@"{slice}{nameProp} DESC";
                }
                return ret;
            } else
                return string.Empty;
        }
        #endregion
        #region Functions
        public void updateGrid() {
            try {
                // If this check throws, the grid keeps its current source and the message goes to
                // the status label.
                PermissionValidatorBLL.valPermissaoNegativa(NaoPermiteVisualizarEtiqueta, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                strNome = txtSearch_Nome.Text;
                DevExpress.Xpf.Data.InfiniteAsyncSource source = new DevExpress.Xpf.Data.InfiniteAsyncSource() { ElementType = typeof(EtiquetaReport) };
                // Each search makes a new source and disposes the one it replaces; the current
                // source is disposed when the view unloads.
                source.FetchRows += (o, e) => e.Result = FetchRowsAsync(e);
                DevExpress.Xpf.Data.InfiniteAsyncSource oldSource = gridControl.ItemsSource as DevExpress.Xpf.Data.InfiniteAsyncSource;
                // The old source is disposed only after the grid has been given the new one.
                gridControl.ItemsSource = source;
                oldSource?.Dispose();
            } catch(Exception ex) {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        #endregion
        #region Events
        private void biEdit_ItemClick(object sender, ItemClickEventArgs e) => callEdit();
        private void btnBuscar_Click(object sender, RoutedEventArgs e) => updateGrid();
        private void biHome_ItemClick(object sender, ItemClickEventArgs e) => winPai.documentFrame.Navigate(new Impressao_View(winPai));
        private void biNew_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                EtiquetaReportProdutoUI win = new EtiquetaReportProdutoUI();
                // Show is not modal, and the grid is not refreshed when the window saves, so a new
                // search is needed to see the change.
                win.Show();
            } catch(Exception ex) {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        private void biDelete_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                winPai.bResult.Content = string.Empty;
                // The prompt shows the selected row's Nome value, and only OK goes on to the
                // delete.
                if(DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show(Window.GetWindow(this), this.gridControl.getStringValueFromSelectedItemAndValidateRow(Tool.GETNAME((string i) => new EtiquetaReport().Nome))
                    , $@"Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK)) {
                    EtiquetaReportBLL.delTransaction(this.gridControl.getIdeFromSelectedItemAndValidateRow());
                    // Reloads the grid so the deleted row disappears.
                    updateGrid();
                }
            } catch(Exception ex) {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        private void txtSearch_Nome_PreviewKeyDown(object sender, KeyEventArgs e) { if(e.Key.Equals(Key.Return)) updateGrid(); }
        private void callEdit() {
            try {
                // Loads the full record by its id instead of passing on the grid row.
                EtiquetaReportProdutoUI win = new EtiquetaReportProdutoUI(EtiquetaReportBLL.get(this.gridControl.getIdeFromSelectedItemAndValidateRow()));
                win.Show();
            } catch(Exception ex) {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        private void TableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => callEdit();
        #endregion
    }
}
