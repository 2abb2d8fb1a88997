/*
 * Lists the delivery label reports in a grid whose rows are loaded page by page, filtered by a
 * name captured when a search runs. Each search builds a new InfiniteAsyncSource, and its
 * FetchRows handler calls EtiquetaReportBLL.list with the offset and sort order the grid supplies.
 * New and Edit open EtiquetaReportEntregaUI without blocking, and Delete asks for confirmation,
 * removes the row by id and reloads. Errors are shown in the parent window's bResult label instead
 * of being thrown.
 */
namespace MibeVio.Configuracoes.ImpressaoUIs.Etiqueta_ReportUIs.Entrega
{
    using BLL;
    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Data;
    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.WindowsUI;
    using Entity;
    using Entity.Enumerators;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Util;
    using Util.Extensions;

    /// <summary>
    /// Interaction logic for EtiquetaReportEntregaView.xaml
    /// </summary>
    public partial class EtiquetaReportEntregaView : UserControl
    {
        private Principal winPai;
        /// <summary>
        /// The name filter captured by updateGrid. Later page fetches during scrolling use it, not
        /// whatever the search box holds by then.
        /// </summary>
        private String strNome;

        public EtiquetaReportEntregaView(Principal p)
        {
            InitializeComponent();
            App.valCurrentUserActive();

            winPai = p;
            strNome = String.Empty;

            // The grid has no ItemsSource until updateGrid is first called.
            gridControl.ShowLoadingPanel = false;

            // The current data source is disposed when the view unloads.
            Unloaded += (o, e) => (gridControl.ItemsSource as InfiniteAsyncSource)?.Dispose();
        }

        #region events

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e) => callEdit();

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => updateGrid();

        private void biHome_ItemClick(object sender, ItemClickEventArgs e) => winPai.documentFrame.Navigate(new Impressao_View(winPai));

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                EtiquetaReportEntregaUI ui = new EtiquetaReportEntregaUI();
                // Show is not modal, and nothing in this view reloads the grid after that window
                // saves, so a new search is needed to see the change.
                ui.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.bResult.Content = String.Empty;

                // The confirmation shows the Nome of the selected row, and the delete and reload
                // happen only on OK.
                if (WinUIMessageBox.Show(Window.GetWindow(this), gridControl.getStringValueFromSelectedItemAndValidateRow(Tool.GETNAME<EtiquetaReport>(i => i.Nome)), "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK))
                {
                    EtiquetaReportBLL.delTransaction(gridControl.getIdeFromSelectedItemAndValidateRow());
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
        #endregion

        #region methods
        async private Task<FetchRowsResult> FetchRowsAsync(FetchRowsAsyncEventArgs e)
        {
            // Asks for a page of User.Linhas rows starting at e.Skip, sorted as the grid requests.
            var issues = await EtiquetaReportBLL.list(strNome, EtiquetaReport.TIPO.Entrega, customOrderBy(e), e.Skip, Login.@get.User.Linhas);
            var result = issues.ToArray();
            // More rows are assumed only when the page came back full. With Linhas 50, a page of
            // 50 rows triggers another fetch, while a page of 37 ends the list.
            return new FetchRowsResult(result, issues.Count.Equals(Login.@get.User.Linhas));
        }

        private static String customOrderBy(FetchRowsAsyncEventArgs e)
        {
            // For example, a sort on Nome ascending and then Ide descending gives "Nome ASC, Ide
            // DESC". With no sort columns the result is an empty string.
            if (e.SortOrder.Length.isGreaterThanZero())
            {
                var orderBy = String.Empty;

                foreach (var s in e.SortOrder)
                {
                    var prop = s.PropertyName;
                    var virgula = orderBy.isEmpty() ? String.Empty : ", ";
                    // The comma goes before every term except the first, so the string has no
                    // leading or trailing separator.
                    orderBy += s.Direction.Equals(System.ComponentModel.ListSortDirection.Ascending) ? virgula + prop + " ASC" : virgula + prop + " DESC";
                }

                return orderBy;
            }
            else
                return String.Empty;
        }

        public void updateGrid()
        {
            try
            {
                // The permission check runs first. If it throws, the grid keeps its old source and
                // the message goes to bResult.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarEtiqueta, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                // The filter is read once here, so every page of this source uses the same name.
                strNome = txtSearch_Nome.Text;

                // A new source makes the grid start fetching again from the first row with the new
                // filter and sort.
                var source = new InfiniteAsyncSource();
                source.ElementType = typeof(EtiquetaReport);

                // The source being replaced is disposed once the new one is set.
                var anterior = gridControl.ItemsSource as InfiniteAsyncSource;

                source.FetchRows += (o, e) =>
                {
                    e.Result = FetchRowsAsync(e);
                };

                gridControl.ItemsSource = source;
                // The old source is disposed only after the new one is assigned, so the grid is
                // never bound to a disposed source.
                anterior?.Dispose();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void callEdit()
        {
            try
            {
                // The record is loaded fresh by its id before the window opens, rather than taken
                // from the grid row object.
                EtiquetaReportEntregaUI ui = new EtiquetaReportEntregaUI(EtiquetaReportBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow()));
                ui.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        private void TableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            callEdit();
        }
    }
}
