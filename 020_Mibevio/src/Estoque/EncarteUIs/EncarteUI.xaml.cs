/*
 * A WPF window for creating or editing one Encarte. The header holds a description, a price table,
 * a date type and a period, and a grid holds products with an encarte price. Products come in
 * through the code field, the search dialog or the variation picker. Each one is kept as a
 * ProdutoEncarteViewModel in encarte.Produtos, and the grid shows encarte.ProdutosOnlyAtivos.
 * Saving copies the header controls and those view models into the Encarte and its
 * ProdutosEncarte, then calls EncarteBLL.saveTransaction. Activation, deactivation and label
 * printing each act on that same encarte field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Models.View.ProdutoViewModel;
using Entity.Parameter;
using MibeVio.Estoque.ProdutoUIs;
using MibeVio.Estoque.VarianteUIs;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Estoque.EncarteUIs
{
    /// <summary>
    /// Interaction logic for EncarteUI.xaml
    /// </summary>
    public partial class EncarteUI
    {
        /// <summary>
        /// Built in initializeWindow with four false flags and passed unchanged to every
        /// ProdutoSearchUI opened by buscaProduto.
        /// </summary>
        SuperBuscaProdutoParameter superBuscaProdutoParameter;
        /// <summary>
        /// Holds only the Ide of the logged-in cost table; fillProduto uses it to show the
        /// product's cost next to the price from the selected table.
        /// </summary>
        readonly TabelaPreco tabelaPadrao = new TabelaPreco {Ide = Login.get.TabelaPrecoCustoPadrao__Ide};
        /// <summary>
        /// The record being edited: fillForm and clearForm replace it, and every handler reads or
        /// changes this instance.
        /// </summary>
        Encarte encarte;
        ProdutoEncarte produtoEncarte;
        ProdutoEncarteViewModel produtoEncarteViewModel;
        /// <summary>
        /// Loaded once and used as the combo's items; fillDataAndPreco picks the entry from this
        /// same list by Ide, so the combo gets one of its own instances.
        /// </summary>
        List<TabelaPreco> listTabelaPreco;
        /// <summary>
        /// Set by saveForm, which catches its own exceptions; biAtivarEncarte_ItemClick reads it to
        /// tell whether the save it just ran succeeded.
        /// </summary>
        bool salvoComSucesso;

        /// <summary>
        /// Opens on a blank Encarte created by initializeWindow, so both dates default to today and
        /// no product is listed.
        /// </summary>
        public EncarteUI()
        {
            initializeWindow();
            fillForm(encarte);
        }

        /// <summary>
        /// Must run before fillForm, which reads listTabelaPreco, the combos and the
        /// permission-dependent columns set up here.
        /// </summary>
        private void initializeWindow()
        {
            InitializeComponent();
            encarte = new Encarte();
            produtoEncarte = new ProdutoEncarte();
            produtoEncarteViewModel = new ProdutoEncarteViewModel();
            superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);
            listTabelaPreco = BLL.TabelaPrecoBLL.listAll(false, false, true, true);
            cbTabelaPreco.ItemsSource = listTabelaPreco;
            cbTabelaPreco.RefreshData();

            // The cost column shows only when the permission check allows it, and the cost editor
            // in the product entry area follows the same visibility.
            colCusto.Visible = BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteVerPrecoDeCustoProduto, TipoPermissionEnumerator.Permitir);

            llyCustoProduto.Visibility = colCusto.Visible.toVisibility();
            fillTipoData();
        }

        /// <summary>
        /// Loads an existing Encarte; the blank one made by initializeWindow is replaced in
        /// fillForm.
        /// </summary>
        public EncarteUI(Encarte encarteSelecionado)
        {
            initializeWindow();
            fillForm(encarteSelecionado);
        }

        /// <summary>
        /// Loads header fields, dates, price table and lock state from the given Encarte, then
        /// binds the grid to its active products; the status bar is cleared before and after.
        /// </summary>
        private void fillForm(Encarte encarteCarregado)
        {
            bStatus.resetContent();
            encarte = encarteCarregado;
            txtDescricao.EditValue = encarte.Descricao;
            fillDataAndPreco(encarteCarregado);
            fillDetailsEncarte();
            grdProdutos.ItemsSource = encarte.ProdutosOnlyAtivos;
            bStatus.resetContent();
        }

        /// <summary>
        /// Runs in a fixed order: bridge-mode check, header fields, rebuild of ProdutosEncarte from
        /// the view models, then the transaction. Any failure is shown in the status bar, sets
        /// salvoComSucesso false and keeps the window open, even when closeAfterSaving is true.
        /// </summary>
        private void saveForm(bool closeAfterSaving)
        {
            try
            {
                BLL.CommonBLL.verifBlockedByModoBridge();
                fillDadosEncarteForSave();
                fillProdutosEncarteForSave();
                BLL.EncarteBLL.saveTransaction(encarte);
                salvoComSucesso = true;
                fillDetailsEncarte();
                bStatus.Content = "Salvo com sucesso!";
                if (closeAfterSaving) Close();
            }
            catch (Exception e)
            {
                salvoComSucesso = false;
                bStatus.setExceptionMessage(e);
            }
        }

        /// <summary>
        /// Starts a new Encarte in the same window; the product entry fields are cleared and the
        /// grid is rebound to the empty record.
        /// </summary>
        private void clearForm()
        {
            encarte = new Encarte();
            clearInfoProduto();
            fillForm(encarte);
            refreshGridProdutos();
        }

        /// <summary>
        /// A price table must be selected: with none, the cast gives null and the next line throws,
        /// which saveForm catches and shows.
        /// </summary>
        private void fillDadosEncarteForSave()
        {
            encarte.Descricao = txtDescricao.getStringValue();
            encarte.TabelaPreco = (TabelaPreco) cbTabelaPreco.SelectedItem;
            encarte.TabelaPreco.Ide = encarte.TabelaPreco.Ide;
            encarte.TipoData = cbTipo_Data.getIntValue();
            encarte.Periodo.StartDate = txtDataIN.getDateTimeValue();
            // When the date type is at index 0, the end date is moved to the end of its day, so
            // that whole day falls inside the period; other types keep the edited value unchanged.
            encarte.Periodo.EndDate = cbTipo_Data.SelectedIndex.isZero() 
                                          ? txtDataFN.getDateTimeValue().endOfDay()
                                          : txtDataFN.getDateTimeValue();
        }

        /// <summary>
        /// Rebuilds ProdutosEncarte from encarte.Produtos: one entity per view model, reusing the
        /// stored one for the same product and Encarte when it exists, or else creating one with a
        /// new Guid. Entities with no matching view model drop out of the list. Rows deleted in the
        /// grid keep their view model with Deleted status, so they are still sent to the save.
        /// </summary>
        private void fillProdutosEncarteForSave()
        {
            var listProdutosEncarte = new List<ProdutoEncarte>();

            foreach (var produtoViewModel in encarte.Produtos)
            {
                // The match needs both the product and this Encarte's Ide; for a new Encarte, any
                // entity already in the list must carry that same Ide to be reused.
                var produtoEncarte = encarte.ProdutosEncarte.FirstOrDefault(i => i.Produto__Ide.Equals(produtoViewModel.Produto__Ide) && i.Encarte__Ide.Equals(encarte.Ide))
                                     ?? new ProdutoEncarte {Ide = Guid.NewGuid(), Encarte__Ide = encarte.Ide};

                produtoEncarte.Produto__Ide = produtoViewModel.Produto__Ide;
                produtoEncarte.PrecoEncarte = produtoViewModel.PrecoEncarte;
                produtoEncarte.Status = produtoViewModel.Status;
                produtoEncarte.DataAlteracao = DateTime.Now;
                produtoEncarte.SaveWeb = false;
                listProdutosEncarte.Add(produtoEncarte);
            }

            encarte.ProdutosEncarte.Clear();
            encarte.ProdutosEncarte.AddRange(listProdutosEncarte);
        }

        private void fillTipoData()
        {
            cbTipo_Data.fillFrom_TIPO_DATA();
        }

        /// <summary>
        /// F2 saves and closes, F3 saves and keeps the window open, and F5 starts a new Encarte.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                saveForm(true);
            else if (e.Key.Equals(Key.F3))
                saveForm(false);
            else if (e.Key.Equals(Key.F5))
                clearForm();
        }

        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            saveForm(true);
        }

        private void biSalvarContinue_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            saveForm(false);
        }

        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            clearForm();
        }


        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            Util.CustomClasses.AbrirNavegador.padrao("https://help.example/publico/post/encarte/54976c04-2378-44ac-9ef2-cc33e92083e9");
        }

        /// <summary>
        ///     Altera os preços quando houver items adicionados no grid e tabela de preçoi selecionada
        /// </summary>
        private void cbTabelaPreco_SelectedIndexChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // Prices are recalculated only when the grid already has products and the chosen table
            // has an Ide; otherwise the change waits until products are added.
            try
            {
                if (encarte.Produtos.isNotEmpty())
                {
                    BLL.CommonBLL.verifBlockedByModoBridge();
                    var tabelaPreco = (TabelaPreco) cbTabelaPreco.SelectedItem;
                    if (tabelaPreco.Ide.isNotEmpty())
                    {
                        BLL.EncarteBLL.atualizarPrecoEncarteByTabelaPreco(encarte, tabelaPreco);
                        refreshGridProdutos();
                        bStatus.Content = "A tabela preço foi alterada para: " + tabelaPreco.Nome;
                    }
                }
            }
            catch (Exception exception)
            {
                bStatus.setExceptionMessage(exception);
            }
        }

        /// <summary>
        /// Hands both date editors to the combo's changeMaskDate extension whenever the date type
        /// changes.
        /// </summary>
        private void cbTipo_Data_SelectedIndexChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            ((DevExpress.Xpf.Editors.ComboBoxEdit) sender).changeMaskDate(txtDataIN, txtDataFN);
        }

        /// <summary>
        /// Enter in the code field moves to the encarte price, where Enter again adds the product
        /// through txtPrecoEncarteProduto_KeyDown.
        /// </summary>
        private void txtCodigo_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                txtPrecoEncarteProduto.focusAndSelectAll();
        }

        /// <summary>
        /// Down arrow opens the search dialog. Up arrow looks up the typed code: a grade product
        /// does nothing here, a variant opens the variation picker, and an unknown code raises a
        /// message that goes to the status bar.
        /// </summary>
        private void txtCodigo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down))
                    buscaProduto();
                else if (e.Key.Equals(Key.Up))
                {
                    var produto = BLL.ProdutoBLL.getAllCodigoForMovimento(txtCodigo.getStringValue());
                    if (produto.Ide.isNotEmpty())
                    {
                        if (produto.isGrade()) return;
                        else if (produto.isVariante())
                            callVariacaoProduto(produto);
                    }
                    else
                        throw new ExceptionFP("Não foi possível encontrar um produto com esse código digitado");
                }
            }
            catch (Exception exception)
            {
                bStatus.setExceptionMessage(exception);
            }
        }

        /// <summary>
        /// The picker is modal; after it closes, its selection only fills the entry fields, and the
        /// user still confirms the price to add it.
        /// </summary>
        private void callVariacaoProduto(Produto produto)
        {
            using var variacaoForm = new VariacoesUISearch(produto);
            variacaoForm.ShowDialog();
            fillProduto(variacaoForm.selProduto);
        }

        /// <summary>
        /// Leaving the code field either clears the entry area or loads the product for the typed
        /// code. Lookup errors are shown by fillProduto, which catches them itself.
        /// </summary>
        private void txtCodigo_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (txtCodigo.getStringValue().isEmpty())
            {
                clearInfoProduto();
            }
            else
                fillProduto(BLL.ProdutoBLL.getAllCodigoForMovimento(txtCodigo.getStringValue()));
        }

        private void btnAddProduto_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            addProduto();
        }

        /// <summary>
        /// Delete marks the selected rows Deleted instead of removing them, so ProdutosOnlyAtivos
        /// hides them while saveForm still sends them with that status.
        /// </summary>
        private void GrdProdutos_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!e.Key.Equals(Key.Delete)) return;

                BLL.CommonBLL.verifBlockedByModoBridge();

                grdProdutos.validSelectedRows();
                // Row handles are captured before the refresh so the selection can move to the row
                // above the first selected one afterwards.
                var selectedRows = grdProdutos.GetSelectedRowHandles();

                foreach (ProdutoEncarteViewModel view in grdProdutos.SelectedItems)
                    view.Status = (int) Util.Enumerators.Registro.Status.Deleted;
                refreshGridProdutos();

                grdProdutos.selectRowAbove(selectedRows[0]);
            }
            catch (Exception exception)
            {
                bStatus.setExceptionMessage(exception);
            }
        }

        private void btnSearchCodigo_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            buscaProduto();
        }

        /// <summary>
        /// Does nothing when the code field is empty. A passed product with an Ide is used as is,
        /// and otherwise the typed code is looked up. Variants are rejected because they must be
        /// chosen through the variation picker. On any error the message goes to the status bar and
        /// focus returns to the price editor.
        /// </summary>
        private void addProduto(Produto selProduto = null)
        {
            try
            {
                bStatus.resetContent();
                if (txtCodigo.getStringValue().isEmpty()) return;

                var produto = selProduto == null || selProduto.Ide.isEmpty() ? BLL.ProdutoBLL.getAllCodigoForMovimento(txtCodigo.getStringValue()) : selProduto;
                if (produto.Ide.isEmpty())
                    throw new ExceptionFP("Produto não encontrado");

                if (produto.isVariante())
                    throw new ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");

                addProdutoOnEncarte(produto);
                refreshGridProdutos();
                clearInfoProduto();
                txtCodigo.focusAndSelectAll();
            }
            catch (Exception exception)
            {
                bStatus.setExceptionMessage(exception);
                txtPrecoEncarteProduto.focusAndSelectAll();
            }
        }

        /// <summary>
        /// A product already in encarte.Produtos, including one marked Deleted, is reused and set
        /// back to Added. It is refreshed with the selected table's price and the typed encarte
        /// price, which must not be zero. A new product needs a selected table and must pass
        /// ProdutoEncarteBLL.isValid before it is added, so an invalid one is never listed.
        /// </summary>
        private void addProdutoOnEncarte(Produto produto)
        {
            BLL.CommonBLL.verifBlockedByModoBridge();

            var produtoEncarte = encarte.Produtos.FirstOrDefault(i => i.Produto__Ide.Equals(produto.Ide));
            if (produtoEncarte != null)
            {
                if (txtPrecoEncarteProduto.getDecimalValue().isZero()) throw new ExceptionFP("Não é possível utilizar produto com valor zerado.");
                produtoEncarte.Status = (int) Util.Enumerators.Registro.Status.Added;
                var tabelaPreco = (TabelaPreco) cbTabelaPreco.SelectedItem;
                if (tabelaPreco.Ide.isNotEmpty() && produto.Ide.isNotEmpty())
                {
                    var produtoPreco = BLL.ProdutoPrecoBLL.get(produto.Ide, tabelaPreco.Ide);
                    produtoEncarte.Preco = produtoPreco.Preco;
                    produtoEncarte.PrecoEncarte = txtPrecoEncarteProduto.getDecimalValue();
                }
            }
            else
            {
                var tabelaPreco = (TabelaPreco) cbTabelaPreco.toObj<TabelaPreco>();
                var produtoViewModel =
                    tabelaPreco != null && tabelaPreco.Ide.isNotEmpty() ? new ProdutoEncarteViewModel(produto, tabelaPreco) : throw new ExceptionFP("Selecione uma tabela de preço");

                produtoViewModel.Status = (int) Util.Enumerators.Registro.Status.Added;
                produtoViewModel.PrecoEncarte = txtPrecoEncarteProduto.getDecimalValue();
                BLL.ProdutoEncarteBLL.isValid(produtoViewModel);
                encarte.Produtos.Add(produtoViewModel);
            }

            clearInfoProduto();
            bStatus.Content = $"Produto {produto.Nome} adicionado.";
        }

        /// <summary>
        /// In list mode, products already active in the grid are skipped. Inactive ones already in
        /// encarte.Produtos are set back to Added, and the rest get their prices loaded and a new
        /// view model. A single selection instead fills the entry fields first, because addProduto
        /// returns early while the code field is empty.
        /// </summary>
        private void buscaProduto()
        {
            using var produtoSearch = new ProdutoSearchUI(txtCodigo.getStringValue()
                                                         , superBuscaProdutoParameter
                                                         , Produto_Search_Config.WINDOWS_PROD_SEARCH.PADRAO
                                                         , retornaListaProdutos: true);
            bStatus.resetContent();
            produtoSearch.ShowDialog();

            if (produtoSearch.retornouLista)
            {
                var tabelaPreco = (TabelaPreco) cbTabelaPreco.SelectedItem;

                foreach (var produto in produtoSearch.produtosSelecionados.Where(i => !encarte.ProdutosOnlyAtivos.Exists(j => j.Produto__Ide.Equals(i.Ide))))
                {
                    var existente = encarte.Produtos.FirstOrDefault(j => j.Produto__Ide.Equals(produto.Ide));
                    if (existente != null) { existente.Status = (int) Util.Enumerators.Registro.Status.Added; continue; }
                    produto.Precos = BLL.ProdutoPrecoBLL.list(produto.Ide);
                    ProdutoEncarteViewModel produtoViewModel;
                    // With no table selected, the view model is built from the product alone.
                    if (tabelaPreco != null && tabelaPreco.Ide != default) produtoViewModel = new ProdutoEncarteViewModel(produto, tabelaPreco);
                    else produtoViewModel = new ProdutoEncarteViewModel(produto);
                    encarte.Produtos.Add(produtoViewModel);
                }

                refreshGridProdutos();
            }
            else
            {
                var produto = produtoSearch.selectedObject;
                fillProduto(produto);
                addProduto(produto);
            }
        }

        /// <summary>
        /// If produto is null or a price lookup fails, the exception goes to the status bar and the
        /// entry fields are left partly filled.
        /// </summary>
        private void fillProduto(Produto produto)
        {
            try
            {
                txtCodigo.EditValue = produto.getCodigo_PadraoFilial;
                lblProduto__Nome.Label = produto.Nome;
                txtCustoProduto.EditValue = produto.getPrecoTabela(tabelaPadrao, false);
                txtPrecoProduto.EditValue = produto.getPrecoTabela(cbTabelaPreco.toObj<TabelaPreco>(), false);
            }
            catch (Exception e)
            {
                bStatus.setExceptionMessage(e);
            }
        }

        /// <summary>
        /// An active Encarte shows only the deactivate button and locks the header fields; an
        /// inactive one shows only the activate button and unlocks them. The product grid is not
        /// locked here.
        /// </summary>
        private void fillDetailsEncarte()
        {
            biAtivarEncarte.IsVisible = !encarte.Ativo;
            biDesativarEncarte.IsVisible = encarte.Ativo;
            txtDataIN.IsEnabled = txtDataFN.IsEnabled = cbTipo_Data.IsEnabled = cbTabelaPreco.IsEnabled = txtDescricao.IsEnabled = !encarte.Ativo;
        }

        /// <summary>
        /// Dates still at their default value show today. The table is selected only when the
        /// Encarte's table Ide is in listTabelaPreco; otherwise the combo keeps its current
        /// selection.
        /// </summary>
        private void fillDataAndPreco(Encarte encarteCarregado)
        {
            cbTipo_Data.selectIndexFromIntValue(encarteCarregado.TipoData);
            txtDataIN.EditValue = encarte.Periodo.StartDate.isDefaultDate() ? DateTime.Now.Date : encarte.Periodo.StartDate;
            txtDataFN.EditValue = encarte.Periodo.EndDate.isDefaultDate() ? DateTime.Now.Date : encarte.Periodo.EndDate;
            if (listTabelaPreco.Any(i => i.Ide.Equals(encarteCarregado.TabelaPreco.Ide))) cbTabelaPreco.SelectedItem = listTabelaPreco.First(i => i.Ide.Equals(encarteCarregado.TabelaPreco.Ide));
        }

        /// <summary>
        /// Resets the product entry area: code and name to empty, and cost, table price and encarte
        /// price to zero.
        /// </summary>
        private void clearInfoProduto()
        {
            txtCodigo.EditValue = lblProduto__Nome.Label = string.Empty;
            txtCustoProduto.EditValue = txtPrecoProduto.EditValue = txtPrecoEncarteProduto.EditValue = decimal.Zero;
        }

        /// <summary>
        /// Rebinds to ProdutosOnlyAtivos before refreshing, so status changes made to the view
        /// models show up as rows appearing or disappearing.
        /// </summary>
        private void refreshGridProdutos()
        {
            grdProdutos.ItemsSource = encarte.ProdutosOnlyAtivos;
            grdProdutos.RefreshData();
        }

        /// <summary>
        /// Refreshes the whole grid after an encarte price edit is committed.
        /// </summary>
        private void TableView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column.FieldName.Equals("PrecoEncarte"))
            {
                if (e.Row is ProdutoEncarteViewModel row) grdProdutos.RefreshData();
            }
        }

        /// <summary>
        /// Only the PrecoEncarte column can be edited, and only on rows whose Status is zero; a row
        /// with any other Status, or a non-view-model row, stays read-only.
        /// </summary>
        private void TableView1_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            if (e.Column.FieldName.Equals("PrecoEncarte"))
            {
                var row = e.Row as ProdutoEncarteViewModel;
                e.Cancel = row == null || row.Status.isNotZero();
            }
            else
                e.Cancel = true;
        }

        private void TableView1_ValidateCell(object sender, GridCellValidationEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                // A null value is treated as 0, so clearing the cell is rejected along with
                // negative prices. The error goes to the status bar and marks the cell invalid.
                if (e.Column.FieldName.Equals("PrecoEncarte") && (e.Value ?? 0).toDecimal().isLessThanEqualToZero()) throw new Exception("Informe um preço válido.");
            }
            catch (Exception exception)
            {
                e.IsValid = false;
                e.ErrorContent = exception.Message;
                bStatus.setExceptionMessage(exception);
            }
        }

        /// <summary>
        /// Runs the same save as F3 first, then activates only if that save succeeded, and updates
        /// the buttons and locks afterwards.
        /// </summary>
        private void biAtivarEncarte_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                BLL.CommonBLL.verifBlockedByModoBridge();
                // Saves before activating, so the activation acts on the persisted flyer. saveForm
                // catches its own exceptions, so its result is checked before activation runs.
                saveForm(false);
                if (!salvoComSucesso) return;
                BLL.EncarteBLL.ativarEncarteTransaction(encarte);
                fillDetailsEncarte();
                bStatus.Content = $"Encarte {encarte.Descricao} ativado.";
            }
            catch (Exception exception)
            {
                bStatus.setExceptionMessage(exception);
            }
        }

        /// <summary>
        /// Deactivates without saving first, so unsaved edits in the window are not persisted by
        /// this action.
        /// </summary>
        private void biDesativarEncarte_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                BLL.CommonBLL.verifBlockedByModoBridge();
                BLL.EncarteBLL.desativarEncarteTransaction(encarte);
                fillDetailsEncarte();
                bStatus.Content = $"Encarte {encarte.Descricao} desativado.";
            }
            catch (Exception exception)
            {
                bStatus.setExceptionMessage(exception);
            }
        }

        /// <summary>
        /// Enter in the encarte price field adds the product whose code is typed.
        /// </summary>
        private void txtPrecoEncarteProduto_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                addProduto();
        }

        /// <summary>
        /// Labels need a saved Encarte. Only active products are loaded by Ide, each one gets its
        /// full price list, and the print window opens modally.
        /// </summary>
        private void biGerarEtiqueta_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (encarte.Ide.isEmpty()) throw new ExceptionFP("Salve o encarte antes para realizar essa operação.");

                var listProdutos = BLL.ProdutoBLL.fillList(BLL.ProdutoBLL.listProdutosByIde(encarte.ProdutosOnlyAtivos.Select(i => i.Produto__Ide).ToList()));
                foreach (var produto in listProdutos) produto.Precos = BLL.ProdutoPrecoBLL.list(produto.Ide);

                new EtiquetaUI_PrintFast(listProdutos, true).ShowDialog();
            }
            catch (Exception exception)
            {
                bStatus.setExceptionMessage(exception);
            }
        }
    }
}
