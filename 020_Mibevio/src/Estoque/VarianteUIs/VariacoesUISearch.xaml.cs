/*
 * Shows a picker for the variant rows of one product in a paged grid, filtered by name and by up
 * to three variation combos, with a price column only when a price table id is passed. The
 * constructor hides the combos and columns for the product's empty variation-type ids, fills the
 * rest, and runs a first search. callBuscar copies the filters into static fields, and the static
 * FetchRows reads them for every page. Selecting a row loads the child product into selProduto and
 * sets DialogResult. Closing is refused while selProduto is non-empty and passes isVariante().
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using System.ComponentModel;
using System.Windows.Threading;
using Entity;

namespace MibeVio.Estoque.VarianteUIs
{
    public partial class VariacoesUISearch : ThemedWindow, IDisposable
    {
        /// <summary>
        /// These are static so the static FetchRows can read them, and all open instances share
        /// them. A page fetched after a newer search uses the newest filters. Each tipoVariacao is
        /// Guid.Empty when its combo has no selection.
        /// </summary>
        private static Guid ide = Guid.Empty,
                tipoVariacao1 = Guid.Empty,
                tipoVariacao2 = Guid.Empty,
                tipoVariacao3 = Guid.Empty,
                ideTabelaPreco = Guid.Empty;
        private static string varianteNome = string.Empty;
        public static string codigoProduto = string.Empty;
        public void Dispose() { }

        private List<Entity.Variacao> listVariacao1 = new List<Entity.Variacao>();
        private List<Entity.Variacao> listVariacao2 = new List<Entity.Variacao>();
        private List<Entity.Variacao> listVariacao3 = new List<Entity.Variacao>();
        private ObservableCollection<Entity.ProdutoVariacao> loProdutoVariacao = new ObservableCollection<Entity.ProdutoVariacao>();
        public Entity.Produto selProduto = new Entity.Produto();
        public Entity.Produto produtoPai = new Entity.Produto();
        /// <summary>
        /// Set when Up is pressed on row 0, so that a second Up on row 0 moves focus back to the
        /// search box.
        /// </summary>
        private Boolean firstRow = false;
        private DevExpress.Xpf.Data.InfiniteSource infiniteSource;

        /// <summary>
        /// The default new Guid() equals Guid.Empty, and preencheColuna then hides colPreco.
        /// </summary>
        public VariacoesUISearch(Entity.Produto produto, Guid tabelaPrecoIde = new Guid())
        {
            ThemeManager.SetThemeName(this, Entity.Login.get.User.getTheme());
            InitializeComponent();
            Unloaded += (o, e) => infiniteSource?.Dispose();
            // Both fields start as the same object; only selProduto is replaced when a row is
            // chosen.
            produtoPai = selProduto = produto;
            codigoProduto = produto.Codigo;
            gridControl.ShowLoadingPanel = false;
            ideTabelaPreco = tabelaPrecoIde;
            // ContextIdle defers the focus call until pending layout and input work is done.
            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)(() => txtSearch_Nome.focusAndSelectAll()));
            BLL.ProdutoVariacaoBLL.validVariacao(selProduto.Ide);
            // This search runs before carregarComboBox fills the combos, so all three variation
            // filters are Guid.Empty.
            callBuscar();
            habilitarComboBox(produto);
            carregarComboBox(produto);
            preencheColuna(produto);
            // PreviewKeyDown sees Escape before any child control can handle it.
            PreviewKeyDown += new KeyEventHandler(HandleEsc);
            titleTela.Title = "Variante: " + produto.Nome;
        }

        private void callBuscar()
        {
            ide = selProduto.Ide;
            varianteNome = txtSearch_Nome.getStringValue();
            tipoVariacao1 = cbxTipoVariacao1.SelectedItem != null ? cbxTipoVariacao1.toObj<Entity.Variacao>().Ide : Guid.Empty;
            tipoVariacao2 = cbxTipoVariacao2.SelectedItem != null ? cbxTipoVariacao2.toObj<Entity.Variacao>().Ide : Guid.Empty;
            tipoVariacao3 = cbxTipoVariacao3.SelectedItem != null ? cbxTipoVariacao3.toObj<Entity.Variacao>().Ide : Guid.Empty;

            // The fetch handler reads only static fields and no controls.
            var source = new DevExpress.Xpf.Data.InfiniteSource() { ElementType = typeof(Entity.ProdutoVariacao), AreSourceRowsThreadSafe = true };

            source.FetchRows += (o, e) =>
            {
                var result = FetchRows(e);
                e.Result = result.Rows;
                e.HasMoreRows = result.HasMoreRows;
            };

            // The new source is bound before the old one is disposed, so the grid is never left
            // holding a disposed source. The field keeps the current source for the Unloaded
            // handler.
            gridControl.ItemsSource = source;
            infiniteSource?.Dispose();
            infiniteSource = source;
        }

        private static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            var rows = BLL.ProdutoVariacaoBLL.listByVarianteSearch(ide, varianteNome, tipoVariacao1, tipoVariacao2, tipoVariacao3, ideTabelaPreco, e.getOrderBy(), e.Skip, Entity.Login.get.User.Linhas);
            // A full page means more may follow. With Linhas = 50, a 50-row page leads to a fetch
            // at Skip 50, and a shorter page ends paging. When the total is an exact multiple of
            // Linhas, one extra empty fetch is made.
            return new FetchRowsResult(rows.ToArray(), rows.Count == Entity.Login.get.User.Linhas, null);
        }
        private void selectedRowDataGrid()
        {
            try
            {
                // Any exception from validation or loading is shown in the status bar, and
                // DialogResult is left unset.
                tableView1.Grid.validRegistroSelecionado();
                // Reads the selected row's ProdutoFilho__Ide text, converts it to a Guid, and
                // reloads the whole product.
                selProduto = BLL.ProdutoBLL.get(gridControl.getStringValueFromSelectedItem("ProdutoFilho__Ide").toGuid());
                DialogResult = true;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void carregarComboBox(Entity.Produto produto)
        {
            if (produto.TipoVariacao1__Ide.isNotEmpty())
            {
                // A blank Variacao is placed ahead of the loaded ones. The lists are fields that
                // only grow, and this method is called once from the constructor.
                listVariacao1.Insert(0, new Entity.Variacao());
                listVariacao1.AddRange(BLL.VariacaoBLL.listByTipoIde(produto.TipoVariacao1__Ide));
                cbxTipoVariacao1.ItemsSource = listVariacao1;
            }
            if (produto.TipoVariacao2__Ide.isNotEmpty())
            {
                listVariacao2.Insert(0, new Entity.Variacao());
                listVariacao2.AddRange(BLL.VariacaoBLL.listByTipoIde(produto.TipoVariacao2__Ide));
                cbxTipoVariacao2.ItemsSource = listVariacao2;
            }
            if (produto.TipoVariacao3__Ide.isNotEmpty())
            {
                listVariacao3.Insert(0, new Entity.Variacao());
                listVariacao3.AddRange(BLL.VariacaoBLL.listByTipoIde(produto.TipoVariacao3__Ide));
                cbxTipoVariacao3.ItemsSource = listVariacao3;
            }
        }
        private void preencheColuna(Entity.Produto produto)
        {
            // The header and label share the variation type's name. Types without an id hide their
            // column here, and habilitarComboBox collapses their combo.
            if (produto.TipoVariacao1__Ide.isNotEmpty()) colVariacao1.Header = lbTipoVariacao1.Label = BLL.TipoVariacaoBLL.get(produto.TipoVariacao1__Ide).Nome;
            else colVariacao1.Visible = false;
            if (produto.TipoVariacao2__Ide.isNotEmpty()) colVariacao2.Header = lbTipoVariacao2.Label = BLL.TipoVariacaoBLL.get(produto.TipoVariacao2__Ide).Nome;
            else colVariacao2.Visible = false;
            if (produto.TipoVariacao3__Ide.isNotEmpty()) colVariacao3.Header = lbTipoVariacao3.Label = BLL.TipoVariacaoBLL.get(produto.TipoVariacao3__Ide).Nome;
            else colVariacao3.Visible = false;

            colPreco.Visible = ideTabelaPreco.isNotEmpty();
        }
        private void btnBuscar_Click(object sender, RoutedEventArgs e) => callBuscar();
        private void habilitarComboBox(Entity.Produto produto)
        {
            if (produto.TipoVariacao1__Ide.isEmpty()) cbxTipoVariacao1.Visibility = Visibility.Collapsed;
            if (produto.TipoVariacao2__Ide.isEmpty()) cbxTipoVariacao2.Visibility = Visibility.Collapsed;
            if (produto.TipoVariacao3__Ide.isEmpty()) cbxTipoVariacao3.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Trace: focus on row 0, first Up sets firstRow, second Up returns to the search box. Down
        /// with no focused row (handle below zero) selects the first item and sets firstRow.
        /// </summary>
        private void gridControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                selectedRowDataGrid();
            else if (e.Key.Equals(Key.Up) && tableView1.FocusedRowHandle.isZero() && firstRow)
            {
                firstRow = false;
                txtSearch_Nome.focusAndSelectAll();
            }
            else if (e.Key.Equals(Key.Up) && tableView1.FocusedRowHandle.isZero())
                firstRow = true;
            else if (e.Key.Equals(Key.Down) && tableView1.FocusedRowHandle.isLessThanZero())
            {
                firstRow = true;
                gridControl.selectFirstItem();
            }
            else firstRow = false;
        }
        private void txtSearch_Nome_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                gridControl.Focus();
                gridControl.View.MoveFirstRow();
                gridControl.SelectItem(0);
                e.Handled = true;
            }
            else if (!e.Key.Equals(Key.Tab) && !e.Key.Equals(Key.LeftShift) && !e.Key.Equals(Key.RightShift) && !e.Key.Equals(Key.Capital))
                callBuscar();
        }
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                Close();
            else if (e.Key.Equals(Key.F3))
                callBuscar();
        }
        void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                e.Handled = true;
                DialogResult = false;
            }
        }
        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
            => selectedRowDataGrid();

        /// <summary>
        /// The exception is thrown and caught here only to put the message in the status bar.
        /// e.Cancel is already set, so the window stays open.
        /// </summary>
        private void ThemedWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (selProduto.Ide.isNotEmpty() && selProduto.isVariante())
                {
                    e.Cancel = true;

                    throw new Util.Exceptions.ExceptionFP("Selecione uma variação para o produto lançado");
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}
