/*
 * Shows products in a DevExpress grid that loads rows page by page through an InfiniteSource, and
 * hosts the toolbar, menu and keyboard handlers that open product windows or navigate the parent
 * Principal's documentFrame to related registers. Construction loads the screen and search
 * settings, builds the grid columns and fills the search-field combo. updateGrid builds the source
 * on first use through setGrid, stores the filter text and price table in static fields, and
 * refreshes. Each page request runs the static FetchRows, which reads only that static state.
 * gridPadrao decides whether rows are ProdutoPesquisaPadraoViewModel or full Produto entities.
 * Most handlers catch errors and show them in winPai.bResult.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Configs;
using Entity.Models.View.ProdutoViewModel;
using Entity.Parameter;
using MibeVio.Configuracoes.LogUIs;
using MibeVio.Estoque.Carga_TributariaUIs;
using MibeVio.Estoque.Classificacao_MercadologicaUIs;
using MibeVio.Estoque.EncarteUIs;
using MibeVio.Estoque.FamiliaUIs;
using MibeVio.Estoque.GrupoUIs;
using MibeVio.Estoque.ImpostoUIs;
using MibeVio.Estoque.MarcaUIs;
using MibeVio.Estoque.NcmUIs;
using MibeVio.Estoque.ProdutoUIs;
using MibeVio.Estoque.ProdutoUIs.ProdutoImendesUI;
using MibeVio.Estoque.PromocaoUIs;
using MibeVio.Estoque.Relatorios.EstoqueUIs;
using MibeVio.Estoque.Relatorios.ProdutoUIs;
using MibeVio.Estoque.SubclasseUIs;
using MibeVio.Estoque.TabelaPrecoUIs;
using MibeVio.Estoque.UnidadesUI;
using MibeVio.Estoque.VarianteUIs;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Interaction logic for Produto_View.xaml
    /// </summary>
    public partial class Produto_View : UserControl
    {
        // Variables
        private BuscaProdutosConfig buscaProdutosConfig = new BuscaProdutosConfig();
        /// <summary>
        /// Static, so every Produto_View instance shares one source. It is null until setGrid first
        /// runs. setGrid disposes and replaces it, and Produto_View_Unloaded disposes it.
        /// </summary>
        private static InfiniteSource source;
        /// <summary>
        /// Last page of full Produto rows fetched; each fetch overwrites it.
        /// </summary>
        private static List<Produto> issues;
        /// <summary>
        /// Search text copied from txtSearch_Nome only by updateGrid. Fetches started by scrolling,
        /// sorting or a price table change reuse the text of the last search, not what is typed
        /// now. The text export reads it the same way.
        /// </summary>
        private static string strFiltro = string.Empty;

        /// <summary>
        /// Every Produto fetched in full-entity mode, added to on each page and not cleared in this
        /// class. customColumnDisplayText receives it for formatting cells. The HashSet keeps one
        /// entry per equal Produto.
        /// </summary>
        private static HashSet<Produto> issuesHistory = new HashSet<Produto>();
        /// <summary>
        /// Guards issuesHistory, because FetchRows writes to it from the source's fetch while
        /// CustomColumnDisplayText reads it during rendering.
        /// </summary>
        private static readonly object issuesHistoryLock = new object();

        /// <summary>
        /// Last page fetched in default view-model mode; each fetch overwrites it.
        /// </summary>
        private static List<ProdutoPesquisaPadraoViewModel> issuesPadrao;

        private static HashSet<ProdutoPesquisaPadraoViewModel> issuesHistoryPadrao = new HashSet<ProdutoPesquisaPadraoViewModel>();

        /// <summary>
        /// Result of the most recent fetch, kept after its rows and more-rows flag are handed to
        /// the grid.
        /// </summary>
        private static FetchRowsResult fetchRowsResult;

        /// <summary>
        /// Fields the search text is matched against, cast from cbFields' integer values by
        /// getFieldsForSearch. It is empty until the first setGrid or popup close.
        /// </summary>
        private static List<Entity.FieldsForSearch> listFields = new List<Entity.FieldsForSearch>();
        /// <summary>
        /// True once setGrid has built a source. Produto_View_Unloaded and callOpenConfiguracao
        /// clear it so that the next updateGrid builds a fresh source with the current settings and
        /// element type.
        /// </summary>
        private static bool gridCarregada;
        /// <summary>
        /// Parent window that owns the bResult status area and the documentFrame used for
        /// navigation.
        /// </summary>
        private Principal winPai;

        // Constructors
        public Produto_View(Principal p)
        {
            initializeWindow(p);
        }

        // InitializeComponets
        private void initializeWindow(Principal p)
        {
            // Must run first so the named controls used below exist.
            InitializeComponent();
            winPai = p;
            // This method has no try, so an exception from this check or from the config loads
            // below propagates out of the constructor.
            App.valCurrentUserActive(Login.get.TipoSerial);
            // Static, so the last constructed view's screen config is what FetchRows and the
            // export use for every instance.
            configTela = BLL.Configs.Produto_Search_ConfigBLL.get(Produto_Search_Config.WINDOWS_PROD_SEARCH.CADASTRO_PRODUTO);
            // The shared search parameter is reset on each construction, which also clears any
            // super-search criteria an open instance had set.
            superBuscaProdutoParameter = new SuperBuscaProdutoParameter(null, false, false, null);
            // Loaded per branch (Filial) before configureGrid and fillCbFields, because both read
            // it.
            buscaProdutosConfig = BLL.Configs.BuscaProdutoConfigBLL.get(Login.get.Filial.Codigo, Produto_Search_Config.WINDOWS_PROD_SEARCH.CADASTRO_PRODUTO);
            // Runs after both configs are loaded. Through ref it sets estoqueComposicao and
            // gridPadrao, and gridPadrao fixes the row type used later by setGrid and FetchRows.
            configureGrid();
            txtSearch_Nome.Focus();
            // Turns off the grid's loading panel before the first fetch.
            gridControl.ShowLoadingPanel = false;
            fillCbFields();
            // The stock legends appear only when the matching below-minimum or below-ideal
            // highlight is enabled in the search config.
            legendaEstoqueMinimo.Visibility = buscaProdutosConfig.EstoqueMinimoAbaixo.toVisibility(false);
            legendaEstoqueIdeal.Visibility = buscaProdutosConfig.EstoqueIdealAbaixo.toVisibility(false);
        }

        // Methods
        private void configureGrid()
        {
            try
            {
                // Builds the columns from a freshly loaded screen config rather than configTela,
                // and may set estoqueComposicao through ref.
                BLL.GridConfig.GridProdutoConfigBLL.configureGrid(BLL.Configs.Produto_Search_ConfigBLL.get(Produto_Search_Config.WINDOWS_PROD_SEARCH.CADASTRO_PRODUTO), ref estoqueComposicao, gridControl, buscaProdutosConfig);
                // Applies the default layout, working with the table layout item, the price table
                // combo, tabelasPreco and the default price table Ide. It writes gridPadrao back
                // through ref.
                BLL.GridConfig.GridProdutoConfigBLL.configDefaultGrid(gridControl, tableView1, lyiTabela, cbxTabela, configTela, superBuscaProdutoParameter, ref gridPadrao, tabelasPreco, tabelaPrecoIdeSelectedDefault, buscaProdutosConfig);
            }
            catch (Exception ex)
            {
                // A failure leaves the grid partly configured; the message goes to the parent's
                // status area instead of stopping construction.
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Formats cell text for each displayed cell, using the history of fetched Produto rows.
        /// </summary>
        private void gridControl_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            try
            {
                // The lock is held for the whole formatting call, so a concurrent FetchRows waits
                // before adding its page to the history.
                lock (issuesHistoryLock)
                    BLL.GridConfig.GridProdutoConfigBLL.customColumnDisplayText(e, gridControl, issuesHistory);
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Order matters: the permission check can throw and stop everything, then the source is
        /// built if needed, then the filter state FetchRows reads is stored, and only then does the
        /// refresh start. The refresh discards loaded rows and fetches again from the first page.
        /// </summary>
        public void updateGrid()
        {
            try
            {
                // Throws for users denied product viewing; the catch turns that into a status
                // message and no rows are loaded.
                BLL.PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarProdutos);
                // setGrid runs only on first use or after the flag was cleared by unload or
                // configuration.
                if (!gridCarregada)
                    setGrid();
                // The chosen price table goes into the shared search parameter so that fetched
                // rows use its prices.
                superBuscaProdutoParameter.TabelaPrecoIde = cbxTabela.toObj<TabelaPreco>().Ide;
                strFiltro = txtSearch_Nome.Text;

                // Reassigned on every search, because setGrid may have replaced the static source
                // since the grid was last bound.
                gridControl.ItemsSource = source;
                source.RefreshRows();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        // Método para setar grade
        public void setGrid()
        {
            try
            {
                // Reads the selected search fields before the source is built, so the first fetch
                // uses them. If none are selected it only shows a message and the previous
                // listFields stays.
                getFieldsForSearch();
                // Set before the source is built, so even if construction below throws, updateGrid
                // will not try again until unload or configuration clears it.
                gridCarregada = true;
                // Releases the previous source, possibly one built by another instance since the
                // field is static.
                source?.Dispose();
                // The element type is fixed when the source is built. After gridPadrao changes,
                // the grid shows the other row type only once a new source is created.
                source = new InfiniteSource()
                {
                    ElementType = gridPadrao ? typeof(ProdutoPesquisaPadraoViewModel) : typeof(Produto),
                    AreSourceRowsThreadSafe = true
                };

                // One Unloaded handler per view, however often setGrid runs; it disposes the
                // current source through the static field.
                Unloaded -= Produto_View_Unloaded;
                Unloaded += Produto_View_Unloaded;

                // Each page request stores its result in the static fetchRowsResult, then hands
                // the rows and the more-rows flag back to the grid through the event args.
                source.FetchRows += (o, e) =>
                {
                    fetchRowsResult = FetchRows(e);
                    e.Result = fetchRowsResult.Rows;
                    e.HasMoreRows = fetchRowsResult.HasMoreRows;
                };
            }
            catch (Exception ec)
            {
                winPai.bResult.Content = ec.getExceptionMessage();
            }
        }

        /// <summary>
        /// Clears the flag so that coming back to this view rebuilds the source. It disposes
        /// whatever source the static field holds at that moment.
        /// </summary>
        private void Produto_View_Unloaded(object o, RoutedEventArgs e)
        {
            gridCarregada = false;
            source.Dispose();
        }

        // Método para trazer dados visuais da grade
        private static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // Static and driven only by the static fields, so it does not depend on which
            // instance's grid asked for the page.
            int take;
            if (gridPadrao)
            {
                // Page size is the grid's requested count, else the user's Linhas setting, else
                // 50. For example, with Take null and Linhas null, take is 50.
                take = e.Take ?? Login.get.User?.Linhas ?? 50;
                // The sort comes from the grid's current sorting, and skip is how many rows are
                // already loaded.
                issuesPadrao = BLL.ProdutoBLL.listDefault(strFiltro, BLL.GridConfig.GridProdutoConfigBLL.customOrderBy(e), e.Skip, take, configTela.Fields, listFields, superBuscaProdutoParameter);
                var objetos = issuesPadrao.ToArray();
                // A full page means more may exist. With take 50, a 50-row page sets HasMoreRows
                // true and the grid later asks for Skip 50. A 37-row page sets it false and
                // loading stops.
                return new FetchRowsResult(objetos, issuesPadrao.Count == take);
            }
            else
            {
                // Unlike the default branch, this one ignores e.Take and always asks for Linhas
                // rows, or 50.
                issues = BLL.ProdutoBLL.list(strFiltro, BLL.GridConfig.GridProdutoConfigBLL.customOrderBy(e), e.Skip, Login.get.User?.Linhas ?? 50, configTela.Fields, listFields, superBuscaProdutoParameter);
                // Fetched entities are added to the history under the lock so the display-text
                // handler sees every loaded row.
                lock (issuesHistoryLock)
                    foreach (var item in issues)
                        issuesHistory.Add(item);
                var objetos = issues.ToArray();
                // Same full-page rule as above, compared with Linhas or 50 instead of take.
                return new FetchRowsResult(objetos, issues.Count == (Login.get.User?.Linhas ?? 50));
            }
        }

        private void validSelectedRow()
        {
            // Exactly one selected row is required; none or several throws the message shown to
            // the user.
            if (!(gridControl.GetSelectedRowHandles().Length == 1)) throw new Exception("Selecione um registro.");
        }

        // Métodos para pegar os campos que serão utilizados na pesquisa
        private void getFieldsForSearch()
        {
            try
            {
                // A null EditValue means no field is chosen. The exception is caught just below,
                // so callers continue with the previous listFields.
                if (cbFields.EditValue == null)
                    throw new ExceptionFP("Informe o campo");
                // Each selected item value is an enum integer and is cast back to FieldsForSearch.
                listFields = cbFields.getIntValues().Cast<Entity.FieldsForSearch>().ToList();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        // Método para preencher combobox
        private void fillCbFields()
        {
            try
            {
                var ListItemCollection = cbFields.Items;
                // Builds one combo item per enum value, with its description as text and its
                // integer as a string value. Distinct drops enum names that share the same
                // underlying value.
                var items = Enum.GetValues(typeof(Entity.FieldsForSearch)).Cast<System.Enum>().Distinct()
                    .OfType<Entity.FieldsForSearch>()
                    .ToList()
                    .Select(i => new Util.CustomClasses.ItemCombobox
                    {
                        Text = i.toStringDescription(),
                        Value = i.toInt().ToString()
                    }).ToArray();

                ListItemCollection.AddRange(items);
                // By default every field is searched.
                cbFields.SelectAllItems();

                // When the saved search config lists fields, only those are selected instead. They
                // are matched against the item values by their string form.
                if (buscaProdutosConfig.FieldsForSearch.Any())
                {
                    cbFields.SelectedItems.Clear();
                    cbFields.selectIndexFromStringValues(buscaProdutosConfig.FieldsForSearch.ConvertAll(i => i.ToString()));
                }
            }
            catch (Exception ec)
            {
                // This catch shows the complete exception message, where most others show the
                // short one.
                winPai.bResult.Content = ec.getCompleteExceptionMessage();
            }
        }

        // Métodos para abrir config de pesquisa de produtos
        private void callOpenConfiguracao()
        {
            try
            {
                // The configuration dialog is modal, so the lines after it run once it closes.
                ProdutoSearchUIConfig ProdutoSearchUIConfig = new ProdutoSearchUIConfig(Produto_Search_Config.WINDOWS_PROD_SEARCH.CADASTRO_PRODUTO);
                ProdutoSearchUIConfig.ShowDialog();
                // Forces the next updateGrid to rebuild the source. Nothing is reloaded until the
                // user searches again.
                gridCarregada = false;
            }
            catch (ExceptionFP ex)
            {
                // ExceptionFP goes to the status area; any other exception is shown in a message
                // box.
                winPai.bResult.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// In default mode the rows are view models, so full Produto entities are loaded by the
        /// selected Ides. In full mode the selected rows already are Produto and are cast directly.
        /// </summary>
        private List<Produto> getProdutosForEdit() => gridPadrao ? BLL.ProdutoBLL.listProdutosByIde(gridControl.listIdesFromSelectedRows())
            : tableView1.GetSelectedRows().Select(i => (Produto)i.Row).ToList();

        // Método para abrir a edição em lote
        private void callOpenEditarLote()
        {
            try
            {
                // Runs before any product-changing window opens and throws when the bridge mode
                // blocks edits.
                BLL.CommonBLL.verifBlockedByModoBridge();
                ProdutoUI_EditarSequencia ProdutoUI_EditarSequencia = new ProdutoUI_EditarSequencia(this, getProdutosForEdit());
                ProdutoUI_EditarSequencia.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        // Método para abrir o ajuste de Id Mercos
        private void callAjusteIdMercos()
        {
            try
            {
                AjusteIdMercosUI AjusteIdMercosUI = new AjusteIdMercosUI();
                AjusteIdMercosUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        // ITEM SAVE
        private void biNew_ItemClick(object sender, ItemClickEventArgs e) => callNovoProduto();

        private void callNovoProduto()
        {
            try
            {
                // closeOnDialog = false is passed to the product window when creating a new
                // product.
                ProdutoUI ProdutoUI = new ProdutoUI { closeOnDialog = false };
                ProdutoUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        // Método Editar
        private void callEdit()
        {
            try
            {
                // Edits require exactly one selected row.
                validSelectedRow();
                // Loads the complete product by the selected row's Ide, with its prices marked as
                // not changed, before opening the editor.
                ProdutoUI ProdutoUI = new ProdutoUI(BLL.ProdutoBLL.getFullProdutoAndMarcarPrecosComoNaoAlterados(gridControl.getIdeFromSelectedItemAndValidateRow("Ide")));
                ProdutoUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e) => callEdit();

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e) => callApagar();

        // Método apagar produto
        private void callApagar()
        {
            try
            {
                // Delete checks run in order: bridge mode, Apagar permission, the selected row,
                // then the relationship rule. Any failure stops before the confirmation dialog.
                BLL.CommonBLL.verifBlockedByModoBridge();
                BLL.PermissionValidatorBLL.valPermissao(Tela.Produto, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                var Ide = gridControl.getIdeFromSelectedItemAndValidateRow("Ide");
                // The product is reloaded by Ide so that the checks and the message use stored
                // values rather than the grid row.
                var produto = BLL.ProdutoBLL.get(Ide);
                validProd_Relacionamento(produto);

                // The dialog is owned by this control's window and shows "Codigo - Nome" so the
                // user can confirm which product is deleted.
                MessageBoxResult result = WinUIMessageBox.Show(Window.GetWindow(this), produto.Codigo + " - " + produto.Nome, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel);

                if (result == MessageBoxResult.OK)
                {
                    // Only an OK answer deletes. The grid is then searched again so the removed
                    // row disappears.
                    BLL.ProdutoBLL.delTransaction(produto);
                    updateGrid();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biClone_ItemClick(object sender, ItemClickEventArgs e) => callCloneProduto();

        private void callCloneProduto()
        {
            try
            {
                BLL.CommonBLL.verifBlockedByModoBridge();
                // The clone window gets the Ide of the single selected row, which is validated
                // here, and this view.
                ProdutoUI_Clonar ProdutoUI_Clonar = new ProdutoUI_Clonar(gridControl.getIdeFromSelectedItemAndValidateRow("Ide"), this);
                ProdutoUI_Clonar.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void validProd_Relacionamento(Produto produto)
        {
            // A non-empty Relacionado_Ide marks a product that belongs to a relationship group,
            // and such products cannot be deleted.
            if (!produto.Relacionado_Ide.Equals(Guid.Empty))
                throw new Exception("Não é possível apagar produtos contidos em  grupos de relacionamentos.");
        }

        private void txtSearch_Nome_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the search box runs the same search as the Buscar button.
            if (e.Key == Key.Return)
                updateGrid();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateGrid();
        }

        private void biExportarBalanca_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ExportarBalancaUI ExportarBalancaUI = new ExportarBalancaUI();
                ExportarBalancaUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biRelEstoque_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                EstoqueRelUI EstoqueRelUI = new EstoqueRelUI();
                EstoqueRelUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biClasse_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Navigation handlers like this replace the parent frame's content with a new view
                // built with winPai.
                winPai.documentFrame.Navigate(new ClasseUIs.ClasseView(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biSubclasse_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new SubclasseView(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biGrupo_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new GrupoView(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biFamilia_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new FamiliaView(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biMarca_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new MarcaView(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biCor_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new Cor_View(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void Tamanho_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new Tamanho_View(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biCFOP_ItemClick(object sender, ItemClickEventArgs e)
        {
            // This handler has no try, so an exception while building or navigating to the view
            // propagates to the caller.
            winPai.documentFrame.Navigate(new CfopView(winPai));
        }

        private void biClasseImposto_ItemClick(object sender, ItemClickEventArgs e)
        {
            winPai.documentFrame.Navigate(new ClasseImpostoView(winPai));
        }

        private void biCEST_ItemClick(object sender, ItemClickEventArgs e)
        {
            winPai.documentFrame.Navigate(new CestView(winPai));
        }

        private void biTabela_ItemClick(object sender, ItemClickEventArgs e)
        {
            winPai.documentFrame.Navigate(new TabelaPrecoView(winPai));
        }

        private void biClassificacao_Mercadologica_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new Classificacao_Mercadologica_View(winPai, true));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biCargaTributaria_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new CargaTributaria_View(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biReajusteSchedule_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ProdutoUI_ReajusteSchedule ProdutoUI_ReajusteSchedule = new ProdutoUI_ReajusteSchedule();
                ProdutoUI_ReajusteSchedule.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEtiqueta_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                GerenciarEtiquetasUI GerenciarEtiquetasUI = new GerenciarEtiquetasUI();
                GerenciarEtiquetasUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biContagemEstoque_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                Estoque.Contagem_EstoqueUIs.Contagem_EstoqueUI Contagem_EstoqueUI = new Contagem_EstoqueUIs.Contagem_EstoqueUI();
                Contagem_EstoqueUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biReajuste_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The reajuste window receives this view.
                ProdutoUI_Reajuste ProdutoUI_Reajuste = new ProdutoUI_Reajuste(this);
                ProdutoUI_Reajuste.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => callEdit();

        private void biConfigurar_ItemClick(object sender, ItemClickEventArgs e) => callOpenConfiguracao();

        private void BiReajusteCustoMedio_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The user confirms first, because the process can take minutes. Only Yes opens
                // the modal window.
                if (MessageBox.Show("O processo de reajuste de custo médio pode demorar alguns minutos. Deseja continuar?",
                    "", MessageBoxButton.YesNo, MessageBoxImage.Question).Equals(MessageBoxResult.Yes))
                {
                    TabelaPrecoUIs.CustoMedioReajusteUI CustoMedioReajusteUI = new TabelaPrecoUIs.CustoMedioReajusteUI();
                    CustoMedioReajusteUI.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biAjusteIdMercos_ItemClick(object sender, ItemClickEventArgs e) => callAjusteIdMercos();

        private void biRelProdutos_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ProdutoRelUI ProdutoRelUI = new ProdutoRelUI();
                ProdutoRelUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void CbFields_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter in the field combo searches with the fields read at the last popup close.
            if (e.Key.Equals(Key.Return))
                updateGrid();
        }

        private void cbFields_PopupClosed(object sender, ClosePopupEventArgs e)
        {
            try
            {
                // Closing the popup only updates listFields. Loaded rows stay until the next
                // search or fetch.
                getFieldsForSearch();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biTipoVariacao_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new VarianteUIs.TipoVariacao_View(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biVariacao_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new VarianteUIs.Variacao_View(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biSelecionarCarregados_ItemClick(object sender, ItemClickEventArgs e) => callSelecionarVisiveis();

        private void biEditarLote_ItemClick(object sender, ItemClickEventArgs e) => callOpenEditarLote();

        private void BiNcm_ItemClick_1(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new Ncm_View(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biRelatorioPreco_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ProdutoPrecoRelatorioUI ProdutoPrecoRelatorioUI = new ProdutoPrecoRelatorioUI();
                ProdutoPrecoRelatorioUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biBuscaAvancada_ItemClick(object sender, ItemClickEventArgs e) => callSuperBusca();

        // Metodo para chamar a tela de superBusca
        private void callSuperBusca()
        {
            try
            {
                // The super-search window edits the shared search parameter and is disposed after
                // closing. The grid is searched again only when the dialog returns true.
                using (ProdutoSearchUISuperBusca ProdutoSearchUISuperBusca = new ProdutoSearchUISuperBusca(superBuscaProdutoParameter))
                {
                    if (ProdutoSearchUISuperBusca.ShowDialog().Value)
                        updateGrid();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biUnidade_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new Unidade_View(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Selects only the rows the grid currently counts as visible, which with incremental
        /// loading excludes pages not fetched yet.
        /// </summary>
        private void callSelecionarVisiveis() => gridControl.SelectRange(0, gridControl.VisibleRowCount - 1);

        private void biImendesHistoricoAcesso_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ProdutoImendesHistoricoAcessoUI ProdutoImendesHistoricoAcessoUI = new ProdutoImendesHistoricoAcessoUI();
                ProdutoImendesHistoricoAcessoUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biImendesAlterados_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ProdutoImendesAlteradosUI ProdutoImendesAlteradosUI = new ProdutoImendesAlteradosUI();
                ProdutoImendesAlteradosUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biImendesDescrProdutos_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Requires exactly one selected row, then loads that product by its Ide for the
                // window.
                validSelectedRow();
                var ProdutoImendesDescrProdutosUI = new ProdutoImendesDescrProdutosUI(BLL.ProdutoBLL.get(gridControl.listIdesFromSelectedRows().First()));
                ProdutoImendesDescrProdutosUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biImendesRemoveDevolvidos_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The splash is shown before the check and the long call; finally hides it on
                // success or failure.
                App.initializeSplashScreen("API iMendes");
                App.valCurrentUserActive(Keys.TIPO_SERIAL.Todos);
                BLL.Imendes.ImendesBLL.imendesRemoveDevolvidos();
                winPai.bResult.Content = "Processo concluído.";
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        private void biExportarProdutosTxt_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The default extension is .txt, with .txt and .csv offered as filters.
                var save = new Microsoft.Win32.SaveFileDialog()
                {
                    DefaultExt = ".txt",
                    Filter = "txt files(*.txt)|*.txt|csv files(*.csv)|*.csv"
                };

                // The splash and export run only if a file was chosen. finally still calls
                // hideSplashScreen after a cancel.
                if ((bool)save.ShowDialog())
                {
                    App.initializeSplashScreen("Aguarde, carregando lista de produtos...");

                    // Exports with the last searched text (strFiltro), an empty order string, the
                    // current search fields and parameter, and the currently selected products.
                    BLL.ProdutoBLL.exportListProdutoToTxt(strFiltro, string.Empty, configTela.Fields, listFields, superBuscaProdutoParameter, getProdutosForEdit(), save.FileName);

                    winPai.bResult.Content = "Gerado com sucesso!";
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            // Shortcuts: F5 new, F3 edit, Alt+L focus search, Alt+C clone, Alt+S super-search. Alt
            // combinations are read from SystemKey because WPF reports letter keys pressed with
            // Alt there.
            if (e.Key.Equals(Key.F5))
                callNovoProduto();
            else if (e.Key.Equals(Key.F3))
                callEdit();
            else if (e.SystemKey.Equals(Key.L) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                txtSearch_Nome.Focus();
            else if (e.SystemKey.Equals(Key.C) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                callCloneProduto();
            else if (e.SystemKey.Equals(Key.S) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                callSuperBusca();
        }

        private void tableView1_KeyUp(object sender, KeyEventArgs e)
        {
            // Delete in the table runs the same checked, confirmed delete as the toolbar button.
            if (e.Key.Equals(Key.Delete))
                callApagar();
        }

        private void biVerificarAjustarEan_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ProdutoUIAjustarEan ProdutoUIEan = new ProdutoUIAjustarEan();
                ProdutoUIEan.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void cbxTabela_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Refreshes only when rows are showing. Otherwise updateGrid reads the combo again
                // at the next search.
                if (gridControl.VisibleRowCount.isGreaterThanZero())
                {
                    superBuscaProdutoParameter.TabelaPrecoIde = cbxTabela.toObj<TabelaPreco>().Ide;
                    source.RefreshRows();
                }
            }
            catch (Exception ec)
            {
                // Shows the raw exception message.
                winPai.bResult.Content = ec.Message;
            }
        }

        private void biLogAvancado_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Both the row check and the Ide lookup must pass before the log window opens. The
                // name is read from the row type that matches gridPadrao.
                gridControl.validSelectedRow();
                LogAvancadoUI LogAvancadoUI = new LogAvancadoUI(gridControl.getIdeFromSelectedItemAndValidateRow("Ide"),
                    gridPadrao ? gridControl.getSelectedItem<ProdutoPesquisaPadraoViewModel>().Nome : gridControl.getSelectedItem<Produto>().Nome);
                LogAvancadoUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biICMSUFs_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new ICMS_UFs_View(winPai));
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this shows the complete message and then rethrows, so
                // the exception still reaches the caller.
                winPai.bResult.Content = ex.getCompleteExceptionMessage();
                throw;
            }
        }

        private void biTabelaSimplesNacional_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                TabelaSimplesNacionalUI TabelaSimplesNacionalUI = new TabelaSimplesNacionalUI();
                TabelaSimplesNacionalUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biTabelaSimplesNacionalFaturamento_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                TabelaSimplesNacionalFaturamentoUI TabelaSimplesNacionalFaturamentoUI = new TabelaSimplesNacionalFaturamentoUI();
                TabelaSimplesNacionalFaturamentoUI.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biCampanhaPromocional_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Navigation proceeds only when a serial for the promotion module exists for the
                // current branch; otherwise the message explains why.
                if (BLL.KeysBLL.getSerial(Keys.TIPO.PROMOCAO, Login.get.Filial).Serie.isEmpty())
                    throw new ExceptionFP("Não foi encontrado serial para o módulo de Promoção, verifique!");
                winPai.documentFrame.Navigate(new CampanhaPromocionalView(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biMesclar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Clears any previous status message before the modal merge window opens with the
                // selected products.
                winPai.bResult.resetContent();
                new ProdutoMesclarUI(getProdutosForEdit()).ShowDialog();
            }
            catch (Exception ex)
            {
                winPai.bResult.setExceptionMessage(ex);
            }
        }

        private void biCalculoEstoqueLote_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Clears the status area before the modal lot stock calculation window opens.
                winPai.bResult.resetContent();
                new ProdutoUICalcularEstoqueLote().ShowDialog();
            }
            catch (Exception ex)
            {
                winPai.bResult.setExceptionMessage(ex);
            }
        }

        private void biEncarte_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Requires the Permitir permission on the Encarte screen before navigating.
                BLL.PermissionValidatorBLL.valPermissao(Tela.Encarte, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                winPai.documentFrame.Navigate(new EncarteView(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        // Variables
        private static Produto_Search_Config configTela;

        /// <summary>
        /// Shared super-search criteria read by FetchRows and the export. Set on construction and
        /// changed by the super-search window and the price table combo.
        /// </summary>
        private static SuperBuscaProdutoParameter superBuscaProdutoParameter;
        /// <summary>
        /// Written by configureGrid through ref.
        /// </summary>
        private bool estoqueComposicao = false;
        /// <summary>
        /// Starts true and is static, so the last configured view's mode decides the row type of
        /// the shared source and the branch in FetchRows.
        /// </summary>
        private static bool gridPadrao = true;
        /// <summary>
        /// Static list of price tables passed to configDefaultGrid.
        /// </summary>
        private static List<TabelaPreco> tabelasPreco = new List<TabelaPreco>();
        /// <summary>
        /// Default price table Ide passed to configDefaultGrid. It starts as Guid.Empty.
        /// </summary>
        private Guid tabelaPrecoIdeSelectedDefault = Guid.Empty;
    }
}
