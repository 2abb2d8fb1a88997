/*
 * Lists saved custom reports in a paged grid inside the parent window's document frame, with
 * search by name, create, edit, delete and a return to Impressao_View. A search copies the name
 * box into criteria and binds a new InfiniteAsyncSource. That source pages through
 * CustomReportBLL.listAsync using that criteria, the grid's sort and the user's Linhas. Caught
 * errors are written to the parent's bResult label.
 */
using BLL;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity;
using MibeVio.Configuracoes.ImpressaoUIs;
using Util.Collections;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static Entity.Keys;

namespace MibeVio.Configuracoes.CustomReportUIs
{
    /// <summary>
    /// Interação lógica para CustomReportView.xaml
    /// </summary>
    public partial class CustomReportView : UserControl
    {
        /// <summary>
        /// Parent window: supplies documentFrame for navigation and bResult, where every caught
        /// error message is shown.
        /// </summary>
        private Principal winPai;
        /// <summary>
        /// Name filter snapshotted at the last search; later page fetches read this field, so text
        /// typed afterwards has no effect until the next search.
        /// </summary>
        private string criteria;
        private RoutedEventHandler unloadedHandler;

        public CustomReportView(Principal p)
        {
            // These checks run before InitializeComponent, so if either throws, no UI is built.
            App.valCurrentUserActive(TIPO_SERIAL.NONE);
            CommonBLL.verifBlockedByModoBridge();

            InitializeComponent();
            winPai = p;
            criteria = string.Empty;
        }

        #region RibbonBar Events
        private void biHome_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new Impressao_View(winPai));
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        private void biNew_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // The editor opens maximized and non-modally with only this view, unlike callEdit,
                // which also passes a loaded report.
                CustomReportUI win = new CustomReportUI(this) { WindowState = WindowState.Maximized };
                win.Show();
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callEdit();

        private void biDelete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                winPai.bResult.Content = string.Empty;
                // Selection is read before the prompt; any failure here goes to the catch and
                // nothing is deleted.
                Guid selIde = gridControl.getIdeFromSelectedItemAndValidateRow("Ide");
                string selNome = gridControl.getStringValueFromSelectedItem("Nome");
                // Only an OK answer deletes; any other result leaves data and grid untouched.
                if (WinUIMessageBox.Show(Window.GetWindow(this), selNome, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK))
                {
                    CustomReportBLL.delTransaction(selIde);
                    // The grid gets a new source so the removed row disappears; the filter is
                    // re-read from the box.
                    updateGrid();
                }
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }
        #endregion

        #region Control Events
        private void btnBuscar_Click(object sender, RoutedEventArgs e) => updateGrid();

        private void TableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => callEdit();
        #endregion

        #region Grid
        private async Task<DevExpress.Xpf.Data.FetchRowsResult> FetchRowsAsync(DevExpress.Xpf.Data.FetchRowsAsyncEventArgs e)
        {
            List<CustomReport> issues = await CustomReportBLL.listAsync(criteria, customOrderBy(e), e.Skip, Login.@get.User.Linhas);

            object[] r = issues.ToArray();
            // More rows are reported only for a full page: with Linhas 50, a 50-row page triggers
            // a fetch at Skip 50, while 30 rows ends paging; an exact multiple costs one final
            // empty fetch.
            return new DevExpress.Xpf.Data.FetchRowsResult(r, issues.Count.Equals(Login.@get.User.Linhas), null);
        }

        /// <summary>
        /// Turns the grid's sort columns into a list, e.g. Nome ascending then Ide descending gives
        /// "Nome ASC, Ide DESC"; no sort gives an empty string.
        /// </summary>
        static string customOrderBy(DevExpress.Xpf.Data.FetchRowsAsyncEventArgs e)
        {
            if (e.SortOrder.Length.isGreaterThanZero())
            {
                string orderBy = string.Empty;

                foreach (var item in e.SortOrder)
                {
                    string propName = item.PropertyName;
                    // The separator is omitted only for the first column, while orderBy is still
                    // empty.
                    string divider = string.IsNullOrEmpty(orderBy) ? string.Empty : ", ";
                    orderBy += item.Direction.Equals(ListSortDirection.Ascending) ? $"{divider}{propName} ASC" : $"{divider}{propName} DESC";
                }
                return orderBy;
            }
            else
                return string.Empty;
        }

        internal void updateGrid()
        {
            // Snapshotting here makes every page of the new source use the same filter.
            criteria = txtSearch_Nome.Text;

            var source = new DevExpress.Xpf.Data.InfiniteAsyncSource() { ElementType = typeof(CustomReport) };
            // Each call replaces the Unloaded handler, so the current source is disposed when
            // the view unloads, and the previous source is disposed once replaced.
            this.Unloaded -= unloadedHandler;
            unloadedHandler = (o, e) => source.Dispose();
            this.Unloaded += unloadedHandler;
            source.FetchRows += (o, e) => { e.Result = FetchRowsAsync(e); };
            // The old source is taken before the swap and disposed after it, so the grid is never
            // bound to a disposed source.
            var oldSource = gridControl.ItemsSource as DevExpress.Xpf.Data.InfiniteAsyncSource;
            gridControl.ItemsSource = source;
            oldSource?.Dispose();
        }

        private void txtSearch_Nome_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return)) updateGrid();
        }  
        #endregion

        #region Methods

        private void callEdit()
        {
            try
            {
                // The report is reloaded by Ide through CustomReportBLL.get rather than taken from
                // the row.
                Guid selIde = gridControl.getIdeFromSelectedItemAndValidateRow("Ide");
                CustomReportUI win = new CustomReportUI(CustomReportBLL.get(selIde), this);
                win.Show();
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }
        #endregion
    }
}
