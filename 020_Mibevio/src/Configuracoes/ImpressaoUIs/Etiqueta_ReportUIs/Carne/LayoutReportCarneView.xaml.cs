/*
 * Lists carnê print layouts in a grid, loading them page by page from EtiquetaReportBLL.list
 * through a DevExpress InfiniteAsyncSource. updateGrid checks the permission, captures the name
 * filter and swaps in a new source whose FetchRows handler calls FetchRowsAsync with the grid's
 * skip and sort. Search, Enter in the filter box and deletion all refresh through updateGrid. New
 * and edit open LayoutReportCarneUI as a non-modal window, and errors go to the parent Principal
 * window's bResult label.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BLL;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators;
using Util.Extensions;
using static BLL.PermissionValidatorBLL;
using static BLL.EtiquetaReportBLL;
using static Entity.EtiquetaReport;
using static Util.Tool;
using static Entity.Extensions;
using static System.ComponentModel.ListSortDirection;

namespace MibeVio.Configuracoes.ImpressaoUIs.Etiqueta_ReportUIs.Carne
{
    /// <summary>
    /// Interação lógica para LayoutReportCarneView.xaml
    /// </summary>
    public partial class LayoutReportCarneView : UserControl
    {
        private Principal winPai;
        /// <summary>
        /// Name filter used by every fetch; it is copied from txtSearch_Nome only in updateGrid, so
        /// text typed afterwards has no effect until the next search.
        /// </summary>
        private string strNome;

        public LayoutReportCarneView(Principal principal)
        {
            InitializeComponent();
            App.valCurrentUserActive(default);
            winPai = principal;
            strNome = string.Empty;

            gridControl.ShowLoadingPanel = false;
        }

        private async Task<FetchRowsResult> FetchRowsAsync(FetchRowsAsyncEventArgs e)
        {
            // Each page asks for Login.get.User.Linhas rows starting at e.Skip, filtered by
            // strNome and limited to the Carne type.
            List<EtiquetaReport> issues = await list(strNome,
                                                     TIPO.Carne,
                                                     customOrderBy(e),
                                                     e.Skip,
                                                     Login.get.User.Linhas);
            var items = issues.ToArray();

            // More rows are reported only when a full page came back. With Linhas 50, a page of 50
            // requests another page and a page of 37 ends the list, while an exact multiple costs
            // one extra empty fetch.
            return new FetchRowsResult(items, issues.Count.Equals(Login.get.User.Linhas));
        }

        /// <summary>
        /// Builds a comma-separated sort list from the grid's sort columns, using property names
        /// unchanged. For example, Nome ascending then Ide descending gives "Nome ASC, Ide DESC",
        /// and no sort gives an empty string.
        /// </summary>
        private static string customOrderBy(FetchRowsAsyncEventArgs e)
        {
            if (e.SortOrder.Length.isGreaterThanZero())
            {
                string orderBy = string.Empty;

                foreach (SortDefinition sort in e.SortOrder)
                {
                    string field = sort.PropertyName;
                    string complemente = orderBy.isEmpty() ? string.Empty : ", ";

                    orderBy += sort.Direction.Equals(Ascending) ? complemente + field + " ASC" : complemente + field + " DESC";
                }

                return orderBy;
            }
            else
                return string.Empty;
        }

        public void updateGrid()
        {
            try
            {
                // Runs before the source is replaced, so if the check throws the grid keeps its
                // current data and the message goes to bResult.
                valPermissaoNegativa(Tela.NaoPermiteVisualizarLayoutCarne, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                strNome = txtSearch_Nome.Text;

                InfiniteAsyncSource source = new InfiniteAsyncSource
                {
                    ElementType = typeof(EtiquetaReport)
                };

                // Each refresh builds a new source and disposes the one it replaces; the current
                // source is disposed when the control unloads.
                this.Unloaded -= disposeCurrentSource;
                this.Unloaded += disposeCurrentSource;
                // The handler reads strNome at fetch time, so every page uses the value captured
                // just above.
                source.FetchRows += (o, e) => e.Result = FetchRowsAsync(e);

                InfiniteAsyncSource oldSource = gridControl.ItemsSource as InfiniteAsyncSource;
                gridControl.ItemsSource = source;
                // The old source is disposed only after the grid points at the new one.
                oldSource?.Dispose();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void disposeCurrentSource(object sender, RoutedEventArgs e) => (gridControl.ItemsSource as InfiniteAsyncSource)?.Dispose();

        private void biEdit_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callEdit();

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => updateGrid();

        private void biHome_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => winPai.documentFrame.Navigate(new Impressao_View(winPai));

        private void biNew_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                new LayoutReportCarneUI().Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biDelete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                winPai.bResult.Content = string.Empty;

                // The selected row's Nome is shown with the confirmation question; only OK deletes
                // the row by its Ide and reloads the grid.
                if (WinUIMessageBox.Show(Window.GetWindow(this), gridControl.getStringValueFromSelectedItemAndValidateRow(GETNAME<EtiquetaReport>(i => i.Nome)), "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK))
                {
                    delTransaction(gridControl.getIdeFromSelectedItemAndValidateRow());
                    updateGrid();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void txtSearch_Nome_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return)) updateGrid();
        }

        private void callEdit()
        {
            try
            {
                // The record is fetched again by Ide through EtiquetaReportBLL.get rather than
                // taken from the grid row.
                new LayoutReportCarneUI(BLL.EtiquetaReportBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow())).Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void TableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => callEdit();
    }
}
