/*
 * Shows variation types in a grid that loads rows page by page, filtered by the name typed in the
 * search box, and lets the user create, edit or delete them. updateLinq checks the view
 * permission, copies the search text into the static strNome and binds a new InfiniteSource. Each
 * time the grid needs more rows, that source's FetchRows handler calls the static FetchRows, which
 * pages through TipoVariacaoBLL.list using the user's row count. Every action catches its
 * exception and shows the message in the parent window's bResult, so winPai must be set through
 * the Principal constructor.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MibeVio.Estoque.VarianteUIs
{
    /// <summary>
    /// Lógica interna para TipoVariacao_View.xaml
    /// </summary>
    public partial class TipoVariacao_View : UserControl
    {

        /// <summary>
        /// Set only by the Principal constructor; the parameterless constructor leaves it null, and
        /// every catch block writes to it.
        /// </summary>
        Principal winPai;

        /// <summary>
        /// Static so the static FetchRows can read it; it is shared by all instances of this view
        /// and changes only when updateLinq runs.
        /// </summary>
        static String strNome;
        InfiniteSource infiniteSource;
        public TipoVariacao_View()
        {
            InitializeComponent();
        }

        public TipoVariacao_View(Principal pai)
        {
            App.valCurrentUserActive();
            InitializeComponent();


            winPai = pai;
            this.Unloaded += delegate { infiniteSource?.Dispose(); };

            strNome = String.Empty;

            // EditorLocalizer.Active is a static property, so this prompt text applies to every
            // DevExpress editor once this view has been built.
            EditorLocalizer.Active = new LocalizerLookUpSearch();
            this.updateLinq();

        }

        /// <summary>
        /// Keeps all default editor strings from the base table and replaces only the lookup filter
        /// prompt.
        /// </summary>
        public class LocalizerLookUpSearch : EditorLocalizer
        {
            protected override void PopulateStringTable()
            {
                base.PopulateStringTable();

                this.AddString(EditorStringId.LookUpFilterPrompt, "Pesquisar por nome ou código");
            }
        }


        public void updateLinq()
        {
            try
            {
                // Runs before a new source is built, so if it throws, the grid keeps its current
                // source and only the message appears in bResult.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarTipoVariacao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                strNome = txtSearch_Nome.Text;

                InfiniteSource source = new InfiniteSource() { ElementType = typeof(TipoVariacao) };
                source.FetchRows += delegate (object o, FetchRowsEventArgs e) {
                    FetchRowsResult result = FetchRows(e);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };
                gridControl.ItemsSource = source;
                // The grid is pointed at the new source first, so it never holds a disposed one.
                infiniteSource?.Dispose();
                infiniteSource = source;
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// e.Skip is the number of rows already loaded and Linhas is the page size: with Linhas =
        /// 50, a page of 50 reports more rows and a page of 30 ends loading; if exactly 50 rows
        /// remain, one more fetch returns 0 and then stops.
        /// </summary>
        static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            var order = e.getOrderBy("");

            var list = TipoVariacaoBLL.list(strNome, e.Skip, Login.get.User.Linhas, order);
            object[] values = list.ToArray();
            var result = new FetchRowsResult(values, list.Count == Login.get.User.Linhas);
            return result;
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                TipoVariacaoUI winTipoVariacaoUI = new TipoVariacaoUI();
                winTipoVariacaoUI.Show();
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
                // Reads the Ide column of the selected row; if the row check throws, the catch
                // shows the message and no window opens.
                TipoVariacaoUI winTipoVariacaoUI = new TipoVariacaoUI(TipoVariacaoBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow("Ide")));
                winTipoVariacaoUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e) => callEdit();

        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e) => this.callEdit();

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Checked before bResult is cleared, so a block leaves its own message in bResult.
                CommonBLL.verifBlockedByModoBridge();

                winPai.bResult.Content = String.Empty;

                PermissionValidatorBLL.valPermissao(Tela.TipoVariacao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                // The row's Nome is the message text and the question is the caption; the Ide is
                // validated only after OK.
                if (WinUIMessageBox.Show(Window.GetWindow(this), gridControl.getStringValueFromSelectedItem("Nome"), "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK))
                {
                    TipoVariacaoBLL.delWithTransaction(gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
                    // Rebuilds the source so the deleted row leaves the grid.
                    this.updateLinq();
                }

            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }


        }

        /// <summary>
        /// Enter runs the same search as the Buscar button.
        /// </summary>
        private void txtSearch_Nome_PreviewKeyDown(object sender, KeyEventArgs e) { if (e.Key.Equals(Key.Return)) this.updateLinq(); }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => this.updateLinq();

        private void biHome_ItemClick(object sender, ItemClickEventArgs e) => winPai.documentFrame.Navigate(new Produto_View(winPai));
    }
}
