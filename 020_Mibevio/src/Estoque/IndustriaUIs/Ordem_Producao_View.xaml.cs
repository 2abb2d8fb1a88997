/*
 * Lists production orders, meaning Producao records of type ORDEM_PRODUCAO, in a paged grid and
 * opens Ordem_ProducaoUI to create or edit them. updateGrid checks the view permission, stores the
 * search text in strFiltro and gives the grid a new InfiniteSource. Its FetchRows handler pages
 * through ProducaoBLL.list with that filter and a sort clause that CustomOrderBy builds from the
 * grid's sort columns. The grid's async start and end events drive the loading panel and the
 * no-records message on the main window. Rows are identified by the Ide Guid read from the
 * selected item.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Util.Extensions;
using static Entity.Producao;

namespace MibeVio.Estoque.IndustriaUIs
{
    /// <summary>
    /// Interação lógica para Ordem_Producao_View.xaml: the production orders, opened in Ordem_ProducaoUI
    /// </summary>
    public partial class Ordem_Producao_View : UserControl
    {
        #region Methods  
        private Principal winPai;
        /// <summary>
        /// Instance field read by FetchRows at each page request, so later pages load with the text
        /// of the latest search.
        /// </summary>
        string strFiltro = string.Empty;
        InfiniteSource infiniteSource;

        public Ordem_Producao_View(Principal p)
        {
            // Runs before InitializeComponent; if it throws, the view is never built.
            App.valCurrentUserActive();
            InitializeComponent();
            Unloaded += (o, e) => { infiniteSource?.Dispose(); };
            winPai = p;

            txtSearch_Nome.Focus();
            // The panel stays off until AsyncOperationStarted turns it on for a fetch.
            gridControl.ShowLoadingPanel = false;
        }

        #region Events Form

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Home replaces this view in the main frame with a new Composicao_View.
            winPai.documentFrame.Navigate(new Composicao_View(winPai));
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The production order window does not refresh this list; a new search does.
                Ordem_ProducaoUI frm = new Ordem_ProducaoUI();
                frm.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        private void biEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            callEdit();
        }
        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            winPai.bResult.Content = string.Empty;
            try
            {
                // Selection is checked before permission, so with nothing selected the user gets
                // the selection message even without the Apagar right.
                validSelectedRow();

                // método de deletar início ======================================================
                BLL.PermissionValidatorBLL.valPermissao(Tela.OrdemProducao, TipoPermissionEnumerator.Apagar);

                var ide = gridControl.getGuidValueFromSelectedItem("Ide");
                var ordem = gridControl.getStringValueFromSelectedItem("Ordem");
                var produto__Nome = gridControl.getStringValueFromSelectedItem("Produto__Nome");

                // The prompt shows the order number and product name joined by a dash, or only the
                // product name when the order number is empty.
                var messageBoxResult = DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show(Window.GetWindow(this), ordem.isNotEmpty() ? ordem + " - " + produto__Nome : produto__Nome, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel);
                // Cancel returns before deleting and before refreshing the grid.
                if (!messageBoxResult.Equals(MessageBoxResult.OK)) return;

                // After a delete the grid is rebuilt from the current search text; a permission
                // failure there is reported by updateGrid's own catch.
                BLL.ProducaoBLL.del(ide);

                // método de deletar fim =========================================================

                updateGrid();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        private void validSelectedRow()
        {
            if (!tableView1.Grid.GetSelectedRowHandles().Length.Equals(1)) throw new Exception("Selecione um registro.");
        }

        private void callEdit()
        {
            try
            {
                validSelectedRow();
                // The Ide Guid identifies the row, and the record is reloaded from ProducaoBLL
                // rather than taken from the grid.
                var ide = gridControl.getGuidValueFromSelectedItem("Ide");
                var producao = BLL.ProducaoBLL.get(ide); // se for trazer por listagem, só passar direto o objeto da entidade.

                Ordem_ProducaoUI frm = new Ordem_ProducaoUI(producao);
                frm.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Grid
        public void updateGrid()
        {
            try
            {
                // If this check throws, strFiltro and the current source stay unchanged and the
                // message goes to bResult.
                BLL.PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarProducao);

                strFiltro = txtSearch_Nome.Text;
                var source = new InfiniteSource();
                // указываем тип модели, над которой будут выполняться операции
                source.ElementType = typeof(Producao);
                source.FetchRows += (o, e) =>
                {
                    var data = FetchRows(e);
                    e.Result = data.Rows;
                    e.HasMoreRows = data.HasMoreRows;
                };
                gridControl.ItemsSource = source;
                // The replaced source is disposed here; the single Unloaded handler disposes the
                // current one when the view unloads.
                infiniteSource?.Dispose();
                infiniteSource = source;
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        private FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // Filter and order come from this instance, and e.Skip is the number of rows the grid
            // already holds.
            var items = BLL.ProducaoBLL.list(search_criteria: strFiltro, tipo: TIPO.ORDEM_PRODUCAO, order_by: CustomOrderBy(e), skip: e.Skip);
            var rows = items.ToArray();
            // More pages are expected only when this page holds exactly Login.get.User.Linhas
            // rows: at Linhas 50, a page of 50 continues and a page of 12 ends.
            return new FetchRowsResult(rows, items.Count.Equals(Login.get.User.Linhas), null);
        }

        /// <summary>
        /// Turns the grid's sort columns into an ORDER BY list, mapping each property through
        /// ProducaoBLL.getCustomOrderByName. Sorting by Ordem ascending and then Produto__Nome
        /// descending gives A ASC, B DESC, where A and B are the mapped names. With no sort columns
        /// it returns an empty string.
        /// </summary>
        private static string CustomOrderBy(FetchRowsEventArgs e)
        {
            if (e.SortOrder.Length > 0)
            {
                string strCustomOrderBy = string.Empty;
                foreach (SortDefinition sortDef in e.SortOrder)
                {
                    string fieldName = BLL.ProducaoBLL.getCustomOrderByName(sortDef.PropertyName);

                    // The first term gets no separator; each later one is prefixed with a comma
                    // and space.
                    var separator = strCustomOrderBy.isEmpty() ? string.Empty : ", ";

                    strCustomOrderBy += sortDef.Direction.Equals(ListSortDirection.Ascending) ? separator + fieldName + " ASC" : separator + fieldName + " DESC";
                }
                return strCustomOrderBy;
            }
            return string.Empty;
        }
        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = false;
            // Zero visible rows after a fetch posts the no-records message; any visible row clears
            // an earlier one.
            if (gridControl.VisibleRowCount.isZero())
                winPai.setResult("Nenhum registro localizado");
            else
                winPai.setResult(string.Empty);
        }

        /// <summary>
        /// Paired with AsyncOperationCompleted, which turns the panel off again.
        /// </summary>
        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e) => gridControl.ShowLoadingPanel = true;

        #endregion

        #endregion

        /// <summary>
        /// Double-clicking a row follows the same edit path as the Edit button.
        /// </summary>
        private void TableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => callEdit();

        private void txtSearch_Nome_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Return in the search box runs the same search as the Buscar button.
            if (e.Key.Equals(System.Windows.Input.Key.Return)) updateGrid();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => updateGrid();
    }
}
