/*
 * Runs a window for building a purchase order or quotation from a grid of products. The user picks
 * the order type, an entry operation and a supplier, then types per-branch quantities or per-table
 * prices into gcProduto. Each edit is checked in ValidateCell against a deep copy and then applied
 * to movimentoPedido in CellValueChanged. movimentoPedido is the list of movements behind the
 * Movements tab. Product rows come from one of two places. When any classification or
 * product-supplier filter is set, they are paged from the server through an InfiniteAsyncSource.
 * Otherwise they come from the in-memory listItems, filtered by name. Entering a sequence number
 * loads an existing movement, and its header fills the form.
 */
using BLL;
using BLL.ClubCotacao;
using BLL.Configs;
using BLL.GridConfig;
using Entity;
using Entity.Collections;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Parameter;
using Entity.Parameters;
using Util.Collections;
using Util.Exceptions;
using Util.Extensions;
using MibeVio.Configuracoes.ImpressaoUIs;
using MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs;
using MibeVio.Configuracoes.OperacaoUIs;
using MibeVio.CRM;
using MibeVio.Estoque.EntradaUIs.ClubCotacaoUIs;
using MibeVio.Estoque.Relatorios.EstoqueUIs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.CustomClasses;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;

namespace MibeVio.Estoque.EntradaUIs.PedidoUIs
{
    /// <summary>
    /// Interação lógica para PedidoUI.xam
    /// </summary>
    public partial class PedidoUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Arguments for the BLL listing calls. addParametersPedidos rebuilds it from the form, and
        /// FetchRowsAsync reads whatever instance was assigned last, so it must be rebuilt before a
        /// new infinite source starts fetching.
        /// </summary>
        private PedidoParameter parameter;

        /// <summary>
        /// Supplier used only to filter products, separate from selFornecedor, which is the order's
        /// supplier. A non-empty Ide here counts as a filter in classificacaoVazia, so it alone
        /// switches the grid to server paging.
        /// </summary>
        private Cli_For selFornecedorProduto = new Cli_For();

        /// <summary>
        /// Product last created through newProduto_Click.
        /// </summary>
        private Produto selProduto;
        /// <summary>
        /// Order header supplier. isValidProsseguir and ValidateCell refuse to go on while its Ide
        /// is empty or its Codigo is 0.
        /// </summary>
        private Cli_For selFornecedor = new Cli_For();
        /// <summary>
        /// Order header operation. A Codigo of 0 means none was chosen. isCotacao() on it decides
        /// whether quotation fields are shown and kept in sync.
        /// </summary>
        private Operacao selOperacao = new Operacao();

        /// <summary>
        /// Infinite source built once in setUpInfiniteAsyncSource. fillProdutosInfinity binds fresh
        /// sources to the grid but never replaces this field, so refreshProdutoRows always
        /// refreshes this first instance, and Unloaded disposes it.
        /// </summary>
        private DevExpress.Xpf.Data.InfiniteAsyncSource source;

        /// <summary>
        /// Grid and screen configuration. initializeWindow builds its first parameter with this
        /// default instance and only then loads the stored config. Later parameters built by
        /// addParametersPedidos get the loaded one.
        /// </summary>
        private Pedido_Config configTela = new Pedido_Config();
        /// <summary>
        /// Movement last loaded by sequence number or picked in the movement search.
        /// </summary>
        private Movimento selMovimento = new Movimento();
        /// <summary>
        /// Movements that make up the order. The same list instance is bound to gcMovimentos, held
        /// inside parameter, and changed by addItemPedido and addMovimento_Pedido. clearForm
        /// replaces it with a new instance and rebinds the grid.
        /// </summary>
        private List<Movimento> movimentoPedido = new List<Movimento>();
        /// <summary>
        /// Rows shown when no classification filter is set. Each refresh copies them into a new
        /// ObservableCollection, so changes to this list appear only after
        /// fillListaItemsSemInfinitySource runs.
        /// </summary>
        private List<MovimentoPedidoWrapper> listItems = new List<MovimentoPedidoWrapper>();
        /// <summary>
        /// When true, only rows with a positive Pedido_Total are shown in local mode. The flag is
        /// also copied into parameter for server paging.
        /// </summary>
        private bool exibirApenasPreenchidos = false;
        /// <summary>
        /// Quotation record handed to addItemPedido. CellValueChanged recreates or updates it while
        /// the operation is a quotation and sets it to null otherwise.
        /// </summary>
        private ClubCotacao clubCotacao;
        /// <summary>
        /// Quotation records linked to the order. fillClubCotacao fills it, addItemPedido receives
        /// it, and biEnviarClubCotacao saves and sends it.
        /// </summary>
        private List<ClubCotacao> cotacaoList;


        /// <summary>
        /// Fixed search options passed to every ProdutoSearchUI this window opens.
        /// </summary>
        private readonly SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);
        /// <summary>
        /// The same list instance goes to GridPedidoConfigBLL.configureGrid and to
        /// ProdutoPrecoBLL.atualizaPreco, so anything one of them puts in it is visible to the
        /// other.
        /// </summary>
        private List<TabelaPreco> tabelasCalculadas = new List<TabelaPreco>();

        /// <summary>
        /// Opens an empty order. clearForm ends by binding a fresh infinite source, so the grid
        /// starts in server-paging mode with no filter.
        /// </summary>
        public PedidoUI()
        {
            initializeWindow();
            clearForm();
        }

        /// <summary>
        /// Opens an existing movement with rows already built by the caller. The classification is
        /// cleared first so classificacaoVazia is true and later refreshes use the supplied rows.
        /// The type combo is set from the movement before addMovimento_Pedido reads it back with
        /// cbTipo.getIntValue().
        /// </summary>
        public PedidoUI(Movimento o, System.Collections.Generic.List<MovimentoPedidoWrapper> itens)
        {
            initializeWindow();
            clearFieldsClassificacaoMercadologica();

            selMovimento = o;
            selOperacao = selMovimento.Operacao;
            selFornecedor = selMovimento.Cli_For;

            cbTipo.selectIndexFromIntValue(selMovimento.getTipoPedido());
            MovimentoPedidoWrapperBLL.addMovimento_Pedido(movimentoPedido, selMovimento, cbTipo.getIntValue(), selOperacao, selFornecedor);

            editarPedido(itens);
        }

        /// <summary>
        /// The FetchRows handler stores the task without awaiting it, and the grid awaits e.Result
        /// itself. On Unloaded it disposes both this source and whatever other infinite source is
        /// bound at that moment. The inequality check keeps the field's source from being disposed
        /// twice.
        /// </summary>
        private void setUpInfiniteAsyncSource()
        {
            source = new DevExpress.Xpf.Data.InfiniteAsyncSource { ElementType = typeof(MovimentoPedidoWrapper) };
            Unloaded += (o, e) =>
            {
                source.Dispose();
                if (gcProduto.ItemsSource is DevExpress.Xpf.Data.InfiniteAsyncSource current && current != source)
                    current.Dispose();
            };

            source.FetchRows += (o, e) =>
            {
                var awaiter = FetchRowsAsync(e);
                e.Result = awaiter;
            };
        }

        /// <summary>
        /// Shared end step of both ways of loading a movement. The parameter shadows the field, and
        /// because the field gets the same reference, later AddRange or RemoveAll calls change the
        /// caller's list too. fillClubCotacao appends to cotacaoList before fillListMovimentos
        /// reads its first item. The splash shown here is closed by callEditarPedido's finally
        /// block when called from there.
        /// </summary>
        private void editarPedido(List<MovimentoPedidoWrapper> listItems)
        {
            if (!DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>();

            this.listItems = listItems;

            selOperacao = selMovimento.Operacao;
            fillOperacao();
            selFornecedor = selMovimento.Cli_For;
            fillFornecedor();

            fillClubCotacao(selMovimento);

            DevExpress.Xpf.Core.DXSplashScreen.SetState("Populando dados do movimento no pedido...");
            // The grid switches to local mode here, even if an infinite source was bound.
            fillListaItemsSemInfinitySource();
            fillListMovimentos();

            // Resets the classification in the parameter so the loaded order is not tied to a
            // leftover filter.
            parameter.ClassificacaoCollection = new ClassificacaoCollection();
            tabControl.SelectedIndex = 1;
        }

        /// <summary>
        /// Local mode. searchByCodigoNome narrows listItems by code or name, then rows with no
        /// order total are dropped only while exibirApenasPreenchidos is true. A new collection is
        /// bound on every call, which replaces whatever source was there.
        /// </summary>
        private void fillListaItemsSemInfinitySource(string filtro = "")
        {
            gcProduto.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<MovimentoPedidoWrapper>(MovimentoPedidoWrapperBLL.searchByCodigoNome(listItems, filtro).Where(i => !exibirApenasPreenchidos || i.Pedido_Total.isGreaterThanZero()));
            gcProduto.RefreshData();
        }

        /// <summary>
        /// Loads a movement by the current user's branch and the typed sequence and adds it to the
        /// order. movimentoPedido is not cleared, so loading several sequences builds one order
        /// from several movements. The catch closes the splash and rethrows, so the caller shows
        /// the message, and the finally closes it on success.
        /// </summary>
        private void callEditarPedido()
        {
            try
            {
                bStatus.Content = string.Empty;

                DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>();
                DevExpress.Xpf.Core.DXSplashScreen.SetState("Carregando pedido para edição...");
                selMovimento = MovimentoBLL.get(Login.get.Filial.Codigo, txtSequencia.getIntValue());
                selOperacao = selMovimento.Operacao;
                selFornecedor = selMovimento.Cli_For;

                DevExpress.Xpf.Core.DXSplashScreen.SetState("Adicionando movimento no pedido...");
                // The first movement sets the order's type; later ones are checked against it.
                if (movimentoPedido.isEmpty())
                    cbTipo.selectIndexFromIntValue(selMovimento.getTipoPedido());
                MovimentoPedidoWrapperBLL.addMovimento_Pedido(movimentoPedido, selMovimento, cbTipo.getIntValue(), selOperacao, selFornecedor);

                // A separate parameter built for this load, with the config read again from
                // Pedido_ConfigBLL. The parameter field is left as it was.
                PedidoParameter p = new PedidoParameter
                    (new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
                    Pedido_ConfigBLL.get(),
                    movimentoPedido,
                    selFornecedorProduto,
                    exibirApenasPreenchidos,
                    chkSugestaoCompraPositiva.IsChecked.Value);

                // The wrapper built from the loaded movement goes with the parameter so
                // listForPedidoByMovimento can build rows from it.
                p.MovimentoPedidoWrapper = MovimentoPedidoWrapperBLL.convertMovimentoToMovimentoPedidoWrapper(selMovimento);


                List<MovimentoPedidoWrapper> result = MovimentoPedidoWrapperBLL.listForPedidoByMovimento(p);
                editarPedido(result);
            }
            catch (Exception)
            {
                if (DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                    DevExpress.Xpf.Core.DXSplashScreen.Close();
                throw;
            }
            finally
            {
                if (DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                    DevExpress.Xpf.Core.DXSplashScreen.Close();
            }
        }

        /// <summary>
        /// Steps must run in this order. InitializeComponent has to come before the date editors
        /// and checkbox are read for the first parameter. The stored config must be loaded before
        /// configureGrid lays out gcProduto.
        /// </summary>
        private void initializeWindow()
        {
            App.valCurrentUserActive();

            InitializeComponent();
            // Reset here so both constructors start from an empty local list.
            listItems = new List<MovimentoPedidoWrapper>();
            parameter = new PedidoParameter
                (new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
                configTela, movimentoPedido, selFornecedorProduto, exibirApenasPreenchidos, chkSugestaoCompraPositiva.IsChecked.Value);
            parameter.ClassificacaoCollection = new ClassificacaoCollection();

            setUpInfiniteAsyncSource();

            PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermitePedidoCompra, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

            configTela = Pedido_ConfigBLL.get();


            GridPedidoConfigBLL.configureGrid(configTela, gcProduto, tabelasCalculadas);

            clubCotacao = new ClubCotacao();
            cotacaoList = new List<ClubCotacao>();
        }

        /// <summary>
        /// A validation failure shows in the status bar, and callProsseguir does not run.
        /// </summary>
        private void biProsseguir_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                isValidProsseguir();

                callProsseguir();

            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Checks the header in order and throws an ExceptionFP at the first failure. A payment
        /// term is required only when the operation is a quotation. newProduto_Click and
        /// callSearchProduto also call it, so products can't be added before the header is
        /// complete.
        /// </summary>
        private void isValidProsseguir()
        {
            // The type combo must hold Compra or Cotação; anything else, including no selection
            // (which getIntValue reads as -1, Cotação's value), is refused.
            if(cbTipo.SelectedItem == null || (!cbTipo.getIntValue().Equals(((int)Movimento.TIPO_PEDIDO.Compra))) 
                && (!cbTipo.getIntValue().Equals((int)Movimento.TIPO_PEDIDO.Cotacao)))
                throw new ExceptionFP("Tipo de pedido é obrigatório");

            if (selOperacao.Codigo.isZero())
                throw new ExceptionFP("Operação é obrigatório");

            if (selFornecedor.Ide.isEmpty())
                throw new ExceptionFP("Fornecedor para o pedido é obrigatório");

            if (selOperacao.isCotacao()
                && txtTermoPagamento.getStringValue().isEmpty())
                throw new ExceptionFP("Preencha o termo de pagamento");
        }

        /// <summary>
        /// Shows products according to the current filter and moves to the second tab. Errors go to
        /// a message box, and the splash is hidden on both paths. The F3 shortcut reaches this
        /// without isValidProsseguir.
        /// </summary>
        private void callProsseguir()
        {
            try
            {
                bStatus.resetContent();

                // Any filter set, for example only a Marca, means paging from the server. With
                // every filter empty, the local list is shown.
                if (!classificacaoVazia())
                    fillProdutosInfinity();
                else
                    fillListaItemsSemInfinitySource();

                tabControl.SelectedIndex = 1;
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.getExceptionMessage());
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Builds a fresh parameter from the current dates, config, movement list, product
        /// supplier, filled-only flag, positive-suggestion checkbox and the five classification
        /// pickers. FiltroNome is not set here, so fillProdutosInfinity assigns it afterward and
        /// the other callers don't set it.
        /// </summary>
        private void addParametersPedidos()
        {
            parameter = new PedidoParameter
                (new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
                configTela,
                movimentoPedido,
                selFornecedorProduto,
                exibirApenasPreenchidos,
                chkSugestaoCompraPositiva.IsChecked.Value)
            {
                ClassificacaoCollection = new ClassificacaoCollection()
                {
                    Classe = selClasse.Classe,
                    Subclasse = selSubclasse.Subclasse,
                    Grupo = selGrupo.Grupo,
                    Familia = selFamilia.Familia,
                    Marca = selMarca.Marca
                }
            };
        }

        /// <summary>
        /// Fetches one page of rows. The page size is the user's Linhas setting, and e.Skip is the
        /// offset. More rows are requested only while a page comes back full. With Linhas 50, a
        /// page of 50 asks for another, and a page of 32 ends the list. The name filter travels in
        /// parameter.FiltroNome.
        /// </summary>
        private async Task<DevExpress.Xpf.Data.FetchRowsResult> FetchRowsAsync(DevExpress.Xpf.Data.FetchRowsAsyncEventArgs e)
        {
            List<MovimentoPedidoWrapper> issues = await MovimentoPedidoWrapperBLL.listForPedido(parameter, string.Empty, e.Skip, Login.get.User.Linhas);

            var items = issues.ToArray();
            return new DevExpress.Xpf.Data.FetchRowsResult(items, issues.Count.Equals(Login.get.User.Linhas));
        }

        /// <summary>
        /// A new source is built each time so the grid starts fetching again from row 0 with the
        /// new parameter. The local variable hides the field. The previous bound source is disposed
        /// after the swap unless it is the field's source, which Unloaded disposes.
        /// </summary>
        private void fillProdutosInfinity()
        {
            try
            {
                bStatus.resetContent();

                addParametersPedidos();
                parameter.FiltroNome = txtSearchNome.getStringValue();

                var source = new DevExpress.Xpf.Data.InfiniteAsyncSource { ElementType = typeof(MovimentoPedidoWrapper) };
                var previous = gcProduto.ItemsSource as DevExpress.Xpf.Data.InfiniteAsyncSource;

                source.FetchRows += (o, e) =>
                {
                    var awaiter = FetchRowsAsync(e);
                    e.Result = awaiter;
                };

                gcProduto.ItemsSource = source;

                if (previous != null && previous != this.source)
                    previous.Dispose();
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.getExceptionMessage());
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Resets the whole form to a new order. The date range runs from one calendar month before
        /// today up to today. Header fields are unlocked again at the end.
        /// </summary>
        private void clearForm()
        {
            bStatus.resetContent();

            listItems = new List<MovimentoPedidoWrapper>();

            clearFieldsClassificacaoMercadologica();

            selMovimento = new Movimento();
            movimentoPedido = new List<Movimento>();

            selFornecedor = new Cli_For();
            fillFornecedor();
            selFornecedorProduto = new Cli_For();
            // Needed because clearFieldsClassificacaoMercadologica does not refresh the
            // product-supplier text box.
            fillFornecedorProduto();
            selOperacao = new Operacao();
            fillOperacao();

            txtDataIN.EditValue = DateTime.Now.AddMonths(-1).Date;
            txtDataFN.EditValue = DateTime.Now.Date;

            txtSearchNome.EditValue =
            txtSequencia.EditValue =
            txtDescricao.EditValue =
            txtTermoPagamento.EditValue = string.Empty;

            chkCotacaoPublica.IsChecked = false;
            clubCotacao = null;
            cotacaoList.Clear();

            exibirApenasPreenchidos = false;
            chkSugestaoCompraPositiva.IsChecked = false;

            // With every filter empty after the resets, the grid is bound to a fresh infinite
            // source.
            fillProdutosInfinity();

            // Rebinds because movimentoPedido is now a new instance.
            gcMovimentos.ItemsSource = movimentoPedido;
            gcMovimentos.RefreshData();
            tabControl.SelectedIndex = 0;
            txtCondicoesPagamento.EditValue = string.Empty;

            unlockForm(true);
        }

        /// <summary>
        /// Clears the five classification pickers and the product-supplier filter, which makes
        /// classificacaoVazia true.
        /// </summary>
        private void clearFieldsClassificacaoMercadologica()
        {
            selClasse.Classe = new Classe();
            selSubclasse.Subclasse = new Subclasse();
            selGrupo.Grupo = new Grupo();
            selFamilia.Familia = new Familia();
            selMarca.Marca = new Marca();
            selFornecedorProduto = new Cli_For();
        }

        /// <summary>
        /// True only when all six filters have an empty Ide. One filled picker is enough to make it
        /// false.
        /// </summary>
        private bool classificacaoVazia() => selClasse.Classe.Ide.isEmpty() && selSubclasse.Subclasse.Ide.isEmpty() &&
                            selGrupo.Grupo.Ide.isEmpty() && selFamilia.Familia.Ide.isEmpty() && selMarca.Marca.Ide.isEmpty() &&
                            selFornecedorProduto.Ide.isEmpty();

        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => clearForm();

        private void biProduto_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callProdutoWindow();
        
        /// <summary>
        /// validRegistroSelecionado guards the cast below. The product is loaded in full, its
        /// prices are marked as unchanged, and it opens in a non-modal ProdutoUI.
        /// </summary>
        private void callProdutoWindow()
        {
            try
            {
                gcProduto.validRegistroSelecionado();

                CommonVr.setSplashScreenState("Carregando dados do produto...");

                MovimentoPedidoWrapper o = gcProduto.SelectedItem as MovimentoPedidoWrapper;
                Produto p = ProdutoBLL.getFullProdutoAndMarcarPrecosComoNaoAlterados(o.Produto.Ide);
                ProdutoUI ui = new ProdutoUI(p);
                ui.Show();
            }
            catch (ExceptionFP f)
            {
                CommonVr.hideSplashScreen();
                bStatus.Content = f.Message;
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.Message);
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        private void biConfigurar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callOpenConfiguracao();
        }


        private void biRelatorioPedido_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callVisualizaReport();
        }

        /// <summary>
        /// Same report with the distribution flag set.
        /// </summary>
        private void biRelatorioDistribuicao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                callVisualizaReport(true);
            }
            catch (ExceptionFP f)
            {
                tableViewProdutos.CancelRowEdit();
                bStatus.Content = f.Message;
            }
            catch (Exception ex)
            {
                tableViewProdutos.CancelRowEdit();
                MessageBox.Show(ex.Message);
            }
        }

        private void callOpenConfiguracao()
        {
            try
            {
                // Modal, owned by this window so it stays on top of it.
                PedidoUI_Config window = new PedidoUI_Config() { Owner = this };

                window.ShowDialog();
            }
            catch (ExceptionFP f)
            {
                bStatus.Content = f.Message;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region Fornecedor
        /// <summary>
        /// Shows a blank code for Codigo 0 instead of "0".
        /// </summary>
        private void fillFornecedor(bool search = false)
        {
            txtFornecedor.Text = selFornecedor.Codigo == 0 ? string.Empty : selFornecedor.Codigo.ToString();
            lblFornecedor__Nome.Label = selFornecedor.Nome;
        }

        /// <summary>
        /// The modal search opens with the typed text as its starting filter. Its selectedObject
        /// becomes the order supplier once the dialog closes.
        /// </summary>
        private void callSearchFornecedor(string start_filtro)
        {
            using (Cliente_SearchUI searchUI = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.Fornecedor, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.OUTROS))
            {
                bool? result = searchUI.ShowDialog();

                selFornecedor = searchUI.selectedObject;
                fillFornecedor(true);
            }
        }

        /// <summary>
        /// Opens the customer form in the mode selected by the true argument and takes its
        /// selectedObject as the supplier.
        /// </summary>
        private void newFornecedor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (ClienteUI ui = new ClienteUI(true))
                {
                    bool? result = ui.ShowDialog();

                    selFornecedor = ui.selectedObject;
                    fillFornecedor();
                }
            }
            catch (ExceptionFP f)
            {
                bStatus.Content = f.Message;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void searchFornecedor_Click(object sender, RoutedEventArgs e)
        {
            callSearchFornecedor(txtFornecedor.Text);
        }

        /// <summary>
        /// Only numeric text is looked up. Empty or non-numeric text such as "12a" clears the
        /// supplier.
        /// </summary>
        private void txtFornecedor_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtFornecedor.Text) && long.TryParse(txtFornecedor.Text, out _))
                selFornecedor = Cli_ForBLL.get(txtFornecedor.getLongValue());
            else
                selFornecedor = new Cli_For();

            fillFornecedor();
        }

        /// <summary>
        /// The Down arrow opens the search, seeded with the typed code.
        /// </summary>
        private void txtFornecedor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
                callSearchFornecedor(txtFornecedor.Text);
        }
        #endregion

        #region Filtro do produto
        /// <summary>
        /// emptyIfZero gives the same blank-for-zero display as fillFornecedor.
        /// </summary>
        private void fillFornecedorProduto(bool search = false)
        {
            txtFornecedorProduto.Text = selFornecedorProduto.Codigo.emptyIfZero();
            lblFornecedorProduto__Nome.Label = selFornecedorProduto.Nome;
        }

        private void callSearchFornecedorProduto(string start_filtro)
        {
            using (Cliente_SearchUI searchUI = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.Fornecedor, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.OUTROS))
            {
                searchUI.ShowDialog();

                selFornecedorProduto = searchUI.selectedObject;
                fillFornecedorProduto(true);
            }
        }

        private void searchFornecedorProduto_Click(object sender, RoutedEventArgs e) => callSearchFornecedorProduto(txtFornecedorProduto.getStringValue());

        private void txtFornecedorProduto_LostFocus(object sender, RoutedEventArgs e)
        {
            // Looks up whatever code getLongValue reads from the box.
            selFornecedorProduto = Cli_ForBLL.get(txtFornecedorProduto.getLongValue());
            fillFornecedorProduto();
        }

        private void txtFornecedorProduto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchFornecedorProduto(txtFornecedorProduto.getStringValue());
        }
        #endregion

        #region Operacao
        /// <summary>
        /// The quotation group, with payment term and public flag, is visible only for a quotation
        /// operation.
        /// </summary>
        private void fillOperacao()
        {
            txtOperacao.Text = selOperacao.Codigo == 0 ? string.Empty : selOperacao.Codigo.ToString();

            lblOperacao__Nome.Label = selOperacao.Nome;

            grpCotacao.Visibility = selOperacao.isCotacao().toVisibility();
        }

        private void callSearchOperacao(string start_filtro)
        {
            try
            {
                // The modal search is constrained by the second argument. selectedObject is taken
                // as the operation after it closes.
                using (OperacaoSearchUI searchUI = new OperacaoSearchUI(start_filtro, 'E'.ToString()))
                {
                    bool? result = searchUI.ShowDialog();

                    selOperacao = searchUI.selectedObject;
                    fillOperacao();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchOperacao_Click(object sender, RoutedEventArgs e)
        {
            callSearchOperacao(txtOperacao.Text);
        }

        private void txtOperacao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                callSearchOperacao(txtOperacao.Text);
            }
        }

        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Numeric text is looked up as an entry operation. Anything else clears the
                // operation. Lookup errors go to the status bar.
                if (!string.IsNullOrEmpty(txtOperacao.Text) && int.TryParse(txtOperacao.Text, out _))
                    selOperacao = OperacaoBLL.get(int.Parse(txtOperacao.Text), OperacaoTipoEntradaSaidaEnumerator.Entrada, "");
                else
                    selOperacao = new Operacao();

                fillOperacao();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion


        /// <summary>
        /// Chooses the display text by the column Tag, taking the part after the first dot.
        /// "Precos.&lt;guid&gt;" shows that table's active price with the value mask.
        /// "Estoque.&lt;branch&gt;" shows that branch's stock. Totals and "Pedido.*" reformat
        /// e.Value with the quantity mask. "Compra.&lt;branch&gt;" and "Venda.&lt;branch&gt;" sum
        /// that branch's movement quantities. Rows that are not MovimentoPedidoWrapper keep their
        /// default text.
        /// </summary>
        private void gcProduto_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            try
            {
                if (e.Column.Tag.ToString().StartsWith("Precos"))
                {
                    if (!(e.Row is MovimentoPedidoWrapper))
                        return;

                    string ide = e.Column.Tag.ToString().Substring(e.Column.Tag.ToString().IndexOf('.') + 1);
                    MovimentoPedidoWrapper row = e.Row as MovimentoPedidoWrapper;

                    // With no active price for the table, a blank ProdutoPreco's price is shown.
                    e.DisplayText = (row.Produto.PrecosOnlyAtivo.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(ide.toGuid())) ?? new ProdutoPreco()).Preco.ToString(row.Produto.getMaskValor);
                }
                else if (e.Column.Tag.ToString().StartsWith("Estoque."))
                {
                    if (!(e.Row is MovimentoPedidoWrapper))
                        return;

                    string filial = e.Column.Tag.ToString().Substring(e.Column.Tag.ToString().IndexOf('.') + 1);
                    MovimentoPedidoWrapper row = e.Row as MovimentoPedidoWrapper;

                    // A branch with no stock entry shows the quantity of a blank wrapper.
                    e.DisplayText = (row.Estoques.FirstOrDefault(i => i.Filial__Codigo.Equals(int.Parse(filial))) ?? new MovimentoPedidoEstoqueAtualWrapper()).Qtde.ToString(row.Produto.getMaskQtde);
                }
                else if (e.Column.Tag.ToString().StartsWith("Pedido.") 
                    || e.Column.Tag.ToString().Equals("Estoque_Total")
                    || e.Column.Tag.ToString().Equals("Pedido_Total")
                    || e.Column.Tag.ToString().Equals("Compra_Total") 
                    || e.Column.Tag.ToString().Equals("Venda_Total") 
                    || e.Column.Tag.ToString().Equals("Media_Mensal") 
                    || e.Column.Tag.ToString().Equals("Demanda_Mensal")
                    || e.Column.Tag.ToString().Equals("Sugestao_Compra"))
                {
                    if (!(e.Row is MovimentoPedidoWrapper))
                        return;

                    MovimentoPedidoWrapper row = e.Row as MovimentoPedidoWrapper;

                    if(e.Value != null)
                        e.DisplayText = decimal.Parse(e.Value.ToString()).ToString(row.Produto.getMaskQtde);
                }
                else if (e.Column.Tag.ToString().StartsWith("Compra."))
                {
                    if (!(e.Row is MovimentoPedidoWrapper))
                        return;

                    string filial = e.Column.Tag.ToString().Substring(e.Column.Tag.ToString().IndexOf('.') + 1);
                    MovimentoPedidoWrapper row = e.Row as MovimentoPedidoWrapper;

                    // With purchases of 2 and 5 at branch 3, the tag "Compra.3" shows 7. A branch
                    // with none shows 0.
                    e.DisplayText = row.Movimentos_Compra.Where(i => i.Filial__Codigo.Equals(int.Parse(filial))).Sum(i => (decimal?)i.Qtde).GetValueOrDefault().ToString(row.Produto.getMaskQtde);
                }
                else if (e.Column.Tag.ToString().StartsWith("Venda."))
                {
                    if (!(e.Row is MovimentoPedidoWrapper))
                        return;

                    string filial = e.Column.Tag.ToString().Substring(e.Column.Tag.ToString().IndexOf('.') + 1);
                    MovimentoPedidoWrapper row = e.Row as MovimentoPedidoWrapper;

                    e.DisplayText = row.Movimentos_Venda.Where(i => i.Filial__Codigo.Equals(int.Parse(filial))).Sum(i => (decimal?)i.Qtde).GetValueOrDefault().ToString(row.Produto.getMaskQtde);
                }
            }
            catch (ExceptionFP f)
            {
                bStatus.Content = f.Message;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Only picks the movement and puts its sequence in the box. Loading happens on Enter or
        /// OK.
        /// </summary>
        private void searchSequencia_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                EntradaUI_Search search = new EntradaUI_Search();
                bool? result = search.ShowDialog();

                selMovimento = search.selObj;
                txtSequencia.EditValue = selMovimento.Sequencia;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Copies header fields from the first movement in the order. A default prediction date
        /// becomes DBNull so the editor shows blank. The sequence box is cleared so another
        /// sequence can be typed and added. Quotation fields come from the first quotation record.
        /// </summary>
        private void fillListMovimentos()
        {
            if(movimentoPedido.isNotEmpty())
            {
                txtDescricao.EditValue = movimentoPedido.First().Observacao;
                txtCondicoesPagamento.EditValue = movimentoPedido.First().PedidoCondicoesPagamento;
                if (movimentoPedido.First().Pedido_Previsao.isDefaultDate())
                    txtPrevisao.EditValue = DBNull.Value;
                else
                    txtPrevisao.EditValue = movimentoPedido.First().Pedido_Previsao;

                lblData.Label = movimentoPedido.First().Data.ToShortDateString();
                txtSequencia.EditValue = null;
            }

            if(cotacaoList.isNotEmpty())
            {
                txtTermoPagamento.EditValue = cotacaoList.First().TermoPagamento;
                chkCotacaoPublica.IsChecked = cotacaoList.First().CotacaoPublica;
            }

            gcMovimentos.ItemsSource = movimentoPedido;
            gcMovimentos.RefreshData();
        }

        /// <summary>
        /// True enables the header fields, false locks them. CellValueChanged locks them after the
        /// first item change so type, supplier, operation and quotation settings stay fixed.
        /// clearForm unlocks them.
        /// </summary>
        private void unlockForm(bool lockform)
        {
            cbTipo.IsEnabled = 
            txtFornecedor.IsEnabled = 
            txtOperacao.IsEnabled =
            chkCotacaoPublica.IsEnabled =
            txtTermoPagamento.IsEnabled = lockform;
        }

        private void biTicket_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callPrint();
        }

        /// <summary>
        /// Prints the single selected movement, reloaded by its Ide. Grouped printing is turned on
        /// only for the Compra order type. The splash is closed before the printer and layout
        /// dialogs open so they stay usable. Cancelling either dialog aborts with a message, and
        /// with no printer request the printer name stays empty.
        /// </summary>
        private void callPrint()
        {
            try
            {
                if (tableViewMovimentos.Grid.GetSelectedRowHandles().Length == 1)
                {
                    string id = gcMovimentos.getStringValueFromSelectedItem("Ide");
                    DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>();
                    DevExpress.Xpf.Core.DXSplashScreen.SetState("Carregando dados do movimento...");
                    Movimento m = MovimentoBLL.get(System.Guid.Parse(id));
                    m.Operacao.Imprime_Agrupado = cbTipo.getIntValue().Equals((int)Movimento.TIPO_PEDIDO.Compra);
                    
                    if (DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                        DevExpress.Xpf.Core.DXSplashScreen.Close();

                    string impressora = string.Empty;
                    if (m.Operacao.Solicitar_Impressora)
                    {
                        using (ImpressoraUI_Search search = new ImpressoraUI_Search() { Owner = this })
                        {
                            if (search.ShowDialog().Value)
                                impressora = search.selObj;
                            else
                                throw new ExceptionFP("Selecione uma impressora!");
                        }
                    }

                    if (m.Operacao.Solicitar_Ticket)
                    {
                        using (LayoutImpressaoUISearch search = new LayoutImpressaoUISearch(LayoutImpressao.TIPO_IMPRESSAO_TICKET.Pedido) { Owner = this })
                        {
                            if (search.ShowDialog().Value)
                                m.Operacao.Layout_Ticket = search.selObj;
                            else
                                throw new ExceptionFP("Selecione uma impressora!");
                        }
                    }

                    TicketBLL.printTermica_Ticket(m, printName: impressora, tipoImpressao: LayoutImpressao.TIPO_IMPRESSAO_TICKET.Pedido);
                }
                else
                {
                    throw new ExceptionFP("Selecione um movimento na aba de Movimentos");
                }
            }
            catch (ExceptionFP f)
            {
                bStatus.Content = f.Message;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if(DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                    DevExpress.Xpf.Core.DXSplashScreen.Close();
            }
        }

        #region Grid

        /// <summary>
        /// Runs before a cell edit is committed. Any exception marks the cell invalid, shows the
        /// message and cancels the row changes. Prices and quantities are parsed with both comma
        /// and dot accepted. Validation uses deep copies of the product or of movimentoPedido, so
        /// nothing real changes until CellValueChanged.
        /// </summary>
        private void tableViewProdutos_ValidateCell(object sender, DevExpress.Xpf.Grid.GridCellValidationEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                DevExpress.Xpf.Editors.TextEdit editor = (sender as DevExpress.Xpf.Grid.TableView).ActiveEditor as DevExpress.Xpf.Editors.TextEdit;
                decimal valor = editor.getDecimalValueEditValue();

                if (valor.isLessThanZero())
                    throw new ExceptionFP("Este valor não pode ser negativo");

                // Text after the first dot of the Tag: a price-table guid for "Precos." columns, a
                // number for quantity columns.
                string tabela = e.Column.Tag.ToString().Substring(e.Column.Tag.ToString().IndexOf('.') + 1);

                if (e.Column.Tag.ToString().StartsWith("Precos."))
                {
                    // Price columns are editable only when verifBlockedByModoBridge lets the call
                    // return.
                    BLL.CommonBLL.verifBlockedByModoBridge();
                    decimal val = e.Value.toDecimal(",", ".");

                    if (val.isLessThanZero())
                        throw new ExceptionFP("Este valor não pode ser negativo");

                    object row = e.Row;
                    MovimentoPedidoWrapper i = row as MovimentoPedidoWrapper;
                    Guid ide = e.Column.Tag.ToString().Split('.')[1].toGuid();

                    ProdutoPrecoBLL.createAndValidForSaveProdutoPrecoForPedido(
                        ide,
                        i.Produto.deepCloneByExpressionTree(),
                        val);
                }
                else
                {
                    if (!(e.Row is MovimentoPedidoWrapper))
                        return;

                    // Null passes. Non-numeric or negative text is refused.
                    if (e.Value !=null && (!decimal.TryParse(e.Value.ToString(), out _) || decimal.Parse(e.Value.ToString()) < 0))
                        throw new ExceptionFP("Qtde inválido");

                    MovimentoPedidoWrapper i = e.Row as MovimentoPedidoWrapper;

                    if (i.Produto.isGrade())
                        throw new ExceptionFP("No momento o sistema não permite, nessa tela, fazer pedido de item do tipo grade.");

                    decimal val = e.Value.toDecimal(",", ".");
                    string res = (i.Produto.Custo1 * val).ToString();
                    // Caps the line cost. With Custo1 12.50 and a quantity of 10,000,000, the cost
                    // is 125,000,000, above 99,999,999, so the quantity is refused.
                    if (decimal.TryParse(res, out decimal k) && decimal.Parse(res) > 99999999)
                        throw new ExceptionFP("Qtde inválido");

                    if (val.isLessThanZero())
                        throw new ExceptionFP("Este valor não pode ser negativo");

                    if (selOperacao.Codigo.Equals(0))
                        throw new ExceptionFP("Operação é obrigatório");

                    if (selFornecedor.Codigo == 0)
                        throw new ExceptionFP("Fornecedor para o pedido é obrigatório");

                    // The number after the dot is passed as an int together with the header values
                    // and the quotations.
                    MovimentoPedidoWrapperBLL.validAddItemPedido(
                        movimentoPedido.deepCloneByExpressionTree(),
                        i,
                        tabela.toInt(),
                        val,
                        selOperacao,
                        selFornecedor,
                        txtDescricao.getStringValue(),
                        txtPrevisao.getDateTimeValue(),
                        cbTipo.getIntValue(),
                        cotacaoList);
                }
            }
            catch(Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
                e.IsValid = false;
                tableViewProdutos.CancelRowChanges();
            }
        }

        /// <summary>
        /// Applies a committed edit. First the quotation record is brought in line with the header,
        /// or dropped when the operation is not a quotation. Nothing else happens when the value
        /// did not change. Price edits go to atualizaPreco, quantity edits to addItemPedido. Then
        /// the Movements tab is refreshed and the header is locked.
        /// </summary>
        private void tableViewProdutos_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            try
            {
                if(selOperacao.isCotacao())
                {
                    if (clubCotacao == null)
                        clubCotacao = new ClubCotacao();

                    clubCotacao.TermoPagamento = txtTermoPagamento.getStringValue();
                    clubCotacao.CotacaoPublica = chkCotacaoPublica.IsChecked.Value;
                }
                else
                {
                    clubCotacao = null;
                }

                if (!e.Value.Equals(e.OldValue))
                {
                    DevExpress.Xpf.Editors.TextEdit editor = (sender as DevExpress.Xpf.Grid.TableView).ActiveEditor as DevExpress.Xpf.Editors.TextEdit;
                    string tabela = e.Column.Tag.ToString().Substring(e.Column.Tag.ToString().IndexOf('.') + 1);

                    if (e.Column.Tag.ToString().StartsWith("Precos."))
                    {
                        decimal val = e.Value.toDecimal(",", ".");
                        object row = e.Row;
                        // Guid.Parse on the text after the dot, which selects the price table
                        // being changed.
                        Guid ide = Guid.Parse(e.Column.Tag.ToString().Substring(e.Column.Tag.ToString().IndexOf('.') + 1));
                        MovimentoPedidoWrapper wrapper = row as MovimentoPedidoWrapper;

                        ProdutoPrecoBLL.atualizaPreco(ide, wrapper.Produto, val, movimentoPedido, tabelasCalculadas);
                    }
                    else
                    {
                        if (!(e.Row is MovimentoPedidoWrapper))
                            return;

                        MovimentoPedidoWrapper i = e.Row as MovimentoPedidoWrapper;

                        decimal val = e.Value.toDecimal(",", ".");
                        string res = (i.Produto.Custo1 * val).ToString();

                        // Changes movimentoPedido in place. The description comes from the
                        // editor's DisplayText, and the payment conditions travel with the
                        // quotation record.
                        MovimentoPedidoWrapperBLL.addItemPedido(
                            movimentoPedido,
                            i,
                            int.Parse(tabela),
                            val,
                            selOperacao,
                            selFornecedor,
                            txtDescricao.DisplayText,
                            txtPrevisao.getDateTimeValue(),
                            cbTipo.getIntValue(),
                            cotacaoList, clubCotacao, txtCondicoesPagamento.getStringValue());
                    }

                    fillListMovimentos();
                    unlockForm(false);
                }
            }
            catch(Exception ex)
            {
                // On failure the row edit is rolled back and the message goes to the status bar.
                tableViewProdutos.CancelRowChanges();
                bStatus.Content = ex.Message;
            }
        }

        /// <summary>
        /// Enter loads and adds the typed sequence. ExceptionFP goes to the status bar, and other
        /// exceptions go to a message box.
        /// </summary>
        private void txtSequencia_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                try
                {
                    callEditarPedido();
                }
                catch (ExceptionFP f)
                {
                    tableViewProdutos.CancelRowEdit();
                    bStatus.Content = f.Message;
                }
                catch (Exception ex)
                {
                    tableViewProdutos.CancelRowEdit();
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Blocks editing of price cells whose table is calculated. The table is taken from the
        /// product's own price entry when there is one, and otherwise loaded by its Ide.
        /// </summary>
        private void tableViewProdutos_ShowingEditor(object sender, DevExpress.Xpf.Grid.ShowingEditorEventArgs e)
        {
            
            try
            {
                if (e.Column.Tag.ToString().StartsWith("Precos."))
                {
                    MovimentoPedidoWrapper obj = e.Row as MovimentoPedidoWrapper;
                    Guid tabelaIde = e.Column.Tag.ToString().Substring(e.Column.Tag.ToString().IndexOf('.') + 1).toGuid();
                    TabelaPreco tabela = obj.Produto.Precos.Any(i => i.TabelaPreco__Ide.Equals(tabelaIde)) ? obj.Produto.Precos.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(tabelaIde)).TabelaPreco : TabelaPrecoBLL.get(tabelaIde);
                    e.Cancel = tabela.isTabelaCalculada();
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Prepares the editor that just opened. Quantity cells get a decimal value with the
        /// product's quantity mask, and a null value shows as empty text. Price cells get the
        /// stored price, using the same blank-price fallback as the display, with the value mask
        /// and the text selected. Nothing is changed while the editor value is null.
        /// </summary>
        private void tableViewProdutos_ShownEditor(object sender, DevExpress.Xpf.Grid.EditorEventArgs e)
        {
            try
            {
                if (!(e.Row is MovimentoPedidoWrapper))
                    return;

                MovimentoPedidoWrapper obj = e.Row as MovimentoPedidoWrapper;

                DevExpress.Xpf.Editors.TextEdit txt = (sender as DevExpress.Xpf.Grid.TableView).ActiveEditor as DevExpress.Xpf.Editors.TextEdit;

                if (txt.EditValue != null)
                {
                    if(!e.Column.Tag.ToString().StartsWith("Precos."))
                    {
                        txt.EditValue = e.Value.toDecimal(",", ".");
                        txt.EditValueType = e.Value.toDecimal(",", ".").GetType();
                        txt.NullValue = decimal.Zero;
                        txt.Mask = obj.Produto.getMaskQtde;
                        txt.MaskType = DevExpress.Xpf.Editors.MaskType.Numeric;
                        txt.MaskUseAsDisplayFormat = true;
                        txt.NullText = string.Empty;
                        txt.ShowNullText = true;
                        txt.AllowNullInput = true;
                    }
                    else
                    {
                        Guid tabelaIde = e.Column.Tag.ToString().Substring(e.Column.Tag.ToString().IndexOf('.') + 1).toGuid();

                        txt.EditValue = (obj.Produto.Precos.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(tabelaIde)) ?? new ProdutoPreco()).Preco;
                        txt.Mask = obj.Produto.getMaskValor;
                        txt.MaskType = DevExpress.Xpf.Editors.MaskType.Numeric;
                        txt.selectAllAndFocus();
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        #endregion

        /// <summary>
        /// Turns off the filled-only filter and reloads in whichever mode the filters select.
        /// </summary>
        private void biExibirTodos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                exibirApenasPreenchidos = false;

                if (!classificacaoVazia())
                    fillProdutosInfinity();
                else
                    fillListaItemsSemInfinitySource();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Shows only rows with an order total. In local mode the Where in
        /// fillListaItemsSemInfinitySource applies it, and in paging mode it goes through
        /// parameter.
        /// </summary>
        private void biExibirPreenchidos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                exibirApenasPreenchidos = true;

                if (!classificacaoVazia())
                    fillProdutosInfinity();
                else
                    fillListaItemsSemInfinitySource();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the selected product with the form's date range. Nothing happens when no row is
        /// selected.
        /// </summary>
        private void biExibirHistorico_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;

                MovimentoPedidoWrapper item = (MovimentoPedidoWrapper)gcProduto.SelectedItem;

                if(item != null)
                {
                    Produto produto = ProdutoBLL.get(item.Produto.Ide);

                    ProdutoUI ui = new ProdutoUI(produto, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()));
                    ui.Show();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the stock report for exactly one selected movement. The movement's Ide is read
        /// from the display text of the Ide column. An empty Ide, or an operation type other than
        /// Cotacao, stops with a message.
        /// </summary>
        private void callVisualizaReport(bool distribuicao = false)
        {
            try
            {

                if (tableViewMovimentos.Grid.GetSelectedRowHandles().Length == 1)
                {
                    string id = gcMovimentos.GetCellDisplayText(int.Parse(tableViewMovimentos.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableViewMovimentos.Grid.Columns["Ide"]).ToString();
                    DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>();
                    DevExpress.Xpf.Core.DXSplashScreen.SetState("Carregando dados do movimento...");
                    Movimento m = MovimentoBLL.get(System.Guid.Parse(id));

                    if (DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                        DevExpress.Xpf.Core.DXSplashScreen.Close();

                    if (m.Ide.Equals(Guid.Empty))
                        throw new ExceptionFP("Não há pedido selecionado");

                    if (!m.Operacao.Tipo.Equals(Operacao.TIPO.Cotacao.toStringDescription()))
                        throw new ExceptionFP("O movimento selecionado não é um pedido de compra");

                    EstoqueRelUIResult window = new EstoqueRelUIResult(m, distribuicao);
                    window.Show();
                }
                else
                {
                    throw new ExceptionFP("Selecione um movimento na aba de Movimentos");
                }

            }
            catch (ExceptionFP f)
            {
                tableViewProdutos.CancelRowEdit();
                bStatus.Content = f.Message;
            }
            catch (Exception ex)
            {
                tableViewProdutos.CancelRowEdit();
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Clearing listItems first makes the loaded movement's rows replace the current ones.
        /// movimentoPedido keeps earlier movements.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                listItems.Clear();
                callEditarPedido();

            }
            catch (ExceptionFP f)
            {
                tableViewProdutos.CancelRowEdit();
                bStatus.Content = f.Message;
            }
            catch (Exception ex)
            {
                tableViewProdutos.CancelRowEdit();
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Local mode filters by the box's DisplayText. Paging mode reads the box again in
        /// fillProdutosInfinity.
        /// </summary>
        private void searchGridProduto()
        {
            try
            {
                bStatus.Content = string.Empty;

                if (!classificacaoVazia())
                    fillProdutosInfinity();
                else
                    fillListaItemsSemInfinitySource(txtSearchNome.DisplayText);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Down opens the product search. Any other key re-runs the grid filter, so the grid
        /// narrows as the user types.
        /// </summary>
        private void TxtSearchNome_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                e.Handled = true;
                callSearchProduto(txtSearchNome.getStringValue());
            }
            else
                searchGridProduto();
        }

        /// <summary>
        /// Window shortcuts: Ctrl+G opens config, F3 proceeds, F4 prints, F5 clears, F9 opens the
        /// product and F12 closes.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.G && Keyboard.Modifiers == ModifierKeys.Control)
                callOpenConfiguracao();
            else if (e.Key == Key.F3)
                callProsseguir();
            else if (e.Key == Key.F4)
                callPrint();
            else if (e.Key == Key.F5)
                clearForm();
            else if (e.Key == Key.F9)
                callProdutoWindow();
            else if (e.Key == Key.F12)
                Close();
        }

        /// <summary>
        /// Enter commits the row, which runs ValidateCell and then CellValueChanged. Escape drops
        /// the edit.
        /// </summary>
        private void tableViewProdutos_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Return))
                    tableViewProdutos.UpdateRow();
                else if (e.Key.Equals(Key.Escape))
                    tableViewProdutos.CancelRowEdit();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => AbrirNavegador.padrao("https://ajuda.example/publico/post/tela-de-pedido/cd083dc2-f762-4cfe-ae68-05910dc513ef");

        /// <summary>
        /// The header must be valid before a product can be created. The new product is added only
        /// if it was saved and exists. Its rows are appended to listItems, and the filters are
        /// cleared so the grid shows the local list.
        /// </summary>
        private void newProduto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                isValidProsseguir();
                ProdutoUI ui = new ProdutoUI();
                ui.ShowDialog();
                bStatus.resetContent();

                if (ui.obj.Ide.isNotEmpty() && ProdutoBLL.valExists(ui.obj))
                {
                    addParametersPedidos();
                    selProduto = ui.obj;
                    listItems.AddRange(MovimentoPedidoWrapperBLL.addProdutoPedido(new List<Produto>() { selProduto }, parameter));
                    clearFieldsClassificacaoMercadologica();
                    fillListaItemsSemInfinitySource();
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void searchProduto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSearchProduto(txtSearchNome.getStringValue());
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// The header must be valid first. parameter is rebuilt before the filters are cleared, so
        /// it still carries the filter that was set. The product or products chosen in the dialog
        /// are added to listItems, fillMovimentoPedido runs with the same parameter, and the local
        /// grid and paged rows are both refreshed.
        /// </summary>
        private void callSearchProduto(string start_filtro)
        {
            bStatus.resetContent();
            try
            {
                isValidProsseguir();
                ProdutoSearchUI search = new ProdutoSearchUI(start_filtro,superBuscaProdutoParameter,Entity.Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.ENTRADA,true);
                List<Produto> produtos = new List<Produto>();

                if (search.ShowDialog().Value)
                {
                    addParametersPedidos();
                    clearFieldsClassificacaoMercadologica();
                    // A multi-selection uses the selected list, and a single pick becomes a
                    // one-item list.
                    produtos = search.retornouLista ? search.produtosSelecionados : new List<Produto> { search.selectedObject };
                    MovimentoPedidoWrapperBLL.addProdutoPedidoInList(produtos, listItems, parameter);
                    MovimentoPedidoWrapperBLL.fillMovimentoPedido(parameter);
                    fillListaItemsSemInfinitySource();
                    refreshProdutoRows();
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Rebinds the field's source only when nothing is bound. RefreshRows always targets the
        /// field's source, whatever is bound.
        /// </summary>
        private void refreshProdutoRows()
        {
            if (gcProduto.ItemsSource == null)
                gcProduto.ItemsSource = source;

            source.RefreshRows();
        }

        /// <summary>
        /// Delete removes every listItems row whose product matches a selected row. Selecting two
        /// rows removes all entries of those two products. The grid is then refreshed in its
        /// current mode.
        /// </summary>
        private void delSelectedItem_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Delete))
                {
                    gcProduto.validSelectedRows();
                    List<MovimentoPedidoWrapper> selected = gcProduto.getListSelectedItems<MovimentoPedidoWrapper>();

                    listItems.RemoveAll(i => selected.Select(j => j.Produto.Ide).Contains(i.Produto.Ide));
                    if (gcProduto.ItemsSource is DevExpress.Xpf.Data.InfiniteAsyncSource)
                        refreshProdutoRows();
                    else
                        fillListaItemsSemInfinitySource(txtSearchNome.DisplayText);
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Needs quotation records and a quotation operation. If any record has no Ide yet, all of
        /// them get the current public flag and payment term and are saved in one transaction
        /// before the window opens.
        /// </summary>
        private void biEnviarClubCotacao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if(cotacaoList.isEmpty() || selOperacao.isNotCotacao())
                    throw new ExceptionFP("Não existem cotações cadastradas para esse pedido");

                if (cotacaoList.Exists(i => i.Ide.isEmpty()))
                {
                    cotacaoList.ForEach(i => i.updateDadosCotacao(chkCotacaoPublica.IsChecked.Value, txtTermoPagamento.getStringValue()));
                    ClubCotacaoBLL.saveTransaction(cotacaoList);
                }

                ClubCotacaoUI g = new ClubCotacaoUI(cotacaoList);
                g.Show();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Loads the quotation for the movement. If there is none and the operation is a quotation,
        /// the new record is linked to the movement and gets the order branch, or the movement's
        /// branch when that is 0. For example, Pedido_Filial 0 and Filial__Codigo 2 give 2. The
        /// record is added to cotacaoList in every case.
        /// </summary>
        private void fillClubCotacao(Movimento movimento)
        {
            clubCotacao = ClubCotacaoBLL.getByMovimento(movimento.Ide);

            if(clubCotacao.Ide.isEmpty() && selOperacao.isCotacao())
            {
                clubCotacao.Movimento__Ide = movimento.Ide;
                clubCotacao.Filial__Codigo = movimento.Pedido_Filial.isZero() ? movimento.Filial__Codigo : movimento.Pedido_Filial;
            }
            cotacaoList.Add(clubCotacao);
        }

        /// <summary>
        /// Lets other windows write to the status bar. The default argument clears it.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
