/*
 * Lets the user choose a Filial row for the given product from a paged grid, and returns the
 * chosen Filial code through filialCodigoSelected with DialogResult true. Each search, and the
 * stock-loading button, builds a new InfiniteSource whose FetchRows handler calls the static
 * FetchRows. That method reads the static product, search text and stock flag, so the constructor
 * must set them before initializeWindow builds the first source. Keyboard handlers move focus
 * between the search box and the grid, and Return, double-click or the select button confirms a
 * row.
 */
using BLL;
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Models.View.ProdutoViewModel;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Estoque.ProdutoUIs
{
    /// <summary>
    /// Interação lógica para ProdutoSelecionarFilialEfetivaEstoqueUI.xaml
    /// </summary>
    public partial class ProdutoSelecionarFilialEfetivaEstoqueUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Starts as the logged-in user's Filial code and changes only when a row is confirmed, so
        /// after a cancel it still holds that default.
        /// </summary>
        public int filialCodigoSelected { get; private set; }
        /// <summary>
        /// Static so that the static FetchRows can read it; it is set again on every updateGrid.
        /// </summary>
        private static string searchCriteria;
        /// <summary>
        /// Static like searchCriteria; the constructor resets it to false for each new window.
        /// </summary>
        private static bool buscarEstoqueServer;
        static Entity.Produto produto;
        /// <summary>
        /// Set during initialization so the first KeyUp that reaches either KeyUp handler is
        /// ignored; whichever handler sees it clears it.
        /// </summary>
        bool skipKeyInitializeWindow = false;
        /// <summary>
        /// Armed when Up is released on row 0; a second Up on row 0 then returns focus to the
        /// search box.
        /// </summary>
        bool firstRow = false;
        InfiniteSource infiniteSource;
        public ProdutoSelecionarFilialEfetivaEstoqueUI(Entity.Produto _produto)
        {
            // Assigned before initializeWindow because the first page fetch, started from
            // updateGrid, reads this static.
            produto = _produto;
            buscarEstoqueServer = false;
            initializeWindow();
        }

        void initializeWindow()
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            Unloaded += delegate { infiniteSource?.Dispose(); };
            filialCodigoSelected = Login.get.Filial.Codigo;
            txtEstoqueAtualQtde.Mask = produto.getMaskQtde;
            skipKeyInitializeWindow = true;
            updateGrid();
            // Queued at Background priority so the first row is selected after the window's
            // pending higher-priority work has run.
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate
            {
                gridControl.selectFirstItem();
            }));
        }

        void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (skipKeyInitializeWindow)
            {
                skipKeyInitializeWindow = false;
                return;
            }
            if (e.Key.Equals(Key.Escape))
                Close();
        }

        /// <summary>
        /// Builds a new paged source on every search and disposes the one it replaces; a single
        /// Unloaded handler disposes the current source when the window unloads.
        /// </summary>
        public void updateGrid()
        {
            try
            {
                bStatus.Content = string.Empty;
                searchCriteria = txtBuscar.getStringValue();

                InfiniteSource source = new InfiniteSource { ElementType = typeof(FilialProdutoEfetivarEstoqueViewModel) };

                source.FetchRows += delegate (object o, FetchRowsEventArgs e)
                {
                    // Each page the grid asks for is delegated to the static FetchRows, and its
                    // rows and more-rows flag are copied back onto the event.
                    FetchRowsResult result = FetchRows(e);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };

                // The new source is bound before the old one is disposed, so the grid never points
                // at a disposed source.
                gridControl.ItemsSource = source;
                infiniteSource?.Dispose();
                infiniteSource = source;
                // Runs at ContextIdle so the grid has had a chance to load rows; with zero visible
                // rows nothing is selected.
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate
                {
                    if (gridControl.VisibleRowCount.isGreaterThanZero()) gridControl.selectFirstItem();
                }));

            }
            catch (Exception ex)
            {
                // Errors from reading the search text or setting up the source go to the status
                // bar instead of propagating.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {

            // Turns the grid's current sort request into the BLL's order-by form, using
            // Estoque_AtualBLL.getCustomOrderBy.
            var customOrderBy = CommonBLL.customOrderBy(e, BLL.Estoque_AtualBLL.getCustomOrderBy);
            // Page size is the user's Linhas value, and e.Skip is the number of rows already
            // loaded.
            var g = Estoque_AtualBLL.listForEfetivarEstoqueProduto(produto, buscarEstoqueServer,
                searchCriteria, customOrderBy, e.Skip, (Login.get?.User ?? new Funcionario()).Linhas);

            object[] m = g.ToArray();
            // A full page means more rows may follow: with Linhas 50, a page of 50 asks for
            // another fetch from Skip 50, while a page of 30 ends paging.
            return new FetchRowsResult(m, g.Count == (Login.get?.User ?? new Funcionario()).Linhas, null);
        }

        public void Dispose()
        {
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => callBuscar();

        void selectedRowDataGrid()
        {
            try
            {
                // Throws when no valid row is selected, so the dialog stays open and the message
                // is shown.
                filialCodigoSelected = gridControl.getIntValueFromSelectedItemAndValidateRow("Filial__Codigo");
                DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        void callBuscar()
        {
            if (txtBuscar.EditValue == null) searchCriteria = string.Empty;
            else searchCriteria = txtBuscar.EditValue.ToString();
            updateGrid();
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void btnSelecoinar_Click(object sender, RoutedEventArgs e) => selectedRowDataGrid();

        private void TableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => selectedRowDataGrid();

        private void gridControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
                // On the first key release after opening, Return only clears the flag instead of
                // confirming a row.
                if (skipKeyInitializeWindow)
                {
                    skipKeyInitializeWindow = false;
                }
                else
                    selectedRowDataGrid();
            }
            else if (e.Key.Equals(Key.Up) && tableView.FocusedRowHandle.isZero() && firstRow)
            {
                // Second Up on row 0 in a row: focus goes back to the search box with its text
                // selected.
                firstRow = false;
                txtBuscar.focusAndSelectAll();
            }
            else if (e.Key.Equals(Key.Up) && tableView.FocusedRowHandle.isZero())
                firstRow = true;
            else if (e.Key.Equals(Key.Down) && Convert.ToInt32(tableView.FocusedRowHandle).isLessThanZero())
            {
                // Down with no focused row, shown by a negative handle, selects the first row and
                // arms firstRow, so an Up from there returns to the search box.
                firstRow = true;
                gridControl.selectFirstItem();
            }
            else
                firstRow = false;
        }

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                gridControl.selectFirstItem();
                // Marked handled so the editor does not also process the Down key.
                e.Handled = true;
            }
        }

        private void txtBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
                // updateGrid reads the search text itself, so Return searches with whatever is
                // typed.
                updateGrid();
                gridControl.selectFirstItem();
            }
        }

        private void btnCarregarEstoque_Click(object sender, RoutedEventArgs e)
        {
            // Once turned on, stock loading stays on for this window. Each new window starts with
            // it off.
            buscarEstoqueServer = colEstoqueAtualQtde.Visible = true;
            // Hidden because nothing in this window turns the flag off again.
            btnCarregarEstoque.Visibility = Visibility.Collapsed;
            updateGrid();
        }
    }
}
