/*
 * Implements a product search window whose grid pages rows from the product business layer on
 * demand through a DevExpress InfiniteSource. The constructor loads the screen and search configs,
 * fills and selects the searchable-field combo, configures the grid and runs a first search.
 * Typing starts a search through a 300 ms DispatcherTimer, while Enter searches at once. Every
 * search copies its inputs into static fields (searchCriteria, listFields,
 * superBuscaProdutoParameter, configTela, gridPadrao) because the static FetchRows reads them.
 * Choosing a row loads the full product by its Ide into selectedObject, sets DialogResult and
 * hides the window, so the caller reads selectedObject afterwards.
 */
using BLL;
using BLL.Configs;
using BLL.GridConfig;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Estoque.ProdutoUIs;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Models.View.ProdutoViewModel;
using Entity.Parameter;
using Entity.Resources;
using Util;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Exceptions;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Linq;
using Util.Extensions;

namespace PDV
{
    public partial class Procura_ProdutosUI
    {
        #region VARIAVEIS 

        /// <summary>
        /// Static, so every open window shares one source; setGrid disposes and replaces it, and
        /// the Unloaded handler disposes it.
        /// </summary>
        static InfiniteSource source;

        /// <summary>
        /// Collects every Produto fetched in non-default mode so the display-text handler can look
        /// rows up; the constructor replaces it, and all access goes through issuesHistoryLock
        /// because FetchRows writes while the grid reads.
        /// </summary>
        static HashSet<Produto> issuesHistory = new HashSet<Produto>();
        static readonly object issuesHistoryLock = new object();
        static List<Produto> issues;
        static List<ProdutoPesquisaPadraoViewModel> issuesPadrao;
        static HashSet<ProdutoPesquisaPadraoViewModel> issuesHistoryPadrao = new HashSet<ProdutoPesquisaPadraoViewModel>();
        public Produto selectedObject { get; private set; }
        static FetchRowsResult fetchRowsResult;
        /// <summary>
        /// When false, the next updateGrid rebuilds the source. It is cleared on Unloaded and after
        /// the config dialog closes.
        /// </summary>
        static bool gridCarregada = false;
        static DispatcherTimer aTimer;
        /// <summary>
        /// Text of the last executed search, read by FetchRows; kept static because FetchRows has
        /// no instance.
        /// </summary>
        static string searchCriteria;
        Venda_RapidaUI vendaUI;
        static List<FieldsForSearch> listFields = new List<FieldsForSearch>();
        static string filtroBusca;
        Produto_Search_Config.WINDOWS_PROD_SEARCH windowsType = Produto_Search_Config.WINDOWS_PROD_SEARCH.PADRAO;
        static Produto_Search_Config configTela;
        bool estoqueComposicao = false;
        /// <summary>
        /// Filter object shared with FetchRows and the super-search dialog; the constructor
        /// replaces it with the caller's instance, and executeBuscar and cbxTabela overwrite its
        /// TabelaPrecoIde.
        /// </summary>
        static SuperBuscaProdutoParameter superBuscaProdutoParameter= new SuperBuscaProdutoParameter(false, false, false, false);
        public BuscaProdutosConfig buscaProdutosConfig;
        /// <summary>
        /// Set by ref in configDefaultGrid; picks the source element type and which product-listing
        /// call FetchRows makes.
        /// </summary>
        static bool gridPadrao = true;
        Guid tabelaPrecoIdeSelectedDefault = Guid.Empty;
        static List<TabelaPreco> tabelasPreco= new List<TabelaPreco>();
        #endregion VARIAVEIS

        #region CONSTRUTORES

        /// <summary>
        /// Steps depend on order: buscaProdutosConfig must load before fillCbFields, the combo must
        /// be filled before fillFieldsForSearch reads it, and configureGrid must set gridPadrao
        /// before callBuscar builds the source.
        /// </summary>
        public Procura_ProdutosUI(string filtro, Produto_Search_Config.WINDOWS_PROD_SEARCH tela, SuperBuscaProdutoParameter superBuscaParameter, Venda_RapidaUI winPai = null, Guid tabelaPrecoIdeSelectedDefault = default)
        {
            InitializeComponent();
            selectedObject = new Produto();
            issuesHistory = new HashSet<Produto>();
            vendaUI = winPai;
            this.tabelaPrecoIdeSelectedDefault = tabelaPrecoIdeSelectedDefault;
            this.windowsType = tela;
            configTela = Produto_Search_ConfigBLL.get(this.windowsType);
            superBuscaProdutoParameter = superBuscaParameter;
            superBuscaProdutoParameter.TabelaPrecoIde = tabelaPrecoIdeSelectedDefault;

            buscaProdutosConfig = BuscaProdutoConfigBLL.get(Login.get.Filial.Codigo, tela);

            fillCbFields();
            fillFieldsForSearch();

            //Modo Maximizado 
            switch (Venda_Rapida_PDV_ConfigBLL.get().Modo_AberturaPDV)
            {
                // Modes 0 and 2 maximize and 1 opens normal; any other value leaves the window
                // state as the XAML sets it.
                case 0:
                case 2:
                    WindowState = System.Windows.WindowState.Maximized;
                    break;

                case 1:
                    WindowState = System.Windows.WindowState.Normal;
                    break;
            }

            // An empty filter reuses the last search stored on the login, which executeBuscar
            // updates.
            if (String.IsNullOrEmpty(filtro))
                filtro = Login.get.Last_Search_Prod;

            txtBuscar.Text = filtro;
            txtBuscar.Focus();
            configureGrid();

            legendaEstoqueMinimo.Visibility = buscaProdutosConfig.EstoqueMinimoAbaixo.toVisibility();
            legendaEstoqueIdeal.Visibility = buscaProdutosConfig.EstoqueIdealAbaixo.toVisibility();

            // Default skipTimer=true, so the first search runs immediately instead of waiting for
            // the timer.
            callBuscar();
            if (tela.Equals(Produto_Search_Config.WINDOWS_PROD_SEARCH.BUSCA_PRECO))
            {
                // In price-lookup mode the details button stays hidden unless the PDV enables it;
                // F6 checks the same visibility.
                if (!Login.get.PDV.HabilitarDetalhesProdutosInicial)
                    btnDetalhes.Visibility = System.Windows.Visibility.Collapsed;
            }


            PreviewKeyDown += HandleEsc;
        }
        #endregion CONSTRUTORES

        #region EVENTOS 
        /// <summary>
        /// Escape only hides the window without setting DialogResult, so selectedObject is still
        /// the empty Produto unless a row was chosen earlier.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Hide();
                e.Handled = true;
            }
        }
        #endregion EVENTOS

        #region METODOS

        void configureGrid()
        {
            try
            {
                // Both calls may throw; ExceptionFP messages go to the status bar and other errors
                // to a message box, the pattern used by most handlers here.
                GridProdutoConfigBLL.configureGrid(configTela, ref estoqueComposicao, gridControl, this.buscaProdutosConfig);

                GridProdutoConfigBLL.configDefaultGrid(gridControl, tableView1, lyiTabela, cbxTabela, configTela, superBuscaProdutoParameter, ref gridPadrao, tabelasPreco, this.tabelaPrecoIdeSelectedDefault, this.buscaProdutosConfig);

            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// With skipTimer=false only the timer's tick runs the search: the timer is created if
        /// absent, then restarted, so keystrokes keep pushing the search back.
        /// </summary>
        void callBuscar(bool skipTimer = true)
        {
            try
            {
                if (!skipTimer)
                {
                    if (aTimer == null)
                        setTimer();

                    aTimer.restart();
                }
                else
                    executeBuscar();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        public void executeBuscar()
        {
            try
            {
                // Stopping first keeps a pending tick from repeating this search; stopTimer also
                // discards the timer, so the next keystroke creates a new one.
                stopTimer();
                // Empty text yields an empty criteria string; otherwise the editor's EditValue is
                // used.
                searchCriteria = txtBuscar.Text.ToString() == String.Empty ? string.Empty : txtBuscar.EditValue.ToString();

                superBuscaProdutoParameter.TabelaPrecoIde = cbxTabela.toObj<TabelaPreco>().Ide;

                // Stored on the login so a later window opened with an empty filter starts from
                // this text.
                Login.get.Last_Search_Prod = searchCriteria;
                updateGrid();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        public void updateGrid()
        {
            try
            {
                // The source is built only once until gridCarregada is cleared; afterwards
                // RefreshRows discards the loaded rows and FetchRows runs again from the first
                // page.
                if (!gridCarregada)
                    setGrid();

                gridControl.ItemsSource = source;
                source.RefreshRows();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();

            }
        }
        void setGrid()
        {
            try
            {
                // The flag is set before building, so a failure below still leaves it true and the
                // next updateGrid does not retry setGrid.
                gridCarregada = true;
                source?.Dispose();

                // The element type must match what FetchRows returns: view models in default mode,
                // full Produto rows otherwise.
                source = new InfiniteSource { ElementType = gridPadrao ? typeof(ProdutoPesquisaPadraoViewModel) :  typeof(Produto)};
                source.AreSourceRowsThreadSafe = true;

                // Detach before attach so repeated setGrid calls leave a single Unloaded handler.
                Unloaded -= Procura_ProdutosUI_Unloaded;
                Unloaded += Procura_ProdutosUI_Unloaded;

                source.FetchRows += (o, e) =>
                {
                    fetchRowsResult = FetchRows(e);
                    e.Result = fetchRowsResult.Rows;
                    e.HasMoreRows = fetchRowsResult.HasMoreRows;
                };
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void Procura_ProdutosUI_Unloaded(object o, System.Windows.RoutedEventArgs e)
        {
            gridCarregada = false;
            source.Dispose();
        }
        /// <summary>
        /// Default-view rows are fetched only when gridPadrao is on and a price table is chosen;
        /// otherwise full Produto rows are listed.
        /// </summary>
        static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            if (gridPadrao && superBuscaProdutoParameter.TabelaPrecoIde.isNotEmpty())
            {
                // Page size comes from the grid's request, else the user's Linhas setting, else
                // 50.
                int take = e.Take ?? Login.get.User?.Linhas ?? 50;

                issuesPadrao = ProdutoBLL.listDefault(searchCriteria, GridProdutoConfigBLL.customOrderBy(e),
                    e.Skip, take, configTela.Fields, listFields, superBuscaProdutoParameter);

                var recordsOnPage = issuesPadrao.ToArray();

                // A full page signals more rows: with take 50, getting 50 rows asks for another
                // page, getting 37 ends paging.
                return new FetchRowsResult(recordsOnPage, (issuesPadrao.Count == take));
            }
            else
            {
                // This path ignores e.Take and always uses Linhas or 50 as the page size, and its
                // HasMoreRows check below compares against that same value.
                issues = ProdutoBLL.list(searchCriteria, GridProdutoConfigBLL.customOrderBy(e),
                  e.Skip, Login.get.User?.Linhas ?? 50, configTela.Fields, listFields, superBuscaProdutoParameter);


                // Fetched rows are added to the history under the lock shared with
                // gcProduto_CustomColumnDisplayText.
                lock (issuesHistoryLock)
                    foreach (var item in issues)
                        issuesHistory.Add(item);
                var recordsOnPage = issues.ToArray();

                return new FetchRowsResult(recordsOnPage, (issues.Count == (Login.get.User?.Linhas ?? 50)));
            }

        }
        /// <summary>
        /// With close=false only selectedObject is loaded; otherwise the window reports success and
        /// hides.
        /// </summary>
        void selectedRowDataGrid(bool close = true)
        {
            try
            {
                selecionaRegistro();

                if (close)
                {
                    DialogResult = true;
                    Hide();
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }
        void selecionaRegistro()
        {
            // Reads the Ide column of the selected row; the helper validates the row selection.
            Guid Ide = gridControl.getIdeFromSelectedItemAndValidateRow("Ide");

            selectedObject = BLL.ProdutoBLL.get(Ide);

            // A lookup that returns a product with an empty Ide means the row no longer matches a
            // product; callers show this ExceptionFP in the status bar.
            if (selectedObject.Ide.isEmpty())
                throw new ExceptionFP("Produto não encontrado");
        }

        /// <summary>
        /// Static, so it is shared between windows; it tracks whether the previous key in the
        /// search box was Enter.
        /// </summary>
        static bool lastKeyEnter = false;
        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The first Enter searches at once; a second consecutive Enter passes
                // skipTimer=false and goes through the timer. Any other key resets the flag.
                callBuscar(skipTimer: (!lastKeyEnter));

                txtBuscar.selectAllAndFocus();
                lastKeyEnter = true;
            }
            else
            {
                lastKeyEnter = false;

                if (e.Key == Key.Down)
                {
                    gridControl.Focus();
                    // Down moves focus to the first grid row; Handled keeps the editor from also
                    // processing the key.
                    gridControl.View.MoveFirstRow();
                    gridControl.SelectItem(0);
                    e.Handled = true;
                }

                else if(e.Key == Key.F3)
                {
                    txtBuscar.Focus();
                    txtBuscar.SelectAll();
                }

                else if (e.SystemKey.Equals(Key.G) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                    callOpenConfiguracao();
            }
        }
        private void gridControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                selectedRowDataGrid();

            else if (e.Key == Key.F3)
            {
                this.txtBuscar.Focus();
                this.txtBuscar.SelectAll();
            }

            else if (e.SystemKey.Equals(Key.G) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                callOpenConfiguracao();

        }
        private void superBuscaOpenWindow()
        {
            // Refreshes listFields and searchCriteria before the dialog, because FetchRows reads
            // them on the refresh that follows.
            fillFieldsForSearch();

            searchCriteria = txtBuscar.getStringValue().isNotEmpty() ? txtBuscar.EditValue.ToString() : string.Empty;
            try
            {
                // The dialog gets the shared parameter object, so whatever it sets there is what
                // the next FetchRows sees after updateGrid.
                using (ProdutoSearchUISuperBusca uiSuperBusca = new ProdutoSearchUISuperBusca(superBuscaProdutoParameter))
                {                    
                    uiSuperBusca.ShowDialog();
                   
                     updateGrid();
                 }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }

        }

        #endregion METODOS

        #region EVENTOS
        private void btnFechar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }
        private void btnSelecoinar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            selectedRowDataGrid();
        }
        private void DXWindow_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Window-level shortcuts: F3 focuses search, Alt+G config, F9 super search, F6
                // details when the button shows, F8 photos.
                if (e.Key == Key.F3)
                    txtBuscar.selectAllAndFocus();

                else if (e.SystemKey.Equals(Key.G) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                    callOpenConfiguracao();

                else if (e.Key.Equals(Key.F9))
                    superBuscaOpenWindow();

                else if (e.Key == Key.F6 && btnDetalhes.Visibility.Equals(System.Windows.Visibility.Visible))
                    callDetalhesProduto();

                else if (e.Key.Equals(Key.F8))
                    callFotoProdutoUI();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }
        void callOpenConfiguracao()
        {
            try
            {
                ProdutoSearchUIConfig prodUIConfig = new ProdutoSearchUIConfig(windowsType) { Owner = this };
                prodUIConfig.ShowDialog();
                // Only marks the grid stale; the new layout takes effect on the next updateGrid,
                // which rebuilds the source.
                gridCarregada = false;
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }

        }
        void callDetalhesProduto()
        {
            try
            {
                // In price-lookup mode with details enabled no permission is checked; otherwise
                // the user needs the access permission or a password granted through the sale
                // window.
                if(windowsType == Produto_Search_Config.WINDOWS_PROD_SEARCH.BUSCA_PRECO && Login.get.PDV.HabilitarDetalhesProdutosInicial)
                    detalhesProdutos();
                else if (PermissionValidatorBLL.valPermissaoBool(Tela.Consulta_Detalhes_Produtos, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar) ||
                (vendaUI?.callLiberarPassword(Tela.Consulta_Detalhes_Produtos, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar) == true))
                        detalhesProdutos();
            }
            catch(Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        void detalhesProdutos()
        {
            try
            {
                selecionaRegistro();

                ProdutoSearchUIDetalhes uiDetalhes = new ProdutoSearchUIDetalhes(selectedObject);
                // Shown modeless, so the search window stays usable while details are open.
                uiDetalhes.Show();
            }
            catch (Exception)
            {
                throw;
            }
        }
        private void gcProduto_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            try
            {
                // The lock keeps this read of issuesHistory from overlapping FetchRows adding to
                // it.
                lock (issuesHistoryLock)
                    GridProdutoConfigBLL.customColumnDisplayText(e, gridControl, issuesHistory);
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            selectedRowDataGrid();
        }
        private void btnDetalhes_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                callDetalhesProduto();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }
        void fillFieldsForSearch()
        {
            try
            {
                // With nothing selected the status bar shows the message and listFields keeps its
                // previous value.
                if (cbFields.EditValue == null)
                    throw new ExceptionFP("Informe o campo");

                listFields = cbFields.getIntValues().Cast<FieldsForSearch>().ToList();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();

            }
        }
        void fillCbFields()
        {
            try
            {
                var items = cbFields.Items;

                // One combo item per enum value, with its description as text and its integer as
                // value; Distinct drops aliased enum members that share a value.
                items.AddRange(Enum.GetValues(typeof(FieldsForSearch)).Cast<System.Enum>().Distinct().OfType<FieldsForSearch>().ToList().Select(i => new ItemCombobox
                {
                    Text = ((FieldsForSearch)i).toStringDescription(),
                    Value = ((FieldsForSearch)i).toInt().ToString()
                }).ToArray());

                //Preencher por padrão
                cbFields.SelectAllItems();

                // When the config lists fields they replace the default select-all; otherwise
                // every field stays selected.
                if (this.buscaProdutosConfig.FieldsForSearch.Any())
                {
                    //Limpar 
                    cbFields.SelectedItems.Clear();

                    //Selecionar os campos de pesquisa dos produtos
                    cbFields.selectIndexFromStringValues(this.buscaProdutosConfig.FieldsForSearch.ConvertAll(i => i.ToString()));
                }

            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void cbFields_PopupClosed(object sender, ClosePopupEventArgs e)
        {
            fillFieldsForSearch();
        }

        private void btnSuperBusca_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            superBuscaOpenWindow();
        }
        private void txtBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            // Only keys outside the ignore list trigger the debounced search, and only when
            // automatic search is not disabled.
            if (!IgnoreKeys.IgnoreForSearch().Contains(e.Key)
                && !this.buscaProdutosConfig.NaoBuscarAutomaticamente)
                callBuscar(false);
        }
        void setTimer()
        {
            aTimer = new DispatcherTimer();
            aTimer.Tick += new EventHandler(aTimer_Tick);
            // A 300 ms interval; the timer starts at once, and the tick's executeBuscar stops it,
            // so each tick searches once.
            aTimer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            aTimer.Start();
        }
        void stopTimer()
        {
            if (aTimer != null)
            {
                aTimer.Stop();
                // The timer is detached and nulled, so the next callBuscar(false) builds a fresh
                // one.
                aTimer.Tick -= new EventHandler(aTimer_Tick);
                aTimer = null;
            }
        }
        void aTimer_Tick(object source, EventArgs e)
        {
            try
            {
                executeBuscar();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }
        private void cbxTabela_SelectedIndexChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // With no visible rows the table change is not applied here; executeBuscar reads
                // the combo on the next search.
                if (gridControl.VisibleRowCount.isGreaterThanZero())
                {
                    superBuscaProdutoParameter.TabelaPrecoIde = cbxTabela.toObj<TabelaPreco>().Ide;
                    source.RefreshRows();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }
        void callFotoProdutoUI()
        {
            try
            {
                selecionaRegistro();
                // Photos are loaded into the product before the photo dialog opens, since
                // selecionaRegistro does not load them.
                selectedObject.Fotos = FotoBLL.list(selectedObject.Foto__RelacionadoIde);

                FotoMovimentoUI uiFoto = new FotoMovimentoUI(this.selectedObject);
                uiFoto.ShowDialog();
            }
            catch (Exception ex)
            {
                this.bStatus.setExceptionMessage(ex);
            }
        }

        private void btnFotoProduto_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            callFotoProdutoUI();
        }
        #endregion EVENTOS
    }
}
