/*
 * A window that builds a list of products to merge and picks one target product, then passes both
 * with the option flags to ProdutoBLL.mesclarProdutosTransaction. The list grows from a
 * multi-select product search and shrinks with Delete in the grid, with entries matched by Ide.
 * The target comes from the code box: Enter, leaving the box, or the arrow keys open search, grade
 * or variation dialogs. Every path that changes selProduto ends in fillItem, which rejects grade
 * products with no grade chosen and variant products, then rewrites the code box and name label.
 * Each handler catches its errors and shows them in bStatus.
 */
using DevExpress.Xpf.Bars;
using Entity;
using Entity.Configs;
using Entity.Parameter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Estoque.ProdutoUIs {
    /// <summary>
    /// Interação lógica para ProdutoMesclarUI.xaml
    /// </summary>
    public partial class ProdutoMesclarUI : DevExpress.Xpf.Core.ThemedWindow {

        #region Variavel
        /// <summary>
        /// Target product of the merge; an instance with no Codigo means nothing is chosen yet.
        /// </summary>
        private Produto selProduto;
        /// <summary>
        /// Products merged into selProduto, shown in gridProdutoMesclar and compared by Ide when
        /// adding or removing.
        /// </summary>
        private List<Produto> produtosMesclar;
        private readonly SuperBuscaProdutoParameter superBuscaProdutoParameter;
        #endregion Variavel

        #region Metodo
        public ProdutoMesclarUI(List<Produto> produtos) {
            valInitialize();
            InitializeComponent();

            // One parameter object is shared by both product search dialogs this window opens.
            superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);

            cbEfetivacao.fillByCharEnum<Movimento.TIPO_CONTAGEM>();

            clearForm();

            // Must follow clearForm, which replaces the list with an empty one. Since the caller's
            // list is kept by reference, later adds and removes also change it.
            produtosMesclar = produtos;
            selProduto = new Produto();
            refreshGrid();
        }

        private void valInitialize() {
            App.valCurrentUserActive();
            BLL.CommonBLL.verifBlockedByModoBridge();

            BLL.PermissionValidatorBLL.valPermissao(Tela.MesclarProduto, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
        }

        private void clearForm() {
            bStatus.resetContent();

            produtosMesclar = new List<Produto>();
            selProduto = new Produto();
            // Starting defaults: the three status boxes are checked and ignore-negative-stock is
            // unchecked. chkLimparCodigos is not touched here, so it keeps its current state.
            chkBloqueado.IsChecked = chkInativo.IsChecked = chkBloqueadoVenda.IsChecked = true;
            chkIgnorarEstoqueNegativo.IsChecked = false;
            cbEfetivacao.selectIndexFromStringValue(Movimento.TIPO_CONTAGEM.SALVAR_SEM_CONFERIR.toString());
            // fillItem sees the empty selProduto and blanks the code box and the name label.
            fillItem();
            refreshGrid();
        }

        private void refreshGrid() {
            // Reassigned each time because clearForm and the constructor swap in new list objects.
            gridProdutoMesclar.ItemsSource = produtosMesclar;
            gridProdutoMesclar.RefreshData();
        }
        #endregion Metodo

        #region Evento

        private void biMesclar_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                bStatus.resetContent();

                if (MessageBox.Show("Tem certeza que deseja mesclar estes produtos?", string.Empty, MessageBoxButton.YesNo).Equals(MessageBoxResult.Yes)) {
                    // The merge runs only after the user confirms. Any exception from it is shown
                    // in bStatus and the success text is not set.
                    BLL.ProdutoBLL.mesclarProdutosTransaction(produtosMesclar, selProduto, chkIgnorarEstoqueNegativo.IsChecked.Value, chkInativo.IsChecked.Value, chkBloqueado.IsChecked.Value, chkBloqueadoVenda.IsChecked.Value, cbEfetivacao.getStringValue(), chkLimparCodigos.IsChecked.Value);
                    bStatus.Content = "Concluído.";
                }

            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biBuscarProduto_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                bStatus.resetContent();

                using ProdutoSearchUI screenSearch = new ProdutoSearchUI(string.Empty, this.superBuscaProdutoParameter, Produto_Search_Config.WINDOWS_PROD_SEARCH.PADRAO, true);
                screenSearch.ShowDialog();

                // The dialog allows multiple selection. If it returned a list, that list is used;
                // otherwise its single selectedObject is wrapped as a one-item list.
                List<Produto> resultados = screenSearch.retornouLista ? screenSearch.produtosSelecionados : screenSearch.selectedObject.singleItemAsList();
                // Skips results with an empty Ide and any Ide already in the list. Example: the
                // list holds A, results are A, B and an empty one, so only B is added.
                produtosMesclar.AddRange(resultados.Where(i => i.Ide.isNotEmpty() && !produtosMesclar.Select(j => j.Ide).Contains(i.Ide)));
                refreshGrid();
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                clearForm();

            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) => Util.CustomClasses.AbrirNavegador.padrao("https://help.example/publico/post/mesclagem-de-produtos/46abd04c-f550-47f5-a41e-91c2892e9d73");

        private void txtCodigo_KeyDown(object sender, KeyEventArgs e) {
            try {
                // Runs only for Enter with a non-empty box, so the Substring(0, 1) below cannot
                // fail on an empty string.
                if (e.Key.Equals(Key.Return) && txtCodigo.getStringValue().isNotEmpty()) {
                    bStatus.resetContent();

                    // Codigo de barras da balanca deve retirar o "*".
                    string codigo = txtCodigo.getStringValue();
                    // Example: "*7891" becomes "7891" before the lookup.
                    if (codigo.Substring(0, 1).Equals("*")) {
                        codigo = codigo.Substring(1);
                    }

                    // Preenche o produto selecionado.
                    selProduto = BLL.ProdutoBLL.getAllCodigoForMovimento_OnlyProduto(codigo);

                    fillItem();
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void TxtCodigo_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e) {
            try {
                // NewValue false means keyboard focus has just left the code box.
                if (e.NewValue.Equals(false)) {
                    bStatus.resetContent();

                    // Preenche o produto selecionado.
                    if (txtCodigo.getStringValue().isNotEmpty())
                        selProduto = BLL.ProdutoBLL.getAllCodigoForMovimento_OnlyProduto(txtCodigo.getStringValue());

                    // Se esta vazio, zera o produto.
                    else if (txtCodigo.getStringValue().isEmpty())
                        selProduto = new Produto();

                    fillItem();
                }

            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtCodigo_PreviewKeyDown(object sender, KeyEventArgs e) {
            try {
                bStatus.resetContent();

                // Busca de produtos no Super-Integrado.
                if (e.Key.Equals(Key.Down)) {
                    callSearchProduto(txtCodigo.getStringValue());
                }

                // Checa se utilizou "busca rápida" e selecionar variação ou grade.
                else if (e.Key.Equals(Key.Up)) {
                    // Uses the full lookup rather than the _OnlyProduto one used by Enter and
                    // focus loss, and then opens a picker based on the result.
                    selProduto = BLL.ProdutoBLL.getAllCodigoForMovimento(txtCodigo.getStringValue());

                    if (selProduto.Ide.isNotEmpty()) {
                        // A grade product opens the grade picker and a variant opens the
                        // variations picker. Other products are kept in selProduto without calling
                        // fillItem.
                        if (selProduto.isGrade()) callGradeProduto();
                        else if (selProduto.isVariante()) callVariacaoProduto(selProduto);
                    } else throw new Util.Exceptions.ExceptionFP("Não foi possível encontrar um produto com esse código digitado");
                }
            } catch (Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Chama SearchUI de Grade
        /// </summary>
        private void callGradeProduto() {
            using ProdutosUI_SearchGrade searchGrade = new ProdutosUI_SearchGrade(selProduto, false, 0);
            searchGrade.ShowDialog();

            // Whatever the dialog holds on close becomes the target and is checked again by
            // fillItem.
            selProduto = searchGrade.selProduto;
            txtCodigo.EditValue = selProduto.getCodigo_PadraoFilial;
            fillItem();
        }

        /// <summary>
        /// Chama SearchUI de Variacoes
        /// </summary>
        private void callVariacaoProduto(Produto produto) {
            using Estoque.VarianteUIs.VariacoesUISearch searchVariacao = new Estoque.VarianteUIs.VariacoesUISearch(selProduto);
            searchVariacao.ShowDialog();

            selProduto = searchVariacao.selProduto;
            // The variation dialog writes Codigo here, while the grade and search paths write
            // getCodigo_PadraoFilial. fillItem then overwrites the box if the product passes its
            // checks.
            txtCodigo.EditValue = selProduto.Codigo;
            fillItem();
        }

        private void searchCodigo_Click(object sender, RoutedEventArgs e) => callSearchProduto(txtCodigo.DisplayText);

        private void callSearchProduto(string start_filtro) {
            bStatus.resetContent();

            using ProdutoSearchUI screenSearch = new ProdutoSearchUI(start_filtro, this.superBuscaProdutoParameter, Produto_Search_Config.WINDOWS_PROD_SEARCH.PADRAO, false);
            screenSearch.ShowDialog();

            selProduto = screenSearch.selectedObject;
            txtCodigo.EditValue = selProduto.getCodigo_PadraoFilial;
            fillItem();
        }

        private void fillItem() {
            try {
                bStatus.resetContent();

                // An empty Codigo means no product, so the label and the box are both cleared.
                if (selProduto.Codigo.isNotEmpty()) {
                    // Checa se produto selecionado possui variação e/ou grade.
                    if (selProduto.isGrade() && selProduto.SelectedGrade.Codigo.isEmpty()) throw new Util.Exceptions.ExceptionFP("Produto de grade. Pressione seta para cima para escolher a grade.");
                    if (selProduto.isVariante()) throw new Util.Exceptions.ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");

                    txtCodigo.EditValue = selProduto.getCodigo_PadraoFilial;
                    lblProduto__Nome.Label = selProduto.getNome;

                    // Selecting the text lets the next typed code replace it.
                    txtCodigo.SelectAll();
                } else
                    lblProduto__Nome.Label = txtCodigo.EditValue = string.Empty;

            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void TableView_KeyUp(object sender, KeyEventArgs e) {
            try {
                if (e.Key.Equals(Key.Delete)) {
                    List<Produto> produtos = gridProdutoMesclar.getListSelectedItensAndValidateRows<Produto>();
                    // Removal is by Ide, so every grid entry sharing a selected row's Ide is
                    // removed.
                    produtosMesclar.RemoveAll(i => produtos.Select(j => j.Ide).Contains(i.Ide));
                    refreshGrid();
                }
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }
        #endregion Evento

    }
}
