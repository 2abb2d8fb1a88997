/*
 * Lets the user search CFOP records in a paged grid and pick one, exposing the pick through
 * selectedObject. Pressing Enter in txtBuscar or clicking the search button calls callBuscar,
 * which stores the text in the static searchCriteria and binds a new InfiniteSource whose
 * FetchRows handler asks CfopBLL.list for one page at a time. Selecting a row by double-click,
 * Enter or the select button loads the full record by the id in the first column and hides the
 * window, so the caller can still read selectedObject afterward.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Interaction logic for CfopSearchUI.xaml
    /// </summary>
    public partial class CfopSearchUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Static, so it is shared by every instance of this window; the static FetchRows reads
        /// whatever text the most recent callBuscar stored.
        /// </summary>
        private static string searchCriteria;

        public Cfop selectedObject { get; private set; }

        private InfiniteSource currentSource;

        /// <summary>
        /// Construtor
        /// </summary>
        public CfopSearchUI(string filtro)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            this.InitializeComponent();
            // Starts as an empty Cfop, so a caller that reads selectedObject after Esc or without
            // a selection gets an object rather than null.
            this.selectedObject = new Cfop();
            this.txtBuscar.Text = filtro;
            this.gridControl.ShowLoadingPanel = false;
            this.txtBuscar.Focus();
            // A non-empty initial filter runs the search at once; filtro must not be null, or
            // Length throws.
            if (filtro.Length > 0)
                this.callBuscar();

            this.KeyUp += HandleEsc;
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            // Esc hides rather than closes, keeping the instance and its selectedObject available
            // to the caller.
            if (e.Key == Key.Escape)
                this.Hide();
        }

        public void Dispose()
        {
            if (this.currentSource != null)
            {
                this.currentSource.Dispose();
                this.currentSource = null;
            }
        }

        static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // Each page holds up to Login.get.User.Linhas rows starting at e.Skip, sorted by the
            // grid's current order.
            List<Cfop> list = CfopBLL.list(searchCriteria, e.getOrderBy(""), e.Skip, Login.get.User.Linhas);
            object[] result = list.ToArray();
            // More rows are reported only when the page came back full: with Linhas 50, a page of
            // 50 makes the grid ask for another fetch, while a page of 37 ends the list.
            return new FetchRowsResult((object[])result, Login.get.User.Linhas == list.Count, null);
        }

        private void callBuscar()
        {
            if (this.txtBuscar.EditValue == null)
                searchCriteria = String.Empty;
            else
                searchCriteria = this.txtBuscar.EditValue.ToString();

            // Each search builds a new InfiniteSource and disposes the previous one. The current
            // one is disposed when the window unloads or is disposed.
            var previousSource = this.currentSource;
            var source = new InfiniteSource
            {
                ElementType = typeof(Cfop),
            };

            // The Unloaded handler is attached only on the first search, so repeated searches do
            // not stack handlers.
            if (previousSource == null)
                this.Unloaded += (o, e) => {
                    this.Dispose();
                };

            source.FetchRows += (o, e) =>
            {
                var result = FetchRows(e);
                e.Result = result.Rows;
                e.HasMoreRows = result.HasMoreRows;
            };

            this.gridControl.ItemsSource = source;
            this.currentSource = source;
            if (previousSource != null)
                previousSource.Dispose();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            this.callBuscar();
        }

        private void selectedRowDataGrid()
        {
            try
            {
                // Exactly one selected row is required; zero or several put the message in the
                // status bar.
                if (this.tableView1.Grid.GetSelectedRowHandles().Length != 1)
                {
                    throw new Util.Exceptions.ExceptionFP("Selecione um registro");
                }

                // The id is the display text of the first grid column parsed as an int; a
                // non-numeric value throws and is shown by the general catch.
                var idCell = this.gridControl.GetCellDisplayText(int.Parse(this.tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), this.tableView1.Grid.Columns[0]);
                if (idCell != null) this.selectedObject = CfopBLL.get(int.Parse(idCell));
                this.Hide();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.callBuscar();
            }
        }

        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.selectedRowDataGrid();
        }

        private void gridControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                this.selectedRowDataGrid();
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSelecoinar_Click(object sender, RoutedEventArgs e)
        {
            this.selectedRowDataGrid();
        }
    }
}
