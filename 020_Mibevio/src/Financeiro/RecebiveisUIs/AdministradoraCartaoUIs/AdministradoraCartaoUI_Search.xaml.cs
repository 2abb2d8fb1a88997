/*
 * Shows a card-administrator picker window whose grid pages active records from
 * AdministradoraCartaoBLL.listOnlyAtivos on demand through a DevExpress InfiniteSource. Each
 * search builds a new source, disposes the previous one, and freezes the search text into a static
 * field that the static FetchRows reads for every page. Choosing a row by double-click, the select
 * button or Enter loads the full record into selectedObject and hides the window. Arrow keys move
 * focus between the search box and the first grid row.
 */
using DevExpress.Xpf.Grid;

using Entity;

using System;
using System.Windows;
using System.Windows.Input;

using Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators;
using DevExpress.Xpf.Editors;
using Util.Extensions;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using System.Windows.Controls;

namespace MibeVio.Financeiro.RecebiveisUIs.AdministradoraCartaoUIs
{
    public partial class AdministradoraCartaoUI_Search : DXRibbonWindow, IDisposable
    {
        /// <summary>
        /// Starts as an empty AdministradoraCartao, so a caller that closes the window without
        /// choosing gets an empty object rather than null.
        /// </summary>
        public AdministradoraCartao selectedObject { get; private set; }
        /// <summary>
        /// The Pix filter and both hide flags are static so the static FetchRows can read them;
        /// every instance of this window shares them, and the last constructor call sets them.
        /// </summary>
        private static FiltrarTipoPix filtrarPix;
        private static bool ocultaPixSaque;
        private static bool ocultaPixTroco;
        private DevExpress.Xpf.Data.InfiniteSource infiniteSource;

        public AdministradoraCartaoUI_Search(string filtro, FiltrarTipoPix filtrarAdministradoraPix = FiltrarTipoPix.TODOS, bool ocultarPixSaque = true, bool ocultarPixTroco = false)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            InitializeComponent();
            // Disposes whichever source is current when the window unloads; earlier sources are
            // disposed as each search replaces them.
            Unloaded += (o, e) => infiniteSource?.Dispose();

            this.txtBuscar.Text = filtro;
            filtrarPix = filtrarAdministradoraPix;
            selectedObject = new AdministradoraCartao();
            ocultaPixSaque = ocultarPixSaque;
            ocultaPixTroco = ocultarPixTroco;

            this.gridControl.ShowLoadingPanel = false;

            // Loads the first page right away using the filter text passed in.
            callBuscar();

            if (filtro.isEmpty())
                this.txtBuscar.focusAndSelectAll();
        }

        public void Dispose()
        {
            this.Close();
        }

        private void callBuscar()
        {
            // The text is copied here, so edits in the box have no effect on later page fetches
            // until the next search.
            searchCriteria = this.txtBuscar.EditValue?.ToString() ?? string.Empty;
            var source = new DevExpress.Xpf.Data.InfiniteSource();
            source.ElementType = typeof(AdministradoraCartao);
            source.FetchRows += (o, e) =>
            {
                var res = FetchRows(e);
                e.Result = res.Rows;
                e.HasMoreRows = res.HasMoreRows;
            };
            this.gridControl.ItemsSource = source;
            // The old source is disposed only after the grid has switched to the new one.
            infiniteSource?.Dispose();
            infiniteSource = source;
        }
        static string searchCriteria;
        static DevExpress.Xpf.Data.FetchRowsResult FetchRows(DevExpress.Xpf.Data.FetchRowsEventArgs e)
        {
            var res = BLL.AdministradoraCartaoBLL.listOnlyAtivos(searchCriteria, e.getOrderBy(), e.Skip, Login.get.User.Linhas, filtrarPix, ocultaPixSaque, ocultaPixTroco);
            var items = res.ToArray();
            // More pages are requested only when a full page came back: with Linhas = 50, 50 rows
            // trigger another fetch and 37 rows stop paging; an exact multiple costs one extra
            // fetch returning zero rows.
            return new DevExpress.Xpf.Data.FetchRowsResult(items, res.Count == Login.get.User.Linhas, null);
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            this.callBuscar();
        }

        void selectedRowDataGrid()
        {
            try
            {
                // Exactly one selected row is required; this message goes to the status bar
                // through the ExceptionFP catch, while any other error opens a message box.
                if (this.tableView1.Grid.GetSelectedRowHandles().Length != 1) throw new Util.Exceptions.ExceptionFP("Selecione um registro");
                // The id is the display text of the grid's first column in the selected row.
                var id = this.gridControl.GetCellDisplayText(int.Parse(this.tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), this.tableView1.Grid.Columns[0]).ToString();
                if (id != null)
                    this.selectedObject = BLL.AdministradoraCartaoBLL.getFull(id.toInt(), Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.TODOS);

                // Hide keeps the window object alive, so selectedObject can still be read after
                // selection.
                this.Hide();
            }
            catch (Util.Exceptions.ExceptionFP te)
            {
                this.bStatus.Content = te.getExceptionMessage();
            }
            catch (Exception te)
            {
                MessageBox.Show(te.getExceptionMessage());
            }
        }

        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            selectedRowDataGrid();
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnSelecoinar_Click(object sender, RoutedEventArgs e)
        {
            selectedRowDataGrid();
        }

        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                Close();
        }

        private void txtBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                this.callBuscar();
            else if (e.Key.Equals(Key.Down))
            {
                // Down in the search box moves focus to the grid and selects its first row;
                // gridControl_PreviewKeyDown does the reverse.
                gridControl.Focus();
                this.gridControl.View.MoveFirstRow();
                this.gridControl.SelectItem(0);
                e.Handled = true;
            }
        }

        private void gridControl_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Return))
                    selectedRowDataGrid();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void gridControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Up on row 0 sends focus back to the search box, before the grid handles the key
                // itself.
                if (e.Key.Equals(Key.Up) && this.tableView1.FocusedRowHandle.isZero())
                    this.txtBuscar.Focus();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

    }
}
