/*
 * Stock-count window: it opens or creates a count Movimento, fills it with lines by typed code, by
 * collector file or in bulk by category filters, and removes lines. It also saves, effectivates or
 * reverses the count, prints count and difference reports, and builds an outgoing or incoming
 * movement from the counted differences. Nearly every action reads and replaces the shared selMov
 * field, and listMP holds the lines the grid shows. autoRefreshList decides whether the grid binds
 * listMP directly or pages rows from Movimento_ProdutoBLL through an InfiniteSource.
 * initializeWindow must run first, because it loads the configs and price tables that clearForm
 * relies on; newContagem or fillForm then gives selMov an identity before items are added. A typed
 * code goes through a ProdutoBLL lookup, fillItem, addItem and addItemInMovimento, and the first
 * added item saves the movement when it still has sequence zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.WindowsUI;
using Util;
using Util.Exceptions;
using Util.Extensions;
using BLL;
using Entity;
using Entity.Configs;
using Entity.Parameter;
using Util.Collections;
using MibeVio.Estoque.MarcaUIs;
using MibeVio.Estoque.ProdutoUIs;
using MibeVio.Estoque.GrupoUIs;
using MibeVio.Estoque.ClasseUIs;
using MibeVio.Estoque.SubclasseUIs;
using DevExpress.Xpf.Grid;
using DevExpress.Data;
using DevExpress.Xpf.Data;
using MibeVio.Comercial;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using MibeVio.Estoque.EntradaUIs;
using MibeVio.Estoque.VarianteUIs;
using BLL.Configs;
using Util.CustomClasses;
using Util.Enumerators;
using MibeVio.Estoque.Classificacao_MercadologicaUIs;
using DevExpress.Xpf.Editors;
using Entity.Models.View.FuncionarioViewModels;
using Entity.Enumerators.EstoqueEnumerators.ContagemEstoqueEnumerators;
using Entity.Models.View.ProdutoPrecoViewModels;
using Entity.Parameters.Reports.Estoque;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Estoque.Relatorios.EstoqueUIs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using MibeVio.Estoque.FamiliaUIs;

namespace MibeVio.Estoque.Contagem_EstoqueUIs
{
    /// <summary>
    /// Interaction logic for Contagem_EstoqueUI.xaml
    /// </summary>
    public partial class Contagem_EstoqueUI : ThemedWindow
    {
        /// <summary>
        /// Lets TextEdit.SelectAll be queued through Dispatcher.BeginInvoke in the GotFocus class
        /// handler, so the selection runs after focus handling has finished.
        /// </summary>
        private delegate void SimpleDelegate();
        /// <summary>
        /// Static, so the flag is shared by every instance of this window for the life of the
        /// process and the class handler registered below is added once.
        /// </summary>
        private static bool selectAllRegistrado;
        
        #region Instância do Móvel de Entrada

        /// <summary>
        /// Count movement being edited. It is replaced by clearForm, newContagem, the movement
        /// returned by a save, and the search dialog's choice, and nearly every handler reads it.
        /// </summary>
        Movimento selMov = new Movimento();
        /// <summary>
        /// Last line returned by MovimentoBLL.addInventoryItem. Only addItemInMovimento writes it,
        /// and the same method hands it straight on to the list merge.
        /// </summary>
        Movimento_Produto selMP = new Movimento_Produto();
        /// <summary>
        /// Product currently in the code field. It is reset to an empty Produto rather than null,
        /// so fillItem and addItem can read its Codigo without a null check.
        /// </summary>
        Produto selProduto;
        /// <summary>
        /// Lines held in memory. In paged mode FetchRows overwrites this with the last page
        /// fetched, so it may hold only part of the count.
        /// </summary>
        List<Movimento_Produto> listMP = new List<Movimento_Produto>();

        /// <summary>
        /// Sales configuration, loaded in initializeWindow. It decides whether cost tables are
        /// listed in the price-table combo and is passed to the configuration dialog.
        /// </summary>
        Saida_Config configTela = new Saida_Config();
        /// <summary>
        /// Price tables bound to cbxTabela. clearForm falls back to First() on this list when the
        /// configured default is absent, so the list must not be empty.
        /// </summary>
        List<TabelaPreco> selTabelaPreco;
        /// <summary>
        /// Mirrors the manual-quantity ribbon check. When true, Enter on a code stops at the
        /// quantity field instead of adding the item at once.
        /// </summary>
        bool qtdeManual = false;

        #endregion

        #region Intancia do Modulo de Seleção Único

        /// <summary>
        /// These six filter selections feed the bulk add. Each holds an empty instance, not null,
        /// when nothing is chosen, and is passed as it stands to adicionarItensContagemLote.
        /// </summary>
        Classe selClasse = new Classe();
        Subclasse selSubclasse = new Subclasse();
        Grupo selGrupo = new Grupo();
        Familia selFamilia = new Familia();
        Marca selMarca = new Marca();
        Classificacao_Mercadologica selClassificacao_Mercadologica = new Classificacao_Mercadologica();

        #endregion

        /// <summary>
        /// Count configuration, loaded once at construction. Effectivation writes UltimaEfetivacao
        /// and UltimoCaminhoSalvo back and saves it.
        /// </summary>
        private Entity.Configs.Contagem_Config configContagem;
        /// <summary>
        /// Price table chosen in cbxTabela. It supplies line unit prices and the table used by
        /// generated movements.
        /// </summary>
        private TabelaPreco selTabela;
        /// <summary>
        /// False by default. While false the grid pages rows from the database through an
        /// InfiniteSource; while true the grid binds listMP directly and handlers keep listMP in
        /// step after each change.
        /// </summary>
        private bool autoRefreshList = false;  
        /// <summary>
        /// Passed to the product search dialog. fillForm also restores the branch combo from its
        /// FiliaisCydaroFiltro.
        /// </summary>
        private SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(null, false, false, false);
        /// <summary>
        /// Branch codes chosen for the bulk add, read from cbListFilial when the add button is
        /// pressed.
        /// </summary>
        private List<int> listFiliais = new List<int>();
        /// <summary>
        /// Target of the generate-movement feature. It is passed to the data dialog, filled by
        /// gerarMovimento, and replaced with a fresh instance after the generated window closes.
        /// </summary>
        private Movimento novoMovimentoGerado = new Movimento();
        /// <summary>
        /// Count of lines being turned into a generated movement, shown as the "x de y" progress in
        /// the splash screen.
        /// </summary>
        int totalProdutos = 0;
        /// <summary>
        /// Paged grid source currently bound. It is disposed when replaced and when the window
        /// unloads; it stays null while autoRefreshList is on.
        /// </summary>
        InfiniteSource infiniteSource;
        


        #region Construtor

        /// <summary>
        /// Opens with the empty movement that clearForm leaves behind. The user must start a new
        /// count or search for one before the count can be saved or effectivated.
        /// </summary>
        public Contagem_EstoqueUI()
        {
            initializeWindow();
        }

        /// <summary>
        /// initializeWindow runs first because its clearForm call replaces selMov. Only after that
        /// is the given movement assigned and loaded with fillForm.
        /// </summary>
        public Contagem_EstoqueUI(Movimento obj)
        {
            initializeWindow();
            this.selMov = obj;
            fillForm();
        }

        #endregion

        #region Métodos

        private void initializeWindow()
        {
            App.valCurrentUserActive(Keys.TIPO_SERIAL.AD);
            InitializeComponent();
            // Disposing the paged source when the window unloads stops it from fetching for a
            // closed window. The null check covers sessions that only ever used autoRefreshList
            // mode.
            this.Unloaded += (o, e) => this.infiniteSource?.Dispose();
            // Access permission is checked before the access is logged and before any combo is
            // filled.
            PermissionValidatorBLL.valPermissao(Tela.Contagem_Estoque, TipoPermissionEnumerator.Acessar);
            LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.Contagem_Estoque.logAcessou(), Tela.Contagem_Estoque);

            // The effectivation combo takes char-valued items and is read back with
            // getStringValue. The update-type combo takes int-valued items and is read back with
            // getIntValue, then cast to TIPO_ATUALIZACAO_ITEM.
            cbTipoEfetivacao.Items.AddRange(EnumExtends<Movimento.TIPO_CONTAGEM>.toList().Select(i => i.getItemFromCharEnum()).ToArray());
            cbTipoAtualizacao.Items.AddRange(EnumExtends<Movimento.TIPO_ATUALIZACAO_ITEM>.toList().Select(i => i.getItemFromEnum()).ToArray());
            // Both configs are loaded here, before clearForm, which reads configContagem for the
            // default price table and the default combo values.
            configTela = Saida_ConfigBLL.get();
            this.configContagem = Contagem_ConfigBLL.get();
            // Each include option stores its enum integer as a string Value.
            // btnAdicionarItens_Click reads the options back with getIntValues.
            cbIncluirItens.Items.AddRange(Enum.GetValues(typeof(TipoIncluirItens)).OfType<TipoIncluirItens>().ToList().Select(i => new ItemCombobox { Text = i.toStringDescription(), Value = i.toInt().ToString() }).ToArray());
            // The same ExibirValorUnitario flag also decides whether line lists are loaded with
            // table prices, and whether changing the table recomputes them.
            colProdutoValorUnit.Visible = this.configContagem.ExibirValorUnitario;

            // RefreshData runs before toObj so the combo's current selection reflects the freshly
            // bound list.
            this.selTabelaPreco = TabelaPrecoBLL.listAll(configTela.MostrarTabelaCusto, false, true, true);
            this.cbxTabela.ItemsSource = this.selTabelaPreco;
            this.cbxTabela.RefreshData();
            this.selTabela = cbxTabela.toObj<TabelaPreco>();
            
            this.cbListFilial.ItemsSource = BLL.FilialBLL.toComboBoxEditItem();
            
           

            // Column visibility is set once here from the permission check. It is not rechecked
            // when a different count is opened.
            ajustarVisibilidadeColunas();
            clearForm();
            // Registered as a class handler on TextEdit, so it applies to every TextEdit in the
            // application, not just this window. Only the first window constructed registers
            // it.
            if (!selectAllRegistrado)
            {
                selectAllRegistrado = true;
                EventManager.RegisterClassHandler(typeof(TextEdit), TextEdit.GotFocusEvent, new RoutedEventHandler((s, e) =>
                {
                    TextEdit textEdit = (TextEdit)s;
                    textEdit.Dispatcher.BeginInvoke(new SimpleDelegate(textEdit.SelectAll));
                }));
            }


            selectTipoEfetivacaoAndLancamentoByConfig();
        }

        #region PADRÃO

        /// <summary>
        /// Returns the window to a state with no count open. Editing fields are disabled until
        /// newContagem or fillForm enables them again. The movement and lines are replaced by empty
        /// ones, the combos go back to their configured defaults, and the grid is rebuilt for the
        /// empty movement.
        /// </summary>
        private void clearForm()
        {
            this.txtSequencia.IsEnabled = false; this.txtObservacao.IsEnabled = false;
            this.txtData.IsEnabled = false;
            this.cbTipoAtualizacao.IsEnabled = cbTipoEfetivacao.IsEnabled = false;
            this.llgProduto.IsEnabled = false;
            this.llcFiltroProduto.IsEnabled = false;
            this.chkFiltroProdutosNegativos.IsChecked = false;
            this.selMov = new Movimento();
            this.listMP = new List<Movimento_Produto>();
            this.txtSequencia.EditValue = 0;
            this.txtObservacao.EditValue = string.Empty;
            this.txtData.EditValue = string.Empty;

            selectTipoEfetivacaoAndLancamentoByConfig();
            cbListFilial.setSelectedFromListIntForFiltro(new List<int> { 0 });
            // Uses the configured default table when its Ide is in the list, otherwise the first
            // table. For example, a default Ide that is absent from the list selects the first
            // entry.
            this.cbxTabela.SelectedItem = this.selTabelaPreco.Find(i => i.Ide.Equals(configContagem.TabelaPrecoPadrao__Ide)) ?? this.selTabelaPreco.First();
            clearProd();
            fillListProdutos();
            clearSelecao();
            this.bStatus.Content = string.Empty;
        }

        /// <summary>
        /// Delegates the effectivated-state check to MovimentoBLL.isEfetivado. Nothing is read back
        /// from the call, so the check takes effect only through what that call does.
        /// </summary>
        private void validForm()
        {
            MovimentoBLL.isEfetivado(this.selMov);
        }

        /// <summary>
        /// Throws only when all three hold: the movement is Ativo, this session is not in bridge
        /// mode, and the session is a bridge server with the movement not released. Example: Ativo,
        /// ModoBridge false, BridgeServer true and Liberar_Movimento other than Preenchido throws;
        /// the same case with Preenchido passes.
        /// </summary>
        private void validMovimentoBridge()
        {
            //Caso o movimento for gerado no modo bridge e liberado manualmente, é permitido o efetivado no modo client-server.
            if (selMov.Status.Equals(Registro.Status.Ativo.toInt()) &&
                !Login.get.ModoBridge &&
                (Login.get.BridgeServer && !selMov.Liberar_Movimento.Equals(Movimento.LIBERAR_MOVIMENTO.Preenchido.toInt())))
            {
                throw new ExceptionFP("Operação bloqueada para movimentos gerados em modo bridge");
            }
        }

        /// <summary>
        /// Clears everything first, then asks MovimentoBLL for a new count using the effectivation
        /// type that clearForm just selected. The type combos stay locked when
        /// BloquearEdicaoLancamentoEfetivacao is set. The opened, effectivated and reversed labels
        /// are hidden because nobody has acted on the new count yet.
        /// </summary>
        private void newContagem()
        {
            clearForm();
            selMov = MovimentoBLL.newContagem(cbTipoEfetivacao.getStringValue());
            fillSequencia();
            this.txtData.EditValue = selMov.Data;
            this.cbTipoAtualizacao.IsEnabled = this.cbTipoEfetivacao.IsEnabled = !configContagem.BloquearEdicaoLancamentoEfetivacao;
            this.llgProduto.IsEnabled = true;
            this.llcFiltroProduto.IsEnabled = true;
            this.TabControl.SelectedIndex = 0;
            this.txtObservacao.IsEnabled = true;
            this.llyAberto.Visibility = this.llyEfetivado.Visibility = this.llyDesefetivado.Visibility = Visibility.Collapsed;
            trocaBotaoEfetivarDesefetivar();
        }

        /// <summary>
        /// Loads an existing count into the form. Its lines carry prices from the selected table
        /// only when unit values are shown; otherwise Guid.Empty is passed. Each of the
        /// "effectivated by" and "reversed by" labels is collapsed when the matching Ide is empty.
        /// The effectivation type is shown but locked, since it belongs to the saved movement.
        /// </summary>
        private void fillForm()
        {
            CommonVr.setSplashScreenState("Aguarde, carregando lista de produtos...");
            this.listMP = Movimento_ProdutoBLL.listByMovimentoForContagem(this.selMov.Ide, tabelaPreco: this.configContagem.ExibirValorUnitario ? this.selTabela.Ide : Guid.Empty);
            this.llyAberto.Visibility = this.llyEfetivado.Visibility = this.llyDesefetivado.Visibility = Visibility.Visible;
            this.lblAberto__Nome.Label = this.selMov.Vendedor.getStrCodigoWithNome();
            if (this.selMov.Efetivado_Por__Ide.isNotEmpty())
            {
                this.lblEfetivado__Nome.Label = this.selMov.Funcionario_Efetivacao_Estoque.getStrCodigoWithNome();
            }
            else
                this.llyEfetivado.Visibility = Visibility.Collapsed;
            if (this.selMov.Desefetivado_Por__Ide.isNotEmpty())
            {
                // The reversing employee's name is looked up by Ide and written into the movement
                // before the label is formatted from it.
                this.selMov.Funcionario_Desefetivacao.Nome = FuncionarioBLL.getNome(this.selMov.Funcionario_Desefetivacao.Ide);
                this.lblDesefetivado__Nome.Label = this.selMov.Funcionario_Desefetivacao.getStrCodigoWithNome();
            }

            else
                this.llyDesefetivado.Visibility = Visibility.Collapsed;
            this.txtData.EditValue = this.selMov.Data;
            this.txtObservacao.EditValue = this.selMov.Observacao;
            fillSequencia();

            this.llgProduto.IsEnabled = true;
            this.llcFiltroProduto.IsEnabled = true;
            this.cbTipoAtualizacao.IsEnabled = true;
            cbTipoEfetivacao.selectIndexFromStringValue(this.selMov.Contagem_Comportamento);
            this.cbTipoEfetivacao.IsEnabled = false;
            this.txtObservacao.IsEnabled = true;
            // The branch selection is restored from the product-search parameter object, not from
            // the movement.
            cbListFilial.setSelectedFromListIntForFiltro(this.superBuscaProdutoParameter.FiliaisCydaroFiltro);

            trocaBotaoEfetivarDesefetivar();

            fillListProdutos();
            CommonVr.hideSplashScreen();
        }

        private void fillSequencia()
        {
            this.txtSequencia.EditValue = this.selMov.Sequencia;
        }

        /// <summary>
        /// Tab index 1 is the product tab, so focus goes to the code field; any other tab puts
        /// focus on the sequence field. callZerarEstoque and the bulk add also switch to index 1.
        /// </summary>
        private void DXTabControl_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            if (e.NewSelectedIndex.Equals(1))
                this.txtCodigo.Focus();
            else this.txtSequencia.Focus();
        }

        /// <summary>
        /// At least one line must be stored for the movement, counted in the database rather than
        /// in listMP. A user without the effectivate permission can get another user to authorize
        /// in the password dialog; that user becomes selMov.Vendedor.
        /// </summary>
        private void validEfetivar()
        {
            if (BLL.Movimento_ProdutoBLL.getTotalLinhas(selMov).isZero())
            {
                throw new ExceptionFP("Não existe nenhum produto lançado para esta contagem.");
            }
            if (!PermissionValidatorBLL.valPermissaoBool(Tela.Contagem_Estoque_Efetivar, TipoPermissionEnumerator.Permitir, Login.get.User))
            {
                MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser ExigeSenhaUI = new MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser(Tela.Contagem_Estoque_Efetivar, TipoPermissionEnumerator.Permitir, false);
                ExigeSenhaUI.ShowDialog();
                if (!ExigeSenhaUI.blnValidado)
                    throw new ExceptionFP("Usuário sem permissao para efetivar ajuste de estoque.");
                this.selMov.Vendedor = ExigeSenhaUI.userLiberou;
            }
        }

        /// <summary>
        /// Refuses a count that is already reversed, then runs the same authorize-by-password flow
        /// as validEfetivar under the reverse-count permission.
        /// </summary>
        private void validDesefetivar()
        {
            if (this.selMov.Desefetivado)
                throw new ExceptionFP("Contagem de estoque já desefetivada.");
            if (!PermissionValidatorBLL.valPermissaoBool(Tela.PermiteDesefetivarContagemDeEstoque, TipoPermissionEnumerator.Permitir, Login.get.User))
            {
                MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser ExigeSenhaUI = new MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser(Tela.PermiteDesefetivarContagemDeEstoque, TipoPermissionEnumerator.Permitir, false);
                ExigeSenhaUI.ShowDialog();
                if (!ExigeSenhaUI.blnValidado)
                    throw new ExceptionFP("Usuário sem permissao para desefetivar contagem de estoque.");
                this.selMov.Vendedor = ExigeSenhaUI.userLiberou;
            }
        }

        /// <summary>
        /// The count must have an Ide, so it has been opened, and must not be effectivated before
        /// its stock can be zeroed.
        /// </summary>
        private void validZerar()
        {
            if (this.selMov.Ide.isEmpty())
                throw new ExceptionFP("Abra um novo movimento para contagem de estoque.");
            if (this.selMov.Efetivado)
                throw new ExceptionFP("Operação já efetivada, não é possível alterar");
        }

        private void ajustarVisibilidadeColunas()
        {
            // Stock and divergence columns share one result of the negative-permission check, so
            // both are shown together or hidden together.
            colProdutoDivergencia.Visible = colProdutoEstoque.Visible = PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteVisualizarDiferencaEstoqueNaContagem, TipoPermissionEnumerator.Permitir, null);
        }

        #endregion

        #region PADRÃO JANELA

        /// <summary>
        /// F3 saves, F5 opens a new count and F8 prints. F6 checks the effectivated state, so the
        /// same key effectivates an open count and reverses an effectivated one.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F3))
                callSalvar();
            else if (e.Key.Equals(Key.F5))
                callNovo();
            else if (e.Key.Equals(Key.F6) && this.selMov.isNotEfetivado())
                callEfetivarContagem();
            else if (e.Key.Equals(Key.F6) && this.selMov.isEfetivado())
                callDesefetivarContagem();
            else if (e.Key.Equals(Key.F8))
                callImprimir();
        }

        private void cbTipoEfetivacao_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Keeps the movement's behaviour in step with the combo as soon as it changes, even
            // before the count is saved.
            this.selMov.Contagem_Comportamento = cbTipoEfetivacao.getStringValue();
        }

        #endregion

        #region PADRÃO MENU

        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e)
        {
            callSalvar();
        }

        /// <summary>
        /// Runs the validations before copying the observation and type into selMov, so a blocked
        /// save leaves the movement untouched. Any exception ends up as a status-bar message.
        /// </summary>
        private void callSalvar()
        {
            try
            {
                this.bStatus.resetContent();
                validForm();
                validMovimentoBridge();
                this.selMov.Observacao = this.txtObservacao.getStringValue();
                this.selMov.Contagem_Comportamento = cbTipoEfetivacao.getStringValue();
                // The returned movement replaces selMov, so the generated sequence and Ide are
                // kept. It then holds the lines saved on it (listMP may hold one page of them).
                this.selMov = MovimentoBLL.saveOnlyMovimentoWithGenSeq(selMov, false);
                fillSequencia();

                // Reloads every stored line with no paging, so selMov.Produtos matches the
                // database. callRemoveProduto looks lines up in this list.
                this.selMov.Produtos = Movimento_ProdutoBLL.listByMovimentoForContagem(selMov.Ide);

                this.cbTipoEfetivacao.IsEnabled = false;
                this.bStatus.Content = "Gravado com sucesso!";
            }
            catch (Exception ex)
            {
                this.bStatus.setExceptionMessage(ex);
            }
        }

        /*
         * Método responsável por preencher o form para gerar movimento de entrada e saída
         */
        private void fillContagemFormForGerarMovimentoSaidaEntrada()
        {
            // Used by gerarMovimento for an effectivated count in place of callSalvar. It
            // refreshes selMov's fields and its Produtos from the database without writing
            // anything.
            this.bStatus.resetContent();

            this.selMov.Observacao = this.txtObservacao.getStringValue();
            this.selMov.Contagem_Comportamento = cbTipoEfetivacao.getStringValue();
            this.selMov.Produtos = Movimento_ProdutoBLL.listByMovimentoForContagem(selMov.Ide);

            this.cbTipoEfetivacao.IsEnabled = false;
        }

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e)
        {
            callNovo();
        }

        /// <summary>
        /// Asks for confirmation only when a count is open (its Ide is set); any answer but OK
        /// leaves the current count as it is. Business errors go to the status bar and other errors
        /// to a message box.
        /// </summary>
        private void callNovo()
        {
            try
            {
                if (this.selMov.Ide.isNotEmpty())
                {
                    MessageBoxResult r1 = WinUIMessageBox.Show(Window.GetWindow(this), "Deseja fechar a contagem atual e abrir uma nova contagem?",
                            "Nova contagem", MessageBoxButton.OKCancel, MessageBoxImage.None, MessageBoxResult.None,
                            MessageBoxOptions.None);
                    if (r1 != MessageBoxResult.OK)
                        return;
                }
                this.newContagem();
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Same toggle as F6: effectivate when not yet effectivated, otherwise reverse.
        /// </summary>
        private void biEfetivar_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (selMov.isNotEfetivado())
                callEfetivarContagem();
            else callDesefetivarContagem();
        }

        /// <summary>
        /// Order: confirmation, form and effectivation checks, splash, transaction, then the
        /// sequence is shown again. The chosen type is then stored as UltimaEfetivacao, which
        /// selectTipoEfetivacaoAndLancamentoByConfig uses when no default type is configured.
        /// UltimoCaminhoSalvo is cleared and the config saved. The finally block hides the splash
        /// and relabels the button on success and failure alike.
        /// </summary>
        private void callEfetivarContagem()
        {
            try
            {
                bStatus.resetContent();
                if (CommonBLL.callMessageBox(this, "Efetivar a contagem: " + this.selMov.Sequencia.ToString(), "Esta operação irá atualizar o estoque dos produtos."))
                {
                    this.validForm();
                    this.validEfetivar();
                    App.initializeSplashScreen("Aguarde efetivando...");
                    MovimentoBLL.efetivarContagemTransaction(this.selMov);
                    fillSequencia();

                    this.configContagem.UltimaEfetivacao = this.cbTipoEfetivacao.getStringValue();
                    this.configContagem.UltimoCaminhoSalvo = String.Empty;
                    Contagem_ConfigBLL.save(this.configContagem);

                    this.bStatus.Content = "Contagem efetivada!";
                }
            }
            catch (ExceptionFP ex)
            {
                CommonVr.hideSplashScreen();
                this.bStatus.Content = ex.getExceptionMessage();
                this.txtCodigo.Focus();
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.getExceptionMessage());
                this.txtCodigo.Focus();
            }
            finally
            {
                CommonVr.hideSplashScreen();
                trocaBotaoEfetivarDesefetivar();
            }
        }

        /// <summary>
        /// The already-reversed and permission checks run before the bridge check, and the splash
        /// opens only after all three pass. The log entry records the sequence, or the Ide when
        /// there is none, and the movement's branch code.
        /// </summary>
        private void callDesefetivarContagem()
        {
            try
            {
                bStatus.resetContent();
                if (CommonBLL.callMessageBox(this, "Desefetivar a contagem: " + this.selMov.Sequencia.ToString(), "Esta operação irá atualizar o estoque dos produtos."))
                {
                    this.validDesefetivar();
                    this.validMovimentoBridge();
                    App.initializeSplashScreen("Aguarde desefetivando...");
                    Estoque_AtualBLL.desefetivarContagemEstoqueTransaction(this.selMov);
                    LogBLL.save(TipoPermissionEnumerator.Permitir, $"Desefetivou a contagem de estoque {selMov.getSeqOrIde} da filial {selMov.Filial__Codigo}", Tela.PermiteDesefetivarContagemDeEstoque, Login.get.User);

                    this.bStatus.Content = "Contagem desefetivada!";
                }
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.setExceptionMessage(ex);
                this.txtCodigo.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
                this.txtCodigo.Focus();
            }
        }

        private void biBuscar_ItemClick(object sender, ItemClickEventArgs e)
        {
            callBuscar();
        }

        /// <summary>
        /// Only a dialog result of true replaces selMov and reloads the form. Closing the search
        /// any other way keeps the current count.
        /// </summary>
        private void callBuscar()
        {
            try
            {
                this.bStatus.Content = string.Empty;
                Contagem_EstoqueUI_Search ES = new Contagem_EstoqueUI_Search();
                if (ES.ShowDialog().GetValueOrDefault())
                {
                    this.selMov = ES.selObj;
                    this.fillForm();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biZerar_ItemClick(object sender, ItemClickEventArgs e)
        {
            callZerarEstoque();
        }

        /// <summary>
        /// Validates, then confirms with the logged-in branch's name, because the zeroing is sent
        /// for selMov. listMP is reloaded from the database only in autoRefreshList mode; in paged
        /// mode fillListProdutos builds a new source that fetches again. Afterwards the product tab
        /// is shown and the code field focused.
        /// </summary>
        private void callZerarEstoque()
        {
            try
            {
                this.validZerar();
                if (CommonBLL.callMessageBox(this, $"Zerar o estoque da filial {Login.get.Filial.getFormatNome}", "Esta operação irá zerar o estoque dos produtos."))
                {
                    App.initializeSplashScreen("Aguarde, carregando lista de estoque...");
                    MovimentoBLL.zerarEstoque(this.selMov);
                    CommonVr.setSplashScreenState("Atualizando movimento.");
                    if (this.autoRefreshList)
                        this.listMP = Movimento_ProdutoBLL.listByMovimentoForContagem(selMov.Ide);
                    this.fillListProdutos();

                    this.clearProd();
                    this.cbTipoEfetivacao.IsEnabled = false;
                    this.TabControl.SelectedIndex = 1;
                    this.txtCodigo.Focus();
                }
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        private void biImprimir_ItemClick(object sender, ItemClickEventArgs e)
        {
            callImprimir();
        }           

        /// <summary>
        /// Prints the open count with the table currently selected in the combo. A count without an
        /// Ide is refused with a status message.
        /// </summary>
        private void callImprimir()
        {
            try
            {
                if (this.selMov.Ide.isEmpty())
                    throw new ExceptionFP("Nenhuma contagem selecionada para impressão.");

                TabelaPreco tabelaPreco = this.cbxTabela.toObj<TabelaPreco>();
                EstoqueRelUIResult ENR = new EstoqueRelUIResult(selMov, tabelaPreco);
                ENR.Show();
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region PADRÃO  CÓDIGO

        private void biFechar_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// On Enter, a leading "*" is stripped before the lookup and forces the quantity step.
        /// Example: "*123" looks up "123", fills the item and focuses quantity. "123" with manual
        /// quantity off fills the item and adds it at once with the quantity fillItem just set,
        /// which is 1.
        /// </summary>
        private void txtCodigo_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Enter))
                {
                    if (this.txtCodigo.DisplayText.isNotEmpty())
                    {
                        string sCodigo = this.txtCodigo.DisplayText;

                        if (sCodigo.Substring(0, 1).Equals("*"))
                            sCodigo = sCodigo.Substring(1);
                        this.selProduto = ProdutoBLL.getAllCodigoForMovimento_OnlyProduto(sCodigo);
                        if (this.txtCodigo.DisplayText.Substring(0, 1).Equals("*") || qtdeManual)
                        {
                            fillItem();
                            this.txtQtde.Focus();
                        }
                        else
                        {
                            fillItem();
                            addItem(selProduto, this.txtQtde.getDecimalValue(), this.cbTipoAtualizacao.getIntValue());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// When keyboard focus leaves the code field, the typed text is resolved to a product, or
        /// an empty Produto when the field is blank, so fillItem shows the name or clears the
        /// fields.
        /// </summary>
        private void TxtCodigo_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (e.NewValue.Equals(false))
                {
                    if (this.txtCodigo.DisplayText.isNotEmpty())
                        this.selProduto = ProdutoBLL.getAllCodigoForMovimento_OnlyProduto(this.txtCodigo.getStringValue());
                    else if (this.txtCodigo.DisplayText.isEmpty())
                        this.selProduto = new Produto();
                    fillItem();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Down opens the product search with the typed text. Up resolves the code with the full
        /// lookup and opens the grade or variant picker; a found product that is neither gets an
        /// error. When no product is found (empty Ide), Up does nothing.
        /// </summary>
        private void txtCodigo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down))
                    callSearchProduto(this.txtCodigo.getStringValue());
                else if (e.Key.Equals(Key.Up))
                {
                    selProduto = BLL.ProdutoBLL.getAllCodigoForMovimento(this.txtCodigo.getStringValue());
                    if (this.selProduto.Ide.isNotEmpty())
                    {
                        if (this.selProduto.isGrade())
                            callGradeProduto();
                        else if (this.selProduto.isVariante())
                            callVariacaoProduto(selProduto);
                        else throw new ExceptionFP("Não foi possível encontrar um produto com esse código digitado");
                    }
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Whatever product the grade dialog leaves in ES.selProduto is taken, whatever the dialog
        /// result, and the code field shows its branch default code.
        /// </summary>
        void callGradeProduto()
        {
            using (ProdutosUI_SearchGrade ES = new ProdutosUI_SearchGrade(selProduto, false))
            {
                var result = ES.ShowDialog();
                this.selProduto = ES.selProduto;
                this.txtCodigo.EditValue = this.selProduto.getCodigo_PadraoFilial;
                this.fillItem();
            }
        }

        /// <summary>
        /// The picker is opened for the selProduto field, and the code field then shows the chosen
        /// product's plain Codigo.
        /// </summary>
        private void callVariacaoProduto(Produto produto)
        {
            using (VariacoesUISearch VES = new VariacoesUISearch(selProduto))
            {
                VES.ShowDialog();
                this.selProduto = VES.selProduto;
                this.txtCodigo.EditValue = selProduto.Codigo;
                fillItem();
            }
        }

        private void searchCodigo_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchProduto(this.txtCodigo.DisplayText);
        }

        /// <summary>
        /// Selects the whole quantity when the mouse captures the field, so a click followed by
        /// typing replaces the value.
        /// </summary>
        private void txtQtde_GotMouseCapture(object sender, MouseEventArgs e)
        {
            txtQtde.SelectAll();
        }

        /// <summary>
        /// Enter in the quantity field adds the current product with the typed quantity and the
        /// chosen update type.
        /// </summary>
        private void txtQtde_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Enter))
                    this.addItem(this.selProduto, this.txtQtde.getDecimalValue(), this.cbTipoAtualizacao.getIntValue());
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// addItem catches its own exceptions, so this handler needs no try block.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.addItem(this.selProduto, this.txtQtde.getDecimalValue(), this.cbTipoAtualizacao.getIntValue());
        }

        /// <summary>
        /// Rejects quantity text of 10 or more characters for a non-fractional product, and text of
        /// 10 or more characters starting with "789" for any product. Example: "7891234567" fails
        /// even when the product is fractional; "123456789" (9 characters) passes both tests. The
        /// bridge check runs last.
        /// </summary>
        private void validAddItem()
        {
            if ((!selProduto.Fracionado &&
                this.txtQtde.DisplayText.Length >= 10) ||
                (this.txtQtde.DisplayText.Length >= 10 && this.txtQtde.DisplayText.StartsWith("789")))
            {
                throw new ExceptionFP("A quantidade informada não é válida.");
            }

            validMovimentoBridge();
        }

        /// <summary>
        /// MovimentoBLL adds or updates the line on selMov with the update type cast from its int
        /// and the combo's price table. Estoque_AtualBLL then merges the returned line into listMP.
        /// The grid's cell editor also uses this path.
        /// </summary>
        private void addItemInMovimento(Entity.Produto produto, decimal qtde, int tipoAtualizacao)
        {
            selMP = MovimentoBLL.addInventoryItem(selMov, produto, qtde, (Movimento.TIPO_ATUALIZACAO_ITEM)tipoAtualizacao, this.cbxTabela.toObj<TabelaPreco>());

            listMP = BLL.Estoque_AtualBLL.addMovimentoProdutoToList(listMP, selMP, qtde);
        }

        /// <summary>
        /// After the line is stored, a movement still at sequence zero is saved once so it gets a
        /// sequence. The product fields are then cleared and the grid is refreshed in auto mode.
        /// </summary>
        private void addItem(Produto produto, decimal qtde, int tipoAtualizacao)
        {
            this.bStatus.resetContent();
            try
            {
                this.validAddItem();

                addItemInMovimento(produto, qtde, tipoAtualizacao);

                if (this.selMov.Sequencia.isZero())
                    callSalvar();
                this.clearProd();
                this.txtCodigo.Focus();
                this.refreshProdutoList();
                this.bStatus.Content = "Adicionado ou atualizado item:  " + produto.getCodigo_PadraoFilial;
            }
            catch (Exception ex)
            {
                MessageBoxResult r1 = WinUIMessageBox.Show(Window.GetWindow(this), "Erro ao adicionar item",
                        ex.getExceptionMessage(), MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None,
                        MessageBoxOptions.None);

                // This string must stay identical to the message thrown in validAddItem. On a
                // match focus returns to the quantity so it can be fixed; any other error clears
                // the product and focuses the code.
                if (ex.Message.Contains("A quantidade informada não é válida."))
                {
                    this.txtQtde.Focus();
                }
                else
                {
                    this.selProduto = new Produto();
                    this.txtCodigo.Focus();
                }
            }
        }

        /// <summary>
        /// Resets the product entry fields and selProduto to an empty product; it does not touch
        /// the movement or its lines.
        /// </summary>
        private void clearProd()
        {
            selProduto = new Produto();
            this.txtCodigo.EditValue = string.Empty;
            this.txtQtde.EditValue = string.Empty;
            this.lblProduto__Nome.Label = string.Empty;
        }

        /// <summary>
        /// Resets every bulk-add filter to an empty instance, clears their code and name fields,
        /// and clears the include-items selection.
        /// </summary>
        private void clearSelecao()
        {
            selClasse = new Classe();
            selSubclasse = new Subclasse();
            selGrupo = new Grupo();
            selFamilia = new Familia();
            selMarca = new Marca();
            selClassificacao_Mercadologica = new Classificacao_Mercadologica();

            this.txtClasse.EditValue = string.Empty;
            this.txtSubclasse.EditValue = string.Empty;
            this.txtGrupo.EditValue = string.Empty;
            this.txtFamilia.EditValue = string.Empty;
            this.txtMarca.EditValue = string.Empty;
            this.txtClassificacao_Mecadologica.EditValue = string.Empty;

            this.lblClasse__Nome.Label = string.Empty;
            this.lblSubclasse__Nome.Label = string.Empty;
            this.lblGrupo__Nome.Label = string.Empty;
            this.lblFamilia__Nome.Label = string.Empty;
            this.lblMarca__Nome.Label = string.Empty;
            this.lbltxtClassificacao_Mecadologica_Nome.Label = string.Empty;
            this.cbIncluirItens.SelectedItems.Clear();
        }

        private void btnRemoveProduto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callRemoveProduto();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the product search in its entrada mode with the shared search parameter. Its
        /// selectedObject is taken whatever the dialog result, then shown through fillItem.
        /// </summary>
        private void callSearchProduto(string start_filtro)
        {
            using (ProdutoSearchUI PSUI = new ProdutoSearchUI(start_filtro, superBuscaProdutoParameter, Entity.Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.ENTRADA))
            {
                PSUI.ShowDialog();
                this.selProduto = PSUI.selectedObject;
                this.txtCodigo.EditValue = this.selProduto.getCodigo_PadraoFilial;
                this.fillItem();
            }
        }

        /// <summary>
        /// An empty Codigo means no product: the quantity mask becomes 13 digits, the quantity 0
        /// and the labels blank. A grade product without a chosen grade, and any variant product,
        /// are refused with a hint to press Up. Otherwise the code, name and the product's quantity
        /// mask are shown, the quantity is set to 1 and focus moves to it.
        /// </summary>
        private void fillItem()
        {
            try
            {
                if (this.selProduto.Codigo.isNotEmpty())
                {
                    if (this.selProduto.isGrade() && selProduto.SelectedGrade.Codigo.isEmpty())
                        throw new ExceptionFP("Produto de grade. Pressione seta para cima para escolher a grade.");
                    if (this.selProduto.isVariante())
                        throw new ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");

                    this.txtCodigo.EditValue = this.selProduto.getCodigo_PadraoFilial;
                    this.lblProduto__Nome.Label = this.selProduto.getNome;
                    this.txtQtde.Mask = this.selProduto.getMaskQtde;
                    this.txtQtde.EditValue = "1";
                    this.txtCodigo.SelectAll();
                    this.txtQtde.Focus();
                    this.txtQtde.SelectAll();
                }
                else
                {
                    this.txtQtde.Mask = "#############";
                    this.txtQtde.EditValue = "0";
                    this.lblProduto__Nome.Label = string.Empty;
                    this.txtCodigo.EditValue = string.Empty;
                }
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Order: effectivated check, removal permission, grid rebuild, then the removal popup. A
        /// chosen line of 0 removes every line of the count; any other number removes that single
        /// line.
        /// </summary>
        private void callRemoveProduto()
        {
            try
            {
                this.validExcluirProduto();
                PermissionValidatorBLL.valPermissao(Tela.Permite_Retirar_Item_Contagem, TipoPermissionEnumerator.Permitir);
                this.fillListProdutos();
                using (Popup_Remove PR = new Popup_Remove(false))
                {
                    if (PR.ShowDialog().Value)
                    {
                        int linha = PR.Linha;
                        this.bStatus.Content = string.Empty;
                        if (linha.isZero())
                        {
                            // All lines are read fresh from the database here, not from listMP, so
                            // lines beyond the loaded page are included.
                            List<Movimento_Produto> listTmp = Movimento_ProdutoBLL.listByMovimentoForContagem(this.selMov.Ide);

                            foreach (var mp in listTmp)
                            {
                                // Items of type ProdutoNaoCadastrado are only dropped from the
                                // grid list. Only registered products go through the cancelling
                                // transaction, on the line the count holds, so that a product typed
                                // again takes a new line.
                                if (!mp.Tipo.Equals(Movimento_Produto.TIPO.ProdutoNaoCadastrado.toStringDescription()))
                                    MovimentoBLL.cancelaItemTransaction(selMov, selMov.Produtos.Find(i => i.Ide.Equals(mp.Ide)) ?? mp, Login.get.copyUser, Tela.Contagem_Estoque, true);
                                removeProdutoFromGrid(mp.Ide);
                            }
                        }
                        else
                        {
                            // A single line is fetched by its number. It is cancelled only when it
                            // exists and is a registered product, but it is always dropped from
                            // listMP.
                            Movimento_Produto movProduto = Movimento_ProdutoBLL.getByMovimentoOnlyMovimento_Produto(this.selMov, linha);

                            if (!movProduto.Ide.isEmpty() && movProduto.Tipo != Movimento_Produto.TIPO.ProdutoNaoCadastrado.toStringDescription())
                                MovimentoBLL.cancelaItemTransaction(selMov, movProduto, Login.get.copyUser, Tela.Contagem_Estoque, true);

                            removeProdutoFromGrid(movProduto.Ide);
                            if (this.autoRefreshList)
                                atualizaLinhasGrid(linha);
                        }
                        this.fillListProdutos();
                        this.txtCodigo.Focus();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Removes every entry whose Ide matches; when nothing matches, listMP is left unchanged.
        /// </summary>
        void removeProdutoFromGrid(Guid movProdutoIde) => listMP.RemoveAll(i => i.Ide.Equals(movProdutoIde));

        private void validExcluirProduto()
        {
            MovimentoBLL.isEfetivado(this.selMov);
        }

        /// <summary>
        /// The count must be open and not effectivated before the file is read. The reader returns
        /// the products it found and, through listTmp, the codes it did not find. All found
        /// products are added with the chosen update type and price table. A count still at
        /// sequence zero is then saved once.
        /// </summary>
        private void btnImportar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<string> listTmp = new List<string>();
                this.validContagem();
                App.initializeSplashScreen("Aguarde, carregando arquivo de contagem...");
                List<Produto> listProduto = MovimentoBLL.readArquivoColetor(this.txtArquivo.getStringValue(), out listTmp);
                MovimentoBLL.addInventoryItens(selMov, listProduto, (Movimento.TIPO_ATUALIZACAO_ITEM)this.cbTipoAtualizacao.getIntValue(), this.cbxTabela.toObj<TabelaPreco>());
                if (this.selMov.Sequencia.isZero())
                    callSalvar();
                if (this.autoRefreshList)
                {
                    // In auto mode the lines are reloaded with the combo's table prices; in paged
                    // mode the grid is left until it is rebuilt.
                    listMP = Movimento_ProdutoBLL.listByMovimentoForContagem(this.selMov.Ide, tabelaPreco: this.cbxTabela.toObj<TabelaPreco>().Ide);
                    fillListProdutos();
                }
                CommonVr.setSplashScreenState("Aguarde, atualizando itens na contagem...");

                this.clearProd();
                this.txtArquivo.EditValue = string.Empty;

                this.txtCodigo.Focus();
                if (listTmp.isNotEmpty())
                {
                    this.bStatus.Content = string.Format("{0} {1}", listTmp.Count, "produtos não encontrados.");
                    // The splash is hidden before the not-found dialog opens so it cannot cover
                    // it; the finally block hides it again in every case.
                    CommonVr.hideSplashScreen();
                    using (ProdutosNaoEncontradosUI PNEUI = new ProdutosNaoEncontradosUI(listTmp))
                    {
                        PNEUI.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        private void btnLocalizarArquivoColetor_Click(object sender, RoutedEventArgs e)
        {
            // A Windows Forms file dialog; its first filter (txt and csv) is preselected, and only
            // OK writes the path into the field.
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.Filter = "Arquivo de Contagem (*.txt,*.csv)|*.txt; *.csv|Todos Arquivos (*.*)|*.*";
            ofd.FilterIndex = 1;
            if (ofd.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK))
                this.txtArquivo.EditValue = ofd.FileName;
        }

        /// <summary>
        /// Same checks as validZerar: the count must have an Ide and must not be effectivated.
        /// </summary>
        private void validContagem()
        {
            if (this.selMov.Ide.isEmpty())
                throw new ExceptionFP("Abra um novo movimento para contagem de estoque.");
            if (this.selMov.Efetivado)
                throw new ExceptionFP("Operação já efetivada, não é possível alterar");
        }
        #endregion

        #region Seleção Estoque

        /********************* Classe ************************/

        private void callSearchClasse(string start_filtro)
        {
            // The dialog's selectedObject is taken whatever the result. emptyIfZero leaves the
            // code field blank when the returned class has code 0.
            using (MibeVio.Estoque.ClasseUIs.ClasseSearchUI CSUI = new MibeVio.Estoque.ClasseUIs.ClasseSearchUI(start_filtro, false))
            {
                var result = CSUI.ShowDialog();
                this.selClasse = CSUI.selectedObject;
                this.txtClasse.EditValue = this.selClasse.Codigo.emptyIfZero();
                this.lblClasse__Nome.Label = this.selClasse.Nome;
            }
        }

        private void txtClasse_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callSearchClasse(this.txtClasse.DisplayText);
            }
        }

        /// <summary>
        /// Numeric text loads that class by code; non-numeric or empty text resets to an empty
        /// Classe with a blank name. Example: "12" loads class 12, while "ab" clears the filter.
        /// </summary>
        private void txtClasse_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.txtClasse.DisplayText.isNotEmpty())
            {
                if (int.TryParse(this.txtClasse.DisplayText, out int Sequencia))
                {
                    this.selClasse = ClasseBLL.get(int.Parse(this.txtClasse.DisplayText));
                    this.lblClasse__Nome.Label = this.selClasse.Nome;
                }
                else
                {
                    this.selClasse = new Classe();
                    this.lblClasse__Nome.Label = string.Empty;
                }
            }
            else
            {
                this.selClasse = new Classe();
                this.lblClasse__Nome.Label = string.Empty;
            }
        }

        private void searchClasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchClasse(this.txtClasse.DisplayText);
        }

        /********************* Subclasse ************************/
        private void callSearchSubclasse(string start_filtro)
        {
            // Same pattern as the class search. The search button passes an empty filter, while
            // the Down key passes the typed text.
            using (MibeVio.Estoque.SubclasseUIs.SubclasseSearchUI CSUI = new MibeVio.Estoque.SubclasseUIs.SubclasseSearchUI(start_filtro))
            {
                var result = CSUI.ShowDialog();
                this.selSubclasse = CSUI.selectedObject;
                this.txtSubclasse.EditValue = this.selSubclasse.Codigo.emptyIfZero();
                this.lblSubclasse__Nome.Label = this.selSubclasse.Nome;
            }
        }

        private void txtSubclasse_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callSearchSubclasse(this.txtSubclasse.DisplayText);
            }
        }

        private void searchSubClasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchSubclasse(string.Empty);
        }

        /// <summary>
        /// Numeric text loads the subclass by the parsed number; anything else, blank included,
        /// clears the selection.
        /// </summary>
        private void txtSubclasse_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.txtSubclasse.DisplayText.isNotEmpty())
            {
                if (int.TryParse(this.txtSubclasse.DisplayText, out int Sequencia))
                {
                    this.selSubclasse = SubclasseBLL.get(Sequencia);
                    this.lblSubclasse__Nome.Label = this.selSubclasse.Nome;
                }
                else
                {
                    this.selSubclasse = new Subclasse();
                    this.lblSubclasse__Nome.Label = string.Empty;
                }
            }
            else
            {
                this.selSubclasse = new Subclasse();
                this.lblSubclasse__Nome.Label = string.Empty;
            }
        }

        /********************* Grupo ************************/

        private void callSearchGrupo(string start_filtro)
        {
            // Same pattern as the other searches; the button opens with no starting filter.
            using (MibeVio.Estoque.GrupoUIs.GrupoSearchUI GSUI = new MibeVio.Estoque.GrupoUIs.GrupoSearchUI(start_filtro))
            {
                var result = GSUI.ShowDialog();
                this.selGrupo = GSUI.selectedObject;
                this.txtGrupo.EditValue = this.selGrupo.Codigo.emptyIfZero();
                this.lblGrupo__Nome.Label = this.selGrupo.Nome;
            }
        }

        private void txtGrupo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callSearchGrupo(this.txtGrupo.DisplayText);
            }
        }

        private void searchGrupo_Click(object sender, RoutedEventArgs e)
        {
            callSearchGrupo(string.Empty);
        }

        /// <summary>
        /// Numeric text loads the group; anything else, blank included, clears it.
        /// </summary>
        private void txtGrupo_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.txtGrupo.DisplayText.isNotEmpty())
            {
                if (int.TryParse(this.txtGrupo.DisplayText, out int Sequencia))
                {
                    this.selGrupo = GrupoBLL.get(Sequencia);
                    this.lblGrupo__Nome.Label = this.selGrupo.Nome;
                }
                else
                {
                    this.selGrupo = new Grupo();
                    this.lblGrupo__Nome.Label = string.Empty;
                }
            }
            else
            {
                this.selGrupo = new Grupo();
                this.lblGrupo__Nome.Label = string.Empty;
            }
        }

        /********************* Família ************************/

        private void txtFamilia_LostFocus(object sender, RoutedEventArgs e)
        {
            // Numeric text loads the family; anything else, blank included, clears it.
            if (this.txtFamilia.DisplayText.isNotEmpty())
            {
                if (int.TryParse(this.txtFamilia.DisplayText, out int Sequencia))
                {
                    this.selFamilia = FamiliaBLL.get(Sequencia);
                    this.lblFamilia__Nome.Label = this.selFamilia.Nome;
                }
                else
                {
                    this.selFamilia = new Familia();
                    this.lblFamilia__Nome.Label = string.Empty;
                }
            }
            else
            {
                this.selFamilia = new Familia();
                this.lblFamilia__Nome.Label = string.Empty;
            }
        }

        /// <summary>
        /// Same pattern as the other searches; the chosen family's code shows blank when it is 0.
        /// </summary>
        private void callSearchFamilia(string start_filtro)
        {
            using (FamiliaSearchUI FSUI = new MibeVio.Estoque.FamiliaUIs.FamiliaSearchUI(start_filtro))
            {
                var result = FSUI.ShowDialog();
                this.selFamilia = FSUI.selectedObject;
                this.txtFamilia.EditValue = this.selFamilia.Codigo.emptyIfZero();
                this.lblFamilia__Nome.Label = this.selFamilia.Nome;
            }
        }

        private void txtFamilia_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callSearchFamilia(this.txtFamilia.DisplayText);
            }
        }

        private void searchFamilia_Click(object sender, RoutedEventArgs e)
        {
            callSearchFamilia(string.Empty);
        }

        /********************* Marca ************************/

        private void callSearchMarca(string start_filtro)
        {
            // The chosen brand is displayed through fillMarca, which the lost-focus handler also
            // uses.
            using (MarcaUISearch MUIS = new MarcaUISearch(start_filtro))
            {
                var result = MUIS.ShowDialog();
                this.selMarca = MUIS.marcaSelected;
                this.fillMarca();
            }
        }

        private void txtMarca_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                this.callSearchMarca(this.txtMarca.DisplayText);
        }

        /// <summary>
        /// A single test combines non-empty and numeric, so "7" loads brand 7 while "x7" or blank
        /// resets to an empty Marca.
        /// </summary>
        private void txtMarca_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.txtMarca.DisplayText.isNotEmpty() && int.TryParse(this.txtMarca.DisplayText, out int result))
                this.selMarca = MarcaBLL.get(result);
            else this.selMarca = new Marca();
            this.fillMarca();
        }

        /// <summary>
        /// Shows the brand code, blank when 0, and its name from selMarca.
        /// </summary>
        private void fillMarca()
        {
            this.txtMarca.EditValue = selMarca.Codigo.emptyIfZero();
            this.lblMarca__Nome.Label = this.selMarca.Nome;
        }

        private void searchMarca_Click(object sender, RoutedEventArgs e)
        {
            callSearchMarca(this.txtMarca.DisplayText);
        }

        private void searchtxtClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e)
        {
            callSearchClassificao_Mercadologica(string.Empty);
        }
        /********************* Classificacao Mercadologica ************************/

        private void callSearchClassificao_Mercadologica(string start_filtro)
        {
            // This field shows the classification's Ide as text (blank when empty) instead of a
            // numeric code. No lost-focus handler is shown for this field.
            using (Classificacao_Mercadologica_SearchUI Classificacao_MercadologicaUISearch = new Classificacao_Mercadologica_SearchUI(start_filtro, false))
            {
                var result = Classificacao_MercadologicaUISearch.ShowDialog();
                this.selClassificacao_Mercadologica = Classificacao_MercadologicaUISearch.selectedObject;

                this.txtClassificacao_Mecadologica.EditValue = this.selClassificacao_Mercadologica.Ide.emptyStringIfEmpty();
                this.lbltxtClassificacao_Mecadologica_Nome.Label = this.selClassificacao_Mercadologica.getNome;
            }
        }


        /******************* ADICIONAR ITENS NO MOVIMENTO DE CONTAGEM ***********************/
        private void btnAdicionarItens_Click(object sender, RoutedEventArgs e)
        {
            // Reads the branch choice and date range, then checks the range before the splash
            // opens. The bulk add gets the count, all six filters, the zero flag, the include
            // options and the negative-stock flag. listMP is then reloaded in both grid modes,
            // with table prices only when unit values are shown.
            try
            {
                this.bStatus.Content = string.Empty;

                this.listFiliais = cbListFilial.getSelectedFromListInt(true);

                DateRangeVr dateRange = new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue());

                dateRange.isValidRange();

                App.initializeSplashScreen("Aguarde, carregando lista de produtos...");

                MovimentoBLL.adicionarItensContagemLote(selMov, selClasse, selSubclasse, selGrupo, selFamilia, selMarca,
                                                          selClassificacao_Mercadologica, chkZerarProdutos.IsChecked.Value,
                                                          dateRange, cbIncluirItens.getIntValues(), listFiliais,
                                                          chkFiltroProdutosNegativos.IsChecked.Value);
               
                listMP = Movimento_ProdutoBLL.listByMovimentoForContagem(selMov.Ide, tabelaPreco: configContagem.ExibirValorUnitario ? selTabela.Ide : Guid.Empty);
                CommonVr.setSplashScreenState("Atualizando movimento.");
                // The sequence field is read again from selMov after the bulk call, which received
                // that movement.
                this.fillSequencia();
                this.fillListProdutos();

                clearProd();
                this.cbTipoEfetivacao.IsEnabled = false;
                //pula para aba de produtos, melhor usabilidade
                this.TabControl.SelectedIndex = 1;
                this.txtCodigo.Focus();
                
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Has an effect only in auto mode: it rebinds listMP and moves to the last row so the
        /// latest line is visible. In paged mode the grid shows new lines only after
        /// fillListProdutos runs again.
        /// </summary>
        private void refreshProdutoList()
        {
            if (this.autoRefreshList)
            {
                this.gridProdutos.ItemsSource = this.listMP;
                this.gridProdutos.RefreshData();
                this.gridProdutos.View.MoveLastRow();
            }
        }

        /// <summary>
        /// Rebuilds the grid source and switches to the product tab.
        /// </summary>
        private void biAtualizar_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.fillListProdutos();
            this.TabControl.SelectedIndex = 1;
        }

        /// <summary>
        /// In paged mode each call builds a new InfiniteSource typed to Movimento_Produto. Its
        /// FetchRows handler asks for the next page, and AreSourceRowsThreadSafe lets the grid read
        /// those rows outside the UI thread. In auto mode the grid binds listMP directly.
        /// </summary>
        public void fillListProdutos()
        {
            try
            {
                if (!this.autoRefreshList)
                {
                    var source = new InfiniteSource()
                    {
                        ElementType = typeof(Movimento_Produto),
                        AreSourceRowsThreadSafe = true
                    };
                    source.FetchRows += (o, e) =>
                    {
                        var fetchRowResult = this.FetchRows(e);
                        e.Result = fetchRowResult.Rows;
                        e.HasMoreRows = fetchRowResult.HasMoreRows;
                    };
                    this.gridProdutos.ItemsSource = source;
                    // Every call in paged mode creates a new source and disposes the one it
                    // replaces; the single Unloaded handler disposes the current one.
                    this.infiniteSource?.Dispose();
                    this.infiniteSource = source;
                }
                else this.gridProdutos.ItemsSource = this.listMP;
                this.gridProdutos.RefreshData();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Fetches one page of the user's Linhas size, starting at Skip. HasMoreRows is true only
        /// when a full page came back. Example: with 100 rows per page, a fetch returning 100 asks
        /// for more and one returning 37 ends the list; an exact multiple costs one extra fetch
        /// that returns nothing.
        /// </summary>
        private FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            var rows = Movimento_ProdutoBLL.listByMovimentoForContagem(this.selMov.Ide, e.Skip, Login.get.User.Linhas);
            this.listMP = rows;
            return new FetchRowsResult(rows.ToArray(), rows.Count.Equals(Login.get.User.Linhas), null);
        }

        /// <summary>
        /// Reads the branch default code from the clicked row, reloads that product and fills the
        /// entry fields so its quantity can be typed again.
        /// </summary>
        private void tableProdutos_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            string codigo = this.gridProdutos.getValueFromRow<string>(this.tableProdutos, "getCodigo_PadraoFilial");
            this.selProduto = ProdutoBLL.getAllCodigoForMovimento_OnlyProduto(codigo);
            this.fillItem();
        }
        private void atualizaLinhasGrid(int linha)
        {
            // Every item with a line number at or above the removed one is moved down by one.
            foreach (var item in this.listMP.Where(i => i.Linha >= linha))
            {
                if (item.Linha >= linha)
                    item.Linha -= 1;
            }
        }

        /// <summary>
        /// The ribbon check's EditValue is converted to bool and decides the Enter path in
        /// txtCodigo_KeyDown.
        /// </summary>
        private void chkQtdManual_EditValueChanged(object sender, EventArgs e)
        {
            BarEditItem barEditItem = sender as BarEditItem;
            this.qtdeManual = Convert.ToBoolean(barEditItem.EditValue);
        }

        /// <summary>
        /// Each of the three difference reports differs only in the difference type it passes.
        /// </summary>
        private void biImprimirDiferenca_ItemClick(object sender, ItemClickEventArgs e) => callImprimirDiferenca(Entity.Reports.RelEntradas.TipoDiferencaContagem.Normal);
        private void biImprimirDiferencaPositiva_ItemClick(object sender, ItemClickEventArgs e) => callImprimirDiferenca(tipoDiferencaContagem: Entity.Reports.RelEntradas.TipoDiferencaContagem.Positiva);
        private void biImprimirDiferencaNegativa_ItemClick(object sender, ItemClickEventArgs e) => callImprimirDiferenca(tipoDiferencaContagem: Entity.Reports.RelEntradas.TipoDiferencaContagem.Negativa);

        /* Método que impedira dar visibilidade para impressão */
        private void callImprimirDiferenca(Entity.Reports.RelEntradas.TipoDiferencaContagem tipoDiferencaContagem)
        {
            try
            {
                BLL.PermissionValidatorBLL.valPermissaoNegativa(Entity.Tela.NaoPermiteVisualizarDiferencaEstoqueNaContagem,
                TipoPermissionEnumerator.Permitir);

                EstoqueContagemRelatorioParameters estoqueContagemRelatorioParameters = new EstoqueContagemRelatorioParameters
                {
                    mov = this.selMov,
                    tabelaPreco = cbxTabela.toObj<TabelaPreco>(),
                    tipoDiferencaContagem = tipoDiferencaContagem
                };
                new EstoqueRelUIResult(estoqueContagemRelatorioParameters).Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }



        /// <summary>
        /// Only edits to the typed-count column are stored. The value is parsed with "," and "." as
        /// the separators it is given, and stored at once with the Atualizado update type, outside
        /// the validAddItem checks.
        /// </summary>
        private void tableProdutos_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column.FieldName.Equals("getStrContagem_Digitado"))
            {
                var produtoEditado = e.Row as Movimento_Produto;

                addItemInMovimento(produtoEditado.Produto, e.Value.toDecimal(",", "."), Movimento.TIPO_ATUALIZACAO_ITEM.Atualizado.toInt());

                this.gridProdutos.RefreshData();
            }
        }

        /// <summary>
        /// Opens the help page for stock counting in the default browser.
        /// </summary>
        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) => Util.CustomClasses.AbrirNavegador.padrao("https://help.example/publico/post/contagem-de-estoque/b1421e05-1281-4fcf-8b39-76e92d337aa9");

        /// <summary>
        /// Opens the configuration dialog with the sales configuration; any error is shown in the
        /// status bar.
        /// </summary>
        private void biConfigurar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ContagemEstoqueUIConfig contagemEstoqueUIConfig = new ContagemEstoqueUIConfig(configTela);
                contagemEstoqueUIConfig.ShowDialog();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Changes only the mode flag. The grid keeps its current source until fillListProdutos
        /// runs again.
        /// </summary>
        private void chkAutoRefreshList_EditValueChanged(object sender, RoutedEventArgs e)
        {
            BarEditItem barEditItem = sender as BarEditItem;
            this.autoRefreshList = Convert.ToBoolean(barEditItem.EditValue);
        }

        /// <summary>
        /// selTabela always follows the combo. Prices are recomputed only when unit values are
        /// shown, lines are loaded and the user confirms. Each line gets the price whose
        /// MovimentoProdutoIde matches its Ide, or 0 when none matches. The grid is refreshed only
        /// in auto mode.
        /// </summary>
        private void cbxTabela_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                this.selTabela = cbxTabela.toObj<TabelaPreco>();
                if (this.configContagem.ExibirValorUnitario && this.listMP.isNotEmpty() && CommonBLL.callMessageBox(this, "Deseja alterar os preços de visualização dos itens da grid?", "Essa ação pode levar algum tempo dependendo da quantidade de itens adicionados."))
                {
                    List<PrecoForContagemViewModel> preoForContagemViewModels = Movimento_ProdutoBLL.listPrecoForContagem(this.selTabela.Ide, this.selMov.Ide);
                    foreach (var itens in this.listMP)
                    {
                        itens.Produto.Preco1 = preoForContagemViewModels.FirstOrDefault(i => i.MovimentoProdutoIde.Equals(itens.Ide))?.Preco ?? 0;
                    }

                    refreshProdutoList();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.setExceptionMessage(ex);
            }
        }

        private void callGerarMovimento() => gerarMovimento();

        /// <summary>
        /// Fills the header from the login, the selected table and the current time. An open count
        /// is saved first; an effectivated one only has its lines refreshed. An S operation turns
        /// lines with negative quantity into outgoing items; an E operation turns lines with
        /// positive quantity into incoming items at Custo1. Any other case throws. Operacao must
        /// already be set on novoMovimentoGerado, since nothing in this class assigns it.
        /// </summary>
        private void gerarMovimento()
        {
            novoMovimentoGerado.Vendedor = Login.get.User;
            novoMovimentoGerado.Filial = Login.get.Filial;
            novoMovimentoGerado.TabelaPreco = this.selTabela;
            novoMovimentoGerado.Data = DateTime.Now;
            if (selMov.isNotEfetivado())
                callSalvar();
            else
                fillContagemFormForGerarMovimentoSaidaEntrada();
            int contador = 0;
            DXSplashScreen.Show<SplashScreen_View>();
            // Example: lines with quantities -2, 3 and -1 under an S operation produce two
            // outgoing items and set totalProdutos to 2; under an E operation only the line with 3
            // is used.
            if (novoMovimentoGerado.Operacao.Entrada_Saida.Equals(OperacaoTipoEntradaSaidaEnumerator.OperacaoTipoEntradaSaidaEnumerator_S.toString()) && selMov.ProdutosOnlyEntradaSaida.Exists(i => i.Qtde.isLessThanZero()))
            {
                totalProdutos = selMov.ProdutosOnlyEntradaSaida.Where(i => i.Qtde.isLessThanZero()).Count();

                foreach (var item in selMov.ProdutosOnlyEntradaSaida.Where(i => i.Qtde.isLessThanZero()).ToList())
                {
                    contador++;
                    fillMovimentoProdutoForGerarMovimento(item, contador);
                    // The negative counted quantity and the price refreshed by
                    // fillMovimentoProdutoForGerarMovimento are passed as they stand.
                    MovimentoBLL.addOutgoingItem(novoMovimentoGerado, item.Produto, novoMovimentoGerado.Vendedor, item.Qtde, this.selTabela,
                        Saida_Config.TIPO_LANCA_ITEM.Quantidade.toStringDescription(), 0, true, true, false, item.Produto.Preco1,
                        Movimento_Produto.TIPO.MovDEstoqueSaida, null, string.Empty, false, 0, null,
                        true, false, false, false, false, true, 0, 0, 0, 0, Guid.Empty, null,
                        Login.get.Filial.Codigo, Guid.Empty, true);
                }

                // The splash is hidden before the target window opens. After it closes, a fresh
                // Movimento replaces the generated one so the next run starts empty.
                CommonVr.hideSplashScreen();
                SaidaUI SUI = new SaidaUI(novoMovimentoGerado, false);
                SUI.ShowDialog();

                this.novoMovimentoGerado = new Movimento();
            }
            else if (novoMovimentoGerado.Operacao.Entrada_Saida.Equals(OperacaoTipoEntradaSaidaEnumerator.OperacaoTipoEntradaSaidaEnumerator_E.toString()) && selMov.ProdutosOnlyEntradaSaida.Exists(i => i.Qtde.isGreaterThanZero()))
            {
                // The incoming path reads the entry configuration each time it runs.
                Entrada_Config config = BLL.Configs.Entrada_ConfigBLL.get();

                totalProdutos = selMov.ProdutosOnlyEntradaSaida.Where(i => i.Qtde.isGreaterThanZero()).Count();
                foreach (var item in selMov.ProdutosOnlyEntradaSaida.Where(i => i.Qtde.isGreaterThanZero()).ToList())
                {
                    contador++;
                    fillMovimentoProdutoForGerarMovimento(item, contador);
                    MovimentoBLL.addIncomingItem(novoMovimentoGerado, item.Produto, novoMovimentoGerado.Vendedor, config, item.Qtde, item.Produto.Custo1, item.Desc_Valor, string.Empty, this.selTabela, salvarProdutoFornecedor: false);
                }

                CommonVr.hideSplashScreen();
                EntradaUI EUIR = new EntradaUI(novoMovimentoGerado, false);
                EUIR.ShowDialog();

                this.novoMovimentoGerado = new Movimento();
            }
            else throw new ExceptionFP("Não foi possível gerar movimento, verifique a quantidade do estoque");
        }

        /// <summary>
        /// Loads each product's tax class, sale unit and promotions before it is added to the
        /// generated movement. Preco1 is replaced with the selected table's price only when it is
        /// already above zero, and the splash shows the progress.
        /// </summary>
        private void fillMovimentoProdutoForGerarMovimento(Movimento_Produto movimentoProduto, int contador)
        {
            movimentoProduto.Produto.ClasseImposto = ClasseImpostoBLL.getLight(movimentoProduto.Produto.ClasseImposto.Ide);
            movimentoProduto.Produto.Unidade = UnidadeMedidaBLL.get(movimentoProduto.Produto.Unidade_Venda__Ide);
            movimentoProduto.Produto.Promocao = ProdutoPromocaoBLL.listByProduto(movimentoProduto.Produto.Ide);
            if (movimentoProduto.Produto.Preco1.isGreaterThanZero()) movimentoProduto.Produto.Preco1 = ProdutoPrecoBLL.get(movimentoProduto.Produto.Ide, selTabela.Ide).Preco;
            CommonVr.setSplashScreenState($"Gerando movimento: {contador} de {totalProdutos} produto(s)");
        }

        /// <summary>
        /// Generation runs only when the data dialog closes with a result of true. Errors go to the
        /// status bar, and the finally block hides the splash that gerarMovimento may have left
        /// open.
        /// </summary>
        private void biGerarMovimento_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                ContagemEstoqueDadosParaEntradaSaidaUI contagemEstoqueDadosParaEntradaSaidaUI = new ContagemEstoqueDadosParaEntradaSaidaUI(novoMovimentoGerado, selMov);
                contagemEstoqueDadosParaEntradaSaidaUI.ShowDialog();

                if (contagemEstoqueDadosParaEntradaSaidaUI.DialogResult.HasValue && contagemEstoqueDadosParaEntradaSaidaUI.DialogResult.Value == true)
                    callGerarMovimento();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// A non-empty configured default type wins; otherwise the last type used at effectivation
        /// is selected. The update type always comes from LancamentoPadrao.
        /// </summary>
        private void selectTipoEfetivacaoAndLancamentoByConfig()
        {
            cbTipoEfetivacao.selectIndexFromStringValue(configContagem.EfetivacaoPadrao.isNotEmpty() ? configContagem.EfetivacaoPadrao : configContagem.UltimaEfetivacao);
            cbTipoAtualizacao.selectIndexFromIntValue(configContagem.LancamentoPadrao);
        }

        private void trocaBotaoEfetivarDesefetivar()
        {
            // The same button both effectivates and reverses, so its label follows the movement's
            // state.
            biEfetivar.Content = selMov.isEfetivado() ? "Desefetivar F6" : "Efetivar F6";
        }
    }
}
