/*
 * Lists CEST records in a grid that loads pages on demand, filtered by the text in the name search
 * box. updateLinq checks the view permission, copies the search text into the static strNome and
 * swaps in a new InfiniteSource; that source's fetch handler calls the static FetchRows, which
 * reads strNome and asks CestBLL for one page. The toolbar buttons open the create, edit and
 * import windows, or delete the selected row and then rebuild the source. Any error from these
 * actions is caught and shown as text in the parent window's bResult.
 */
using BLL;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Interaction logic for CestView.xaml
    /// </summary>
    public partial class CestView
    {
        /// <summary>
        /// Parent window, used to navigate away and to show error messages in its bResult.
        /// </summary>
        private readonly Principal winPai;
        /// <summary>
        /// Static because the static FetchRows reads it; it holds the search text captured by the
        /// last updateLinq call, not the live text box value.
        /// </summary>
        private static string strNome;

        public CestView(Principal p)
        {
            // Runs before InitializeComponent and outside any try, so if it throws, the exception
            // reaches whoever creates the view.
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();
            this.winPai = p;

            strNome = string.Empty;
            // First load; the search box is still empty at this point.
            updateLinq();
            // The source swapped in last is disposed when the view leaves the visual tree.
            Unloaded += (o, e) => (gridControl.ItemsSource as InfiniteSource)?.Dispose();
        }

        public void updateLinq()
        {
            try
            {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarCest, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                // Captured before the source exists so that every page fetched by this source uses
                // the same filter.
                strNome = txtSearch_Nome.Text;

                gridControl.ShowLoadingPanel = false;
                var source = new InfiniteSource { ElementType = typeof(Cest) };

                var oldSource = gridControl.ItemsSource as InfiniteSource;
                // DevExpress raises this for each page as the user scrolls, passing the current
                // sort and the skip offset in e.
                source.FetchRows += (o, e) =>
                {
                    var r = FetchRows(e);
                    e.Result = r.Rows;
                    e.HasMoreRows = r.HasMoreRows;
                };

                gridControl.ItemsSource = source;
                // The old source is disposed only after the grid points at the new one, so the
                // grid never holds a disposed source.
                oldSource?.Dispose();
            }
            catch (Exception ex)
            {
                // Reached if the permission check throws; the grid keeps its previous source and
                // rows.
                gridControl.ShowLoadingPanel = false;
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            var t = CestBLL.list(strNome, false, e.getOrderBy(), e.Skip, Login.get.User.Linhas);
            var v = t.ToArray();
            // A full page means more may follow; with Linhas = 50, a page of 50 asks for another
            // fetch, while 37 ends paging. If the total is an exact multiple of 50, one last fetch
            // returns an empty page.
            return new FetchRowsResult(v, t.Count.Equals(Login.get.User.Linhas));
        }

        private void validSelectedRow()
        {
            // Zero or several selected rows both throw; each caller catches the message and shows
            // it in bResult.
            if (gridControl.GetSelectedRowHandles().Length != 1)
                throw new Exception("Selecione um registro.");
        }

        private void biNew_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                var pw = new CestUI();
                pw.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void callEdit()
        {
            try
            {
                validSelectedRow();
                // The Codigo value of the selected row is the key passed to CestBLL.get.
                var regs = gridControl.getStringValueFromSelectedItem(colCodigo.FieldName);

                var pw = new CestUI(CestBLL.get(regs, false));
                pw.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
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

                // Checked before the confirmation prompt, so a user without delete rights never
                // sees it.
                PermissionValidatorBLL.valPermissao(Tela.Cest, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

                var ide = gridControl.getStringValueFromSelectedItem("Ide");
                var codigo = gridControl.getStringValueFromSelectedItem("Codigo");
                var nome = gridControl.getStringValueFromSelectedItem("Nome");

                if (WinUIMessageBox.Show(Window.GetWindow(this), codigo + " - " + nome, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None) == MessageBoxResult.OK)
                {
                    PermissionValidatorBLL.valPermissao(Tela.Cest, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                    // The log entry is written before the delete call, so if CestBLL.del throws,
                    // the entry is still saved.
                    LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Cest.logApagou(codigo.ToString()), Tela.Cest);

                    CestBLL.del(ide.toGuid());
                    // Rebuilds the source, so the grid reloads from the first page with the last
                    // captured filter.
                    updateLinq();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void txtSearch_Nome_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                updateLinq();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateLinq();
        }

        private void biHome_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            winPai.documentFrame.Navigate(new Produto_View(winPai));
        }

        private void biImportar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                var pw = new CestImportUI();
                pw.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        private void tableView1_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e) => callEdit();

   
    }
}
