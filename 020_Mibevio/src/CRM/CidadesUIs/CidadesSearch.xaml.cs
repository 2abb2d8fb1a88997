/*
 * A modal city search: the constructor puts the given filter in the search box and either loads
 * the grid at once or only focuses the box. updateGrid copies the box text into the static
 * searchCriterio and binds a new InfiniteSource whose FetchRows asks CidadesBLL for one page at a
 * time. Enter, double-click or Selecionar loads the chosen city by its Ide into selObj and closes
 * with DialogResult true, while Escape or Fechar closes without touching selObj. The key handlers
 * let the arrow keys move focus between the search box and the grid's first row.
 */
using BLL;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Util.Extensions;

namespace MibeVio.CRM.CidadesUIs
{
    /// <summary>
    /// Buscar Cidade: pages of the list as the search box filters it; the chosen row is read back from
    /// selObj, which stays an empty Cidades when the window closes without a choice.
    /// </summary>
    public partial class CidadesSearch : DevExpress.Xpf.Core.ThemedWindow, IDisposable
    {
        public Cidades selObj { get; private set; }

        /// <summary>
        /// Static because FetchRows is static and reads it.
        /// </summary>
        private static string searchCriterio { get; set; }
        /// <summary>
        /// Set on the first Up press at row 0, so it takes a second Up press to move focus back to
        /// the search box.
        /// </summary>
        private bool firstRow = false;
        private InfiniteSource infiniteSource;

        public CidadesSearch(string filtro)
        {
            App.valCurrentUserActive(Entity.Keys.TIPO_SERIAL.MIBEVIO);
            this.InitializeComponent();
            // This handler disposes only the source that is current at unload; each source
            // replaced earlier is disposed in updateGrid.
            this.Unloaded += (object o, RoutedEventArgs e) => this.infiniteSource?.Dispose();

            this.selObj = new Cidades();
            this.txtBuscar.EditValue = filtro;

            if (filtro.isNotEmpty())
                this.updateGrid();
            else
            {
                // ContextIdle defers the focus until the dispatcher is idle, after the window has
                // finished loading, so the call does not run before the text box can take focus.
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

            // The field is static and shared by every open CidadesSearch, so the most recent
            // search sets the filter that each page fetch reads.
            searchCriterio = this.txtBuscar.getStringValue();

            InfiniteSource source = new InfiniteSource() { ElementType = typeof(Cidades) };
            source.FetchRows += (object o, FetchRowsEventArgs e) =>
            {
                FetchRowsResult res = FetchRows(e);
                e.Result = res.Rows;
                e.HasMoreRows = res.HasMoreRows;
            };

            // The new source is bound before the old one is disposed, so the grid is never left on
            // a disposed source.
            this.gridControl.ItemsSource = source;
            this.infiniteSource?.Dispose();
            this.infiniteSource = source;

            // Invoke runs synchronously at Loaded priority, after the grid has taken its first
            // rows; with no visible rows nothing is selected.
            this.Dispatcher.Invoke(DispatcherPriority.Loaded, new Action(() =>
            {
                if (this.gridControl.VisibleRowCount.isGreaterThanZero())
                    this.gridControl.selectFirstItem();
            }));
        }

        /// <summary>
        /// Fetches one page of size Linhas starting at Skip. A full page means more rows may exist.
        /// </summary>
        private static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            List<Cidades> items = CidadesBLL.list(searchCriterio, e.getOrderBy(""), e.Skip, Login.get.User.Linhas);
            object[] rows = items.ToArray();

            // With Linhas = 50 and Skip = 0, 50 rows give HasMoreRows true and a next fetch at
            // Skip 50. 30 rows give false.
            return new FetchRowsResult(rows, items.Count.Equals(Login.get.User.Linhas), null);
        }

        private void selectedItemGrid()
        {
            try
            {
                // If the row check or the lookup throws, the message goes to bStatus, the dialog
                // stays open and selObj keeps its previous value.
                this.selObj = CidadesBLL.get(this.gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
                this.DialogResult = true;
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
            // The branch that tests firstRow already set must come before the one that sets it;
            // otherwise the second Up at row 0 would only set the flag again.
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
            // PreviewKeyDown tunnels down before the text box's own handling, so Down moves to the
            // grid's first row.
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
