/*
 * Lets the user pick a price table from a grid and returns it through selectedObject with
 * DialogResult set to true. The grid is fed by a DevExpress instant-feedback source keyed on Ide.
 * Its GetQueryable handler supplies the tables the current user may see, passing showCostPrice
 * through, and its DismissQueryable handler disposes the data context stored in the event tag.
 * Double click, Enter and the select button all go through selectedRowDataGrid, which reloads the
 * full record by its Ide.
 */
using System;
using System.Data.Linq;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Entity;
using Util.Exceptions;
using BLL;

namespace MibeVio.Estoque.TabelaPrecoUIs {
    /// <summary>
    /// Lógica interna para TabelaPrecoUISearch.xaml
    /// </summary>
    public partial class TabelaPrecoUISearch : DXWindow, IDisposable {
        public TabelaPreco selectedObject { get; private set; }
        bool showCostPrice = false;

        #region INIT
        public TabelaPrecoUISearch(bool showcostprice = false) {
            InitializeComponent();
            // Starts as an empty table rather than null, so a caller that reads it after the
            // window closes without a selection gets an empty object.
            selectedObject = new TabelaPreco();
            showCostPrice = showcostprice;
            this.callBuscar();
        }
        #endregion INIT

        #region DATAGRID
        private void linq_GetQueryable(object sender, DevExpress.Data.Linq.GetQueryableEventArgs e) {
            ormDataContext dao = new ormDataContext();
            e.QueryableSource = TabelaPrecoBLL.listOnlyTabelaPermitida(showCostPrice, Login.get.User).AsQueryable();
            // The context is kept in Tag so that DismissQueryable can dispose the same instance.
            e.Tag = dao;
        }

        private void linq_DismissQueryable(object sender, DevExpress.Data.Linq.GetQueryableEventArgs e) => ((ormDataContext)e.Tag).Dispose();
        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e) => gridControl.ShowLoadingPanel = false;
        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e) => gridControl.ShowLoadingPanel = true;

        public void Dispose() { }
        #endregion

        #region FUNCTIONS
        private void callBuscar() {
            DevExpress.Data.Linq.LinqInstantFeedbackSource ifs = new DevExpress.Data.Linq.LinqInstantFeedbackSource();
            ifs.KeyExpression = "Ide";
            ifs.GetQueryable += new EventHandler<DevExpress.Data.Linq.GetQueryableEventArgs>(linq_GetQueryable);
            ifs.DismissQueryable += new EventHandler<DevExpress.Data.Linq.GetQueryableEventArgs>(linq_DismissQueryable);
            gridControl.ItemsSource = ifs;
        }

        private void selectedRowDataGrid() {
            try {
                // Both zero and several selected rows stop here, and the message is shown in
                // bStatus.
                if (!(tableView1.Grid.GetSelectedRowHandles().Length == 1)) throw new ExceptionFP("Selecione um registro");
                Guid ide = gridControl.getValueFromRow<Guid>(tableView1, "Ide", -1);
                selectedObject = BLL.TabelaPrecoBLL.get(ide);
                // Setting DialogResult only works if the window was shown with ShowDialog;
                // otherwise WPF throws, and the catch shows the message.
                DialogResult = true;
                this.Close();
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }
        #endregion FUNCTIONS

        #region INTERFACE
        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e) { selectedRowDataGrid(); }
        private void gridControl_PreviewKeyDown(object sender, KeyEventArgs e) { if (e.Key == Key.Return) selectedRowDataGrid(); }
        private void btnFechar_Click(object sender, RoutedEventArgs e) { this.Close(); }
        private void btnSelecoinar_Click(object sender, RoutedEventArgs e) { selectedRowDataGrid(); }

        private void DXWindow_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            if (e.Key.Equals(System.Windows.Input.Key.Escape)) {
                // Escape hides the window rather than closing it, and does nothing on a borderless
                // window.
                if (this.WindowStyle != System.Windows.WindowStyle.None)
                    this.Hide();
            }
        }

        private void DXWindow_Activated(object sender, EventArgs e) => gridControl.selectFirstItem();
        #endregion
    }
}
