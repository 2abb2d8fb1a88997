/*
 * Searches Subclasse records and returns the one the user picks. callBuscar saves the box text in
 * the static searchCriteria and binds a new InfiniteSource to the grid. That source's FetchRows
 * handler asks SubclasseBLL.list for one page at a time, starting at Skip, with as many rows as
 * the user's Linhas. Double-click, Enter on the grid or the Selecionar button reads the code of
 * the single selected row, loads that Subclasse into selectedObject and hides the window, so the
 * caller reads selectedObject afterwards. Escape or Fechar close the window and leave
 * selectedObject as the empty Subclasse set in the constructor.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using Entity;

namespace MibeVio.Estoque.SubclasseUIs
{
    public partial class SubclasseSearchUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Static because the static FetchRows reads it; each callBuscar overwrites it before
        /// binding the new source.
        /// </summary>
        private static string searchCriteria;
        public Entity.Subclasse selectedObject { get; private set; }
        /// <summary>
        /// The source now bound to the grid, kept so the next search or the Unloaded handler can
        /// dispose it.
        /// </summary>
        private InfiniteSource infiniteSource;
        public void Dispose()
        {
        }

        public SubclasseSearchUI(string filtro, bool menuFiscal = false)
        {
            // Puts a blank Funcionario in place of a missing user, so the getTheme call below has
            // an object to call on.
            Entity.Login.get.User = Entity.Login.get.User ?? new Entity.Funcionario();
            selectedObject = new Entity.Subclasse();
            ThemeManager.SetThemeName(this, Entity.Login.get.User.getTheme());
            InitializeComponent();
            Unloaded += (o, e) => infiniteSource?.Dispose();
            txtBuscar.Text = filtro;
            gridControl.ShowLoadingPanel = false;
            txtBuscar.Focus();
            // A filter from the caller runs the search at once; an empty one waits for Enter or
            // the Buscar button.
            if (filtro.Length > 0)
                callBuscar();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            callBuscar();
        }

        private void callBuscar()
        {
            // A null EditValue becomes an empty criterion.
            searchCriteria = txtBuscar.EditValue == null ? string.Empty : txtBuscar.EditValue.ToString();

            // Each search builds a new source and disposes the one it replaces; a single Unloaded
            // handler disposes the current source when the window unloads.
            var source = new InfiniteSource() { ElementType = typeof(Entity.Subclasse) };

            source.FetchRows += (o, e) =>
            {
                var result = FetchRows(e);
                e.Result = result.Rows;
                e.HasMoreRows = result.HasMoreRows;
            };

            // The grid is switched to the new source before the old one is disposed, so the grid
            // is never left bound to a disposed source.
            gridControl.ItemsSource = source;
            infiniteSource?.Dispose();
            infiniteSource = source;
        }
        private static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            var rows = BLL.SubclasseBLL.list(searchCriteria, e.getOrderBy(), e.Skip, Entity.Login.get.User.Linhas);
            // A full page tells the grid to ask for more: with Linhas 50, 50 rows lead to another
            // fetch at Skip 50, while 37 rows end the list.
            return new FetchRowsResult(rows.ToArray(), rows.Count == Entity.Login.get.User.Linhas, null);
        }
        private void selectedRowDataGrid()
        {
            try
            {
                // Exactly one row must be selected. ExceptionFP messages go to the status bar and
                // any other error goes to a message box.
                if (gridControl.GetSelectedRowHandles().Length != 1)
                    throw new Util.Exceptions.ExceptionFP("Selecione um registro");

                // Reads the display text of column 0 (Codigo) and parses it back to an int, so
                // reordering the columns or formatting that column breaks the parse.
                var OrderIdent = gridControl.GetCellDisplayText(int.Parse(gridControl.GetSelectedRowHandles().GetValue(0).ToString()), gridControl.Columns[0]).ToString();

                if (OrderIdent != null)
                    selectedObject = BLL.SubclasseBLL.get(int.Parse(OrderIdent));

                Hide();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                callBuscar();
        }

        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            selectedRowDataGrid();
        }

        private void gridControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                selectedRowDataGrid();
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnSelecionar_Click(object sender, RoutedEventArgs e)
        {
            selectedRowDataGrid();
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // Handled keeps the Escape press from reaching other handlers once the window closes.
            if (e.Key.Equals(Key.Escape))
            {
                e.Handled = true;
                Close();
            }
        }
    }
}
