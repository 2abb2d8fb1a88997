/*
 * Shows Cor records in a grid that loads page by page, filtered by a name search, with buttons to
 * create, edit and delete records and to go back to the Produto view. updateLinq checks
 * permission, copies the search text into the static strNome, and gives the grid a new
 * InfiniteSource whose FetchRows callback pages through BLL.CorBLL.list with that text. Editing
 * and creating open a CorUI window that receives this view. Errors from every action go to the
 * status content of the parent Principal window.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Interaction logic for Cor_View.xaml
    /// </summary>
    public partial class Cor_View : UserControl
    {
        private Principal winPai;
        private static string strNome;
        private InfiniteSource currentSource;

        /// <summary>
        /// Leaves winPai unset, so the handlers that report errors through winPai.bResult need the
        /// Principal constructor.
        /// </summary>
        public Cor_View()
        {
            InitializeComponent();
        }

        public Cor_View(Principal p)
        {
            // Runs the user check before InitializeComponent, so a throw here stops the view from
            // being built.
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();
            winPai = p;
            strNome = string.Empty;
            // Sets the editor localizer for all DevExpress editors, not just this view, so every
            // search control shows the replaced find-button text.
            EditorLocalizer.Active = new LocalizerLookUpSearch();
        }
             
        public void updateLinq()
        {
            try
            {
                // The permission check runs first: if it throws, the search text, the grid source
                // and the current source all stay as they were.
                BLL.PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarCor, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                // strNome is static because the static FetchRows can read only static state. Every
                // fetch, including later scroll fetches, uses the text from the last search.
                strNome = txtSearch_Nome.Text;

                var source = new InfiniteSource { ElementType = typeof(Cor) };
                // A single Unloaded handler disposes whichever source is current when the view
                // unloads; a replaced source is disposed as soon as the new one is in place.
                Unloaded -= disposeCurrentSource;
                Unloaded += disposeCurrentSource;
                source.FetchRows += (o, e) =>
                {
                    var result = FetchRows(e);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };
                gridControl.ItemsSource = source;
                currentSource?.Dispose();
                currentSource = source;
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }         
        }

        private void disposeCurrentSource(object sender, RoutedEventArgs e)
        {
            currentSource?.Dispose();
        }

        /// <summary>
        /// One page has Login.get.User.Linhas rows, and e.Skip sets the offset. HasMoreRows is true
        /// only when the page came back full: with Linhas 50, a 50-row page asks for more and a
        /// 37-row page ends loading. A last page of exactly 50 leads to one more fetch, which
        /// returns no rows.
        /// </summary>
        static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            var collection = BLL.CorBLL.list(strNome, e.getOrderBy(), e.Skip, Login.get.User.Linhas);

            var items = collection.ToArray();
            return new FetchRowsResult(items, collection.Count == Login.get.User.Linhas, null);
        }

        /// <summary>
        /// Throws unless exactly one row is selected, so both no selection and a multi-row
        /// selection are refused.
        /// </summary>
        private void validSelectedRow()
        {
            if (gridControl.GetSelectedRowHandles().Length != 1) throw new Util.Exceptions.ExceptionFP("Selecione um registro.");
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                CorUI tl = new CorUI(this);
                tl.Show();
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
                // Loads the record by the Ide of the selected row before opening the editor, so
                // the window gets current data rather than the grid row.
                CorUI tl = new CorUI(BLL.CorBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow()), this);
                tl.Show();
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

        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callEdit();
        }

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The checks run in order: bridge-mode block, single selection, then Apagar
                // permission. Any failure goes to the catch before the confirmation box appears.
                BLL.CommonBLL.verifBlockedByModoBridge();
                validSelectedRow();
                // Clears the old status first, so after a successful delete no earlier error stays
                // shown.
                winPai.bResult.Content = string.Empty;
                BLL.PermissionValidatorBLL.valPermissao(Tela.Cor, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                string Codigo = gridControl.getStringValueFromSelectedItem("Codigo");
                string Nome = gridControl.getStringValueFromSelectedItem("Nome");
                var result = WinUIMessageBox.Show(Window.GetWindow(this), Codigo + " - " + Nome, $"Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None);
                if (result.Equals(MessageBoxResult.OK))
                {
                    BLL.CorBLL.del(gridControl.getIdeFromSelectedItemAndValidateRow());
                    // Reloads the grid after a confirmed delete so the removed row disappears;
                    // Cancel leaves the grid unchanged.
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
            // Only Return starts a search; other keys pass on to the text box.
            if (e.Key == Key.Return) updateLinq();
        }
        
        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateLinq();
        }
        
        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            winPai.documentFrame.Navigate(new Produto_View(winPai));
        }

        //Substituição do Text
        public class LocalizerLookUpSearch : EditorLocalizer
        {
            /// <summary>
            /// Fills the default string table first and then overwrites one entry, so all other
            /// editor strings keep their default text.
            /// </summary>
            protected override void PopulateStringTable()
            {
                base.PopulateStringTable();
                AddString(EditorStringId.SearchControl_FindButtonContent, "Pesquisar por nome ou código");
            }
        }
    }
}
