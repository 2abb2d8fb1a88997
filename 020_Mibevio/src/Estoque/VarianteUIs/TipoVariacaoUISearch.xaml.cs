/*
 * Search dialog that lists TipoVariacao records matching a text filter in a paged, lazily loaded
 * grid and hands the chosen record back. Callers read the public tipoVariacao field after
 * ShowDialog returns true. Each search builds a new DevExpress InfiniteSource whose FetchRows
 * handler asks TipoVariacaoBLL for one page at a time using the criteria captured at search time.
 * Keyboard handlers let the user move between search box and grid and confirm with Enter, while
 * Escape or Fechar close with DialogResult false.
 */
namespace MibeVio.Estoque.VarianteUIs
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Data;
    using Entity;
    using Util.Exceptions;
    using BLL;
    using Util;
    using Entity.Enumerators.PermissionValidatorEnumerators;
    using System.Linq;
    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Printing;
    using Util.Extensions;

    public partial class TipoVariacaoUISearch : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Filter text read by every page fetch; it changes only when a search is run, not while
        /// the box is being edited.
        /// </summary>
        public string criteria;

        public List<TipoVariacao> listTipoVariacao = new List<TipoVariacao>();

        public TipoVariacao tipoVariacao = new TipoVariacao();

        /// <summary>
        /// Set after an Up press on row 0, so only a second Up press on row 0 leaves the grid.
        /// </summary>
        private Boolean firstRow = false;

        private InfiniteSource infiniteSource;

        public TipoVariacaoUISearch(string filtro)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            // The current lazy source is released when the window unloads.
            this.Unloaded += delegate { infiniteSource?.Dispose(); };
            listTipoVariacao = new List<TipoVariacao>();
            txtBuscar.EditValue = filtro;
            callBuscar();

            // A non-empty starting filter rebuilds the grid once more after callBuscar; an empty
            // one only focuses the search box.
            if (filtro.isNotEmpty())
                updateGrid();
            else
            {
                // Focus is deferred to ContextIdle so it is applied after the window has finished
                // loading and rendering.
                base.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate ()
                {
                    txtBuscar.focusAndSelectAll();
                }));
            }
        }

        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                this.DialogResult = false;
                this.Close();
            }
        }

        public void Dispose()
        {
        }

        private void selecionarRegistro()
        {
            // Reloads the full record by the Ide of the selected row; an empty result raises
            // ExceptionFP, which selectedRowDataGrid turns into a status-bar message.
            tipoVariacao = TipoVariacaoBLL.get(gcTipoVariacao.getIdeFromSelectedItemAndValidateRow("Ide"));

            if (tipoVariacao.Ide.isEmpty())
                throw new ExceptionFP("Selecione um registro.");
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => callBuscar();

        private void callBuscar()
        {
            criteria = this.txtBuscar.getStringValue();
            txtBuscar.Focus();
            updateGrid();
        }

        private void updateGrid()
        {
            InfiniteSource source = new InfiniteSource()
            {
                ElementType = typeof(TipoVariacao),
                AreSourceRowsThreadSafe = true
            };

            // The grid raises FetchRows whenever it needs more rows, passing Skip and the
            // requested sort.
            source.FetchRows += delegate (object o, FetchRowsEventArgs e)
            {
                FetchRowsResult result = FetchRows(e);
                e.Result = result.Rows;
                e.HasMoreRows = result.HasMoreRows;
            };

            gcTipoVariacao.ItemsSource = source;
            // The old source is disposed only after the grid already points at the new one.
            infiniteSource?.Dispose();
            infiniteSource = source;
        }

        private FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            List<TipoVariacao> list = TipoVariacaoBLL.list(criteria, e.Skip, Login.get.User.Linhas, e.getOrderBy(""));
            object[] data = list.ToArray();
            // A full page signals there may be more rows: with Linhas 50, a page of 50 asks for
            // another fetch, while a page of 37 ends the list.
            return new FetchRowsResult(data, list.Count == (Login.get.User?.Linhas ?? 50), null);
        }

        private void selectedRowDataGrid()
        {
            try
            {
                this.selecionarRegistro();
                // Setting DialogResult true is what tells the caller that tipoVariacao holds a
                // valid choice.
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                callBuscar();
            else if (e.Key.Equals(Key.Down))
            {
                gcTipoVariacao.Focus();
                gcTipoVariacao.View.MoveFirstRow();
                gcTipoVariacao.SelectItem(0);
                // Marking the Down key handled stops it from also being processed by the search
                // box after focus has moved to the first row.
                e.Handled = true;
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void btnSelecinar_Click(object sender, RoutedEventArgs e) => selectedRowDataGrid();

        private void tableView1_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e) => selectedRowDataGrid();

        private void gcProduto_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                selectedRowDataGrid();
            else if (e.Key.Equals(Key.F3))
            {
                this.txtBuscar.Focus();
                this.txtBuscar.SelectAll();
            }
        }

        private void gcTipoVariacao_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                selectedRowDataGrid();
            else if (e.Key.Equals(Key.Up) && tableView1.FocusedRowHandle.isZero() && firstRow)
            {
                firstRow = false;
                txtBuscar.focusAndSelectAll();
            }
            else if (e.Key.Equals(Key.Up) && tableView1.FocusedRowHandle.isZero())
                firstRow = true;
            else
                firstRow = false;
        }
    }
}
