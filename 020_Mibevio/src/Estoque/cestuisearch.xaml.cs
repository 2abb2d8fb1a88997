/*
 * Lets the user search CEST records and pick one, loading results into the grid page by page.
 * callBuscar builds a new InfiniteSource whose FetchRows handler calls the static FetchRows, which
 * reads the criteria kept in static fields. Choosing a row by double click, Enter or the select
 * button loads the full record into selectedObject and hides the window so the caller can read it.
 */
using BLL;
using DevExpress.Xpf.Data;
using Entity;
using System;
using System.Windows;
using System.Windows.Input;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Interaction logic for CestUISearch.xaml
    /// </summary>
    public partial class CestUISearch : IDisposable
    {
        
        /// <summary>
        /// Starts as an empty Cest, so a caller whose user picked nothing still gets a non-null
        /// object.
        /// </summary>
        public Entity.Cest selectedObject { get; private set; }
        /// <summary>
        /// Static because the static FetchRows reads it; every open search window shares this value
        /// and filtraInativos.
        /// </summary>
        private static string searchCriteria;
        private static bool filtraInativos;
        private InfiniteSource infiniteSource;

        public CestUISearch(string filtro, bool ignoraInativos = false)
        {
            InitializeComponent();
            // Disposes whichever source is current when the window unloads.
            Unloaded += (o, e) => infiniteSource?.Dispose();
            this.selectedObject = new Entity.Cest();

            txtBuscar.Text = filtro;
            filtraInativos = ignoraInativos;
            gridControl.ShowLoadingPanel = false;
            txtBuscar.Focus();
            // A non-empty initial filter runs the search at once; otherwise the grid stays empty
            // until the user searches.
            if (filtro.Length > 0) callBuscar();

            this.PreviewKeyUp += new KeyEventHandler(HandleEsc);
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                this.Close();
        }

        public void Dispose()
        {
            this.Close();
        }

        private void callBuscar()
        {
            // Captured once per search, so later typing does not change the pages the current
            // source fetches.
            searchCriteria = txtBuscar.getStringValue();
            gridControl.ShowLoadingPanel = false;
            var source = new InfiniteSource { ElementType = typeof(Entity.Cest) };
            source.FetchRows += (o, e) =>
            {
                var result = FetchRows(e);
                e.Result = result.Rows;
                e.HasMoreRows = result.HasMoreRows;
            };
            gridControl.ItemsSource = source;
            // The old source is disposed only after the grid has switched to the new one.
            infiniteSource?.Dispose();
            infiniteSource = source;
        }

        static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            var orders = CestBLL.list(searchCriteria, filtraInativos, e.getOrderBy(""), e.Skip, Entity.Login.get.User.Linhas);
            // The page size is the user's Linhas setting, and a full page means more rows may
            // follow: with 50, a page of 50 asks for another fetch and a page of 37 ends the list.
            return new FetchRowsResult(orders.ToArray(), orders.Count.Equals(Entity.Login.get.User.Linhas));
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            callBuscar();
        }

        private void selectedRowDataGrid()
        {
            try
            {
                if (tableView1.Grid.GetSelectedRowHandles().Length != 1)
                    throw new ExceptionFP("Selecione um registro");

                // Reads the display text of the first column in the single selected row and parses
                // it as the record's Guid.
                string celula = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();

                if (celula != null)
                    this.selectedObject = CestBLL.get(Guid.Parse(celula));

                // Hides instead of closing, so the window and selectedObject stay available to the
                // caller.
                this.Hide();
            }
            catch (ExceptionFP EX)
            {
                // ExceptionFP messages go to the status bar; any other error opens a message box.
                bStatus.Content = EX.getExceptionMessage();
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
            this.Close();
        }

        private void btnSelecoinar_Click(object sender, RoutedEventArgs e)
        {
            selectedRowDataGrid();
        }
    }
}
