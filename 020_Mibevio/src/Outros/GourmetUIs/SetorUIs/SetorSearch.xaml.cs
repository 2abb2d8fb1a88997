/*
 * A lookup window for searching Setor records and picking one; the choice is exposed through
 * selObj after the window closes. Search text goes into searchCriteria, and updateGrid then gives
 * the grid an infinite-scroll source whose FetchRows callback pages through SetorBLL.list. Enter
 * in the grid, a double-click or the select button all go through selectedRowDataGrid, which loads
 * the single selected record by its Guid and closes the window. Escape closes the window without a
 * selection.
 */
using System;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using BLL;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Extensions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MibeVio.Outros.GourmetUIs.SetorUIs
{
    public partial class SetorSearch : DXWindow, IDisposable
    {
        /// <summary>
        /// Starts as a new empty Setor, so callers still read a non-null object when the window
        /// closes without a selection.
        /// </summary>
        public Setor selObj { get; private set; }
        string searchCriteria;
        InfiniteSource infiniteSource;
        public SetorSearch(string filtro)
        {
            ThemeManager.SetThemeName(this, Login.get.User?.getTheme() ?? ThemeFuncionario.Padrao.toStringDescription());
            InitializeComponent();
            // Disposes whichever source updateGrid installed last.
            Unloaded += (o, e) => { infiniteSource?.Dispose(); };
            selObj = new Entity.Setor();
            txtBuscar.Text = filtro;
            txtBuscar.Focus();
            // A non-empty initial filter runs the search at once; otherwise the grid has no source
            // until the user searches.
            if (filtro.Length > 0) callBuscar();
            PreviewKeyUp += HandleEsc;
        }

        private void HandleEsc(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Escape)) this.Close();
        }


        public void Dispose()
        {

        }

        public void updateGrid()
        {
            // Each call builds a new source and disposes the one it replaces; the current source
            // is disposed when the window unloads.
            InfiniteSource source = new InfiniteSource { ElementType = typeof(Setor) };

            source.FetchRows += (o, e) =>
            {
                var data = FetchRows(e);
                e.Result = data.Rows;
                e.HasMoreRows = data.HasMoreRows;
            };

            gridControl.ItemsSource = source;
            infiniteSource?.Dispose();
            infiniteSource = source;
        }

        private FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            var queryResult = BLL.SetorBLL.list(searchCriteria, e.getOrderBy(""), e.Skip, Entity.Login.get.User.Linhas);
            // A full page means more rows may follow. With Linhas 50, a 50-row result makes the
            // grid ask again with Skip 50, and a 37-row result ends the scroll.
            return new FetchRowsResult(queryResult.ToArray(), queryResult.Count == Login.get.User.Linhas);
        }
        private void callBuscar()
        {
            // Normalises a null text to an empty string before it becomes the query filter.
            if (string.IsNullOrEmpty(txtBuscar.Text))
                searchCriteria = string.Empty;
            else
                searchCriteria = txtBuscar.Text.ToString();
            updateGrid();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            callBuscar();
        }
        private void selectedRowDataGrid()
        {
            try
            {
                // Exactly one selected row is required. This ExceptionFP message appears in the
                // status bar, while any other exception goes to a message box.
                if (tableView1.Grid.GetSelectedRowHandles().Length != 1) throw new Util.Exceptions.ExceptionFP("Selecione um registro");
                // The display text of the first grid column is taken as the record's Guid. Text
                // that is not a Guid makes Guid.Parse throw, which lands in the message-box
                // branch.
                string value = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();
                if (value != null)
                    selObj = BLL.SetorBLL.get(Guid.Parse(value));
                // The window closes only after the lookup succeeded, so selObj already holds the
                // loaded record.
                this.Close();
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

        private void gridControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) selectedRowDataGrid();
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSelecoinar_Click(object sender, RoutedEventArgs e)
        {
            selectedRowDataGrid();
        }

        private void TableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            selectedRowDataGrid();
        }
    }
}
