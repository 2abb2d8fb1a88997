/*
 * Lists CFOP records in a grid that loads pages on demand, filtered by the text captured from the
 * name search box. Nothing loads when the view opens; a search by the Enter key or the button
 * calls updateLinq, which checks permission, stores the text in the static searchCriterio and
 * replaces the grid's InfiniteSource. The infiniteSource field tracks the current source, so it
 * can be disposed when it is replaced or when the view unloads. Edit and delete read the selected
 * row's code from the grid's first column as display text and parse it to an int for CfopBLL.
 */
using BLL;
using DevExpress.Data.Linq;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators;
using System;
using System.Windows;
using System.Windows.Input;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Interaction logic for CfopView.xaml
    /// </summary>
    public partial class CfopView
    {
        Principal winPai;
        static string searchCriterio;
        LinqInstantFeedbackSource linq = new DevExpress.Data.Linq.LinqInstantFeedbackSource();
        /// <summary>
        /// Tracks the source the grid is using; it is null until the first search.
        /// </summary>
        DevExpress.Xpf.Data.InfiniteSource infiniteSource;

        public CfopView(Principal p)
        {
            App.valCurrentUserActive(Login.get.TipoSerial);

            InitializeComponent();

            this.winPai = p;
            searchCriterio = string.Empty;
            // The constructor does not call updateLinq, so the grid stays empty until the user
            // searches.
            gridControl.ShowLoadingPanel = false;
            this.Unloaded += (o, e) =>
            {
                // Guards the case where the view unloads before any search was made.
                if (infiniteSource != null)
                    infiniteSource.Dispose();
            };
        }

     
        

        public void updateLinq()
        {
            try
            {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarCfop, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                searchCriterio = txtSearch_Nome.Text;

                var source = new DevExpress.Xpf.Data.InfiniteSource() { ElementType = typeof(Cfop) };
                // The field is updated to the new source before the previous one is disposed, so
                // the Unloaded handler never disposes an already disposed source.
                var previous = infiniteSource;
                source.FetchRows += (o, e) =>
                {
                    var r = FetchRows(e);
                    e.Result = r.Rows;
                    e.HasMoreRows = r.HasMoreRows;
                };
                gridControl.ItemsSource = source;
                infiniteSource = source;
                if (previous != null)
                    previous.Dispose();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        static DevExpress.Xpf.Data.FetchRowsResult FetchRows(DevExpress.Xpf.Data.FetchRowsEventArgs e)
        {
            var t = CfopBLL.list(searchCriterio, e.getOrderBy(), e.Skip, Login.get.User.Linhas);
            var v = t.ToArray();
            // A page exactly Linhas long signals more rows; with Linhas = 30, 30 rows ask for
            // another fetch and 12 end paging.
            return new DevExpress.Xpf.Data.FetchRowsResult(v, t.Count == Login.get.User.Linhas);
        }

        private void validSelectedRow()
        {
            if (gridControl.GetSelectedRowHandles().Length != 1)
                throw new Exception("Selecione um registro.");
        }

        private void biNew_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                var pw = new CfopUI();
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
                // Depends on the code being in Columns[0]: moving that column changes which text
                // is parsed. Text that is not a number makes int.Parse throw, and the catch shows
                // the message.
                string regs = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();

                var pw = new CfopUI(CfopBLL.get(int.Parse(regs)));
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

        private void biDelete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                CommonBLL.verifBlockedByModoBridge();
                validSelectedRow();

                PermissionValidatorBLL.valPermissao(Tela.CFOP, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

                // Column positions matter here too: Columns[0] must hold the numeric code and
                // Columns[1] the name shown in the prompt.
                string codigo = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();
                string razao = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[1]).ToString();

                if (WinUIMessageBox.Show(Window.GetWindow(this), codigo + " - " + razao, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None) == MessageBoxResult.OK)
                {
                    // The delete runs right after confirmation; unlike the CEST view, no log entry
                    // is saved and permission is checked only once, before the prompt.
                    CfopBLL.del(int.Parse(codigo));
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

        private void TableView1_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            callEdit();
        }

        private void biImportar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                Estoque.CfopUIs.CfopImportUI pw = new CfopUIs.CfopImportUI();
                pw.Show();
            }
            catch (Exception ex)
            {
                // Errors here go through winPai.setResult, whereas the other handlers set
                // bResult.Content directly.
                winPai.setResult(ex.getExceptionMessage());
            }
        }
    }
}
