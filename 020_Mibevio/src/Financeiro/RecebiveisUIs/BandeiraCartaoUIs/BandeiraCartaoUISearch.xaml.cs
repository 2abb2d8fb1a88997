/*
 * Lookup window for card brands that pages results into a grid through an InfiniteSource and
 * returns the chosen record in bandeiraCartaoSelected. If the constructor gets a non-empty filter,
 * the search runs at once; otherwise the search box gets focus. Each search fixes its search text
 * and fetches pages of the user's configured row count as the grid asks for them. Choosing a row
 * by Enter, double-click or the select button reloads the full record by its Ide and closes the
 * window. Down and Up keys move focus between the search box and the grid.
 */
using BLL;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using Entity;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Util.Extensions;

namespace MibeVio.Financeiro.RecebiveisUIs.BandeiraCartaoUIs
{
    public partial class BandeiraCartaoUISearch : DevExpress.Xpf.Core.ThemedWindow, IDisposable
    {
        /// <summary>
        /// Starts as a new empty record, so a caller reading this after Escape or the close button
        /// gets that empty record, not null.
        /// </summary>
        public Entity.BandeiraCartao bandeiraCartaoSelected { get; private set; }

        /// <summary>
        /// Set on the first Up press while the first row is focused, so that a second Up press
        /// there returns focus to the search box.
        /// </summary>
        private bool firstRow = false;
        private InfiniteSource infiniteSource;

        public BandeiraCartaoUISearch(string filtro)
        {
            App.valCurrentUserActive(Entity.Keys.TIPO_SERIAL.MIBEVIO);
            this.InitializeComponent();
            // Disposes whichever source is current when the window unloads.
            this.Unloaded += (object o, RoutedEventArgs e) => this.infiniteSource?.Dispose();

            this.bandeiraCartaoSelected = new Entity.BandeiraCartao();
            this.txtBuscar.EditValue = filtro;

            if (filtro.isNotEmpty())
                this.updateGrid();
            else
            {
                // Focus is set at ContextIdle priority so that it runs after layout and render
                // work queued at higher priority.
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                {
                    this.txtBuscar.focusAndSelectAll();
                }));
            }
        }

        public void Dispose()
        {

        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                this.Close();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => this.updateGrid();

        private void updateGrid()
        {
            this.bStatus.Content = string.Empty;

            // The text is captured once per search, so every later page of this source uses it
            // even if the box is edited in the meantime.
            string criterio = this.txtBuscar.getStringValue();

            // Every search builds a new source and disposes the one it replaces; the current
            // source is disposed when the window unloads.
            InfiniteSource source = new InfiniteSource() { ElementType = typeof(Entity.BandeiraCartao) };
            source.FetchRows += (object o, FetchRowsEventArgs e) =>
            {
                FetchRowsResult res = FetchRows(e, criterio);
                e.Result = res.Rows;
                e.HasMoreRows = res.HasMoreRows;
            };

            this.gridControl.ItemsSource = source;
            // The old source is disposed only after the grid points to the new one.
            this.infiniteSource?.Dispose();
            this.infiniteSource = source;

            // Invoke at Loaded priority blocks until pending higher-priority work has run, so the
            // first fetched row can be selected.
            this.Dispatcher.Invoke(DispatcherPriority.Loaded, new Action(() =>
            {
                if (this.gridControl.VisibleRowCount.isGreaterThanZero())
                    this.gridControl.selectFirstItem();
            }));
        }

        private static FetchRowsResult FetchRows(FetchRowsEventArgs e, string criterio)
        {
            // One page per call: skip the rows the grid already holds, take at most Linhas rows,
            // in the grid's current sort order.
            System.Collections.Generic.List<Entity.BandeiraCartao> items = BLL.BandeiraCartaoBLL.list(criterio, e.getOrderBy(""), e.Skip, Login.get.User.Linhas);
            object[] rows = items.ToArray();

            // More rows are reported only for a full page. With Linhas 50, a page of 50 asks for
            // another and a page of 37 ends the fetch.
            return new FetchRowsResult(rows, items.Count.Equals(Login.get.User.Linhas), null);
        }

        private void selectedItemGrid()
        {
            try
            {
                // If loading fails, the message shows in the status bar and the window stays open.
                this.bandeiraCartaoSelected = BLL.BandeiraCartaoBLL.get(this.gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
                this.Close();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => this.Close();

        private void btnSelecionar_Click(object sender, RoutedEventArgs e) => this.selectedItemGrid();

        private void tableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => this.selectedItemGrid();

        private void gridControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Enter))
                this.selectedItemGrid();
            else if (e.Key.Equals(Key.Up) && this.tableView.FocusedRowHandle.isZero() && this.firstRow)
            {
                this.firstRow = false;
                this.txtBuscar.focusAndSelectAll();
            }
            else if (e.Key.Equals(Key.Up) && this.tableView.FocusedRowHandle.isZero())
                this.firstRow = true;
            else
                this.firstRow = false;
        }

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                this.gridControl.selectFirstItem();
        }

        private void txtBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Enter))
                this.updateGrid();
        }
    }
}
