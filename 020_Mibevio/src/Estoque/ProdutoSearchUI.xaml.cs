/*
 * Runs a DevExpress product search dialog: the user types a filter, and matching products are
 * paged into the grid from ProdutoBLL, to be returned either as one product or as a list. The
 * constructor loads the screen and search settings, fills the field picker, applies the price
 * table and runs the first search when a filter is known. Typing restarts a 300 ms timer and Enter
 * searches at once; both paths end in executeBuscar, which stores the criteria and refreshes the
 * InfiniteSource. That source calls the static FetchRows for each page. Most state is static, so
 * it is shared by every instance and kept between openings of the window.
 */
using System;
using System.Windows.Input;
using System.Collections.Generic;
using BLL;
using BLL.Configs;
using BLL.GridConfig;
using System.Linq;
using Entity;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Data;
using Util.Extensions;
using Entity.Models.View.ProdutoViewModel;
using MibeVio.Estoque.ProdutoUIs;
using DevExpress.Xpf.Core;
using Util.Enumerators;
using MibeVio.Comercial.SaidaUIs;
using Entity.Configs;
using Util.Exceptions;
using Entity.Parameter;
using DevExpress.Xpf.Bars;

namespace MibeVio.Estoque
{
    public partial class ProdutoSearchUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Fields ticked in cbFields, refreshed by getFieldsForSearch and passed to every
        /// ProdutoBLL query.
        /// </summary>
        private static List<Entity.FieldsForSearch> listFields = new();
        /// <summary>
        /// Paged source the grid binds to; setGrid creates it and the Unloaded handler disposes it.
        /// </summary>
        private static InfiniteSource source;
        private static List<Produto> issues;
        private static List<ProdutoPesquisaPadraoViewModel> issuesPadrao;
        /// <summary>
        /// Every Produto fetched in non-default mode is added here for the display-text handler;
        /// the shown code only adds to it.
        /// </summary>
        private static HashSet<Produto> issuesHistory = new();
        /// <summary>
        /// Serializes FetchRows adding to issuesHistory with gcProduto_CustomColumnDisplayText
        /// reading it, since the source declares its rows thread-safe.
        /// </summary>
        private static readonly object issuesHistoryLock = new object();
        /// <summary>
        /// Rows fetched in default mode, collected the same way as issuesHistory.
        /// </summary>
        private static HashSet<ProdutoPesquisaPadraoViewModel> issuesHistoryPadrao = new ();

        /// <summary>
        /// Last page handed to the grid, overwritten on each fetch.
        /// </summary>
        private static FetchRowsResult fetchRowsResult;
        //GRID
        private static bool gridCarregada;
        /// <summary>
        /// Debounce timer, created lazily by setTimer and set back to null by stopTimer.
        /// </summary>
        private static System.Windows.Threading.DispatcherTimer aTimer;

        //BUSCA
        private static string searchCriteria;
        /// <summary>
        /// Shared filter object: the constructor replaces it only when a non-null parameter is
        /// passed, and TabelaPrecoIde is overwritten on each open and each search.
        /// </summary>
        public static SuperBuscaProdutoParameter superBuscaProdutoParameter = new(false, false, false, false);

        //RETURN
        public Produto selectedObject { get; private set; }
        /// <summary>
        /// True when the dialog ended through one of the include actions and produtosSelecionados
        /// holds the result.
        /// </summary>
        public bool retornouLista { get; private set; }
        public List<Produto> produtosSelecionados = new();


        //OTHERS        
        private bool estoqueComposicao;
        /// <summary>
        /// Settings loaded for windowsType; its Fields are sent with every query.
        /// </summary>
        private static Produto_Search_Config configTela;

        //grid padrão
        private static bool gridPadrao = true;
        private static List<TabelaPreco> tabelasPreco = new();
        private Produto_Search_Config.WINDOWS_PROD_SEARCH windowsType = new();        
        public BuscaProdutosConfig buscaProdutosConfig = new();
        /// <summary>
        /// Price table to preselect; Guid.Empty when the caller passes none.
        /// </summary>
        private Guid tabelaPrecoIdeSelectedDefault = Guid.Empty;

        /// <summary>
        /// Order matters: buscaProdutosConfig must be loaded before fillCbFields reads its saved
        /// fields, and the parameter must be set before configureGrid uses it.
        /// </summary>
        public ProdutoSearchUI(
            string filtro,
            SuperBuscaProdutoParameter superBuscaParameter,
            Produto_Search_Config.WINDOWS_PROD_SEARCH tela = 0,
            bool retornaListaProdutos = false,
            Guid tabelaPrecoIdeSelectedDefault = new())
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();

            // Config search
            windowsType = tela;
            this.tabelaPrecoIdeSelectedDefault = tabelaPrecoIdeSelectedDefault;
            configTela = Produto_Search_ConfigBLL.get(windowsType);
            // Falls back to filial code 1 when no filial is logged in.
            buscaProdutosConfig = BuscaProdutoConfigBLL.get(Login.get.Filial?.Codigo ?? 1, windowsType);
            fillCbFields();

            //Get parameter for superBusca
            if (superBuscaParameter != null) superBuscaProdutoParameter = superBuscaParameter;
            // Applied even when the previous static parameter is kept, so each opening starts from
            // the caller's price table.
            superBuscaProdutoParameter.TabelaPrecoIde = tabelaPrecoIdeSelectedDefault;


            //return
            retornouLista = false;
            selectedObject = new Produto();

            // legendas
            legendaEstoqueMinimo.Visibility = buscaProdutosConfig.EstoqueMinimoAbaixo.toVisibility();
            legendaEstoqueIdeal.Visibility = buscaProdutosConfig.EstoqueIdealAbaixo.toVisibility();

            // An empty filter reuses the last search, which executeBuscar saves on Login.
            if (filtro.isEmpty()) filtro = Login.get.Last_Search_Prod;

            txtBuscar.Text = filtro;
            txtBuscar.Focus();

            configureGrid();
            // The include buttons appear only when the caller asked for a product list.
            rpgIncluir.IsVisible = retornaListaProdutos;

            // Passes skipTimer as true, so the first search runs straight away.
            if (filtro.isNotEmpty()) callBuscar();
        }

        ////LE ENTER  <- Se sim, pula o timer e ja começa a busca
        private static bool lastKeyEnter = false;

        #region Métodos

        /// <summary>
        /// Releases nothing; the source is disposed in ProdutoSearchUI_Unloaded.
        /// </summary>
        public void Dispose()
        {

        }

        //Configura o Grid para os produtos
        private void configureGrid()
        {
            try
            {
                // Both calls may change estoqueComposicao and gridPadrao through ref, which
                // decides the row type later used in setGrid.
                GridProdutoConfigBLL.configureGrid(configTela, ref estoqueComposicao, gcProduto, buscaProdutosConfig);
                GridProdutoConfigBLL.configDefaultGrid(gcProduto, tableView1, lyiTabela,
                    cbxTabela, configTela, superBuscaProdutoParameter, ref gridPadrao,
                    tabelasPreco, tabelaPrecoIdeSelectedDefault, buscaProdutosConfig);
            }
            catch (Exception ex)
            {
                // Errors in this window are reported in the status bar rather than thrown, the
                // same pattern used by the handlers below.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        // Seleciona o item somente
        private void selecionarProduto()
        {
            // Reloads the full product by the selected row's Ide instead of using the grid row,
            // which in default mode is only a view model.
            Guid ide = gcProduto.getIdeFromSelectedItemAndValidateRow("Ide");
            selectedObject = ProdutoBLL.get(ide);
            // An empty Ide on the loaded product raises ExceptionFP, which callers catch and show
            // in bStatus.
            if (selectedObject.Ide.isEmpty()) throw new ExceptionFP("Produto não encontrado");
        }

        ////Chama a busca para ser executado
        private void callBuscar(bool skipTimer = true)
        {
            try
            {
                if (!skipTimer)
                {
                    // Each key press restarts the same timer, so the search runs 300 ms after the
                    // last key rather than on every key.
                    if (aTimer is null) setTimer();  ////Consulta tarda <- FAZ O USO DO TIMER  
                    aTimer.restart();
                }
                else executeBuscar();  ////Inicia a busca do Grid quando fatura por "Enter"
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        //Ação de busca, interage com as variáveis e chama o Grid
        private void executeBuscar()
        {
            try
            {
                // Stopping first keeps a pending tick from running the same search a second time.
                stopTimer();

                searchCriteria = txtBuscar.getStringValue();
                // The price table is read from the combobox on every search, so a change there
                // takes effect on the next query.
                superBuscaProdutoParameter.TabelaPrecoIde = cbxTabela.toObj<TabelaPreco>().Ide;

                // Saved so the next opening with an empty filter starts from this text.
                Login.get.Last_Search_Prod = searchCriteria;

                updateGrid();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        ////Atualiza a grid
        public void updateGrid()
        {
            try 
            {
                // The source is built on the first search, or again after gridCarregada has been
                // reset.
                if (!gridCarregada) setGrid();

                gcProduto.ItemsSource = source;
                // RefreshRows drops the loaded rows and makes the source call FetchRows again from
                // the start with the new criteria.
                source.RefreshRows();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        //Estilo da Grid antes de carregar os dados
        private void setGrid()
        {
            getFieldsForSearch();   
            gridCarregada = true;
            // Disposes any earlier source before it is replaced.
            source?.Dispose();

            source = new InfiniteSource();

            // The element type must match what FetchRows returns in the current mode.
            source.ElementType = gridPadrao ? typeof(ProdutoPesquisaPadraoViewModel) : typeof(Produto);
            source.AreSourceRowsThreadSafe = true;

            // Removing before adding keeps a single Unloaded subscription when setGrid runs again.
            this.Unloaded -= ProdutoSearchUI_Unloaded;
            this.Unloaded += ProdutoSearchUI_Unloaded;

            source.FetchRows += (o, e) =>
            {
                // The handler is the only link between the source and the static FetchRows; the
                // result is also kept in fetchRowsResult.
                fetchRowsResult = FetchRows(e);
                e.Result = fetchRowsResult.Rows;
                e.HasMoreRows = fetchRowsResult.HasMoreRows;
            };
        }

        private void ProdutoSearchUI_Unloaded(object o, System.Windows.RoutedEventArgs e)
        {
            gridCarregada = false;
            // Together with the cleared flag, this makes the next updateGrid build a new source.
            source.Dispose();
        }

        //Faz a busca caso não seja undefined e mapeia o resultado para o Grid
        private static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            if (gridPadrao)
            {
                // Page size is the source's Take, else the user's Linhas, else 50.
                int take = e.Take ?? Login.get.User?.Linhas ?? 50;
                issuesPadrao = ProdutoBLL.listDefault(searchCriteria, e.customOrderBy(), e.Skip, take, configTela.Fields, listFields, superBuscaProdutoParameter);

                foreach (ProdutoPesquisaPadraoViewModel i in issuesPadrao) issuesHistoryPadrao.Add(i);

                var _issues = issuesPadrao.ToArray();

                // A full page means more may follow: with take 50, getting 50 rows asks for
                // another page, while 37 rows ends the scroll.
                return new FetchRowsResult(_issues, issuesPadrao.Count == take, null);
            }
            else
            {
                // This mode ignores e.Take and always asks for Linhas rows, or 50.
                issues = ProdutoBLL.list(searchCriteria, e.customOrderBy(), e.Skip, Login.get.User?.Linhas ?? 50,
                configTela.Fields, listFields, superBuscaProdutoParameter);

                lock (issuesHistoryLock)
                    foreach (Produto i in issues) issuesHistory.Add(i);

                var _issues = issues.ToArray();

                // Same full-page rule, compared with the same Linhas-or-50 size.
                return new FetchRowsResult(_issues, issues.Count == (Login.get.User?.Linhas ?? 50), null);
            }
        }

        ////Abre a janela da SuperBusca
        private void superBuscaOpenWindow()
        {
            // Updates searchCriteria from the text box before opening, but does not save it to
            // Last_Search_Prod.
            searchCriteria = txtBuscar.getStringValue().isNotEmpty() ? txtBuscar.EditValue.ToString() : string.Empty;

            try
            {
                using ProdutoSearchUISuperBusca window = new(superBuscaProdutoParameter);
                // The dialog gets the shared parameter object, and updateGrid then reruns the
                // query with whatever it holds.
                window.ShowDialog();

                updateGrid();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        //Seleciona a linha e a retorna para o evento que chamou a janela
        private void selectedRowDataGrid()
        {
            try
            {
                selecionarProduto();

                DialogResult = true;
                // Hides instead of closing, so the caller can still read selectedObject from the
                // instance.
                base.Hide();
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }
        #endregion

        #region Eventos txtBuscar

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //Se for Enter
            if (e.Key == Key.Return)
            {
                // The first Enter searches at once; Enter pressed again straight after goes
                // through the timer, and lastKeyEnter records it.
                callBuscar(!lastKeyEnter);
                lastKeyEnter = true;
            }
            else
            {
                lastKeyEnter = false;
                if (e.Key == Key.Down)
                {
                    // Down moves into the grid's first row, and Handled keeps the text box from
                    // also acting on the key.
                    gcProduto.Focus();  ////Essa linha tem um bug no componente mas está ok pois funcionou
                    gcProduto.View.MoveFirstRow();
                    gcProduto.SelectItem(0);
                    e.Handled = true;
                }
            }
        }

        #endregion

        #region Eventos botões
        //Inclui todos os registros no retorno (por pesagem)
        private void incluirTodos()
        {
            try
            {
                produtosSelecionados = new List<Produto>();

                if (gridPadrao)
                {
                    // Queries again with skip and take 0 instead of reading the loaded pages; in
                    // default mode only the Ides are kept, and full products are loaded by
                    // listProdutosByIde.
                    List<Guid> _issues = ProdutoBLL.listDefault(searchCriteria, string.Empty, 0, 0, configTela.Fields, listFields, superBuscaProdutoParameter).Select(i => i.Ide).ToList();
                    produtosSelecionados = ProdutoBLL.listProdutosByIde(_issues);
                }
                else
                {
                    produtosSelecionados = ProdutoBLL.list(searchCriteria, string.Empty, 0, 0,
                    configTela.Fields, listFields, superBuscaProdutoParameter);
                }

                retornouLista = true;
                DialogResult = true;
                // Unlike a single selection, the include actions close the window.
                Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        //Inclui todos os registros selecionados no retorno (por pesagem)
        private void incluirSelecionados()
        {
            try
            {
                // At least one selected row is required, otherwise ExceptionFP reaches the status
                // bar.
                if (gcProduto.View.Grid.GetSelectedRowHandles().Length.Equals(0)) throw new ExceptionFP("Selecione um registro");

                produtosSelecionados = new List<Produto>();

                // Default-mode rows are view models, so products are reloaded by Ide; otherwise
                // the selected rows are already Produto objects and are cast.
                if (gridPadrao) produtosSelecionados.AddRange(ProdutoBLL.listProdutosByIde(gcProduto.listIdesFromSelectedRows()));
                else produtosSelecionados.AddRange(gcProduto.View.Grid.GetSelectedRowHandles().Select(i => (Produto)gcProduto.GetRow(i)).ToList());

                retornouLista = true;
                DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        //Abrir janela de Configuração
        private void callOpenConfiguracao()
        {
            try
            {
                ProdutoSearchUIConfig window = new(windowsType)
                {
                    Owner = this
                };
                window.ShowDialog();
                // Marks the source for rebuilding on the next search; the grid is not reloaded
                // here.
                gridCarregada = false;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region Eventos Grid

        //Informa ao Grid o texto a ser exibido em determinadas colunas
        private void gcProduto_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            try
            {
                // Uses the same lock as FetchRows while the history is read.
                lock (issuesHistoryLock)
                    GridProdutoConfigBLL.customColumnDisplayText(e, gcProduto, issuesHistory);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        //Duplo Click na grid para retornar o objeto selecionado
        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            selectedRowDataGrid();
        }

        #endregion

        #region Detalhes
        //Abri o janela de detalhes do item atual
        private void callDetalhesProduto()
        {
            try
            {
                selecionarProduto();

                ProdutoSearchUIDetalhes window = new(selectedObject, true, null);
                window.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        #endregion

        #region eventos desta janela

        //Executa o preview do pesquisar nos campos Searchs
        private void gcProduto_KeyUp(object sender, KeyEventArgs e)
        {
            // In the grid, Enter returns the focused product and F3 sends focus back to the search
            // box with its text selected.
            if (e.Key == Key.Return) selectedRowDataGrid();
            else if (e.Key == Key.F3)
            {
                txtBuscar.Focus();
                txtBuscar.SelectAll();
            }
        }

        private void CbFields_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter re-queries with the current criteria; the field list is read again only when
            // setGrid runs or the popup closes.
            if (e.Key.Equals(Key.Return)) updateGrid();
        }

        private void cbFields_PopupClosed(object sender, DevExpress.Xpf.Editors.ClosePopupEventArgs e) => getFieldsForSearch();

        private void getFieldsForSearch()
        {
            try
            {
                // With nothing ticked, a message is shown and listFields keeps its previous value.
                if (cbFields.EditValue is null) throw new ExceptionFP("Informe o campo");
                listFields = cbFields.getIntValues().Cast<FieldsForSearch>().ToList();
            }
            catch (Exception ex) 
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillCbFields()
        {
            try
            {
                var items = cbFields.Items;
                // One item per enum value, stored as its integer text; Distinct drops names that
                // share a value.
                var newSource = Enum.GetValues(typeof(FieldsForSearch)).Cast<System.Enum>().Distinct().OfType<FieldsForSearch>()
                    .ToList().Select(i => new Util.CustomClasses.ItemCombobox
                    {
                        Text = i.toStringDescription(),
                        Value = i.toInt().ToString()
                    }).ToArray();

                items.AddRange(newSource);

                // All fields are ticked by default, and a saved field list in buscaProdutosConfig
                // replaces that selection.
                cbFields.SelectAllItems();

                if (buscaProdutosConfig.FieldsForSearch.Any())
                {
                    cbFields.SelectedItems.Clear();
                    cbFields.selectIndexFromStringValues(buscaProdutosConfig
                        .FieldsForSearch.ConvertAll(new Converter<int, string>(i => i.ToString())));
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getCompleteExceptionMessage(); }
        }

        #endregion

        private void biSelecionar_ItemClick(object sender, ItemClickEventArgs e) => selectedRowDataGrid();

        private void biDetalhe_ItemClick(object sender, ItemClickEventArgs e) => callDetalhesProduto();

        private void biSuperBusca_ItemClick(object sender, ItemClickEventArgs e) => superBuscaOpenWindow();

        private void biConfigurar_ItemClick(object sender, ItemClickEventArgs e) => callOpenConfiguracao();

        private void biIncluirTodos_ItemClick(object sender, ItemClickEventArgs e) => incluirTodos();

        private void biIncluirSelecao_ItemClick(object sender, ItemClickEventArgs e) => incluirSelecionados();

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                // Escape cancels: DialogResult false, and the window is hidden rather than closed.
                DialogResult = false;
                base.Hide();
            }
        }

        private void ThemedWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt+G arrives as SystemKey, which is why it is checked apart from the other keys.
            if (e.SystemKey.Equals(Key.G) && Keyboard.Modifiers.Equals(ModifierKeys.Alt)) callOpenConfiguracao();
            else if (e.Key.Equals(Key.F3)) txtBuscar.selectAllAndFocus();
            else if (e.Key.Equals(Key.F6)) callDetalhesProduto();
            else if (e.Key.Equals(Key.F9)) superBuscaOpenWindow();
            else if (e.Key.Equals(Key.F8)) callFotoProdutoUI();
        }

        private void biBuscar_ItemClick(object sender, ItemClickEventArgs e) => callBuscar();

        private void txtBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            // Keys in the ignore list, or the NaoBuscarAutomaticamente setting, skip the timed
            // search; Enter and the toolbar button still search.
            if (!Entity.Resources.IgnoreKeys.IgnoreForSearch().Contains(e.Key) && !buscaProdutosConfig.NaoBuscarAutomaticamente)
                callBuscar(false);
        }

        #region ReloadGridTimer
          
        /// <summary>
        /// Timer usa para que só comece a busca 300 MS após o primeiro digito, para uma melhor performance do UI do sistema.
        /// Começa quando "aperta uma tecla" no método txtBuscar_KeyUp
        /// </summary>
        private void setTimer()
        {
            aTimer = new System.Windows.Threading.DispatcherTimer();
            aTimer.Tick += aTimer_Tick;
            // 300 ms debounce interval.
            aTimer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            aTimer.Start();
        }

        private void stopTimer()
        { 
            if( aTimer != null)
            {
                aTimer.Stop();
                // Unsubscribing and clearing the field make callBuscar create a fresh timer next
                // time.
                aTimer.Tick -= aTimer_Tick;
                aTimer = null;
            }
        }

        private void aTimer_Tick(object source, EventArgs e)
        {
            try
            {
                executeBuscar();
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this shows only ex.Message.
                bStatus.Content = ex.Message;
            }
        }


        #endregion

        //Altera o valor da tabela de preço e atualiza a lista
        private void cbxTabela_SelectedIndexChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Refreshes only when rows are shown; otherwise the chosen price table is picked
                // up by executeBuscar at the next search.
                if (gcProduto.VisibleRowCount.isGreaterThanZero())
                {
                    superBuscaProdutoParameter.TabelaPrecoIde = cbxTabela.toObj<TabelaPreco>().Ide;
                    // Reuses the current criteria; only the price table in the shared parameter
                    // changes.
                    source.RefreshRows();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }

        private void callFotoProdutoUI()
        {
            try
            {
                selecionarProduto();

                // Photos are loaded by Foto__RelacionadoIde before the photo dialog opens.
                selectedObject.Fotos = FotoBLL.list(selectedObject.Foto__RelacionadoIde);

                FotoMovimentoUI window = new(selectedObject);
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biFotoProduto_ItemClick(object sender, ItemClickEventArgs e) => callFotoProdutoUI();
    }
}
