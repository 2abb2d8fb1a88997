/*
 * Builds a window for readjusting the prices of many products at once. The user collects products
 * into listProdutoLancados by typing a code, by picking one or many in a search dialog, or by
 * classification filters. The user then previews new prices computed from an origin price table
 * into a destination table, and finally applies them now or schedules them through
 * Produto_RemarcaPrecoBLL. Startup checks the active user and permissions, then loads
 * ReajustePrecoConfig, whose Tabela1..Tabela6 choose which price columns the grid shows and which
 * tables can be origin or destination. listProdutoLancados is the grid's DataContext and is passed
 * whole to every BLL call, so each handler that changes it rebinds the grid afterwards. The table
 * setup panel is enabled only while that list is empty.
 */
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.EstoqueEnumerators;
using MibeVio.Estoque.ClasseUIs;
using MibeVio.Estoque.Classificacao_MercadologicaUIs;
using MibeVio.Estoque.GrupoUIs;
using MibeVio.Estoque.MarcaUIs;
using MibeVio.Estoque.SubclasseUIs;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Util;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using TabelaPrecoEnumerators = Entity.Enumerators.EstoqueEnumerators.TabelaPrecoEnumerators;
using MibeVio.Estoque.FamiliaUIs;
using ProdutoEnumerators = Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators;

namespace MibeVio.Estoque.ProdutoUIs
{
    /// <summary>
    /// Interaction logic for ProdutoUI_Reajuste.xaml
    /// </summary>
    public partial class ProdutoUI_Reajuste : DXRibbonWindow, IDisposable
    {

        #region Atributos

        public void Dispose()
        {

        }

        private Produto_View formPai;

        /// <summary>
        /// Saved readjustment settings loaded once at startup. callSaveConfig writes the six combo
        /// choices into this same instance before saving it, so validTabelas, addGridColumns and
        /// later product additions all see the saved values, not unsaved combo selections.
        /// </summary>
        private Entity.Configs.ReajustePrecoConfig config;

        /// <summary>
        /// Current classification filters for btnAdicionarItens_Click. A freshly constructed
        /// instance has Codigo 0, and the fill methods show it as blank text and label.
        /// clearSelecao puts every filter back to this state.
        /// </summary>
        private Classe selClasse = new Classe();
        private Subclasse selSubclasse = new Subclasse();
        private Grupo selGrupo = new Grupo();
        private Familia selFamilia = new Familia();
        private Marca selMarca = new Marca();
        private Classificacao_Mercadologica selClassificacao_Mercadologica = new Classificacao_Mercadologica();

        /// <summary>
        /// Product chosen in txtProduto or in the search dialog. isValidAddProduto refuses to add
        /// it while its Codigo is null or empty.
        /// </summary>
        private Produto selProduto = new Produto();
        /// <summary>
        /// Working list of products to readjust. It is bound as the grid's DataContext. clearForm
        /// replaces it with a new list instead of clearing it, which is why the grid is rebound
        /// there.
        /// </summary>
        private List<Produto> listProdutoLancados = new List<Produto>();

        public TabelaPreco obj = new TabelaPreco();
        /// <summary>
        /// Row last handled by tableProdutos_ValidateCell.
        /// </summary>
        public Produto itemGrid = new Produto();

        /// <summary>
        /// Passed unchanged to every ProdutoSearchUI opened from callSearchProduto.
        /// </summary>
        private Entity.Parameter.SuperBuscaProdutoParameter superBuscaProdutoParameter = new Entity.Parameter.SuperBuscaProdutoParameter(false, false, false, false);

        /// <summary>
        /// Item values of cbTipoTabela. With MESMATABELA, btnAplicar_Click reads the origin price
        /// from the destination table itself. With OUTRATABELA it reads the origin price from the
        /// table chosen in cbTabelaOrigem.
        /// </summary>
        private enum TIPOTABELA
        {
            MESMATABELA = 1,
            OUTRATABELA = 2,
        }

        /// <summary>
        /// Price tables that are not calculated, plus one blank TabelaPreco appended in
        /// initializeWindow. That blank entry has an empty Ide, so the isNotEmpty checks in
        /// fillOrigemDestino and btnAdicionarItens_Click leave it out.
        /// </summary>
        private List<TabelaPreco> tabelasParaRemarcacao = new List<TabelaPreco>();
        /// <summary>
        /// Calculated tables. They are kept out of every combo and only handed to
        /// reajustarPrecosNowTransaction when prices are applied now.
        /// </summary>
        private List<TabelaPreco> tabelasCalculada = new List<TabelaPreco>();

        #endregion

        #region Métodos de Inicialização

        /// <summary>
        /// Keeps the parent view and builds the window; all setup is in initializeWindow.
        /// </summary>
        public ProdutoUI_Reajuste(Produto_View pai)
        {
            this.formPai = pai;
            initializeWindow();
        }

        /// <summary>
        /// InitializeComponent must run first so the named controls exist. The user, bridge-mode
        /// and permission checks run before any data is loaded. The access is then logged and the
        /// config read. The combos are filled before addGridColumns, which needs
        /// tabelasParaRemarcacao and config. clearForm runs last to reset every field and bind an
        /// empty product list.
        /// </summary>
        private void initializeWindow()
        {
            this.InitializeComponent();
            App.valCurrentUserActive();
            CommonBLL.verifBlockedByModoBridge();

            PermissionValidatorBLL.valPermissao(Tela.ReajustePrecoProduto, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.ReajustePrecoProduto.logAcessou(), Tela.ReajustePrecoProduto);

            this.config = BLL.Configs.ReajustePrecoConfigBLL.get();

            this.cbFiltroItens.fillFrom_TIPO_DATA_REAJUSTE();
            // Starts on MESMATABELA, so the origin selector begins hidden through
            // cbTipoTabela_SelectedIndexChanged.
            this.cbTipoTabela.selectIndexFromIntValue((int)ProdutoUI_Reajuste.TIPOTABELA.MESMATABELA);

            // The standard-cost column checkbox appears only for users with the
            // ReajusteVisualizarCusto permission.
            chkExibirCustoPadrao.Visibility = PermissionValidatorBLL.valPermissaoBool(Tela.ReajusteVisualizarCusto, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) ? Visibility.Visible : Visibility.Collapsed;

            // Loads the GERENCIADOR-mode tables. The two flags tell the BLL whether a default cost
            // table and a default average-cost table are configured for the login.
            List<TabelaPreco> listTabelaPreco = TabelaPrecoBLL.listByModoTabela(TabelaPrecoEnumerators.ModoTabelaPrecoEnumerator.GERENCIADOR, Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo.isNotEmpty(), Login.get.TabelaPrecoConfig.TabelaPadraoCustoMedio.isNotEmpty());

            // Splits the loaded tables: non-calculated ones, plus a blank entry, go to
            // tabelasParaRemarcacao, and calculated ones to tabelasCalculada.
            this.tabelasParaRemarcacao = listTabelaPreco.Where(i => i.isNotTabelaCalculada()).ToList();
            this.tabelasParaRemarcacao.Add(new TabelaPreco());

            this.tabelasCalculada = listTabelaPreco.Where(i => i.isTabelaCalculada()).ToList();

            this.fillOrigemDestino();

            // Each of the six slot combos gets its own list of non-cost tables and is preselected
            // with the saved Ide. FirstOrDefault yields null when the saved Ide is not among the
            // tables, which leaves that combo without a selection.
            cbTabela1.ItemsSource = this.tabelasParaRemarcacao.Where(i => i.Custo.Equals(false)).ToList();
            cbTabela1.RefreshData();
            cbTabela1.SelectedItem = this.tabelasParaRemarcacao.Where(i => i.Ide.Equals(this.config.Tabela1)).FirstOrDefault();

            cbTabela2.ItemsSource = this.tabelasParaRemarcacao.Where(i => i.Custo.Equals(false)).ToList();
            cbTabela2.RefreshData();
            cbTabela2.SelectedItem = this.tabelasParaRemarcacao.Where(i => i.Ide.Equals(this.config.Tabela2)).FirstOrDefault();

            cbTabela3.ItemsSource = this.tabelasParaRemarcacao.Where(i => i.Custo.Equals(false)).ToList();
            cbTabela3.RefreshData();
            cbTabela3.SelectedItem = this.tabelasParaRemarcacao.Where(i => i.Ide.Equals(this.config.Tabela3)).FirstOrDefault();

            cbTabela4.ItemsSource = this.tabelasParaRemarcacao.Where(i => i.Custo.Equals(false)).ToList();
            cbTabela4.RefreshData();
            cbTabela4.SelectedItem = this.tabelasParaRemarcacao.Where(i => i.Ide.Equals(this.config.Tabela4)).FirstOrDefault();

            cbTabela5.ItemsSource = this.tabelasParaRemarcacao.Where(i => i.Custo.Equals(false)).ToList();
            cbTabela5.RefreshData();
            cbTabela5.SelectedItem = this.tabelasParaRemarcacao.Where(i => i.Ide.Equals(this.config.Tabela5)).FirstOrDefault();

            cbTabela6.ItemsSource = this.tabelasParaRemarcacao.Where(i => i.Custo.Equals(false)).ToList();
            cbTabela6.RefreshData();
            cbTabela6.SelectedItem = this.tabelasParaRemarcacao.Where(i => i.Ide.Equals(this.config.Tabela6)).FirstOrDefault();

            // The average-cost checkbox is shown only when the login has a default average-cost
            // table.
            this.chkExibirCustoMedioPadrao.Visibility = Login.get.TabelaPrecoCustoMedioPadrao__Ide.isNotEmpty() ? Visibility.Visible : Visibility.Collapsed;

            BLL.ProdutoPrecoBLL.fillComboBoxFormaArredondamentoForReajuste(this.cbTipoArredondamento);
            this.cbValorArredondamento.fillByEnum<Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator>(false);
            this.cbVariacaoPreco.fillByEnum<TabelaPrecoEnumerators.TipoVariacaoPrecoEnumerator>(true);

            this.cbFilial.ItemsSource = BLL.FilialBLL.toComboBoxEditItem();

            // Columns are built from the saved config before clearForm resets fields.
            // fillCbFiltroItens then sets the date box's enabled state from the filter combo.
            this.addGridColumns();
            this.clearForm();
            this.fillCbFiltroItens();
        }

        /// <summary>
        /// Origin choices are the configured tables plus the default cost and default average-cost
        /// tables. Destination choices are only the tables from config.listTabelasReajustar(). For
        /// example, if that list holds A and B and the default cost table is C, the origin list is
        /// A, B, C in tabelasParaRemarcacao order, and the destination list is A and B. This is
        /// called again after saving tables so both combos follow the new config.
        /// </summary>
        private void fillOrigemDestino()
        {
            cbTabelaOrigem.ItemsSource = this.tabelasParaRemarcacao.Where(i => i.Ide.isNotEmpty() && (i.Ide.Equals(Login.get.TabelaPrecoCustoPadrao__Ide) || i.Ide.Equals(Login.get.TabelaPrecoCustoMedioPadrao__Ide) || this.config.listTabelasReajustar().Contains(i.Ide))).ToList();
            cbTabelaOrigem.RefreshData();

            cbTabelaDestino.ItemsSource = this.tabelasParaRemarcacao.Where(i => i.Ide.isNotEmpty() && this.config.listTabelasReajustar().Contains(i.Ide)).ToList();
            cbTabelaDestino.RefreshData();
        }

        #endregion

        #region Atalhos

        /// <summary>
        /// Keyboard equivalents of the bottom buttons: F2 applies prices now, F3 schedules them and
        /// F5 clears the form.
        /// </summary>
        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.F2)
            {
                this.reajustar(false);
            }
            else if(e.Key == Key.F3)
            {
                this.reajustar(true);
            }
            else if(e.Key == Key.F5)
            {
                this.clearForm();
            }
        }

        #endregion

        #region Métodos Botões da Inferior

        private void btnReajustar_Click(object sender, RoutedEventArgs e)
        {
            this.reajustar(false);
        }

        private void btnAgendarReajuste_Click(object sender, RoutedEventArgs e)
        {
            this.reajustar(true);
        }

        private void btnLimpar_Click(object sender, RoutedEventArgs e)
        {
            this.clearForm();
        }

        /// <summary>
        /// Sends the whole listProdutoLancados, with its price objects as edited in the grid or by
        /// btnAplicar_Click, either to the scheduling transaction or to the immediate transaction.
        /// The immediate one also receives the standard-cost checkbox state and the calculated
        /// tables. On any exception the splash is closed if it is open, and the message goes to the
        /// status bar.
        /// </summary>
        private void reajustar(Boolean agendar)
        {
            try
            {
                this.bStatus.Content = string.Empty;

                DXSplashScreen.Show<SplashScreen_View>(WindowStartupLocation.CenterScreen);

                if (agendar)
                {
                    Produto_RemarcaPrecoBLL.createReajustePrecosScheduleTransaction(listProdutoLancados);
                    this.bStatus.Content = "Preços agendados";
                }
                else
                {
                    Produto_RemarcaPrecoBLL.reajustarPrecosNowTransaction(listProdutoLancados, chkExibirCustoPadrao.IsChecked.Value, tabelasCalculada);
                    this.bStatus.Content = "Preços remarcados";
                }
            }
            catch (Exception ex)
            {

                if (DXSplashScreen.IsActive)
                {
                    DXSplashScreen.Close();
                }

                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The list is replaced before clearProdutoFields and clearSelecao run, so their Count
        /// check sees zero and unlocks the table setup panel. The first tab is then selected again.
        /// </summary>
        private void clearForm()
        {
            this.bStatus.Content = string.Empty;

            this.listProdutoLancados = new List<Produto>();
            gridProdutos.DataContext = this.listProdutoLancados;
            gridProdutos.RefreshData();

            this.clearProdutoFields();
            this.clearOpcoesProdutosFields();
            this.clearSelecao();

            tabProdutos.SelectedIndex = 0;
        }

        #region Etiquetas

        private void btnEtiquetas_Click(object sender, RoutedEventArgs e)
        {
            this.callAgendarImpressao();
        }

        /// <summary>
        /// Creates label print jobs for every product in the list for the logged-in user, passing
        /// the constant 1 and Guid.Empty as they stand. Failures only update the status bar.
        /// </summary>
        private void callAgendarImpressao()
        {
            this.bStatus.Content = string.Empty;

            try
            {
                BLL.EtiquetaBLL.criarEtiquetas(listProdutoLancados, 1, Login.get.User, Guid.Empty);
                this.bStatus.Content = "As impressões de etiqueta foram agendadas com sucesso!";
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #endregion

        #region Métodos de Ações da Grid

        /// <summary>
        /// Hides the cost, average-cost and six table price columns. Margin columns are not touched
        /// here; addGridColumns sets them only for tables that are configured.
        /// </summary>
        private void removeGridColumns()
        {
            this.ctbCusto.Visible = this.ctbCustoMedio.Visible = this.ctbTabela1.Visible = this.ctbTabela2.Visible = this.ctbTabela3.Visible = this.ctbTabela4.Visible = this.ctbTabela5.Visible = this.ctbTabela6.Visible = false;
        }

        /// <summary>
        /// Rebuilds the visible columns from the two cost checkboxes and the saved
        /// Tabela1..Tabela6. Each table column is shown only if its Ide is set and present in
        /// tabelasParaRemarcacao, and its header is the table's Nome. A table's margin columns
        /// follow whether either cost column is on. For example, with Tabela1 set, Tabela2 empty
        /// and only the standard-cost box checked, the grid shows cost, table 1 and table 1's two
        /// margin columns, while table 2 stays hidden.
        /// </summary>
        private void addGridColumns()
        {
            Boolean exibirCustoPadrao = this.chkExibirCustoPadrao.IsChecked.Value;
            Boolean exibirCustoMedioPadrao = this.chkExibirCustoMedioPadrao.IsChecked.Value;

            Boolean exibirCusto = exibirCustoPadrao || exibirCustoMedioPadrao;

            this.removeGridColumns();

            // If the default cost table is not in tabelasParaRemarcacao, FirstOrDefault returns
            // null and reading Nome throws. The checkbox handlers catch that into the status bar.
            if (exibirCustoPadrao)
            {
                this.ctbCusto.Visible = true;
                this.ctbCusto.Header = this.tabelasParaRemarcacao.Where(i => i.Ide.Equals(Login.get.TabelaPrecoCustoPadrao__Ide)).FirstOrDefault().Nome;
            }

            if (exibirCustoMedioPadrao)
            {
                this.ctbCustoMedio.Visible = true;
                this.ctbCustoMedio.Header = this.tabelasParaRemarcacao.Where(i => i.Ide.Equals(Login.get.TabelaPrecoCustoMedioPadrao__Ide)).FirstOrDefault().Nome;
            }

            if (config.Tabela1.isNotEmpty() && this.tabelasParaRemarcacao.Any(i => i.Ide.Equals(config.Tabela1)))
            {
                this.ctbTabela1.Visible = true;
                this.ctbTabela1.Header = this.tabelasParaRemarcacao.Where(i => i.Ide.Equals(config.Tabela1)).FirstOrDefault().Nome;
                this.colMargemTabela1.Visible = this.colMargemNovaTabela1.Visible = exibirCusto;
            }

            if (config.Tabela2.isNotEmpty() && this.tabelasParaRemarcacao.Any(i => i.Ide.Equals(config.Tabela2)))
            {
                this.ctbTabela2.Visible = true;
                this.ctbTabela2.Header = this.tabelasParaRemarcacao.Where(i => i.Ide.Equals(config.Tabela2)).FirstOrDefault().Nome;
                this.colMargemTabela2.Visible = this.colMargemNovaTabela2.Visible = exibirCusto;
            }

            if (config.Tabela3.isNotEmpty() && this.tabelasParaRemarcacao.Any(i => i.Ide.Equals(config.Tabela3)))
            {
                this.ctbTabela3.Visible = true;
                this.ctbTabela3.Header = this.tabelasParaRemarcacao.Where(i => i.Ide.Equals(config.Tabela3)).FirstOrDefault().Nome;
                this.colMargemTabela3.Visible = this.colMargemNovaTabela3.Visible = exibirCusto;
            }

            if (config.Tabela4.isNotEmpty() && this.tabelasParaRemarcacao.Any(i => i.Ide.Equals(config.Tabela4)))
            {
                this.ctbTabela4.Visible = true;
                this.ctbTabela4.Header = this.tabelasParaRemarcacao.Where(i => i.Ide.Equals(config.Tabela4)).FirstOrDefault().Nome;
                this.colMargemTabela4.Visible = this.colMargemNovaTabela4.Visible = exibirCusto;
            }

            if (config.Tabela5.isNotEmpty() && this.tabelasParaRemarcacao.Any(i => i.Ide.Equals(config.Tabela5)))
            {
                this.ctbTabela5.Visible = true;
                this.ctbTabela5.Header = this.tabelasParaRemarcacao.Where(i => i.Ide.Equals(config.Tabela5)).FirstOrDefault().Nome;
                this.colMargemTabela5.Visible = this.colMargemNovaTabela5.Visible = exibirCusto;
            }

            if (config.Tabela6.isNotEmpty() && this.tabelasParaRemarcacao.Any(i => i.Ide.Equals(config.Tabela6)))
            {
                this.ctbTabela6.Visible = true;
                this.ctbTabela6.Header = this.tabelasParaRemarcacao.Where(i => i.Ide.Equals(config.Tabela6)).FirstOrDefault().Nome;
                this.colMargemTabela6.Visible = this.colMargemNovaTabela6.Visible = exibirCusto;
            }
        }

        /// <summary>
        /// The Delete key removes the selected product. The finally block rebinds the grid whether
        /// or not removal succeeded.
        /// </summary>
        private void gridProdutos_KeyDown(object sender, KeyEventArgs e)
        {
            this.bStatus.Content = string.Empty;

            try
            {
                switch (e.Key)
                {
                    case (Key.Delete):
                        this.removeProduto();
                        break;
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                gridProdutos.DataContext = this.listProdutoLancados;
                gridProdutos.RefreshData();
            }
        }

        #endregion

        #region Métodos do Form

        /// <summary>
        /// Resets the readjustment options to their first items and clears the value and sample
        /// fields. cbValorArredondamento is disabled explicitly after its selection is reset.
        /// Unchecking chkExibirCustoPadrao can raise its EditValueChanged handler, which rebuilds
        /// the columns.
        /// </summary>
        private void clearOpcoesProdutosFields()
        {
            this.cbTipoTabela.SelectedIndex = 0;
            this.cbTabelaOrigem.SelectedIndex = 0;
            this.cbTabelaDestino.SelectedIndex = 0;
            this.cbVariacaoPreco.SelectedIndex = 0;
            this.cbTipoArredondamento.SelectedIndex = 0;
            this.cbValorArredondamento.SelectedIndex = 0;
            this.cbValorArredondamento.IsEnabled = false;
            this.cbTipoAlteracaoPreco.SelectedIndex = 0;
            this.txtValorReajuste.EditValue = string.Empty;
            this.txtExPreco.EditValue = string.Empty;
            this.txtExCalculado.EditValue = string.Empty;
            chkExibirCustoPadrao.IsChecked = false;
        }

        /// <summary>
        /// Clears the chosen product and focuses the code box. The price-table panel stays editable
        /// only while no products are listed, because products are added using the config as it is
        /// at that moment.
        /// </summary>
        private void clearProdutoFields()
        {
            this.selProduto = new Produto();
            this.fillProduto();
            this.txtProduto.Focus();

            this.llcTabelasPreco.IsEnabled = this.listProdutoLancados.Count.Equals(0);
        }

        #region Produto

        /// <summary>
        /// Table configuration is checked before the product, so with no saved table the table
        /// message takes priority.
        /// </summary>
        private void isValidAddProduto()
        {
            this.validTabelas();

            if (String.IsNullOrEmpty(this.selProduto.Codigo)) { throw new ExceptionFP("Selecione um produto"); }
        }

        /// <summary>
        /// Looks at the saved config, not the combos. Slot choices therefore count only after
        /// Salvar Tabelas, and the check fails only when all six slots are Guid.Empty.
        /// </summary>
        private void validTabelas()
        {
            if (config.Tabela1.Equals(Guid.Empty) && config.Tabela2.Equals(Guid.Empty) && config.Tabela3.Equals(Guid.Empty) && config.Tabela4.Equals(Guid.Empty) && config.Tabela5.Equals(Guid.Empty) && config.Tabela6.Equals(Guid.Empty))
            {
                throw new ExceptionFP("Selecione uma tabela de preço");
            }
        }

        /// <summary>
        /// If text was typed but no product was resolved from it, focus goes back to the code box
        /// with the text selected.
        /// </summary>
        private void btnOK_GotFocus(object sender, RoutedEventArgs e)
        {
            if (this.selProduto.Codigo.isEmpty() && this.txtProduto.Text.isNotEmpty()) { this.txtProduto.focusAndSelectAll(); }
        }

        private void btnAdicionarProduto_Click(object sender, RoutedEventArgs e)
        {
            this.callAdicionarProduto();
        }

        /// <summary>
        /// Validates and adds selProduto to the list through the BLL using the current config. On
        /// success the product fields are cleared. On failure selProduto is kept and the message is
        /// shown. In both cases the grid is rebound and the code box refocused.
        /// </summary>
        private void callAdicionarProduto()
        {
            this.bStatus.Content = string.Empty;

            try
            {
                this.isValidAddProduto();
                ProdutoBLL.addListProdutoReajuste(this.listProdutoLancados, this.selProduto, config);
                this.clearProdutoFields();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                gridProdutos.DataContext = this.listProdutoLancados;
                gridProdutos.RefreshData();

                this.txtProduto.focusAndSelectAll();
            }
        }

        /// <summary>
        /// Resolves the typed code to a product and displays it only when a code comes back.
        /// Nothing is added to the list here.
        /// </summary>
        private void txtProduto_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(this.txtProduto.Text))
                {
                    this.selProduto = ProdutoBLL.getAllCodigoForMovimento(this.txtProduto.Text);
                    if (this.selProduto.Codigo.isNotEmpty()) { this.fillProduto(); }
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.Message;
            }

        }

        /// <summary>
        /// Shows selProduto's code and name in the entry box and label; it is called after every
        /// change to selProduto.
        /// </summary>
        private void fillProduto()
        {
            this.txtProduto.Text = (this.selProduto.Codigo.Equals(0)) ? String.Empty : this.selProduto.Codigo;
            this.lblProduto_Nome.Label = (this.selProduto.Codigo.Equals(0)) ? String.Empty : this.selProduto.Nome;
        }

        /// <summary>
        /// Refuses to open the search while no table is saved. A dialog returning several products
        /// sends them to callAdicionarTodos. A single product is only displayed, and the user still
        /// has to add it.
        /// </summary>
        private void callSearchProduto(string start_filtro)
        {
            this.bStatus.Content = string.Empty;

            try
            {

                this.validTabelas();

                ProdutoSearchUI prodSearch = new ProdutoSearchUI(start_filtro, this.superBuscaProdutoParameter, Entity.Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.PADRAO, true);

                Boolean result = prodSearch.ShowDialog() == true;

                if (result)
                {
                    if (prodSearch.retornouLista)
                    {
                        callAdicionarTodos(prodSearch.produtosSelecionados);
                    }
                    else
                    {
                        this.selProduto = prodSearch.selectedObject;
                        this.fillProduto();
                    }

                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reloads the chosen products by code with prices for tabelasParaRemarcacao, then
        /// validates and adds each one while the splash shows progress such as "Adicionando produto
        /// 3/10". An exception stops the loop, and products added before it stay listed: if the 4th
        /// of 10 fails, the first 3 remain. The finally block always hides the splash and rebinds
        /// the grid.
        /// </summary>
        private void callAdicionarTodos(List<Produto> produtos)
        {
            this.bStatus.Content = string.Empty;

            try
            {
                App.initializeSplashScreen("Aguarde, carregando lista de produtos...");

                produtos = ProdutoBLL.listProdutoToReajustePreco(produtos.Select(i => i.Codigo).ToList(), this.tabelasParaRemarcacao);

                Int32 index = 0;
                foreach (Produto produto in produtos)
                {
                    index++;

                    CommonVr.setSplashScreenState(String.Format("Adicionando produto {0}/{1}: {2}", index, produtos.Count(), produto.Codigo));

                    this.selProduto = produto;

                    this.isValidAddProduto();
                    ProdutoBLL.addListProdutoReajuste(this.listProdutoLancados, this.selProduto, config);

                };

                this.clearProdutoFields();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();

                gridProdutos.DataContext = this.listProdutoLancados;
                gridProdutos.RefreshData();

                txtProduto.Focus();
            }
        }

        private void searchProduto_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchProduto(this.txtProduto.Text);
        }

        /// <summary>
        /// The down arrow opens the product search seeded with the typed text.
        /// </summary>
        private void txtProduto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Down == e.Key)
            {
                this.callSearchProduto(this.txtProduto.Text);
            }
        }

        /// <summary>
        /// Enter resolves the typed code and adds it immediately, unlike LostFocus, which only
        /// displays it.
        /// </summary>
        private void txtProduto_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (this.txtProduto.Text.isNotEmpty())
                {
                    try
                    {
                        this.selProduto = ProdutoBLL.getAllCodigoForMovimento(this.txtProduto.Text);
                        this.callAdicionarProduto();
                    }
                    catch (Exception ex)
                    {
                        this.bStatus.Content = ex.getExceptionMessage();
                    }
                }

            }
        }

        /// <summary>
        /// Requires exactly one selected row. It reads that row's handle, gets the row object and
        /// removes it from the list with List.Remove. The grid is rebound by the calling KeyDown
        /// handler.
        /// </summary>
        private void removeProduto()
        {
            if (this.tableProdutos.Grid.GetSelectedRowHandles().Length != 1) { throw new ExceptionFP("Selecione um registro antes de deletar"); }

            Int32 handle = Int32.Parse(this.tableProdutos.Grid.GetSelectedRowHandles().GetValue(0).ToString());

            Object obj = this.tableProdutos.Grid.GetRow(handle);

            Produto produto = obj as Produto;

            if (produto == null) { throw new ExceptionFP("Não foi possível localizar o produto"); }

            this.listProdutoLancados.Remove(produto);
        }

        #endregion

        /// <summary>
        /// Computes PrecoNovoCalc for each listed product from its origin price using the chosen
        /// variation, value type, value and rounding. A missing combo selection gives an empty Ide.
        /// A product with no price in a table gets a fresh ProdutoPreco, so nothing on that product
        /// is updated for a missing destination. For example, on MESMATABELA with destination A,
        /// both origin and destination are the product's price in A, and A's new price is derived
        /// from A's own current price.
        /// </summary>
        private void btnAplicar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.bStatus.Content = String.Empty;

                this.validTabelas();

                Guid ideTabelaDestino = ((TabelaPreco)this.cbTabelaDestino.SelectedItem ?? new TabelaPreco()).Ide;
                Guid ideTabelaOrigem = this.cbTipoTabela.getIntValue().Equals(TIPOTABELA.MESMATABELA.toInt()) ? ((TabelaPreco)this.cbTabelaDestino.SelectedItem ?? new TabelaPreco()).Ide : ((TabelaPreco)this.cbTabelaOrigem.SelectedItem ?? new TabelaPreco()).Ide;

                foreach (Produto produto in this.listProdutoLancados)
                {
                    ProdutoPreco precoOrigem = produto.Precos.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(ideTabelaOrigem)) ?? new ProdutoPreco();
                    ProdutoPreco precoDestino = produto.Precos.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(ideTabelaDestino)) ?? new ProdutoPreco();

                    precoDestino.PrecoNovoCalc = BLL.ProdutoPrecoBLL.calculaReajusteArredondamentoProdutoPreco(precoOrigem, this.txtValorReajuste.getDecimalValue(), (TabelaPrecoEnumerators.TipoVariacaoPrecoEnumerator)cbVariacaoPreco.getIntValue(), (ProdutoPreco.TIPOVALOR)cbTipoAlteracaoPreco.getIntValue(),
                                                                                               (TipoArredondamento)cbTipoArredondamento.getIntValue(), (ProdutoEnumerators.ValorArredondamentoEnumerator)cbValorArredondamento.getIntValue());
                }

                gridProdutos.RefreshData();
            }
            catch (ExceptionFP ex)
            {

                if (DXSplashScreen.IsActive)
                {
                    DXSplashScreen.Close();
                }

                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                if (DXSplashScreen.IsActive)
                {
                    DXSplashScreen.Close();
                }

                MessageBox.Show(ex.getExceptionMessage());

            }
        }

        /// <summary>
        /// Value 1 is MESMATABELA. The origin selector is hidden then because btnAplicar_Click
        /// ignores it in that mode.
        /// </summary>
        private void cbTipoTabela_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (this.cbTipoTabela.getIntValue().Equals(1))
            {
                this.llyTabelaOrigem.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.llyTabelaOrigem.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Previews the current options on a sample price without touching any product. The text is
        /// parsed with the invariant culture, so a dot is the decimal separator, and text that does
        /// not parse counts as 0. The preview updates only when this field changes, not when the
        /// options change.
        /// </summary>
        private void txtExPreco_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            Decimal exemplo;

            exemplo = Decimal.TryParse(e.NewValue.ToString(), NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out exemplo) ? exemplo : 0;

            this.txtExCalculado.EditValue = BLL.ProdutoPrecoBLL.calculaReajusteArredondamentoProdutoPreco(new ProdutoPreco() { Preco = exemplo }, this.txtValorReajuste.getDecimalValue(), (TabelaPrecoEnumerators.TipoVariacaoPrecoEnumerator)cbVariacaoPreco.getIntValue(), (ProdutoPreco.TIPOVALOR)cbTipoAlteracaoPreco.getIntValue(),
                                                                                                        (TipoArredondamento)cbTipoArredondamento.getIntValue(), (ProdutoEnumerators.ValorArredondamentoEnumerator)cbValorArredondamento.getIntValue());
        }

        /// <summary>
        /// Rebuilding the columns can throw when a default cost table is missing; that message goes
        /// to the status bar.
        /// </summary>
        private void chkExibirCustoPadrao_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                this.addGridColumns();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void ChkExibirCustoMedioPadrao_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                this.addGridColumns();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The rounding value combo is enabled only when the chosen rounding item's Value is not
        /// "0".
        /// </summary>
        private void cbTipoArredondamento_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            ItemCombobox itemCombo = (ItemCombobox)this.cbTipoArredondamento.SelectedItem ?? new ItemCombobox();
            if (itemCombo.Value.Equals("0"))
            {
                cbValorArredondamento.IsEnabled = false;
            }
            else
            {
                cbValorArredondamento.IsEnabled = true;
            }
        }

        /// <summary>
        /// With POR_DIAS the value-type block is hidden but still takes its space in the layout,
        /// since Hidden is used rather than Collapsed.
        /// </summary>
        private void cbVariacaoPreco_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (((TabelaPrecoEnumerators.TipoVariacaoPrecoEnumerator)this.cbVariacaoPreco.getIntValue()).Equals(TabelaPrecoEnumerators.TipoVariacaoPrecoEnumerator.POR_DIAS))
            {
                this.llyTipolteracao.Visibility = Visibility.Hidden;
            }
            else
            {
                this.llyTipolteracao.Visibility = Visibility.Visible;
            }
        }

        #region Botões ao lado dos campos

        /// <summary>
        /// The dialog result is not checked. Whatever selectedObject holds after the dialog closes
        /// becomes the class filter and is displayed.
        /// </summary>
        private void callSearchClasse(string start_filtro)
        {
            using (ClasseSearchUI classeSearch = new ClasseSearchUI(start_filtro, false))
            {
                classeSearch.ShowDialog();
                this.selClasse = classeSearch.selectedObject;
                this.fillClasse();
            }
        }

        private void txtClasse_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                callSearchClasse(this.txtClasse.Text);
            }
        }

        /// <summary>
        /// Only numeric text loads a class by code. Empty or non-numeric text, such as "abc",
        /// resets the filter to an empty Classe and blanks the field.
        /// </summary>
        private void txtClasse_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrEmpty(this.txtClasse.Text) && Int32.TryParse(this.txtClasse.Text, out int num))
            {
                this.selClasse = ClasseBLL.get(num);
            }
            else
            {
                this.selClasse = new Classe();
            }
            this.fillClasse();
        }

        private void fillClasse()
        {
            this.txtClasse.Text = (this.selClasse.Codigo == 0) ? String.Empty : this.selClasse.Codigo.ToString();
            this.lblClasse__Nome.Label = (this.selClasse.Codigo == 0) ? String.Empty : this.selClasse.Nome;
        }

        private void searchClasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchClasse(this.txtClasse.Text);
        }

        private void callSearchSubclasse(string start_filtro)
        {            
            using (SubclasseSearchUI subSearch = new SubclasseSearchUI(start_filtro))
            {
                subSearch.ShowDialog();
                this.selSubclasse = subSearch.selectedObject;
                this.fillSubclasse();
            }
        }

        private void txtSubclasse_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Down)
            {
                this.callSearchSubclasse(this.txtSubclasse.Text);
            }

        }

        /// <summary>
        /// The button searches subclasses with an empty filter, while the down arrow passes the
        /// typed text.
        /// </summary>
        private void searchSubClasse_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchSubclasse(String.Empty);
        }

        private void txtSubclasse_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrEmpty(this.txtSubclasse.Text) && Int32.TryParse(this.txtSubclasse.Text, out int num))
            {
                this.selSubclasse = SubclasseBLL.get(num);
            }
            else
            {
                this.selSubclasse = new Subclasse();
            }
            this.fillSubclasse();
        }

        private void fillSubclasse()
        {
            this.txtSubclasse.Text = (this.selSubclasse.Codigo == 0) ? String.Empty : this.selSubclasse.Codigo.ToString();
            this.lblSubclasse__Nome.Label = (this.selSubclasse.Codigo == 0) ? String.Empty : this.selSubclasse.Nome;
        }

        private void callSearchGrupo(string start_filtro)
        {
            using (GrupoSearchUI grupoSearch = new GrupoSearchUI(start_filtro))
            {
                grupoSearch.ShowDialog();
                this.selGrupo = grupoSearch.selectedObject;
                this.fillGrupo();
            }
        }

        private void txtGrupo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                this.callSearchGrupo(this.txtGrupo.Text);
            }
        }

        private void searchGrupo_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchGrupo(String.Empty);
        }

        private void txtGrupo_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrEmpty(this.txtGrupo.Text) && Int32.TryParse(this.txtGrupo.Text, out int num))
            {
                this.selGrupo = GrupoBLL.get(num);
            }
            else
            {
                this.selGrupo = new Grupo();
            }
            this.fillGrupo();
        }

        private void fillGrupo()
        {
            this.txtGrupo.Text = (this.selGrupo.Codigo == 0) ? String.Empty : this.selGrupo.Codigo.ToString();
            this.lblGrupo__Nome.Label = (this.selGrupo.Codigo == 0) ? String.Empty : this.selGrupo.Nome;
        }
        
        private void txtFamilia_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrEmpty(this.txtFamilia.Text) && Int32.TryParse(this.txtFamilia.Text, out int num))
            {
                this.selFamilia = FamiliaBLL.get(num);
            }
            else
            {
                this.selFamilia = new Familia();
            }
            this.fillFamilia();
        }

        private void fillFamilia()
        {
            this.txtFamilia.Text = (this.selFamilia.Codigo == 0) ? String.Empty : this.selFamilia.Codigo.ToString();
            this.lblFamilia__Nome.Label = (this.selFamilia.Codigo == 0) ? String.Empty : this.selFamilia.Nome;
        }

        private void callSearchFamilia(string start_filtro)
        {            
            using (FamiliaSearchUI familiaSearch = new FamiliaSearchUI(start_filtro))
            {
                familiaSearch.ShowDialog();
                this.selFamilia = familiaSearch.selectedObject;
                this.fillFamilia();
            }
        }

        private void txtFamilia_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Down)
            {
                this.callSearchFamilia(this.txtFamilia.Text);
            }

        }

        private void searchFamilia_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchFamilia(String.Empty);
        }

        private void callSearchMarca(string start_filtro)
        {
            using (MarcaUISearch marcaSearch = new MarcaUISearch(start_filtro))
            {
                marcaSearch.ShowDialog();
                this.selMarca = marcaSearch.marcaSelected;
                this.fillMarca();
            }
        }

        private void txtMarca_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Down)
            {
                this.callSearchMarca(this.txtMarca.Text);
            }
        }

        private void txtMarca_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrEmpty(this.txtMarca.Text) && Int32.TryParse(this.txtMarca.Text, out int num))
            {
                this.selMarca = MarcaBLL.get(num);
            }
            else
            {
                this.selMarca = new Marca();
            }
            this.fillMarca();
        }

        private void fillMarca()
        {
            this.txtMarca.Text = (this.selMarca.Codigo == 0) ? String.Empty : this.selMarca.Codigo.ToString();
            this.lblMarca__Nome.Label = (this.selMarca.Codigo == 0) ? String.Empty : this.selMarca.Nome;
        }

        private void searchMarca_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchMarca(this.txtMarca.Text);
        }

        /// <summary>
        /// This filter has only a search button and a name label, with no code box to type into.
        /// </summary>
        private void searchtxtClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchClassificao_Mercadologica(String.Empty);
        }

        private void callSearchClassificao_Mercadologica(string start_filtro)
        {
            // As with the other filters, the dialog's return value is kept but not used to decide
            // whether selectedObject is taken.
            using (Classificacao_Mercadologica_SearchUI classSearch = new Classificacao_Mercadologica_SearchUI(start_filtro, false))
            {
                Boolean? retorno = classSearch.ShowDialog();

                this.selClassificacao_Mercadologica = classSearch.selectedObject;
                this.fillClassificacao_Mercadologica();
            }
                
        }

        private void fillClassificacao_Mercadologica()
        {
            this.lbltxtClassificacao_Mecadologica_Nome.Label = this.selClassificacao_Mercadologica.getNome;
        }

        #region Adicionar Itens

        /// <summary>
        /// Lists products matching the chosen classification filters, the date filter type and
        /// date, the chosen branches and the inactive-product checkbox. Prices come from the
        /// configured tables including cost tables. Only products whose Codigo is not already
        /// listed are added. The status message counts every product returned, including any
        /// skipped as already listed. Afterwards the filters are cleared and the first tab is
        /// selected again.
        /// </summary>
        private void btnAdicionarItens_Click(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = String.Empty;

            try
            {
                this.validTabelas();
                
                Produto.TIPO_DATA_REAJUSTE tipoFiltroData = (Produto.TIPO_DATA_REAJUSTE)this.cbFiltroItens.getIntValue();
                List<Int32> filiais = this.cbFilial.getSelectedFromListInt(true);

                List<Produto> produtos = ProdutoBLL.listProdutoByClassificacao(this.selClasse, this.selSubclasse, this.selGrupo, this.selFamilia, this.selMarca, this.selClassificacao_Mercadologica, this.tabelasParaRemarcacao.Where(i => i.Ide.isNotEmpty() && this.config.listTabelasReajustarWithCusto().Contains(i.Ide)).ToList(),
                                                                                this.txtSearch_Data.toDateTime(), tipoFiltroData, this.chkNaoIncluirProdutosInativos.IsChecked.Value, filiais);


                foreach (Produto item in produtos)
                {
                    if (!listProdutoLancados.Any(i => i.Codigo.Equals(item.Codigo)))
                    {
                        ProdutoBLL.addListProdutoReajuste(this.listProdutoLancados, item, config);
                    }
                }

                gridProdutos.DataContext = this.listProdutoLancados;
                gridProdutos.RefreshData();

                if (produtos.Count.Equals(0))
                {
                    this.bStatus.Content = "Nenhum item adicionado";
                }
                else if (produtos.Count.Equals(1))
                {
                    this.bStatus.Content = String.Format("Foi adicionado {0} item", produtos.Count);
                }
                else
                {
                    this.bStatus.Content = String.Format("Foram adicionados {0} itens", produtos.Count);
                }

                this.clearSelecao();

                tabProdutos.SelectedIndex = 0;
                this.txtProduto.Focus();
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

        private void clearSelecao()
        {
            this.selClasse = new Classe();
            this.selSubclasse = new Subclasse();
            this.selGrupo = new Grupo();
            this.selFamilia = new Familia();
            this.selMarca = new Marca();
            this.selProduto = new Produto();
            this.selClassificacao_Mercadologica = new Classificacao_Mercadologica();


            this.fillClasse();
            this.fillSubclasse();
            this.fillGrupo();
            this.fillFamilia();
            this.fillMarca();
            this.fillProduto();
            this.fillClassificacao_Mercadologica();
            this.txtSearch_Data.EditValue = string.Empty;
            this.cbFiltroItens.SelectedIndex = (int)Produto.TIPO_DATA_REAJUSTE.TODOS;
            this.cbFilial.Clear();

            this.llcTabelasPreco.IsEnabled = this.listProdutoLancados.Count.Equals(0);
        }

        #region Tabelas de Preço

        private void cbFiltroItens_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.fillCbFiltroItens();
        }

        /// <summary>
        /// The date box is enabled only when the selected filter item's Value is not "0"; this runs
        /// at startup and on every filter change.
        /// </summary>
        private void fillCbFiltroItens()
        {
            ItemCombobox itemCombo = (ItemCombobox)this.cbFiltroItens.SelectedItem ?? new ItemCombobox();
            if (itemCombo.Value.Equals("0"))
            {
                this.txtSearch_Data.IsEnabled = false;
            }
            else
            {
                this.txtSearch_Data.IsEnabled = true;
            }
        }

        /// <summary>
        /// The config is saved first. The columns and the origin and destination lists are then
        /// rebuilt from it, so the grid and combos follow the new slots. A failed save skips both
        /// rebuilds.
        /// </summary>
        private void btnSalvarTabelas_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.callSaveConfig();
                this.addGridColumns();
                this.fillOrigemDestino();
                this.bStatus.Content = "Tabelas salvas";
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// A slot with no selection is stored as Guid.Empty. The config object is changed before
        /// saving, so it keeps the new values even if save throws. The error is shown in a box and
        /// rethrown so the caller stops.
        /// </summary>
        private void callSaveConfig()
        {
            try
            {
                config.Tabela1 = ((TabelaPreco)this.cbTabela1.SelectedItem)?.Ide ?? Guid.Empty;
                config.Tabela2 = ((TabelaPreco)this.cbTabela2.SelectedItem)?.Ide ?? Guid.Empty;
                config.Tabela3 = ((TabelaPreco)this.cbTabela3.SelectedItem)?.Ide ?? Guid.Empty;
                config.Tabela4 = ((TabelaPreco)this.cbTabela4.SelectedItem)?.Ide ?? Guid.Empty;
                config.Tabela5 = ((TabelaPreco)this.cbTabela5.SelectedItem)?.Ide ?? Guid.Empty;
                config.Tabela6 = ((TabelaPreco)this.cbTabela6.SelectedItem)?.Ide ?? Guid.Empty;

                BLL.Configs.ReajustePrecoConfigBLL.save(config);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
                throw;
            }
        }

        #endregion

        #region Eventos da grid

        /// <summary>
        /// When the new-cost cell is edited, each of the six table prices of that row recalculates
        /// its new price from the entered cost. A null or non-decimal value counts as 0. Any
        /// exception cancels the row edit, reports the message and refreshes the grid.
        /// </summary>
        private void tableProdutos_ValidateCell(object sender, DevExpress.Xpf.Grid.GridCellValidationEventArgs e)
        {
            DevExpress.Xpf.Grid.TableView view = sender as DevExpress.Xpf.Grid.TableView;
            try
            {
                this.bStatus.Content = String.Empty;

                object obj = view.Grid.GetRow(e.RowHandle);

                if (obj == null) { return; }

                this.itemGrid = obj as Produto;

                if (e.Column.Name.Equals(this.colCustoNovoTabela.Name))
                {
                    Decimal novo = (e.Value as Decimal?).GetValueOrDefault();

                    this.itemGrid.Produto_Preco1.calculeNovoPrecoAPartirCustoNovo(novo);
                    this.itemGrid.Produto_Preco2.calculeNovoPrecoAPartirCustoNovo(novo);
                    this.itemGrid.Produto_Preco3.calculeNovoPrecoAPartirCustoNovo(novo);
                    this.itemGrid.Produto_Preco4.calculeNovoPrecoAPartirCustoNovo(novo);
                    this.itemGrid.Produto_Preco5.calculeNovoPrecoAPartirCustoNovo(novo);
                    this.itemGrid.Produto_Preco6.calculeNovoPrecoAPartirCustoNovo(novo);
                }
            }
            catch (Exception ex)
            {
                view.CancelRowEdit();

                this.bStatus.Content = ex.getExceptionMessage();

                view.Grid.RefreshData();
            }
        }

        #endregion

        #endregion

        #endregion

    }
}
