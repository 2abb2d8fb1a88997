/*
 * Modal search over permission groups that returns the chosen group through selObject. Callers use
 * it with using and ShowDialog. The constructor fills the grid at once with the filter it
 * receives. callBuscar copies the search text into filtro and attaches a DevExpress
 * LinqInstantFeedbackSource. Its GetQueryable handler builds the list from that stored filter, and
 * DismissQueryable disposes the data context kept in the event's Tag. Choosing a row by
 * double-click, Enter or the select button loads the full group and ends the dialog with
 * DialogResult true.
 */
using BLL;
using DevExpress.Data.Linq;
using Entity;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace MibeVio.Configuracoes.FuncionarioUIs.PermissaoUIs
{
    public partial class Permissao_GrupoUI_Search : DevExpress.Xpf.Core.ThemedWindow, IDisposable
    {
        private string filtro;

        /// <summary>
        /// Starts as an empty group, so callers reading it after a cancelled search get a blank
        /// object, not null.
        /// </summary>
        public Permissao_Grupo selObject { get; private set; }

        public Permissao_GrupoUI_Search(string filtro)
        {
            InitializeComponent();
            this.txtBuscar.EditValue = filtro;

            this.selObject = new Permissao_Grupo();
            this.callBuscar();

            txtBuscar.Focus();
        }

        private void callBuscar()
        {
            try
            {
                // The filter is captured here and not read from the textbox in the query handler.
                // A new search therefore needs callBuscar again to take effect.
                this.filtro = txtBuscar.Text;

                LinqInstantFeedbackSource linq = new LinqInstantFeedbackSource();
                // The grid identifies rows by the Ide column, the same column selectedRowDataGrid
                // reads back.
                linq.KeyExpression = "Ide";
                linq.GetQueryable += linq_GetQueryable;
                linq.DismissQueryable += linq_DismissQueryable;
                gridControl.ItemsSource = linq;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void linq_GetQueryable(object sender, GetQueryableEventArgs e)
        {
            ormDataContext c = new ormDataContext();
            e.QueryableSource = PermissaoGrupoBLL.list(this.filtro).AsQueryable();
            // Stored in Tag so linq_DismissQueryable can find and dispose this context when the
            // grid releases the query.
            e.Tag = c;
        }

        private void linq_DismissQueryable(object sender, GetQueryableEventArgs e)
        {
            (e.Tag as ormDataContext).Dispose();
        }

        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = false;
        }

        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = true;
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callBuscar();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
                throw;
            }
        }

        private void selectedRowDataGrid()
        {
            try
            {
                // Exactly one selected row is required; zero or several rows raise the message
                // shown in the status bar.
                if (gridControl.GetSelectedRowHandles().Length != 1)
                    throw new Util.Exceptions.ExceptionFP("Selecione um registro");

                Guid tmpIde = gridControl.getValueFromRow<Guid>(this.tableView1, "Ide");

                // Reloads the group by its Ide, so selObject holds the data from getJoin and not
                // the grid's row object.
                this.selObject = PermissaoGrupoBLL.getJoin(tmpIde);
                // Setting DialogResult ends the caller's ShowDialog; ExceptionFP messages go to
                // the status bar, and any other error opens a message box.
                this.DialogResult = true;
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
            // Enter re-runs the search with the current text; Down moves to the grid's first row,
            // so keyboard users can go on to select with Enter.
            if (e.Key == Key.Return)
                callBuscar();
            else if (e.Key == Key.Down)
                gridControl.selectFirstItem();
        }

        private void tableView1_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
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
            this.selectedRowDataGrid();
        }

        #region "Dispose"
        public void Dispose()
        {
        }
        #endregion
    }
}
