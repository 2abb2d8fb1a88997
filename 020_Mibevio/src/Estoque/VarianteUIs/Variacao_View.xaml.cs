/*
 * Shows variations in a grid that loads rows page by page, filtered by the name in the search box
 * and by the variation type picked in a combo box, with create, edit and delete actions. The
 * constructor fills the combo with all variation types plus an extra entry at index 0, then runs
 * the first search. Both filters live in static fields that the static FetchRows reads on every
 * fetch; strNome changes only when updateLinq runs, while tipoVariacao changes as soon as the
 * combo selection changes. Errors from each action are written to the parent window's bResult
 * instead of being thrown.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MibeVio.Estoque.VarianteUIs
{
    /// <summary>
    /// Lógica interna para Variacao_View.xaml
    /// </summary>
    public partial class Variacao_View : UserControl
    {
        Principal winPai;

        /// <summary>
        /// Shared by all instances and read by FetchRows on every fetch; the constructor resets it
        /// to a new TipoVariacao.
        /// </summary>
        public static Entity.TipoVariacao tipoVariacao = new Entity.TipoVariacao();
        public static List<Entity.Variacao> listVariacaoes = new List<Entity.Variacao>();

        /// <summary>
        /// Static so the static FetchRows can read it; set only by updateLinq.
        /// </summary>
        static String strNome;
        InfiniteSource infiniteSource;

        public Variacao_View()
        {
            InitializeComponent();
        }

        public Variacao_View(Principal pai)
        {
            App.valCurrentUserActive();
            InitializeComponent();

            winPai = pai;
            this.Unloaded += delegate { infiniteSource?.Dispose(); };

            strNome = String.Empty;

            tipoVariacao = new Entity.TipoVariacao();

            var listTipoVariacao = BLL.TipoVariacaoBLL.listAll();
            // Puts a TipoVariacao with default values first, so the combo offers a choice besides
            // the stored types.
            listTipoVariacao.Insert(0, new Entity.TipoVariacao());
            cbxTipoVariacao.ItemsSource = listTipoVariacao;
            cbxTipoVariacao.RefreshData();

            this.updateLinq();

        }

        public void updateLinq()
        {
            try
            {
                // If this throws, no new source is built and the grid keeps its rows.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarVariacao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                strNome = txtSearch_Nome.Text;

                // A new source is created on every search; the one it replaces is disposed, and the
                // current one is disposed when the view unloads.
                InfiniteSource source = new InfiniteSource() { ElementType = typeof(Variacao) };
                source.FetchRows += delegate (object o, FetchRowsEventArgs e) {
                    FetchRowsResult result = FetchRows(e);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };
                gridControl.ItemsSource = source;
                infiniteSource?.Dispose();
                infiniteSource = source;
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            var order = e.getOrderBy("");

            // Paging works as in the variation type list: with Linhas = 50, a full page of 50 asks
            // the grid for more, and any shorter page ends loading. The type filter is read here
            // at fetch time, so a combo change also affects later pages of the current source.
            var list = VariacaoBLL.list(strNome, e.Skip, Login.get.User.Linhas, tipoVariacao, order);
            object[] values = list.ToArray();
            var result = new FetchRowsResult(values, list.Count == Login.get.User.Linhas);
            return result;
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                VariacaoUI winVariacaoUI = new VariacaoUI();
                winVariacaoUI.Show();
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
                // Loads the full record by the selected row's Ide before opening the editor; a
                // failed row check goes to bResult.
                VariacaoUI winVariacaoUI = new VariacaoUI(VariacaoBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow("Ide")));
                winVariacaoUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();

            }
        }
        private void biEdit_ItemClick(object sender, ItemClickEventArgs e) => callEdit();

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                CommonBLL.verifBlockedByModoBridge();

                // Cleared only after the bridge check passes, so a block leaves its own message.
                winPai.bResult.Content = String.Empty;

                PermissionValidatorBLL.valPermissao(Tela.Variacao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                // Unlike the type list, the name is read with the row check, so the dialog does
                // not open when no valid row is selected.
                if (WinUIMessageBox.Show(Window.GetWindow(this), gridControl.getStringValueFromSelectedItemAndValidateRow("Nome"), "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel).Equals(MessageBoxResult.OK))
                {
                    VariacaoBLL.delWithTransaction(gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
                    // Reloads the grid after the delete.
                    this.updateLinq();
                }

            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => this.updateLinq();

        private void biHome_ItemClick(object sender, ItemClickEventArgs e) => winPai.documentFrame.Navigate(new Produto_View(winPai));

        private void txtSearch_Nome_PreviewKeyDown(object sender, KeyEventArgs e) { if (e.Key.Equals(Key.Return)) this.updateLinq(); }
        /// <summary>
        /// Any key pressed in the combo opens its popup.
        /// </summary>
        private void ComboBoxEdit_PreviewKeyDown(object sender, KeyEventArgs e) => ((DevExpress.Xpf.Editors.ComboBoxEdit)sender).IsPopupOpen = true;

        private void cbxTipoVariacao_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Only stores the filter and moves focus; the grid is rebuilt when Buscar or Enter
            // runs updateLinq.
            tipoVariacao = (Entity.TipoVariacao)cbxTipoVariacao.SelectedItem;
            btnBuscar.Focus();
        }

        /// <summary>
        /// Double-clicking a row opens the same editor as the Edit button.
        /// </summary>
        private void tableView1_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e) => callEdit();
    }

}
