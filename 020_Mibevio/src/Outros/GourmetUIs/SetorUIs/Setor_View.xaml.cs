/*
 * A page shown inside the Principal window that lists Setor records in a grid, with search, new,
 * edit, delete and navigation back home. The constructor gives the grid no source; the grid fills
 * when updateGrid runs from a search, a delete or a closed editor. updateGrid installs an
 * infinite-scroll source whose FetchRows callback pages through SetorBLL.list using
 * searchCriteria. New and edit open SetorUI with this view as its parent, so closing the editor
 * refreshes the grid. Errors from the ribbon actions appear in the parent's bResult.
 */
using DevExpress.Data.Linq;
using DevExpress.Xpf.WindowsUI;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Bars;
using DAL;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System;

namespace MibeVio.Outros.GourmetUIs.SetorUIs
{
    public partial class Setor_View : UserControl
    {
        Principal winPai;
        LinqInstantFeedbackSource linq = new LinqInstantFeedbackSource();
        string searchCriteria = string.Empty;
        InfiniteSource infiniteSource;
        public Setor_View(Principal p)
        {
            // The active-user check runs before the page's controls are created.
            App.valCurrentUserActive(Entity.Keys.TIPO_SERIAL.AppGourmet);
            InitializeComponent();
            winPai = p;
            // Disposes whichever source updateGrid installed last.
            Unloaded += (o, e) => { infiniteSource?.Dispose(); };
            txtSearch_Nome.Focus();
        }

        public void updateGrid()
        {
            // Each refresh replaces the grid source and disposes the one it replaces;
            // AreSourceRowsThreadSafe lets the grid read fetched rows off the UI thread.
            InfiniteSource source = new InfiniteSource { ElementType = typeof(Entity.Setor), AreSourceRowsThreadSafe = true };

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
            // A result exactly Linhas long tells the grid to request another page at the next
            // Skip. For example, with Linhas 50, receiving 50 rows leads to a request at Skip 50,
            // and receiving 12 rows stops the scroll.
            return new FetchRowsResult(queryResult.ToArray(), queryResult.Count == Login.get.User.Linhas);
        }

        void validSelectedRow()
        {
            // Edit and delete act on exactly one selected row. With none or several selected, this
            // message appears in bResult.
            if (tableView1.Grid.GetSelectedRowHandles().Length != 1) throw new Exception("Selecione um registro.");
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Passing this view makes the editor call updateGrid when it closes.
                SetorUI setor = new SetorUI(this);
                setor.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Replaces this page in the parent's frame with the Gourmet_View page.
                winPai.documentFrame.Navigate(new Gourmet_View(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        void callEdit()
        {
            try
            {
                validSelectedRow();
                // The first column's display text is parsed as the record's Guid, and the editor
                // receives a fresh copy of the record from SetorBLL.get.
                string value = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();
                SetorUI setor = new SetorUI(BLL.SetorBLL.get(Guid.Parse(value)), this);
                setor.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            callEdit();
        }

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                validSelectedRow();
                // The delete permission is checked after the selection rule and before the
                // confirmation box is shown.
                BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Setor, TipoPermissionEnumerator.Apagar, null);
                var obj = gridControl.getSelectedItem<Entity.Setor>();
                var r = WinUIMessageBox.Show(Window.GetWindow(this), String.Format("Código: {0} - Nome: {1}", obj.Codigo, obj.Nome), "Tem certeza que deseja remover este setor?", MessageBoxButton.OKCancel);
                // Only OK deletes the record. The log entry is written after the delete, and
                // rebuilding the grid removes the deleted row from view.
                if (r == MessageBoxResult.OK)
                {
                    BLL.SetorBLL.delTransaction(obj.Ide);
                    BLL.LogBLL.save(TipoPermissionEnumerator.Apagar, Entity.Tela.Setor.logApagou(String.Format("Ide: {0} Código: {1} Setor: {2}", obj.Ide, obj.Codigo, obj.Nome)), Entity.Tela.Setor);
                    updateGrid();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }

        }

        private void callBuscar()
        {
            // Normalises a null text to an empty string before it becomes the query filter.
            if (string.IsNullOrEmpty(txtSearch_Nome.Text))
                searchCriteria = string.Empty;
            else
                searchCriteria = txtSearch_Nome.Text.ToString();
            updateGrid();
        }
        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            callBuscar();
        }

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                callBuscar();
            }
        }

        private void TableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            callEdit();
        }
    }
}
