/*
 * Shows a search dialog for Filial records that fills a DevExpress grid page by page from
 * FilialBLL.list and hands back the chosen record through filialSelected. updateGrid copies the
 * search box text into the static searchCriteria and installs a new InfiniteSource. That source's
 * FetchRows handler calls the static FetchRows, which reads that field along with the grid's sort
 * order and offset. Choosing a row by button, double-click or Enter reloads the full record by its
 * Codigo, sets DialogResult to true and closes the window. Errors are shown in bStatus instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Entity;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using System.Windows;
using Util.Extensions;
using System.Windows.Threading;

namespace MibeVio.Configuracoes
{
   
    public partial class FilialUI_Search : ThemedWindow, IDisposable
    {
        /// <summary>
        /// This is static so that the static FetchRows can read it, and it holds the text captured
        /// at the last updateGrid call rather than the live text box value.
        /// </summary>
        private static string searchCriteria;
        public Entity.Filial filialSelected    { get; private set; }
        private HashSet<int> filiais;

        public FilialUI_Search(string filtro)
        {
            initializeWindow(filtro);
        }

        private void initializeWindow(string filtro)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            Unloaded += (o, e) => (gridControl.ItemsSource as InfiniteSource)?.Dispose();

            txtBuscar.Text = filtro;
            // This starts as an empty Filial, so a caller reading filialSelected after Escape or
            // Close gets this object rather than null.
            filialSelected = new Entity.Filial();
            updateGrid();
            // This is queued at Background priority, so the first row is selected after the grid
            // has had a chance to load its first page.
            Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
            {
                gridControl.selectFirstItem();
            }));
        }

        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                Close();
        }


        public void updateGrid()
        {
            try
            {
                bStatus.Content = string.Empty;

                // The text is captured here, so later page fetches for this source use the same
                // criteria even while the user keeps typing.
                searchCriteria = txtBuscar.getStringValue();
                InfiniteSource dataSource = new InfiniteSource { ElementType = typeof(Entity.Filial) };

                // The source it replaces is disposed right after the swap below, the last one
                // when the window unloads.
                dataSource.FetchRows += (o, e) =>
                {
                    var result = FetchRows(e);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };

                var previous = gridControl.ItemsSource as InfiniteSource;
                gridControl.ItemsSource = dataSource;
                previous?.Dispose();
                // ContextIdle runs after pending layout and data work, and the check skips
                // selection when the search returned no rows.
                Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() =>
                {
                    if (gridControl.VisibleRowCount.isGreaterThanZero())
                        gridControl.selectFirstItem();
                }));
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // e.Skip counts the rows already loaded and the page size is the user's Linhas, so
            // each call fetches the next page in the grid's current sort order.
            var query = BLL.FilialBLL.list(
                searchCriteria,
                 e.getOrderBy(),
                e.Skip,
                (Login.get?.User ?? new Funcionario()).Linhas
             );

            var rows = query.ToArray<object>();
            // A full page signals that more rows may exist. With Linhas 50, a 50-row page makes
            // the grid fetch again at Skip 50, while a 37-row page ends scrolling.
            return new FetchRowsResult(rows, query.Count == (Login.get?.User ?? new Funcionario()).Linhas, null);
        }


        public void Dispose()
        {
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateGrid();
        }

        private void selectedRowDataGrid()
        {
            try
            {

                // If reading the Codigo or loading the record fails, the catch runs, so the dialog
                // stays open and the message goes to bStatus.
                filialSelected = BLL.FilialBLL.get(gridControl.getIntValueFromSelectedItemAndValidateRow("Codigo"), false);
                DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

     
        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnSelecoinar_Click(object sender, RoutedEventArgs e)
        {
            selectedRowDataGrid();
        }

        private void TableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            selectedRowDataGrid();
        }


        /// <summary>
        /// This remembers that Up was already pressed on row 0, so the next Up leaves the grid.
        /// </summary>
        private bool firstRow = false;
        private void gridControl_KeyUp(object sender, KeyEventArgs e)
        {
            // Leaving the first row with Up takes two presses: the first only sets firstRow, and
            // the second clears it and focuses the search box. Down with no focused row, where the
            // handle is below zero, selects the first row, and any other key resets the flag.
            if (e.Key.Equals(Key.Return))
                selectedItemGrid();
            else if (e.Key.Equals(Key.Up) && tableView.FocusedRowHandle.isZero() && firstRow)
            {
                firstRow = false;
                txtBuscar.focusAndSelectAll();
            }
            else if (e.Key.Equals(Key.Up) && tableView.FocusedRowHandle.isZero())
                firstRow = true;
            else if (e.Key.Equals(Key.Down) && tableView.FocusedRowHandle.isLessThanZero())
            {
                firstRow = true;
                gridControl.selectFirstItem();
            }
            else
                firstRow = false;
        }

        private void selectedItemGrid()
        {
            try
            {
                // Like selectedRowDataGrid, this path sets DialogResult, so a caller of
                // ShowDialog gets true once filialSelected is filled.
                filialSelected = BLL.FilialBLL.get(gridControl.getIntValueFromSelectedItemAndValidateRow("Codigo"), false);
                DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                gridControl.selectFirstItem();
                // Marking the event handled keeps the text box from acting on Down itself, so
                // focus goes straight to the grid's first row.
                e.Handled = true;
            }
        }

        private void txtBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
                // updateGrid also queues its own selection at ContextIdle, which applies only once
                // rows are visible.
                updateGrid();
                gridControl.selectFirstItem();
            }
        }
    }
}
