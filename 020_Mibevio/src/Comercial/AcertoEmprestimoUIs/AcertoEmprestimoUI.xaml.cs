/*
 * Runs the screen that settles a loan of goods for one client, for either the outgoing side (sale)
 * or the incoming side (purchase), chosen by the constructor argument. The user searches movements
 * in a paged grid and adds the selected ones to the settlement held in selObj. Per-product counts
 * are then marked as returned or sold, and on the last tab the sale or purchase movement and the
 * return movement are generated and the loan is committed. The fields selCliFor, selFuncionario,
 * selOpVendaCompra and selOpDevolucao are shared by the search, fill and commit methods. The tabs
 * unlock in order (selection, products, efetivar), and most handlers show errors in bStatus
 * instead of letting them escape.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using MibeVio.Comercial.RelatorioUIs.AcertoEmprestimoUIs;
using MibeVio.CRM;
using MibeVio.Estoque.EntradaUIs;
using MibeVio.Estoque.ProdutoUIs;
using MibeVio.Estoque.VarianteUIs;
using MibeVio.Configuracoes.FuncionarioUIs;
using MibeVio.Configuracoes.OperacaoUIs;
using MibeVio.Estoque;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Util.CustomClasses;
using Util.Collections;
using BLL;
using BLL.Configs;
using Entity;
using Entity.Configs;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Parameter;
using Util;
using Util.Exceptions;
using static Entity.Cli_For;
using static Entity.MovimentoEmprestimo;
using static Entity.Operacao;
using static Entity.Produto;
using Util.Extensions;

namespace MibeVio.Comercial.AcertoEmprestimoUIs {
    public partial class AcertoEmprestimoUI : ThemedWindow {

        #region "..:: Attributes ::.."
        /// <summary>
        /// The loan being settled. initializeWindow throws unless its Tipo is zero, clearForm
        /// replaces it, and callEfetivar reloads it from storage after committing.
        /// </summary>
        private MovimentoEmprestimo selObj = new MovimentoEmprestimo();
        /// <summary>
        /// Search criteria are per window, so FetchRows reads this window's filters and a second
        /// window does not replace those of the first.
        /// </summary>
        private int selSeqMovSearch;
        /// <summary>
        /// The client whose movements are searched. The second constructor takes it from the sale
        /// movement, or from the return movement when the sale movement has no Ide.
        /// </summary>
        private Entity.Cli_For selCliFor = new Entity.Cli_For();
        private Funcionario selFuncionario = new Entity.Funcionario();
        private Produto selProduto = new Entity.Produto();
        /// <summary>
        /// Either VENDA_SAIDA or COMPRA_ENTRADA, as set by setupTipoOperacao. It filters
        /// listMovimentoForAcerto, picks the product search window and chooses which configured
        /// operations getOperacoesFromConfig loads.
        /// </summary>
        private Operacao.TIPO selTipoOperacao = Operacao.TIPO.VENDA_SAIDA;
        private Operacao selOpVendaCompra = new Entity.Operacao();
        private Operacao selOpDevolucao = new Entity.Operacao();
        /// <summary>
        /// Stays null until clearForm or updateForSearch assigns it. isValidBuscar calls isValid on
        /// it, so updateForSearch must build it before validating.
        /// </summary>
        private DateRangeVr selDateRange;
        private DATA_FILTRO selTipoData;
        // To instance
        private OperacaoTipoEntradaSaidaEnumerator selTipoEntradaOuSaida = OperacaoTipoEntradaSaidaEnumerator.SAIDA;
        /// <summary>
        /// Operation types offered by the two operation searches. setupTipoOperacao resets these
        /// defaults and swaps them for the entry side.
        /// </summary>
        private Operacao.TIPO searchTipoOperacao = Operacao.TIPO.VENDA;
        private Operacao.TIPO searchTipoOperacaoDevolucao = Operacao.TIPO.ACERTO_EMPRESTIMO_ENTRADA;
        /// <summary>
        /// Working copy of selObj.ListAcertos behind the product grid. fillGridProdutos rebuilds
        /// it, and callEfetivar writes it back into selObj before committing.
        /// </summary>
        public virtual ObservableCollection<MovimentoEmprestimoAcerto> items { get; set; } = new ObservableCollection<MovimentoEmprestimoAcerto>();
        private AcertoEmprestimoConfig config = new AcertoEmprestimoConfig();
        private SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);
        /// <summary>
        /// The paged source currently bound to the movement grid. It is disposed when a new search
        /// replaces it or when the window unloads.
        /// </summary>
        private InfiniteSource infiniteSource;
        private delegate void SimpleDelegate();
        #endregion

        #region "..:: Public Builders ::."
        /// <summary>
        /// Sets the side before initializeWindow, because setupTipoOperacao reads it there.
        /// clearForm runs afterwards because it needs the controls and the loaded config. The last
        /// line fills the date shortcut combo used by cbShortcutData_SelectedIndexChanged.
        /// </summary>
        public AcertoEmprestimoUI(OperacaoTipoEntradaSaidaEnumerator tipoEntradaOuSaida) {
            selTipoEntradaOuSaida = tipoEntradaOuSaida;
            selObj = new MovimentoEmprestimo();
            selCliFor = new Cli_For();
            initializeWindow();
            clearForm();
            Entity.Extensions.fillShortcutData(cbShortcutData);
        }
        /// <summary>
        /// Opens an existing loan. selObj is assigned before initializeWindow so that the Tipo
        /// check applies to the passed movement. clearForm is skipped, and fillEmprestimoEfetivado
        /// puts the screen straight into the saved state.
        /// </summary>
        public AcertoEmprestimoUI(MovimentoEmprestimo movEmprestimo, OperacaoTipoEntradaSaidaEnumerator tipoEntradaOuSaida) {
            selTipoEntradaOuSaida = tipoEntradaOuSaida;
            selObj = movEmprestimo;
            // An empty sale-movement Ide means no sale or purchase has been generated yet
            // (callGerarVendaOuCompra only generates while it is empty), so the client is read
            // from the return movement instead.
            selCliFor = movEmprestimo.MovimentoVenda.Ide.isEmpty() ? movEmprestimo.MovimentoDevolvido.Cli_For : movEmprestimo.MovimentoVenda.Cli_For;
            initializeWindow();
            fillEmprestimoEfetivado();
        }
        #endregion
        #region "..:: Private Builders ::.."
        /// <summary>
        /// The Tipo check runs before the controls exist. Access is then validated and logged, and
        /// setupTipoOperacao runs before the config is loaded. Both must finish before clearForm or
        /// fillEmprestimoEfetivado, which read the operation type and config.
        /// </summary>
        private void initializeWindow() {
            if (selObj.Tipo.isNotZero()) throw new ExceptionFP("Não existe movimento empréstimo vinculado ao acerto.");
            InitializeComponent();
            // The lambda reads the field at unload time, so it disposes whichever source the last
            // search created.
            Unloaded += (o, e) => infiniteSource?.Dispose();
            App.valCurrentUserActive();
            CommonBLL.verifBlockedByModoBridge();
            PermissionValidatorBLL.valPermissao(Tela.AcertoEmprestimo, TipoPermissionEnumerator.Acessar);
            LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.AcertoEmprestimo.logAcessou(), Tela.AcertoEmprestimo);
            radioDevolvido.IsChecked = true;
            setupTipoOperacao();
            config = AcertoEmprestimoConfigBLL.get();
            cbxTipoData.fillByEnum<MovimentoEmprestimo.DATA_FILTRO>();
        }
        #endregion

        #region "..:: Methods - Events ::.."
        /// <summary>
        /// Window shortcuts. Ctrl+G opens configuration, F2 commits, F5 starts a new settlement and
        /// F12 closes. F3 and F4 act only while their wizard buttons are visible. F8 and F9 pick
        /// whether Enter in the product code box counts a unit as returned or as sold.
        /// </summary>
        private void DXRibbonWindow_PreviewKeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.Key == Key.G && Keyboard.Modifiers == ModifierKeys.Control) {
                    // Only Ctrl+G is marked handled. Every other key still reaches the focused
                    // control after the action runs.
                    e.Handled = true;
                    callOpenConfiguracao();
                } else if (e.Key == Key.F2)
                    callEfetivar();
                else if (biProsseguir.IsVisible && e.Key == Key.F3)
                    callProsseguirOrRetornar(true);
                else if (biRetornar.IsVisible && e.Key == Key.F4)
                    callProsseguirOrRetornar(false);
                else if (e.Key == Key.F5)
                    callClearForm();
                else if (e.Key == Key.F12)
                    callClose();
                else if (e.Key.Equals(Key.F8))
                    radioDevolvido.IsChecked = true;
                else if (e.Key.Equals(Key.F9))
                    radioVendido.IsChecked = true;
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        private void biEfetivar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                callEfetivar();
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        private void biProsseguir_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                callProsseguirOrRetornar(true);
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        private void biRetornar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                callProsseguirOrRetornar(false);
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                callClearForm();
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        private void biAdicionarMov_ItemClick(object sender, RoutedEventArgs e) {
            try {
                callAddMovToAcerto();
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        private void biRemoverMov_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                callRemoveMovFromAcerto();
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        private void biConfigurar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                callOpenConfiguracao();
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            AbrirNavegador.padrao("https://help.example/publico/post/como-configurar-e-usar-o-emprestimo/8532f7c8-6843-433e-acad-b2bdb151bc9f");
        }
        private void biFechar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                callClose();
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        #region .. Methods - Auxiliar ..
        /// <summary>
        /// Adding or removing movements needs an editable loan and the selection tab in front.
        /// Removal also passes checkAnyAcerto, so an empty settlement is rejected with a message
        /// instead of calling the business layer.
        /// </summary>
        private void validAddMov(bool checkAnyAcerto = false) {
            if (!selObj.CanEdit) throw new ExceptionFP("O movimento empréstimo não pode ser editado.");
            if (!tabItemSelecao.IsSelected) throw new ExceptionFP("Vá para guia de seleção para adicionar/remover movimentos.");
            if (checkAnyAcerto && !selObj.ListAcertos.Any()) throw new ExceptionFP("Não foram identificados acertos no empréstimo para remover.");
        }
        #endregion
        #endregion

        #region "..:: Methods Aux - Cliente_Search ::.."
        /// <summary>
        /// A client with code zero shows a blank box rather than "0", so an empty selection looks
        /// empty.
        /// </summary>
        private void fillCliente() {
            txtCliente.Text = selCliFor.Codigo.ToString();
            lblCliente__Nome.Label = selCliFor.Nome;
            if (selCliFor.Codigo.isZero()) txtCliente.Text = string.Empty;
        }
        /// <summary>
        /// Whatever the dialog leaves in selectedObject becomes the client, and fillCliente
        /// refreshes the box and name label from it.
        /// </summary>
        private void callSearchCliente(string start_filtro) {
            using (Cliente_SearchUI form = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTE, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS)) {
                form.ShowDialog();
                selCliFor = form.selectedObject;
                fillCliente();
            }
        }
        private void searchCliente_Click(object sender, RoutedEventArgs e) {
            try {
                callSearchCliente(txtCliente.DisplayText);
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        /// <summary>
        /// Typing a code and leaving the box loads that client. An empty box resets the selection
        /// to a new, empty client.
        /// </summary>
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e) {
            try {
                if (txtCliente.DisplayText.isNotEmpty())
                    selCliFor = Cli_ForBLL.get(txtCliente.getLongValue());
                else
                    selCliFor = new Cli_For();
                fillCliente();
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Down)
                callSearchCliente(txtCliente.DisplayText);
        }
        #endregion
        #region .. aba 1 - Selecao ..
        /// <summary>
        /// Moves focus to the client box before throwing, so the cursor sits where the missing
        /// value belongs. The date range is then checked by its own isValid.
        /// </summary>
        private void isValidBuscar() {
            if (selCliFor.Ide.isEmpty()) {
                txtCliente.Focus();
                throw new ExceptionFP("Selecione um cliente");
            }
            selDateRange.isValid();
        }
        /// <summary>
        /// A loan that can no longer be edited is not searched. The message reaches the status bar
        /// through the catch.
        /// </summary>
        private void btnBuscar_Click(object sender, RoutedEventArgs e) {
            try {
                if (selObj.CanEdit)
                    updateForSearch();
                else
                    throw new ExceptionFP("O movimento empréstimo não pode ser editado.");
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        /// <summary>
        /// Needs at least one selected row in the movement grid, because add and remove act on the
        /// selected rows' Ide values.
        /// </summary>
        private void validSelectedRow() {
            if (tblViewMovimento.Grid.GetSelectedRowHandles().Length.isZero())
                throw new ExceptionFP("Selecione um registro.");
        }
        #endregion
        #region "..:: Methods - gcMovimento ::.."
        /// <summary>
        /// Reads the filter controls into the fields before validating, because FetchRows
        /// reads only those fields and never the controls.
        /// </summary>
        public void updateForSearch() {
            // Copies the filter controls into fields first. The paged source calls FetchRows
            // later, once per page, and by then the controls may have changed.
            selDateRange = new DateRangeVr(txtSearch_DataIN.getDateTimeValue(), txtSearch_DataFN.getDateTimeValue());
            selTipoData = (DATA_FILTRO)cbxTipoData.getIntValue(false);
            selSeqMovSearch = txtSequencia.getIntValue();
            isValidBuscar();
            updateGrid();
            // Selects the first row after the new source is bound, so an add can follow without
            // clicking.
            gcMovimento.selectFirstItem();
        }
        public void updateGrid() {
            try {
                bStatus.Content = string.Empty;
                // A new InfiniteSource is built on every search; the one it replaces is disposed,
                // and a single Unloaded handler disposes the current one when the window unloads.
                var source = new InfiniteSource { ElementType = typeof(Movimento) };
                source.FetchRows += (o, e) => {
                    var result = FetchRows(e);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };
                // The grid is bound to the new source before the old one is disposed, so it is
                // never left holding a disposed source.
                gcMovimento.ItemsSource = source;
                infiniteSource?.Dispose();
                infiniteSource = source;
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        /// <summary>
        /// Each page request passes e.Skip as the offset together with the saved filters. A page
        /// whose row count equals the user's Linhas setting is treated as full, so more rows may
        /// follow. For example, with Linhas 50 a page of 50 rows triggers a request with Skip 50,
        /// and a page of 32 rows ends the paging.
        /// </summary>
        private FetchRowsResult FetchRows(FetchRowsEventArgs e) {
            var movements = MovimentoEmprestimoBLL.listMovimentoForAcerto(selTipoOperacao, selTipoData, selDateRange, selCliFor, selSeqMovSearch, customOrderBy(e), e.Skip);
            return new FetchRowsResult(movements.ToArray(), movements.Count == Login.get.User.Linhas, null);
        }
        /// <summary>
        /// Turns the grid's sort list into an ORDER BY fragment, mapping each property through
        /// MovimentoBLL.getCustomOrderByName. Sorting by two columns, the first ascending and the
        /// second descending, gives "&lt;first&gt; ASC, &lt;second&gt; DESC". With no sort it
        /// returns an empty string.
        /// </summary>
        private static string customOrderBy(FetchRowsEventArgs e) {
            if (e.SortOrder.Count() != 0) {
                string result = string.Empty;
                foreach (var item in e.SortOrder) {
                    string customOrderByNomeDaColuna = MovimentoBLL.getCustomOrderByName(item.PropertyName);
                    // A separator goes before the second and later columns only, so the result
                    // never starts with a comma.
                    string porVirgula = string.IsNullOrEmpty(result) ? string.Empty : ", ";
                    result += (item.Direction == System.ComponentModel.ListSortDirection.Ascending) ? porVirgula + customOrderByNomeDaColuna + " ASC" : porVirgula + customOrderByNomeDaColuna + " DESC";
                }
                return result;
            } else
                return string.Empty;
        }
        #endregion
        #region .. Methods - Auxiliar ..
        /// <summary>
        /// Opens the grade picker for the selected product, puts the chosen grade's code in the box
        /// and lets fillProduto validate it.
        /// </summary>
        private void callGradeProduto() {
            using (ProdutosUI_SearchGrade form = new ProdutosUI_SearchGrade(selProduto, false)) {
                bool? result = form.ShowDialog();
                selProduto = form.selProduto;
                txtCodProduto.EditValue = selProduto.SelectedGrade.Codigo.ToString();
                fillProduto();
            }
        }
        private void callVariacaoProduto(Produto produto) {
            // Opens the variation picker for selProduto. The chosen product replaces selProduto
            // and is refilled through fillProduto.
            using (VariacoesUISearch variacaoUI = new VariacoesUISearch(selProduto, new Guid())) {
                variacaoUI.ShowDialog();
                selProduto = variacaoUI.selProduto;
                txtCodProduto.EditValue = selProduto.Codigo;
                fillProduto();
            }
        }
        private void callSearchProduto(string start_filtro) {
            // A sale-side settlement (VENDA_SAIDA) opens the product search in ENTRADA mode. Any
            // other type opens it in SAIDA mode.
            var windowsProdSearch = selTipoOperacao.Equals(Entity.Operacao.TIPO.VENDA_SAIDA) ? Produto_Search_Config.WINDOWS_PROD_SEARCH.ENTRADA : Produto_Search_Config.WINDOWS_PROD_SEARCH.SAIDA;
            using (ProdutoSearchUI searchUI = new ProdutoSearchUI(start_filtro, superBuscaProdutoParameter, windowsProdSearch, false)) {
                searchUI.ShowDialog();
                selProduto = searchUI.selectedObject;
                txtCodProduto.EditValue = selProduto.Codigo.ToString();
                fillProduto();
            }
        }
        /// <summary>
        /// Rebuilds items from the loan and binds the grid to a copy sorted by Codigo_Ordenacao
        /// rather than to items itself. The lines it shows are the same objects that items holds.
        /// </summary>
        private void fillGridProdutos() {
            items = new ObservableCollection<MovimentoEmprestimoAcerto>(selObj.ListAcertos);
            gcProduto.ItemsSource = items.OrderBy(i => i.MovimentoProduto.Produto.Codigo_Ordenacao);
            gcProduto.RefreshData();
        }
        #endregion
        #region .. aba 2 - Produtos ..
        private void fillProduto() {
            // A grade product with no grade chosen is rejected after its base code is put back.
            // The message tells the user to press Up, which txtCodProduto_PreviewKeyDown maps to
            // the grade picker.
            if (selProduto.isGrade() && selProduto.SelectedGrade.Codigo.isEmpty()) {
                txtCodProduto.EditValue = selProduto.Codigo;
                throw new ExceptionFP("Produto de grade. Pressione seta para cima para escolher a grade.");
            }
            // A variant product opens the variation picker, and the picker's own fillProduto call
            // runs before the labels below are set from the final selection.
            if (selProduto.isVariante())
                callVariacaoProduto(selProduto);
            txtCodProduto.EditValue = selProduto.getCodigo.ToString();
            lblProdutoNome.Label = selProduto.getNome;
            // A product with an empty code leaves the box blank instead of showing an empty code
            // string.
            if (selProduto.Codigo.isEmpty()) txtCodProduto.EditValue = string.Empty;
        }
        /// <summary>
        /// Filters the product grid to the lines whose product code equals the selected one. With
        /// no product selected it shows every line, still sorted by Codigo_Ordenacao.
        /// </summary>
        private void callSearchProduto() {
            items = new ObservableCollection<MovimentoEmprestimoAcerto>(selObj.ListAcertos);
            if (selProduto.Codigo.isNotEmpty())
                gcProduto.ItemsSource = items.Where(i => i.MovimentoProduto.Produto.getCodigo.Equals(selProduto.getCodigo)).OrderBy(i => i.MovimentoProduto.Produto.Codigo_Ordenacao);
            else
                gcProduto.ItemsSource = items.OrderBy(i => i.MovimentoProduto.Produto.Codigo_Ordenacao);
            gcProduto.RefreshData();
        }
        #endregion
        #region "..:: Methods - gcProduto ::.."
        /// <summary>
        /// Validates typed quantities only on settlement lines. The value is parsed as a decimal,
        /// and a parse failure lands in the catch like a rule failure. isValidRow receives both the
        /// model property and the grid field name. On any failure the row edit is cancelled and the
        /// message shown, and otherwise the edit is committed immediately.
        /// </summary>
        private void tblViewProduto_ValidateCell(object sender, GridCellValidationEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                if (e.Row == null || !(e.Row is MovimentoEmprestimoAcerto)) return;
                decimal param = decimal.Parse(e.Value.ToString());
                string modelProperty = e.Cell.Property;
                string viewProperty = e.Column.FieldName;
                MovimentoEmprestimoAcertoBLL.isValidRow((e.Row as MovimentoEmprestimoAcerto), modelProperty, viewProperty, param);
                tblViewProduto.CommitEditing();
            } catch (Exception excep) {
                tblViewProduto.CancelRowEdit();
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        private void TblViewProduto_CellValueChanged(object sender, CellValueChangedEventArgs e) {
            // Recomputes the grid totals after each committed change so they match the edited
            // counts.
            gcProduto.UpdateTotalSummary();
        }
        /// <summary>
        /// Down opens the product search. Up looks up the typed code and opens the grade or
        /// variation picker. Return counts one unit of the typed product.
        /// </summary>
        private void txtCodProduto_PreviewKeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.Key.Equals(Key.Down))
                    callSearchProduto(txtCodProduto.Text);
                else if (e.Key.Equals(Key.Up)) {
                    selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodProduto.getStringValue());
                    if (selProduto.Ide.isNotEmpty()) {
                        if (selProduto.isGrade())
                            callGradeProduto();
                        else if (selProduto.isVariante())
                            callVariacaoProduto(selProduto);
                    } else
                        throw new ExceptionFP("Não foi possível encontrar um produto com esse código digitado");
                }
                else if (e.Key.Equals(Key.Return)) {
                    updateQtdeProduto();
                }
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        /// <summary>
        /// Scanner-style counting. The code is looked up, and nothing happens when the product is
        /// unknown or none of its lines is still pending. Otherwise the first line with the same
        /// product and grade and a pending total above zero gains one unit. For example, if the
        /// first matching line has 0 pending and the second has 3, the second line is incremented.
        /// </summary>
        private void updateQtdeProduto() {
            selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodProduto.getStringValue());
            fillProduto();
            if (selProduto.Ide.isEmpty() || items.Where(i => i.MovimentoProduto.Produto__Ide.Equals(selProduto.Ide) && i.TotalPendente.isGreaterThanZero()).ToList().isEmpty())
                return;
            var obj = items.First(i => i.MovimentoProduto.Produto__Ide.Equals(selProduto.Ide) && i.MovimentoProduto.ProdutoGrade__Ide.Equals(selProduto.SelectedGrade.Ide) && i.TotalPendente.isGreaterThanZero());
            // The radio buttons, also switched by F8 and F9, decide whether the unit counts as
            // returned or as sold.
            if (radioDevolvido.IsChecked.Value) obj.Devolvido += 1; else obj.Vendido += 1;
            gcProduto.RefreshData();
            // The box is emptied so the next code can be typed or scanned at once.
            txtCodProduto.Clear();
        }
        /// <summary>
        /// Leaving the box reloads the product from the typed code, or clears it when the box is
        /// empty. Both paths go through fillProduto so the grade and variant rules apply.
        /// </summary>
        private void txtCodProduto_LostFocus(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                if (txtCodProduto.DisplayText.isNotEmpty()) {
                    selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodProduto.DisplayText);
                    fillProduto();
                } else {
                    selProduto = new Produto();
                    fillProduto();
                }
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        private void txtSearchProduto_Click(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                callSearchProduto(txtCodProduto.DisplayText);
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        private void btnBuscarProduto_Click(object sender, RoutedEventArgs e) {
            try {
                callSearchProduto();
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        #endregion
        #region "..:: Methods Aux - Vendedor search ::.."
        /// <summary>
        /// An inactive employee is refused: the selection is reset and the boxes refilled, then the
        /// throw lands in this method's own catch, which refills again and shows the message.
        /// Either way, the boxes end up matching selFuncionario.
        /// </summary>
        private void verificaVendedor() {
            try {
                if (txtVendedor.DisplayText.isNotEmpty()) {
                    selFuncionario = FuncionarioBLL.get(txtVendedor.getIntValue());
                    if (selFuncionario.Inativo) {
                        selFuncionario = new Funcionario();
                        fillVendedor();
                        throw new ExceptionFP("Funcionário informado está inativo");
                    }
                } else
                    selFuncionario = new Funcionario();
                fillVendedor();
            } catch (Exception excep) {
                fillVendedor();
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        /// <summary>
        /// Blank when the employee has no Ide, unlike the client and operation boxes, which test
        /// the code.
        /// </summary>
        private void fillVendedor() {
            txtVendedor.EditValue = selFuncionario.Codigo.ToString();
            lblVendedor__Nome.Label = selFuncionario.Nome;
            if (selFuncionario.Ide.isEmpty()) txtVendedor.EditValue = string.Empty;
        }
        /// <summary>
        /// The dialog's selection always replaces the seller. Errors are rethrown, so the calling
        /// handler shows them.
        /// </summary>
        private void callSearchVendedor(string start_filtro) {
            try {
                using (FuncionarioUI_Search form = new FuncionarioUI_Search(start_filtro, true)) {
                    bool? result = form.ShowDialog();
                    selFuncionario = form.selectedObject;
                    fillVendedor();
                }
            } catch (Exception) {
                throw;
            }
        }
        private void txtVendedor_PreviewKeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.Key == Key.Down)
                    callSearchVendedor(txtVendedor.DisplayText);
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        private void txtVendedor_LostFocus(object sender, RoutedEventArgs e) {
            verificaVendedor();
        }
        private void searchVendedor_Click(object sender, RoutedEventArgs e) {
            try {
                callSearchVendedor(txtVendedor.DisplayText);
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        #endregion
        #region .. aba 3 - Efetivar ..
        #region "..:: Methods Aux - Operacao venda/compra search ::.."
        /// <summary>
        /// Operation code zero shows a blank box.
        /// </summary>
        private void fillOperacaoVendaCompra() {
            txtOperacao.EditValue = selOpVendaCompra.Codigo.ToString();
            lblOperacao__Nome.Label = selOpVendaCompra.Nome;
            if (selOpVendaCompra.Codigo.isZero()) txtOperacao.EditValue = string.Empty;
        }
        /// <summary>
        /// The search is limited to the settlement's side and to searchTipoOperacao (sale or
        /// purchase), passed to the dialog as their string descriptions.
        /// </summary>
        private void callSearchOperacaoVendaCompra(string start_filtro) {
            using (OperacaoSearchUI form = new OperacaoSearchUI(start_filtro, selTipoEntradaOuSaida.toStringDescription(), searchTipoOperacao.toStringDescription())) {
                bool? result = form.ShowDialog();
                selOpVendaCompra = form.selectedObject;
                fillOperacaoVendaCompra();
            }
        }
        private void searchOperacao_Click(object sender, RoutedEventArgs e) {
            callSearchOperacaoVendaCompra(txtOperacao.DisplayText);
        }
        private void txtOperacao_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Down)
                callSearchOperacaoVendaCompra(txtOperacao.DisplayText);
        }
        /// <summary>
        /// A typed code is accepted only as an operation of this side and of searchTipoOperacao. An
        /// empty box clears the operation.
        /// </summary>
        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e) {
            try {
                if (txtOperacao.DisplayText.isNotEmpty())
                    selOpVendaCompra = OperacaoBLL.getByTipo(txtOperacao.getIntValue(), selTipoEntradaOuSaida, searchTipoOperacao);
                else
                    selOpVendaCompra = new Operacao();
                fillOperacaoVendaCompra();
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        #endregion
        #region "..:: Methods Aux - Operacao devolucao search ::.."
        /// <summary>
        /// Operation code zero shows a blank box.
        /// </summary>
        private void fillOperacaoDevolucao() {
            txtOperacaoDevolucao.EditValue = selOpDevolucao.Codigo.ToString();
            lblOpDevolucao__Nome.Label = selOpDevolucao.Nome;
            if (selOpDevolucao.Codigo.isZero()) txtOperacaoDevolucao.EditValue = string.Empty;
        }
        private void callSearchOperacaoDevolucao(string start_filtro) {
            // Return operations belong to the opposite side: an entry settlement searches exits
            // and the other way round.
            string operacaoToStringDevolucaoEntradaSaida = selTipoEntradaOuSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.ENTRADA) ? OperacaoTipoEntradaSaidaEnumerator.SAIDA.toString() : OperacaoTipoEntradaSaidaEnumerator.ENTRADA.toString();
            using (OperacaoSearchUI form = new OperacaoSearchUI(start_filtro, operacaoToStringDevolucaoEntradaSaida, searchTipoOperacaoDevolucao.toStringDescription())) {
                bool? result = form.ShowDialog();
                selOpDevolucao = form.selectedObject;
                fillOperacaoDevolucao();
            }
        }
        private void searchOperacaoDevolucao_Click(object sender, RoutedEventArgs e) {
            callSearchOperacaoDevolucao(txtOperacaoDevolucao.DisplayText);
        }
        private void txtOperacaoDevolucao_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Down)
                callSearchOperacaoDevolucao(txtOperacaoDevolucao.DisplayText);
        }
        private void txtOperacaoDevolucao_LostFocus(object sender, RoutedEventArgs e) {
            try {
                // The same side inversion as callSearchOperacaoDevolucao, here as the enum value
                // that getByTipo takes.
                OperacaoTipoEntradaSaidaEnumerator operacaoToStringDevolucaoEntradaSaida = selTipoEntradaOuSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.ENTRADA) ? OperacaoTipoEntradaSaidaEnumerator.SAIDA : OperacaoTipoEntradaSaidaEnumerator.ENTRADA;
                if (txtOperacaoDevolucao.DisplayText.isNotEmpty())
                    selOpDevolucao = OperacaoBLL.getByTipo(txtOperacaoDevolucao.getIntValue(), operacaoToStringDevolucaoEntradaSaida, searchTipoOperacaoDevolucao);
                else
                    selOpDevolucao = new Operacao();
                fillOperacaoDevolucao();
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        #endregion
        /// <summary>
        /// The sale or purchase movement is shown in the window of its own side: the exit window
        /// for SAIDA and the entry window otherwise.
        /// </summary>
        private void openMovimentoVendaOuCompra() {
            if (selTipoEntradaOuSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.SAIDA)) {
                SaidaUI uI = new SaidaUI(MovimentoBLL.get(selObj.MovimentoVenda.Ide), false);
                uI.Show();
            } else {
                EntradaUI uI = new EntradaUI(MovimentoBLL.get(selObj.MovimentoVenda.Ide), false);
                uI.Show();
            }
        }
        private void btnAbrirVenda_Click(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                if (selObj.MovimentoVenda.Ide.isNotEmpty())
                    openMovimentoVendaOuCompra();
                else
                    throw new ExceptionFP("Necessário gerar a sequência do movimento de venda/compra para visualizá-lo.");
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        /// <summary>
        /// The return movement is on the opposite side, so the window choice is the reverse of
        /// openMovimentoVendaOuCompra.
        /// </summary>
        private void openMovimentoDevolucao() {
            if (selTipoEntradaOuSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.SAIDA)) {
                EntradaUI uI = new EntradaUI(MovimentoBLL.get(selObj.MovimentoDevolvido.Ide), false);
                uI.Show();
            } else {
                SaidaUI uI = new SaidaUI(MovimentoBLL.get(selObj.MovimentoDevolvido.Ide), false);
                uI.Show();
            }
        }
        private void btnAbrirDevolucao_Click(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                if (selObj.MovimentoDevolvido.Ide.isNotEmpty())
                    openMovimentoDevolucao();
                else
                    throw new ExceptionFP("Necessário gerar a sequência do movimento de devolução para visualizá-lo.");
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }

        /// <summary>
        /// Once either movement has been generated, the seller, the new settlement date and the
        /// grid quantities are locked.
        /// </summary>
        private void fillMovimentoGravado() {
            txtVendedor.IsEnabled = layDataNovoAcerto.IsEnabled = tblViewProduto.AllowEditing = false;
        }
        /// <summary>
        /// Generates the sale or purchase movement only once. Pending items first need a valid new
        /// date. The sequence label is read from selObj after the call, and the operation box is
        /// locked so the generated movement keeps its operation.
        /// </summary>
        private void callGerarVendaOuCompra() {
            if (selObj.MovimentoVenda.Ide.isEmpty()) {
                validDataAcerto();
                MovimentoEmprestimoBLL.genMovimentoByMovEmprestimo(selObj, selOpVendaCompra, selCliFor, selFuncionario, txtDataAcerto.toDateTime());
                lblSequenciaVenda.Label = selObj.MovimentoVenda.Sequencia;
                bStatus.Content = "Movimento de venda/compra salvo com sucesso.";
                txtOperacao.IsEnabled = false;
                fillMovimentoGravado();
            } else
                throw new ExceptionFP("A sequência do movimento de venda/compra já foi gerada.");
        }
        private void btnGerarSeqVenda_Click(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                callGerarVendaOuCompra();
            } catch (Exception excep) {
                // Focus goes to the operation box, which is usually what a failed generation
                // points at.
                txtOperacao.Focus();
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        /// <summary>
        /// Same flow as callGerarVendaOuCompra, using the return operation and the returned
        /// movement.
        /// </summary>
        private void callGerarDevolucao() {
            if (selObj.MovimentoDevolvido.Ide.isEmpty()) {
                validDataAcerto();
                MovimentoEmprestimoBLL.genMovimentoByMovEmprestimo(selObj, selOpDevolucao, selCliFor, selFuncionario, txtDataAcerto.toDateTime());
                lblSequenciaDevolucao.Label = selObj.MovimentoDevolvido.Sequencia;
                bStatus.Content = "Movimento de devolução salvo com sucesso.";
                txtOperacaoDevolucao.IsEnabled = false;
                fillMovimentoGravado();
            } else
                throw new ExceptionFP("A sequência do movimento de devolução já foi gerada.");
        }
        private void btnGerarSeqDevolucao_Click(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                callGerarDevolucao();
            } catch (Exception excep) {
                txtOperacaoDevolucao.Focus();
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        #endregion

        #region "..:: Methods - Others ::.."
        /// <summary>
        /// Asks for confirmation first when the current loan is not yet committed. Declining keeps
        /// everything.
        /// </summary>
        private void callClearForm() {
            if (resultMsgBox()) clearForm();
        }
        #region .. Methods - Auxiliar ..
        /// <summary>
        /// Resets the window to the first step: only the selection tab is usable, the wizard
        /// buttons are hidden, and every selection is replaced, since the fields would
        /// otherwise carry values from the last acerto. The operations come back from the
        /// configuration and focus is moved to the client box once layout is idle.
        /// </summary>
        private void clearForm() {
            bStatus.Content = string.Empty;
            // Guia seleção
            tabItemSelecao.Visibility = Visibility.Visible;
            // Brings the selection tab to the front and puts the date-type combo on its first
            // entry.
            tabAcertoEmprestimo.SelectedIndex = cbxTipoData.SelectedIndex = 0;
            // Guia produtos
            tabItemProdutos.IsEnabled = tabItemEfetivar.IsEnabled = biProsseguir.IsVisible = biRetornar.IsVisible = biEfetivar.IsVisible = biImprimir.IsVisible = false;
            // Guia efetivar
            txtOperacao.IsEnabled = txtOperacaoDevolucao.IsEnabled = layDataNovoAcerto.IsEnabled = lgCliFor.IsEnabled = tblViewProduto.AllowEditing = txtVendedor.IsEnabled = txtDataAcerto.IsEnabled = true;
            layDataNovoAcerto.Visibility = Visibility.Collapsed;
            // Selecionados estaticos
            selObj = new MovimentoEmprestimo();
            selFuncionario = new Funcionario();
            selCliFor = new Cli_For();
            // The operations come back to the configured defaults on every reset, after any manual
            // choice in the previous settlement.
            getOperacoesFromConfig();
            // The saved range gets default dates while the date boxes show today. The saved fields
            // only follow the boxes when updateForSearch runs.
            selDateRange = new DateRangeVr(Tool.getDefaultDateTime(), Tool.getDefaultDateTime());
            txtSearch_DataIN.EditValue = txtSearch_DataFN.EditValue = DateTime.Now.Date;
            selSeqMovSearch = 0;
            txtDataAcerto.Clear();

            txtSequencia.Clear();
            lblSequencia.Label = lblSequenciaDevolucao.Label = lblSequenciaVenda.Label = string.Empty;
            fillForm();
            clearGridViews();
            // Focus is deferred to ContextIdle so it runs after the reset layout has settled and
            // is not lost to the tab change.
            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => {
                txtCliente.Focus();
            }));
        }
        /// <summary>
        /// The movement grid gets a fresh empty collection, so old results disappear until the next
        /// search. items is then rebuilt from the new, empty loan by fillGridProdutos.
        /// </summary>
        private void clearGridViews() {
            items = new ObservableCollection<MovimentoEmprestimoAcerto>();
            gcMovimento.ItemsSource = items;
            gcMovimento.RefreshData();
            fillGridProdutos();
        }
        /// <summary>
        /// Starts from the exit-side values and overrides them all for ENTRADA. The title is only
        /// changed for the entry side.
        /// </summary>
        private void setupTipoOperacao() {
            selTipoOperacao = Entity.Operacao.TIPO.VENDA_SAIDA;
            lblOpVendaCompra.Label = "Venda";
            colVendido.Header = "Vendido";
            searchTipoOperacao = Entity.Operacao.TIPO.VENDA;
            searchTipoOperacaoDevolucao = Entity.Operacao.TIPO.ACERTO_EMPRESTIMO_ENTRADA;
            if (selTipoEntradaOuSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.ENTRADA)) {
                selTipoOperacao = Entity.Operacao.TIPO.COMPRA_ENTRADA;
                Title = "Acerto Empréstimo - Entrada";
                lblOpVendaCompra.Label = "Compra";
                colVendido.Header = "Comprado";
                searchTipoOperacao = Entity.Operacao.TIPO.COMPRA;
                searchTipoOperacaoDevolucao = Entity.Operacao.TIPO.ACERTO_EMPRESTIMO_SAIDA;
            }
        }
        private void getOperacoesFromConfig() {
            // The entry side loads the configured purchase and return-entry operations. Any other
            // type loads the sale and return-exit ones.
            if (selTipoOperacao.Equals(Entity.Operacao.TIPO.COMPRA_ENTRADA)) {
                selOpVendaCompra = OperacaoBLL.get(config.OperacaoEntradaCompra);
                selOpDevolucao = OperacaoBLL.get(config.OperacaoEntradaDevolucao);
            } else {
                selOpVendaCompra = OperacaoBLL.get(config.OperacaoSaidaVenda);
                selOpDevolucao = OperacaoBLL.get(config.OperacaoSaidaDevolucao);
            }
        }
        /// <summary>
        /// The loan's sequence label is set only when it is non-zero. clearForm has already blanked
        /// it.
        /// </summary>
        private void fillForm() {
            fillVendedor();
            fillCliente();
            fillOperacaoDevolucao();
            fillOperacaoVendaCompra();
            if (selObj.Sequencia.isNotZero()) lblSequencia.Label = selObj.Sequencia.ToString();
        }
        /// <summary>
        /// Shows a saved loan: the selection tab is hidden, the product tab opened and every
        /// selection taken from selObj, with editing locked. If the loan is not committed, efetivar
        /// stays available. Each operation box is enabled only when its side still has pending
        /// items, and the new-date area opens when anything is pending.
        /// </summary>
        public void fillEmprestimoEfetivado() {
            tabItemSelecao.Visibility = Visibility.Collapsed;
            tabItemProdutos.IsEnabled = tabItemProdutos.IsSelected = tabItemEfetivar.IsEnabled = biImprimir.IsVisible = true;
            biEfetivar.IsVisible = biRetornar.IsVisible = biProsseguir.IsVisible = txtOperacao.IsEnabled = txtOperacaoDevolucao.IsEnabled = false;
            fillGridProdutos();
            selFuncionario = selObj.UsuarioAcerto;
            fillVendedor();
            selOpDevolucao = selObj.MovimentoDevolvido.Operacao;
            selOpVendaCompra = selObj.MovimentoVenda.Operacao;
            fillOperacaoVendaCompra();
            fillOperacaoDevolucao();
            fillMovimentoGravado();
            setVisibilityOperacoesAndDataAcerto();
            lblSequencia.Label = selObj.Sequencia.ToString();
            // A zero sequence means that movement was not generated, so the label stays blank.
            lblSequenciaVenda.Label = (selObj.MovimentoVenda.Sequencia.isZero()) ? string.Empty : selObj.MovimentoVenda.Sequencia.ToString();
            lblSequenciaDevolucao.Label = (selObj.MovimentoDevolvido.Sequencia.isZero()) ? string.Empty : selObj.MovimentoDevolvido.Sequencia.ToString();
            if (!selObj.Efetivado) {
                biEfetivar.IsVisible = true;
                layDataNovoAcerto.IsEnabled = txtOperacao.IsEnabled = txtOperacaoDevolucao.IsEnabled = false;
                if (selObj.hasVendaPendente) txtOperacao.IsEnabled = true;
                if (selObj.hasDevolucaoPendente) txtOperacaoDevolucao.IsEnabled = true;
                if (selObj.hasAnyPendente && !selObj.Efetivado && (selObj.hasVendaPendente || selObj.hasDevolucaoPendente)) {
                    layDataNovoAcerto.Visibility = Visibility.Visible;
                    layDataNovoAcerto.IsEnabled = true;
                }
            }
        }
        #endregion
        #endregion

        #region "..:: Methods Aux - callProsseguirOrRetornar ::.."
        /// <summary>
        /// Collapses every optional section, then reopens them from the loan's lines. The sale
        /// group appears when anything was sold, the return group when anything was returned, and
        /// the new-date area while items are pending and the loan is uncommitted.
        /// </summary>
        private void setVisibilityOperacoesAndDataAcerto() {
            grpOpVenda.Visibility = grpOpDevolucao.Visibility = layDataNovoAcerto.Visibility = lygOperacoes.Visibility = btnOkNovoVencimento.Visibility = Visibility.Collapsed;
            lygVendedor.Visibility = Visibility.Visible;
            if (selObj.ListAcertosVendidos.Any()) {
                grpOpVenda.Visibility = lygOperacoes.Visibility = Visibility.Visible;
            }
            if (selObj.ListAcertosDevolvidos.Any()) {
                grpOpDevolucao.Visibility = lygOperacoes.Visibility = Visibility.Visible;
            }
            // Because hasAnyPendente also appears as an alternative inside the parentheses, this
            // holds exactly when something is pending and the loan is not committed.
            if (selObj.hasAnyPendente && !selObj.Efetivado && ((selObj.hasVendaPendente || selObj.hasDevolucaoPendente) || selObj.hasAnyPendente)) layDataNovoAcerto.Visibility = Visibility.Visible;
            // With nothing sold or returned but items still pending, only the due date can change.
            // For example, 5 units lent, 0 sold, 0 returned: efetivar and the seller are hidden,
            // and only the date confirmation button shows.
            if (!selObj.ListAcertosDevolvidos.Any() && !selObj.ListAcertosVendidos.Any() && !selObj.Efetivado && selObj.hasAnyPendente) {
                biEfetivar.IsVisible = false;
                lygVendedor.Visibility = Visibility.Collapsed;
                btnOkNovoVencimento.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// The business layer validates the loan first. Going forward locks the grid, opens the
        /// efetivar tab and lays out its sections. Going back unlocks the grid, returns to the
        /// product tab and clears the new date, so a fresh one must be entered.
        /// </summary>
        private void callProsseguirOrRetornar(bool enable) {
            MovimentoEmprestimoBLL.validEditEmprestimo(selObj);
            if(enable) {
                biProsseguir.IsVisible = tblViewProduto.AllowEditing = false;
                biRetornar.IsVisible = tabItemEfetivar.IsSelected = biEfetivar.IsVisible = tabItemEfetivar.IsEnabled = true;
                setVisibilityOperacoesAndDataAcerto();
            } else {
                biRetornar.IsVisible = tabItemEfetivar.IsSelected = biEfetivar.IsVisible = tabItemEfetivar.IsEnabled = false;
                biProsseguir.IsVisible = tabItemProdutos.IsSelected = tblViewProduto.AllowEditing = true;
                txtDataAcerto.Clear();
            }
        }
        /// <summary>
        /// Adds the selected grid rows by their Ide values. When this is the first time lines
        /// appear, the client filter is locked and the product tab and Prosseguir are enabled. The
        /// product tab is then brought to the front.
        /// </summary>
        private void callAddMovToAcerto() {

            bStatus.Content = string.Empty;
            validAddMov();
            validSelectedRow();
            MovimentoEmprestimoBLL.addMovToAcerto(selObj, gcMovimento.listGuidFromSelectedRows("Ide"));
            fillGridProdutos();
            if (items.Any() && !tabItemProdutos.IsEnabled) {
                lgCliFor.IsEnabled = false;
                tabItemProdutos.IsEnabled = true;
                biProsseguir.IsVisible = true;
            }
            tabItemProdutos.IsSelected = true;
            bStatus.Content = "Movimento(s) incluido(s) no acerto.";
        }
        /// <summary>
        /// Removes the selected rows' movements from the settlement. When no lines remain, the
        /// client is unlocked and the product tab and Prosseguir are disabled again. Otherwise the
        /// product tab is shown.
        /// </summary>
        private void callRemoveMovFromAcerto() {
            bStatus.Content = string.Empty;
            validAddMov(true);
            validSelectedRow();
            MovimentoEmprestimoBLL.delMovimentoFromAcerto(selObj, gcMovimento.listGuidFromSelectedRows("Ide"));
            items = new ObservableCollection<MovimentoEmprestimoAcerto>(selObj.ListAcertos);
            fillGridProdutos();

            if (!items.Any() && tabItemProdutos.IsEnabled) {
                lgCliFor.IsEnabled = true;
                tabItemProdutos.IsEnabled = false;
                biProsseguir.IsVisible = false;
            } else
                tabItemProdutos.IsSelected = true;
            bStatus.Content = "Movimento(s) removido(s) do acerto.";
        }
        #endregion

        #region "..:: Methods - callOpenConfiguracao ::.."
        /// <summary>
        /// The dialog's config replaces the current one. The operations are reloaded from it only
        /// while the loan is editable, so a saved loan keeps the operations it was generated with.
        /// </summary>
        private void callOpenConfiguracao() {
            using (AcertoEmprestimo_ConfigUI form = new AcertoEmprestimo_ConfigUI(selTipoOperacao)) {
                var result = form.ShowDialog();
                config = form.config;
                if(selObj.CanEdit) {
                    getOperacoesFromConfig();
                    fillOperacaoVendaCompra();
                    fillOperacaoDevolucao();
                }
            }
        }
        #endregion

        #region "..:: Methods - callClose ::.."
        private void callClose() {
            if (resultMsgBox()) Close();
        }
        #endregion

        #region "..:: Methods Aux - Others ::."
        /// <summary>
        /// Asks only when the loan is flagged NaoEfetivado, and continues only on Yes. In every
        /// other case it returns true without asking.
        /// </summary>
        private bool resultMsgBox() {
            if(selObj.NaoEfetivado)
                return !selObj.NaoEfetivado ? true : MessageBox.Show("O empréstimo atual ainda não foi efetivado. Deseja realmente fecha-lo?", string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Warning).Equals(MessageBoxResult.Yes);
            else
                return true;
        }
        /// <summary>
        /// Changing the shortcut fills the search start and end date boxes.
        /// </summary>
        private void cbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                Entity.Extensions.setDataEdits(cbShortcutData, txtSearch_DataIN, txtSearch_DataFN);
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        #endregion

        #region "..:: Methods Aux - callEfetivar ::."
        /// <summary>
        /// Applies only while items are pending. With no date, the efetivar tab and date area are
        /// opened and focused before throwing. A date before today is refused: with today on the
        /// 10th, a date on the 9th throws and the 10th passes.
        /// </summary>
        private void validDataAcerto() {
            /// Caso existir itens pendentes e sem a data do acerto, enviar para guia acerto para a digitação da data.
            if (selObj.hasAnyPendente && txtDataAcerto.getDateTimeValue().isDefaultDate()) {
                tabItemEfetivar.IsSelected = true;
                layDataNovoAcerto.Visibility = Visibility.Visible;
                base.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => {
                    txtDataAcerto.Focus();
                }));
                throw new ExceptionFP("Informe a data do novo acerto para os itens pendentes.");
            }
            if(selObj.hasAnyPendente && DateTime.Now.Date > txtDataAcerto.getDateTimeValue().Date) {
                base.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => {
                    txtDataAcerto.Focus();
                }));
                throw new ExceptionFP("A data não pode ser menor que a data atual.");
            }
        }
        /// <summary>
        /// Copies the seller, date and current grid lines into the loan, then commits through the
        /// business layer. The loan is reloaded by Ide so the screen shows what was stored, and
        /// fillEmprestimoEfetivado switches to the saved view.
        /// </summary>
        private void callEfetivar() {
            selObj.UsuarioAcerto = selFuncionario;
            selObj.DataAcerto = txtDataAcerto.toDateTime();
            selObj.ListAcertos = items.ToList();
            MovimentoEmprestimoBLL.efetivaEmprestimo(selObj);
            selObj = MovimentoEmprestimoBLL.get(selObj.Ide);
            fillEmprestimoEfetivado();
            bStatus.Content = "Movimento empréstimo efetivado com sucesso.";
        }
        #endregion

        #region .. Imprimir ..
        /// <summary>
        /// The summary report opens only when valPermissao approves the print permission for a copy
        /// of the logged-in user.
        /// </summary>
        private void printAcertoEmprestimo() {
            bStatus.Content = string.Empty;
            if (PermissionValidatorBLL.valPermissao(Tela.PermiteImprimirResumoEmprestimo, TipoPermissionEnumerator.Permitir, Login.get.copyUser)) {
                var frmMask = new AcertoEmprestimoRelatorioUIResult(selObj.Ide);
                frmMask.Show();
            }
        }
        private void biImprimir_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            try {
                printAcertoEmprestimo();
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        #endregion

        #region "..:: Methods Aux - Confirm alteração de dados para acertos pendentes ::."
        /// <summary>
        /// Sets the new settlement date both on every listed product line and on each parent
        /// movement once. For example, three lines from two movements give three product ids and
        /// two distinct movement ids.
        /// </summary>
        private void btnOkNovoVencimento_Click(object sender, RoutedEventArgs e) {
            bStatus.Content = string.Empty;
            try {
                MovimentoEmprestimoBLL.updateDataAcertoEmprestimoPendente(items.Select(i => i.MovimentoProduto.Ide).ToList(), txtDataAcerto.toDateTime());
                MovimentoBLL.updateDataAcertoEmprestimoPendente(items.Select(i => i.MovimentoProduto.Movimento__Ide).Distinct().ToList(), txtDataAcerto.toDateTime());
                bStatus.Content = "Datas de acerto alteradas com sucesso!";
            } catch (Exception excep) {
                bStatus.Content = excep.getExceptionMessage();
            }
        }
        #endregion

        private void tblViewProduto_KeyDown(object sender, KeyEventArgs e) {
            // Up on the first grid row sends focus back to the product code box, so typing can
            // continue without the mouse.
            if (!e.Key.Equals(Key.Up)) return;
            if (tblViewProduto.FocusedRowHandle.Equals(0))
                txtCodProduto.focusAndSelectAll();
        }
    }
}
