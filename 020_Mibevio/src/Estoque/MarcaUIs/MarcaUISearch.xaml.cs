/*
 * A themed dialog where the user searches Marca records by text and picks one, which the caller
 * reads from marcaSelected after the window closes. updateGrid stores the search text in
 * searchCriterio and binds a new InfiniteSource whose FetchRows pages MarcaBLL.list results,
 * disposing the previous source. The Select button, a row double-click and Return in the grid each
 * load the record by its "Ide" and close the window. A failure is shown in bStatus and leaves the
 * window open. Up and Down move focus between the search box and the grid.
 */
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using MibeVio.Estoque.GrupoUIs;
using Entity;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Estoque.MarcaUIs
{
    public partial class MarcaUISearch : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Starts as an empty Marca, so closing without choosing leaves the caller that instance
        /// rather than null.
        /// </summary>
        public Marca marcaSelected { get; private set; }
        /// <summary>
        /// Arms a return to the search box: an Up at row 0 sets it, and a second Up at row 0 moves
        /// focus back. Any other key clears it.
        /// </summary>
        private bool firstRow = false;
        /// <summary>
        /// Source currently bound; updateGrid replaces and disposes it, and disposeSource disposes
        /// it on unload.
        /// </summary>
        private InfiniteSource infiniteSource;
        /// <summary>
        /// Read by FetchRows; each open search window keeps its own value, set by its latest
        /// updateGrid.
        /// </summary>
        private string searchCriterio { get; set; }

        public MarcaUISearch( string filtro)
        {
            this.marcaSelected = new Marca();
            // Theme and Linhas are read from Login.get.User, so a missing user is replaced
            // globally by a new Funcionario.
            Login.get.User = (Login.get.User) ?? (new Funcionario());
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();

            this.txtBuscar.EditValue = filtro;

            // With a filter the search runs at once and selects the first row; otherwise focus
            // goes to the empty search box.
            if (Util.Extensions.StringExtension.isNotEmpty(filtro))
            {
                this.updateGrid();
                this.gridControl.selectFirstItem();

            }
            else
            {
                // Deferred to ContextIdle so it runs after the window has loaded and laid out,
                // when the box can take focus.
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate {
                    this.txtBuscar.focusAndSelectAll();
                }));
            }
        }

        public void Dispose()
        {

        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape)) { this.Close(); }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            this.updateGrid();
        }

        private void updateGrid()
        {
            this.bStatus.Content = string.Empty;
            this.searchCriterio = this.txtBuscar.getStringValue();

            // Each search builds a new source and disposes the one it replaces; a single Unloaded
            // handler disposes the current source on unload.
            InfiniteSource trans = new InfiniteSource() { ElementType = typeof(Marca) };
            // Removing before adding leaves exactly one subscription however often updateGrid
            // runs, because removing an absent handler does nothing.
            this.Unloaded -= this.disposeSource;
            this.Unloaded += this.disposeSource;
            trans.FetchRows += (o, e) => { FetchRowsResult result = FetchRows(e); e.Result = result.Rows; e.HasMoreRows = result.HasMoreRows; };
            this.gridControl.ItemsSource = trans;
            InfiniteSource previous = this.infiniteSource;
            this.infiniteSource = trans;
            // Disposed after the field and grid point to the new source; null on the first search.
            if (previous != null) previous.Dispose();
        }

        private void disposeSource(object sender, RoutedEventArgs e)
        {
            // Only the latest source needs disposing here, since updateGrid has already disposed
            // the earlier ones.
            if (this.infiniteSource != null) this.infiniteSource.Dispose();
        }

        /// <summary>
        /// Reads searchCriterio at each fetch, which updateGrid sets before binding. A page equal
        /// to Linhas rows reports more rows; a shorter page ends paging.
        /// </summary>
        private FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            var Objetos = MarcaBLL.list(this.searchCriterio, e.getOrderBy(), e.Skip, Login.get.User.Linhas);
            object[] objects = Objetos.ToArray();
            return new FetchRowsResult(objects, Objetos.Count.Equals(Login.get.User.Linhas), null);
        }

        private void selectedItemGrid()
        {
            try
            {
                // The helper throws when no valid row is selected; the window then stays open with
                // the message in bStatus.
                this.marcaSelected = MarcaBLL.get(this.gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
                this.Close();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
        
        private void btnFechar_Click(object sender, RoutedEventArgs e) { this.Close(); }

        private void btnSelecionar_Click(object sender, RoutedEventArgs e) { this.selectedItemGrid(); }
        
        private void tableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e) { this.selectedItemGrid(); }

        /// <summary>
        /// Example: focus on row 0, Up arms firstRow and a second Up returns to the search box.
        /// Down with no focused row selects the first item and arms firstRow.
        /// </summary>
        private void gridControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                this.selectedItemGrid();

            else if (e.Key.Equals(Key.Up) && this.tableView.FocusedRowHandle.isZero() && this.firstRow)
            {
                firstRow = false;
                this.txtBuscar.focusAndSelectAll();
            }
            
            else if (e.Key.Equals(Key.Up) && this.tableView.FocusedRowHandle.isZero())
                firstRow = true;

            else if (e.Key.Equals(Key.Down) && this.tableView.FocusedRowHandle.isLessThanZero())
            {
                this.firstRow = true;
                this.gridControl.selectFirstItem();
            }

            else
                firstRow = false;
        }

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Handled stops the text box from acting on Down, so the key only moves the selection
            // into the grid.
            if (e.Key.Equals(Key.Down)) { this.gridControl.selectFirstItem(); e.Handled = true; }
        }

        private void txtBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            // Return searches, then selects the first row so a second Return in the grid can pick
            // it.
            if (e.Key.Equals(Key.Return)) { this.updateGrid(); this.gridControl.selectFirstItem(); }
        }
    }
}
