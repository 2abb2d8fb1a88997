/*
 * Lists Ncm records in a DevExpress grid backed by an InfiniteSource that pages rows through
 * NcmBLL.list, filtered by the search box. updateGrid rebuilds the source for each search, delete
 * or closed edit window. It stores the search text in the static strNome, which the static
 * FetchRows reads. New, edit and double-click open NcmUI windows that hold this view and call
 * updateGrid when they close. Errors from the actions are written to the main window's status
 * label instead of propagating.
 */
using BLL;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Exceptions;

namespace MibeVio.Estoque.NcmUIs
{
    public partial class Ncm_View : UserControl
    {
        /// <summary>
        /// Main window; supplies the status label for errors and the frame used by biHome.
        /// </summary>
        Principal winPai;

        /// <summary>
        /// Static because FetchRows is static; holds the search text captured by the last
        /// updateGrid, and is shared by every Ncm_View instance.
        /// </summary>
        static string strNome;

        DevExpress.Data.Linq.LinqInstantFeedbackSource linq = new DevExpress.Data.Linq.LinqInstantFeedbackSource();

        /// <summary>
        /// Kept so updateGrid can unsubscribe the previous handler before adding one for the new
        /// source.
        /// </summary>
        RoutedEventHandler sourceUnloadedHandler;

        public Ncm_View(Principal p)
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();

            winPai = p;

            strNome = string.Empty;
        }

        public void updateGrid()
        {
            try
            {   
                // Any exception from here on leaves the grid on its previous source and shows the
                // message in the status label.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarNcm);
                // Captured once per refresh, so text typed afterwards only takes effect on the
                // next search.
                strNome = txtSearch_Nome.Text;
                
                InfiniteSource source = new InfiniteSource() { ElementType = typeof(Ncm) };
                // Only one Unloaded handler stays subscribed; it disposes the current
                // source.
                this.Unloaded -= sourceUnloadedHandler;
                sourceUnloadedHandler = delegate (object o, RoutedEventArgs e)
                {
                    source.Dispose();
                };
                this.Unloaded += sourceUnloadedHandler;

                source.FetchRows += delegate (object o, FetchRowsEventArgs e)
                {
                    var result = FetchRows(e);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };

                // The new source is attached before the old one is disposed, so the grid never
                // points at a disposed source.
                InfiniteSource oldSource = gridControl.ItemsSource as InfiniteSource;
                gridControl.ItemsSource = source;
                if (oldSource != null)
                    oldSource.Dispose();
            }
            catch (Exception i)
            {
                winPai.bResult.Content = i.getExceptionMessage();
            }
        }

        private static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // Each fetch asks for one page of Login.get.User.Linhas rows starting at e.Skip, in
            // the order the grid requests.
            var list = NcmBLL.list(strNome, e.getOrderBy(), e.Skip, Login.get.User.Linhas);
            object[] array = list.ToArray();

            // A full page means there may be more rows. With Linhas 50, a page of 50 triggers
            // another fetch and a page of 30 stops. If exactly 50 remain, one more fetch returns 0
            // rows and stops.
            return new FetchRowsResult(array, list.Count == Login.get.User.Linhas, null);
        }
        
        private void validSelectedRow()
        {
            // Both zero and several selected rows fail, and the caller's catch shows the message.
            if (gridControl.GetSelectedRowHandles().Length != 1)
                throw new Exception("Selecione um registro.");
        }

        // -- Controls -----//
        private void biNew_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                NcmUI form = new NcmUI(this);
                form.Show();
            }
            catch (Exception i)
            {
                winPai.bResult.Content = i.getExceptionMessage();
            }
        }

        private void callEdit() 
        {
            try
            {
                // The selected row's Ide is validated and the record is reread through NcmBLL
                // before editing, so the form shows stored data.
                NcmUI form = new NcmUI(NcmBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow("Ide")), this);
                
                form.Show();
            }
            catch (Exception i)
            {
                winPai.bResult.Content = i.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callEdit();
        }

        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = false;
        }

        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = true;
        }

        private void biDelete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                CommonBLL.verifBlockedByModoBridge();
                validSelectedRow();
                PermissionValidatorBLL.valPermissao(Tela.Ncm, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

                // Columns are read by position: column 0 must hold the record's Guid as display
                // text, and columns 1 and 2 the text shown in the confirmation.
                string ide = gridControl.GetCellDisplayText(int.Parse(gridControl.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();
                
                string desc1 = gridControl.GetCellDisplayText(int.Parse(gridControl.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[1]).ToString();
                string desc2 = gridControl.GetCellDisplayText(int.Parse(gridControl.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[2]).ToString();

                var result = WinUIMessageBox.Show(Window.GetWindow(this), desc1 + " - " + desc2, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    // Permission is checked again after the user confirms, right before logging
                    // and deleting.
                    PermissionValidatorBLL.valPermissao(Tela.Ncm, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                    LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Ncm.logApagou(desc1.ToString()));

                    NcmBLL.del(Guid.Parse(ide));
                    // Rebuilds the source so the removed row disappears from the grid.
                    updateGrid();
                }
            }
            catch (Exception i)
            {
                winPai.bResult.Content = i.getExceptionMessage();
            }
        }

        private void txtSearch_Nome_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the search box runs the same refresh as the search button.
            if (e.Key == Key.Return)
                updateGrid();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateGrid();
        }

        private void biHome_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Replaces this view in the main frame with the product list.
            winPai.documentFrame.Navigate(new Produto_View(winPai));
        }

        private void biImportar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                using (NcmImportUI form = new NcmImportUI())
                {
                    form.Show();
                }
            }
            catch (Exception i)
            {
                winPai.bResult.Content = i.getExceptionMessage();
            }
        }

        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            callEdit();
        }
        
    }
}
