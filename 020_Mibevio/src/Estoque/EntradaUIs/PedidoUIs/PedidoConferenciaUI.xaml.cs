/*
 * Drives the check of a received goods entry against a purchase order. The window opens on an
 * entry movement, lets the user find a purchase order through a paged search grid, and then
 * compares the two item by item for quantity and for price. Margins and the tax mode come from the
 * form or from saved defaults and are kept in a conference record. Concluding runs permission
 * checks, which may ask for a supervisor password, then saves the record and finalizes it in the
 * business layer. Undoing reverses that and reopens the window for a new comparison.
 */
using BLL;
using BLL.Configs;
using DevExpress.Xpf.Editors;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Configuracoes;
using MibeVio.CRM;
using MibeVio.Estoque.Relatorios.PedidosUIs;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Models.Input.PedidoInputModels;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using Entity.Parameter.RelatorioParameter.EstoqueParameter.PedidoParameter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using DevExpress.Xpf.Bars;
using Util.Exceptions;

namespace MibeVio.Estoque.EntradaUIs.PedidoUIs
{
    /// <summary>
    /// Interaction logic for PedidoConferenciaUI.xaml
    /// </summary>
    public partial class PedidoConferenciaUI : ThemedWindow
    {
        /// <summary>
        /// Only one of the two parent fields is set, depending on which constructor opened the
        /// window.
        /// </summary>
        private Principal winPaiPrincipal;
        private EntradaUI winPaiEntradaUI;
        /// <summary>
        /// selMovimento is the entry being checked; selMovimentoPedido is the purchase order it is
        /// compared against, and stays a new, empty Movimento until an order is chosen or loaded.
        /// </summary>
        private Movimento selMovimento = new Movimento();
        private Movimento selMovimentoPedido = new Movimento();
        private Filial selFilial = new Filial();
        /// <summary>
        /// Holds the tax mode and margins used for every comparison; the form's values are copied
        /// into it only by fillMovimentoConferenciaPedido.
        /// </summary>
        private MovimentoConferenciaPedido selMovimentoConferenciaPedido = new MovimentoConferenciaPedido();
        private Cli_For selFornecedor = new Cli_For();
        /// <summary>
        /// sequencia and dateRange are search parameters filled by callBuscar and read each time
        /// the order grid fetches a page.
        /// </summary>
        private int sequencia;
        private DateRangeVr dateRange = new DateRangeVr();
        /// <summary>
        /// Kept so the Unloaded subscription for the current grid source can be removed when a new
        /// search replaces it.
        /// </summary>
        private RoutedEventHandler sourceUnloadedHandler;

        /// <summary>
        /// Results of the last filtered comparison; they feed both result grids, the status labels
        /// and the summary number formats.
        /// </summary>
        private List<Movimento_Produto> listProdutosQtdeDiferenca = new List<Movimento_Produto>();
        private List<Movimento_Produto> listProdutosValorDiferenca = new List<Movimento_Produto>();

        /// <summary>
        /// Opened from an entry screen with the movement already in hand.
        /// </summary>
        public PedidoConferenciaUI(EntradaUI winPai, Movimento movimento)
        {
            // Permission and validity are checked before any UI is built, so a failing check
            // throws out of the constructor and no window is created.
            PermissionValidatorBLL.valPermissao(Tela.ConferenciaPedido);
            this.selMovimento = movimento;
            MovimentoBLL.isValidPedidoConferencia(this.selMovimento);

            //uiPai
            this.winPaiEntradaUI = winPai;

            this.initializeWindow();
        }

        /// <summary>
        /// Opened from the main window with only the movement id, so the movement is loaded first.
        /// </summary>
        public PedidoConferenciaUI(Principal winPai, Guid movIde)
        {
            PermissionValidatorBLL.valPermissao(Tela.ConferenciaPedido);
            // The loaded movement must pass the same validity check as in the other constructor
            // before the window is initialized.
            this.selMovimento = MovimentoBLL.getAndValidMovimento(movIde);
            MovimentoBLL.isValidPedidoConferencia(this.selMovimento);

            //uiPai
            this.winPaiPrincipal = winPai;

            this.initializeWindow();
        }

        /// <summary>
        /// Throws when concluding must be blocked. When the ConcluirConferenciaPedido permission
        /// check returns true, none of the item checks run. Otherwise each of three conditions
        /// (item not in the order, item short, item priced lower) is checked in turn; for each that
        /// applies, a user whose negative permission check returns true must get a supervisor
        /// release through callLiberarPassword, or the method throws with that condition's message.
        /// </summary>
        private void isValidConcluirConferenciaPedido()
        {
            // Without a selected order there is nothing to compare, so concluding stops here.
            if (this.selMovimentoPedido.Ide.isEmpty())
                throw new ExceptionFP("Não foi possível identificar o movimento selecionado.");

            if (!PermissionValidatorBLL.valPermissaoBool(Tela.ConcluirConferenciaPedido, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
            {

                // All four quantity categories and all three value categories are passed as true,
                // so these lists hold every item regardless of the toolbar filter state.
                var listQtdeTodos = MovimentoBLL.filtrarProdutosQtdeConferenciaPedido(this.selMovimentoPedido, this.selMovimento, this.selMovimentoConferenciaPedido.TipoCalculoImposto, this.selMovimentoConferenciaPedido.MargemQtde, this.selMovimentoConferenciaPedido.MargemFracionado, true, true, true, true);
                var listValorTodos = MovimentoBLL.filtrarProdutosValorConferenciaPedido(this.selMovimentoPedido, this.selMovimento, this.selMovimentoConferenciaPedido.TipoCalculoImposto, this.selMovimentoConferenciaPedido.MargemValor, this.selMovimentoConferenciaPedido.MargemFracionado, true, true, true);
                if (listQtdeTodos.Any(produto => produto.isQtdeNaoConsta()))
                    if (PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.ConcluirConferenciaPedidoItensNaoEncontrado, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                        if (!callLiberarPassword(Tela.ConcluirConferenciaPedidoItensNaoEncontrado))
                            throw new ExceptionFP("Não é possível concluir conferência de pedido com item não encontrado.");

                // This looks at the full quantity list, whatever the current filter checkboxes.
                if (listQtdeTodos.Any(produto => produto.isQtdeFaltou()))
                    if (PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.ConcluirConferenciaPedidoItensFaltando, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                        if (!callLiberarPassword(Tela.ConcluirConferenciaPedidoItensFaltando))
                            throw new ExceptionFP("Não é possível concluir conferência de pedido com itens faltando.");

                // This looks at the full value list, so lower-price items are seen whatever
                // their filter.
                if (listValorTodos.Any(produto => produto.isValorMenorPreco()))
                    if (PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.ConcluirConferenciaPedidoItensMenorPreco, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                        if (!callLiberarPassword(Tela.ConcluirConferenciaPedidoItensMenorPreco))
                            throw new ExceptionFP("Não é possível concluir conferência com itens com preço menor que o pedido.");
            }
        }

        /// <summary>
        /// InitializeComponent must run first because every later step reads or writes controls.
        /// </summary>
        private void initializeWindow()
        {
            InitializeComponent();
            // The tax combo is filled from the enum, so its SelectedIndex is the integer stored as
            // TipoCalculoImposto.
            cbImposto.fillByEnum<ConferenciaPedidoConfig.Imposto>();

            // Only the text box is set here; selFilial stays a new Filial until the field loses
            // focus or the search dialog picks a branch.
            txtFilialCodigo.EditValue = Login.get.Filial.Codigo;
            txtFilialCodigo.focusAndSelectAll();

            //consultas
            this.selFornecedor = this.selMovimento.Cli_For;
            // The supplier filter starts as the entry's own supplier.
            fillFornecedor();

            //atribui os parametros
            fillForm();
            // fillForm must run before fillConfigPadroes, because the latter chooses between the
            // movement's saved conference values and the defaults by testing the conference that
            // fillForm loads.
            this.fillConfigPadroes();

            //primeira carga do grid de produtos
            this.carregarProdutosFiltrados();

            this.groupConfigPadrao.IsEnabled = PermissionValidatorBLL.valPermissaoBool(Tela.SalvarConfiguracaoPadraoConferenciaPedido, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
        }

        /// <summary>
        /// When the entry already has a conference id, loads that conference with its employee data
        /// and the order it points to, then switches the window to the concluded state. Errors are
        /// shown in the status bar instead of being thrown.
        /// </summary>
        public void fillForm()
        {
            try
            {
                // Undo stays hidden unless a finished conference is found below.
                this.biDesfazer.IsVisible = false;
                if (this.selMovimento.MovimentoConferenciaPedido__Ide.isNotEmpty())
                {
                    this.selMovimento.MovimentoConferenciaPedido = MovimentoConferenciaPedidoBLL.getWithFuncionario(this.selMovimento.MovimentoConferenciaPedido__Ide);
                    // The loaded conference replaces the new one, so later comparisons use its
                    // stored tax mode and margins.
                    this.selMovimentoConferenciaPedido = this.selMovimento.MovimentoConferenciaPedido;
                    this.selMovimentoPedido = MovimentoBLL.getAndValidMovimento(this.selMovimento.MovimentoConferenciaPedido.Pedido__Ide);

                    this.fillGridConcluido();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Builds a new infinite-scroll source for the order search grid; rows are fetched page by
        /// page as the user scrolls, through FetchRowsAsync.
        /// </summary>
        private void updateGrid()
        {
            InfiniteAsyncSource source = new InfiniteAsyncSource
            {
                ElementType = typeof(BuscaMovimentoViewModel)
            };

            // A new source is created on every search. The previous source is disposed and its
            // Unloaded handler replaced, so only the current source is disposed when the window unloads.
            var previousSource = this.gridControl.ItemsSource as InfiniteAsyncSource;
            if (previousSource != null)
                previousSource.Dispose();
            if (this.sourceUnloadedHandler != null)
                this.Unloaded -= this.sourceUnloadedHandler;
            this.sourceUnloadedHandler = delegate { source.Dispose(); };
            this.Unloaded += this.sourceUnloadedHandler;

            // Each page request runs asynchronously; the grid awaits the task assigned to
            // e.Result.
            source.FetchRows += delegate (object o, FetchRowsAsyncEventArgs e)
            {
                e.Result = FetchRowsAsync(e);
            };

            this.gridControl.ItemsSource = source;
        }

        /// <summary>
        /// Loads one page of entry-type orders on a worker thread. The filter fields are read when
        /// each page is fetched, so changes made between pages apply to the pages that follow. The
        /// page size is the user's Linhas setting, and a page with exactly that many rows tells the
        /// grid more may follow; with Linhas = 50, a page of 50 asks for another, while a page of
        /// 37 ends the list. If the last page holds exactly 50, one further fetch returns zero rows
        /// and ends it.
        /// </summary>
        private async Task<FetchRowsResult> FetchRowsAsync(FetchRowsAsyncEventArgs e)
        {
            var issues = await Task.Run(() =>
                MovimentoBLL.listMovimentos(customOrderBy(e), e.Skip, Login.get.User.Linhas, this.dateRange, this.selFilial.Codigo, ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Entrada.toString(), this.selFornecedor.Ide, this.sequencia, Operacao.TIPO.Pedido.toStringDescription())
            );

            object[] issueData = issues.ToArray();
            return new FetchRowsResult(issueData, issues.Count.Equals(Login.get.User.Linhas));
        }

        /// <summary>
        /// Turns the grid's sort columns into an ORDER BY fragment, mapping each property name
        /// through getCustomOrderBySaidasView. For two sorts, A ascending then B descending, the
        /// result is "mappedA ASC, mappedB DESC"; with no sort it is empty.
        /// </summary>
        private static string customOrderBy(FetchRowsAsyncEventArgs e)
        {
            if (e.SortOrder.Length.isGreaterThanZero())
            {
                string customOrder = string.Empty;
                foreach (SortDefinition sortDefinition in e.SortOrder)
                {
                    string guestOrderByColumn = MovimentoBLL.getCustomOrderBySaidasView(sortDefinition.PropertyName);
                    // The separator is empty for the first column, so the result never starts with
                    // a comma.
                    string separator = customOrder.isEmpty() ? string.Empty : ", ";
                    customOrder += (sortDefinition.Direction.Equals(ListSortDirection.Ascending)) ? separator + guestOrderByColumn + " ASC" : separator + guestOrderByColumn + " DESC";
                }
                return customOrder;
            }
            else
                return string.Empty;
        }

        #region Consultas

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            this.callBuscar();
        }

        /// <summary>
        /// Copies the date range and sequence from the form into the fields read by FetchRowsAsync,
        /// then replaces the grid source, which restarts paging from the first page.
        /// </summary>
        private void callBuscar()
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.BuscaVendas);

                this.dateRange.StartDate = this.txtSearch_DataIN.getDateTimeValue();
                this.dateRange.EndDate = this.txtSearch_DataFN.getDateTimeValue();
                this.sequencia = this.txtSequencia.getIntValue();

                this.updateGrid();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Config Padroes

        /// <summary>
        /// For each of the four settings, uses the value stored on the movement's conference when
        /// it has an id, and otherwise the saved default configuration. Only the form is filled;
        /// the values reach the comparison when fillMovimentoConferenciaPedido copies them.
        /// </summary>
        public void fillConfigPadroes()
        {
            try
            {
                var configPadrao = ConferenciaPedidoConfigBLL.get();

                this.cbImposto.SelectedIndex = this.selMovimento.MovimentoConferenciaPedido.Ide.isNotEmpty() ? this.selMovimento.MovimentoConferenciaPedido.TipoCalculoImposto : configPadrao.TipoCalculoImposto;

                this.txtMargemQtdeDif.EditValue = this.selMovimento.MovimentoConferenciaPedido.Ide.isNotEmpty() ? this.selMovimento.MovimentoConferenciaPedido.MargemQtde : configPadrao.MargemQtdeDif;

                this.txtMargemValorDif.EditValue = this.selMovimento.MovimentoConferenciaPedido.Ide.isNotEmpty() ? this.selMovimento.MovimentoConferenciaPedido.MargemValor : configPadrao.MargemValorDif;

                this.txtMargemFracionadoDif.EditValue = this.selMovimento.MovimentoConferenciaPedido.Ide.isNotEmpty() ? this.selMovimento.MovimentoConferenciaPedido.MargemFracionado : configPadrao.MargemFracionadoDif;
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        /// <summary>
        /// Any filter checkbox toggle reruns the comparison with the new filter state.
        /// </summary>
        private void biBarCheckItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.carregarProdutosFiltrados();
        }

        /// <summary>
        /// Recomputes both comparison lists using the order, the entry, the conference's tax mode
        /// and margins, and the current checkbox states. Margin or tax edits in the form are not
        /// used here until Conferir or Concluir copies them into the conference record.
        /// </summary>
        public void carregarProdutosFiltrados()
        {
            try
            {
                listProdutosQtdeDiferenca = MovimentoBLL.filtrarProdutosQtdeConferenciaPedido(this.selMovimentoPedido, this.selMovimento, this.selMovimentoConferenciaPedido.TipoCalculoImposto, this.selMovimentoConferenciaPedido.MargemQtde, this.selMovimentoConferenciaPedido.MargemFracionado, this.biQtdePassou.IsChecked.Value, this.biQtdeConferido.IsChecked.Value, this.biQtdeFaltou.IsChecked.Value, this.biQtdeNaoEncontrado.IsChecked.Value);
                
                listProdutosValorDiferenca = MovimentoBLL.filtrarProdutosValorConferenciaPedido(this.selMovimentoPedido, this.selMovimento, this.selMovimentoConferenciaPedido.TipoCalculoImposto, this.selMovimentoConferenciaPedido.MargemValor, this.selMovimentoConferenciaPedido.MargemFracionado, this.biValorConfere.IsChecked.Value, this.biValorMaiorPreco.IsChecked.Value, this.biValorMenorPreco.IsChecked.Value);

                // The label shows the no-divergence text when every listed item matches, which
                // includes an empty list; otherwise it shows counts per category. The counts cover
                // only the filtered list, so a category whose checkbox is off counts zero.
                this.lblStatusSituacaoQtde.Content = (!this.listProdutosQtdeDiferenca.Any(produto => !produto.isQtdeConfere())) ? "Não há divergência de quantidade no pedido!" : String.Format("C({0}) | P({1}) | F({2}) | N({3})", this.listProdutosQtdeDiferenca.Where(produto => produto.isQtdeConfere()).Count(), this.listProdutosQtdeDiferenca.Where(produto => produto.isQtdePassou()).Count(), this.listProdutosQtdeDiferenca.Where(produto => produto.isQtdeFaltou()).Count(), this.listProdutosQtdeDiferenca.Where(produto => produto.isQtdeNaoConsta()).Count());

                // Same rule for prices, with counts for matching, higher and lower price.
                this.lblStatusSituacaoValor.Content = (!this.listProdutosValorDiferenca.Any(produto => !produto.isValorConfere())) ? "Não há divergência de valor no pedido!" : String.Format("C({0}) | M({1}) | B({2})", this.listProdutosValorDiferenca.Where(produto => produto.isValorConfere()).Count(), this.listProdutosValorDiferenca.Where(produto => produto.isValorMaiorPreco()).Count(), this.listProdutosValorDiferenca.Where(produto => produto.isValorMenorPreco()).Count());

                this.atualizaGridsQtdeEValor();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        #region Consulta de Filial

        /// <summary>
        /// Resolves the typed branch code when the field loses focus; a lookup error is shown in
        /// the status bar and selFilial keeps its previous value.
        /// </summary>
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                this.selFilial = FilialBLL.get(this.txtFilialCodigo.getIntValue());
                fillFilial();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillFilial()
        {
            txtFilialCodigo.EditValue = this.selFilial.Codigo.emptyIfZero();
            this.lblFilialNome.Label = this.selFilial.Nome;
        }

        /// <summary>
        /// The Down arrow opens the branch search dialog, starting from the typed text.
        /// </summary>
        private void txtFilial_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                this.callFilialSearch(this.txtFilialCodigo.getStringValue());
        }

        /// <summary>
        /// Whatever the dialog leaves in filialSelected becomes the selected branch once the modal
        /// dialog closes.
        /// </summary>
        private void callFilialSearch(string start_filtro)
        {
            using (FilialUI_Search filialSearch = new FilialUI_Search(start_filtro))
            {
                filialSearch.ShowDialog();
                this.selFilial = filialSearch.filialSelected;
                fillFilial();
            }
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            this.callFilialSearch(this.txtFilialCodigo.getStringValue());
        }

        #endregion

        #region Consulta de Fornecedor

        /// <summary>
        /// Resolves the typed supplier code on lost focus; the supplier is a filter for the order
        /// search.
        /// </summary>
        private void txtFornecedor_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                this.selFornecedor = Cli_ForBLL.get(this.txtFornecedor.getLongValue());
                fillFornecedor();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillFornecedor()
        {
            txtFornecedor.EditValue = this.selFornecedor.Codigo.emptyIfZero();
            this.lblFornecedor__Nome.Label = this.selFornecedor.Nome;
        }

        private void txtFornecedor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down))
                    this.callSearchFornecedor(this.txtFornecedor.getStringValue());
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the supplier search restricted to suppliers and takes whatever object the dialog
        /// leaves selected after it closes.
        /// </summary>
        private void callSearchFornecedor(string start_filtro)
        {
            try
            {
                using (Cliente_SearchUI cliente = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.Fornecedor, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.OUTROS, null, true))
                {
                    cliente.ShowDialog();
                    this.selFornecedor = cliente.selectedObject;
                    this.fillFornecedor();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Display text for the search grid is formatted by the shared grid helper.
        /// </summary>
        private void gridControl_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            CommonBLL.formatGridValues(sender, e);
        }

        private void searchFornecedor_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchFornecedor(this.txtFornecedor.getStringValue());
        }

        #endregion

        #region Limpar Filtros

        private void biLimparFiltro_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.LimpaFiltros();
        }

        /// <summary>
        /// Clears the date and sequence filters and resets the toolbar filters. In each group every
        /// item is checked except the matching category (biQtdeConferido, biValorConfere), so by
        /// default only divergent items are listed. The comparison is then rerun.
        /// </summary>
        private void LimpaFiltros()
        {
            try
            {
                this.txtSearch_DataIN.Clear();
                this.txtSearch_DataFN.Clear();

                this.txtSequencia.EditValue = string.Empty;

                //desmarca os filtros
                foreach (BarCheckItemLink item in this.biQtde.ItemLinks)
                {
                    (item.Item as BarCheckItem).IsChecked = (item.BarItemName.Equals(this.biQtdeConferido.Name)) ? false : true;
                }
                foreach (BarCheckItemLink item in this.biValor.ItemLinks)
                {
                    (item.Item as BarCheckItem).IsChecked = (item.BarItemName.Equals(this.biValorConfere.Name)) ? false : true;
                }

                this.carregarProdutosFiltrados();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        /// <summary>
        /// Applies permission-based column visibility, sets summary formats and rebinds both result
        /// grids sorted by item line.
        /// </summary>
        private void atualizaGridsQtdeEValor()
        {
            // One permission decides the visibility of all eight difference and conferred-value
            // columns together.
            this.colQtdeConfValor.Visible = 
                this.colValorDiferenca.Visible = 
                this.colQtdeConf.Visible = 
                this.colQtdeDiferenca.Visible = 
                this.colQtdeDiferencaValor.Visible =
                this.colQtdeDiferencaPerc.Visible = 
                    this.colValorDiferencaValor.Visible =
                    this.colValorDiferencaPerc.Visible = PermissionValidatorBLL.valPermissaoBool(Tela.PermitirVisualizarDiferencasPedido, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

            // The summary format uses the largest decimal count among the listed products; with
            // Qtde_Decimal values 0, 3 and 2 the format is "{0:n3}", and an empty list gives
            // "{0:n0}". The doubled braces survive String.Format as literal braces.
            this.sumQtde.DisplayFormat = this.sumQtdeConferencia.DisplayFormat = this.sumQtdeDiferenca.DisplayFormat = String.Format("{{0:n{0}}}", this.listProdutosQtdeDiferenca.Select(i => i.Produto.Qtde_Decimal).DefaultIfEmpty(0).Max());

            this.sumValor.DisplayFormat = this.sumValorConferencia.DisplayFormat = this.sumValorDiferenca.DisplayFormat = String.Format("{{0:n{0}}}", this.listProdutosValorDiferenca.Select(i => i.Produto.Preco_Decimal).DefaultIfEmpty(0).Max());

            //atualiza os dados dos grids
            this.gridConferenciaQtde.ItemsSource = this.listProdutosQtdeDiferenca.OrderBy(produto => produto.Linha);
            this.gridConferenciaValor.ItemsSource = this.listProdutosValorDiferenca.OrderBy(produto => produto.Linha);
            this.gridConferenciaQtde.RefreshData();
            this.gridConferenciaValor.RefreshData();
        }

        #region Grid

        /// <summary>
        /// Puts the window in the concluded state: the search and the conferir, concluir and
        /// default-settings actions are locked, undo is shown and the summary tab is selected.
        /// </summary>
        private void fillGridConcluido()
        {
            this.tableViewMovimento.IsEnabled = false;
            this.btnBuscar.Visibility = Visibility.Collapsed;
            this.biConferir.IsVisible = false;
            this.biConcluir.IsVisible = false;
            this.biDesfazer.IsVisible = true;
            this.groupConfigPadrao.IsEnabled = false;

            this.tabPrincipal.SelectTabItem(this.tabResumo);
        }

        /// <summary>
        /// Returns the window to the editing state after an undo. The order and both result lists
        /// are reset to empty, and the grids are rebound so no old results stay on screen.
        /// </summary>
        private void fillGridRecomecar()
        {
            this.tableViewMovimento.IsEnabled = true;
            this.btnBuscar.Visibility = Visibility.Visible;
            this.biConferir.IsVisible = true;
            this.biConcluir.IsVisible = true;
            this.biDesfazer.IsVisible = false;
            this.groupConfigPadrao.IsEnabled = PermissionValidatorBLL.valPermissaoBool(Tela.SalvarConfiguracaoPadraoConferenciaPedido, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

            this.selMovimentoPedido = new Movimento();
            this.listProdutosQtdeDiferenca = new List<Movimento_Produto>();
            this.listProdutosValorDiferenca = new List<Movimento_Produto>();
            this.atualizaGridsQtdeEValor();
        }

        /// <summary>
        /// Starts a comparison with the order selected in the search grid. The entry is validated
        /// again, the order is loaded, the form settings are copied into the conference record, and
        /// only then is the comparison run so it uses those settings.
        /// </summary>
        private void iniciarConferencia()
        {
            try
            {
                this.bStatus.Content = string.Empty;

                MovimentoBLL.isValidPedidoConferencia(this.selMovimento);

                // Throws through to the status bar when no valid row is selected, leaving the
                // previous order in place.
                this.selMovimentoPedido = MovimentoBLL.getAndValidMovimento(this.gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
                this.fillMovimentoConferenciaPedido();

                this.carregarProdutosFiltrados();

                // The result grids are enabled only once a comparison has been run.
                this.gridConferenciaQtde.IsEnabled = gridConferenciaValor.IsEnabled = true;
                this.tabPrincipal.SelectTabItem(this.tabResumo);
                this.txtCondicoesPagamento.EditValue = this.selMovimentoPedido.PedidoCondicoesPagamento;
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Conferir e Concluir

        private void biConferir_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.iniciarConferencia();
        }

        /// <summary>
        /// The form is copied into the conference record before saving, so the saved margins are
        /// the ones on screen at that moment.
        /// </summary>
        private void saveMovimentoConferenciaPedido()
        {
            this.fillMovimentoConferenciaPedido();

            MovimentoConferenciaPedidoBLL.save(this.selMovimentoConferenciaPedido);
        }

        /// <summary>
        /// Links the conference to the entry and the order, takes tax mode and margins from the
        /// form, records the logged user as checker, and attaches the record to the entry so later
        /// reads of selMovimento see it.
        /// </summary>
        private void fillMovimentoConferenciaPedido()
        {
            this.selMovimentoConferenciaPedido.Movimento__Ide = this.selMovimento.Ide;
            this.selMovimentoConferenciaPedido.Pedido__Ide = this.selMovimentoPedido.Ide;
            this.selMovimentoConferenciaPedido.TipoCalculoImposto = this.cbImposto.getIntValue(false);
            this.selMovimentoConferenciaPedido.MargemQtde = this.txtMargemQtdeDif.getDecimalValue();
            this.selMovimentoConferenciaPedido.MargemValor = this.txtMargemValorDif.getDecimalValue();
            this.selMovimentoConferenciaPedido.MargemFracionado = this.txtMargemFracionadoDif.getDecimalValue();
            this.selMovimentoConferenciaPedido.ConferidoPor = Login.get.copyUser;

            this.selMovimento.MovimentoConferenciaPedido = this.selMovimentoConferenciaPedido;
        }

        /// <summary>
        /// Order matters: the permission checks run first and may throw, so nothing is saved when
        /// concluding is refused. Saving the conference and finalizing are separate calls; if
        /// finalizing throws, the message goes to the status bar and the window stays in editing
        /// mode.
        /// </summary>
        private void concluirConferencia()
        {
            try
            {
                this.isValidConcluirConferenciaPedido();

                this.saveMovimentoConferenciaPedido();
                MovimentoBLL.finalizarConferenciaPedidoTransaction(this.selMovimentoPedido, this.selMovimento);

                this.fillGridConcluido();
                this.bStatus.Content = "Processo concluído.";
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        private void biConcluir_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.concluirConferencia();
        }

        /// <summary>
        /// Reverses the finished conference in the business layer, then resets the window and
        /// returns to the order search tab.
        /// </summary>
        private void desfazerConferencia()
        {
            try
            {
                MovimentoBLL.desfazerConferenciaPedidoTransaction(this.selMovimentoPedido, this.selMovimento);
                
                this.fillGridRecomecar();
                this.tabPrincipal.SelectTabItem(tabMovimento);
                this.bStatus.Content = "Processo concluído.";
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.Message;
            }
        }

        private void biDesfazer_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.desfazerConferencia();
        }

        /// <summary>
        /// Shows the modal password dialog for the given permission. When it validates, a log entry
        /// is saved under Liberar_Venda with the releasing user, the entry's sequence or id and its
        /// branch code. The method returns the dialog's result.
        /// </summary>
        private bool callLiberarPassword(Tela telaPermissao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator type = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, bool validaPermissaoNegativa = false)
        {
            var liberarVenda = new Venda_RapidaUI_ExigeSenhaUser(telaPermissao, type, validaPermissaoNegativa);
            liberarVenda.ShowDialog();

            if (liberarVenda.blnValidado)
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Liberar_Venda.logPermitiu(string.Format("Liberou Concluir Pedido {0} Filial {1}", this.selMovimento.getSeqOrIde, this.selMovimento.Filial.Codigo)), Tela.Liberar_Venda, liberarVenda.userLiberou, this.selMovimento.Ide);

            return liberarVenda.blnValidado;
        }

        #region Salvar Configuracoes

        /// <summary>
        /// Saves the form's tax mode and margins as the default configuration, which
        /// fillConfigPadroes reads for entries without a conference.
        /// </summary>
        private void salvarPadroesTela()
        {
            try
            {
                var configPadrao = new ConferenciaPedidoConfig();
                configPadrao.TipoCalculoImposto = this.cbImposto.getIntValue(false);
                configPadrao.MargemQtdeDif = this.txtMargemQtdeDif.getDecimalValue();
                configPadrao.MargemValorDif = this.txtMargemValorDif.getDecimalValue();
                configPadrao.MargemFracionadoDif = this.txtMargemFracionadoDif.getDecimalValue();

                ConferenciaPedidoConfigBLL.saveTransaction(configPadrao);

                this.bStatus.Content = "Gravado com sucesso!";
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.Message;
            }
        }
        private void btnSalvarPadroes_Click(object sender, RoutedEventArgs e)
        {
            this.salvarPadroesTela();
        }

        #endregion

        /// <summary>
        /// Opens the divergence report for the current order and entry in a non-modal window.
        /// </summary>
        private void abrirRelatorio()
        {
            try
            {
                var parameters = new RelConferenciaPedidoDivergenciasParameter(this.selMovimentoPedido, this.selMovimento);
                var uiRel = new RelConferenciaPedidoUIResult(parameters);
                uiRel.Show();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.Message;
            }
        }
        
        private void biRelatorio_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.abrirRelatorio();
        }

        /// <summary>
        /// Double-clicking an order row does the same as Conferir.
        /// </summary>
        private void tableViewMovimento_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            this.iniciarConferencia();
        }

        /// <summary>
        /// Opens the movement selected in the search grid in a new entry window; a missing
        /// selection is reported in the status bar.
        /// </summary>
        private void biAbrirMovimento_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.bStatus.Content = string.Empty;

            try
            {
                Movimento mov = MovimentoBLL.get(this.gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));

                EntradaUI uiMovimento = new EntradaUI(mov, false);
                uiMovimento.Show();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.Message;
            }
        }

        /// <summary>
        /// Opens the help page for this screen in the browser.
        /// </summary>
        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e)
        {
            AbrirNavegador.padrao("https://ajuda.example/publico/post/tudo-sobre-conferencia-de-pedido/fb021b78-3f55-495c-a197-e563ff22a15d");
        }
    }
}
