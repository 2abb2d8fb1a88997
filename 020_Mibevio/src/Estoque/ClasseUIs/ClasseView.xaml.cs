/*
 * Lists the stock classes in a grid that loads pages on demand, filtered by name, and opens
 * ClasseUI to add or edit a class or deletes the selected one. updateLinq checks the view
 * permission, builds a new InfiniteSource whose FetchRows reads each page from ClasseBLL with the
 * search text taken at that moment, and puts it on the grid, disposing the source it replaces.
 * Edit and delete read the class code from the first grid column of the one selected row. A delete
 * ends by calling updateLinq, so the list reloads.
 */
using BLL;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity;
using static Entity.Keys;
using System;
using System.Windows;
using System.Windows.Controls;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace MibeVio.Estoque.ClasseUIs
{
    /// <summary>
    /// Interaction logic for ClasseView.xaml
    /// </summary>
    public partial class ClasseView : UserControl
    {
        /// <summary>
        /// Parent window: its bResult shows status and error messages, and its documentFrame takes
        /// the navigation home.
        /// </summary>
        private Principal winPai;
        /// <summary>
        /// Static; each search's source captures its value, so FetchRows pages with the filter of
        /// the view and search that built that source.
        /// </summary>
        private static String strNome;
        private InfiniteSource infiniteSource;

        public ClasseView(Principal p)
        {            
            App.valCurrentUserActive(TIPO_SERIAL.ESTOQUE);
            InitializeComponent();
            // The lambda reads the field when the view unloads, so whichever source is current
            // then is the one disposed.
            this.Unloaded += (o, e) => { infiniteSource?.Dispose(); };
            winPai = p;
            strNome = String.Empty;
        }

        public void updateLinq()
        {
            try
            {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarClasse, TipoPermissionEnumerator.Permitir);
                winPai.bResult.Content = String.Empty;
                strNome = txtSearch_Nome.Text;
                // A local copy, so this source's closure keeps this search's text even after a
                // later search changes strNome.
                String nome = strNome;

                InfiniteSource source = new InfiniteSource() { ElementType = typeof(Entity.Classe) };

                source.FetchRows += (o, e) =>
                {
                    var res = FetchRows(e, nome);
                    e.Result = res.Rows;
                    e.HasMoreRows = res.HasMoreRows;
                };
                gridControl.ItemsSource = source;
                // The replaced source is disposed here; the single Unloaded handler disposes the
                // current one when the view unloads.
                infiniteSource?.Dispose();
                infiniteSource = source;
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// A page counts as having more rows only when it comes back full: with Linhas 50 and 100
        /// matching classes, the fetches return 50, 50, then 0, and the empty third page ends the
        /// list.
        /// </summary>
        static FetchRowsResult FetchRows(FetchRowsEventArgs e, String nome)
        {
            var result = ClasseBLL.list(nome, e.getOrderBy(""), e.Skip, Login.get.User.Linhas);
            object[] rowArray = result.ToArray();
            return new FetchRowsResult(rowArray, result.Count == Login.get.User.Linhas, null);
        }

        private void validSelectedRow()
        {
            // Both no selection and several selected rows throw, and each caller shows the message
            // in bResult.
            if (!(tableView1.Grid.GetSelectedRowHandles().Length == 1))
                throw new Exception("Selecione um registro.");
        }

        private void biNew_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                var win = new ClasseUI(this);
                win.Show();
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
                // The code is the first column's display text parsed as an int; ClasseUI receives
                // the class with its photo and this view.
                String cod = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();
                var sub = ClasseBLL.getWithFoto(int.Parse(cod));
                var win = new ClasseUI(sub, this);
                win.Show();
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

        private void gridControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            callEdit();
        }

        private void biDelete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // The bridge check, the selection and the permission all come before the
                // confirmation, so nothing is asked when any of them fails.
                CommonBLL.verifBlockedByModoBridge();
                validSelectedRow();
                PermissionValidatorBLL.valPermissao(Tela.Classe, TipoPermissionEnumerator.Permitir, null);
                String cod = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();
                String codNome = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[1]).ToString();
                MessageBoxResult result = WinUIMessageBox.Show(Window.GetWindow(this), cod + " - " + codNome, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel, MessageBoxImage.None);
                if (result == MessageBoxResult.OK)
                {
                    // updateLinq builds a new source, so the grid reloads from its first page
                    // without the removed class.
                    ClasseBLL.del(int.Parse(cod));
                    updateLinq();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void txtSearch_Nome_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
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
    }
}
