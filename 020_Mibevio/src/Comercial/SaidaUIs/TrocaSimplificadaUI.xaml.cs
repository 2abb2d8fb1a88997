/*
 * Runs a modal window that builds an exchange movement ("troca") against an existing sale passed
 * to the constructor, which can throw when the sale fails validation or a required return customer
 * is not chosen. Lines enter the exchange in two ways: by typing or searching product codes
 * (txtCodigo, fillItem, then addItem into MovimentoBLL.addTradeItem), or by finding a previous
 * sale by sequence or by filtered search and copying its selected lines
 * (addItemAndShowTrocaAvulsa). Three layout groups (start, movement search, manual exchange) share
 * one exchange grid, and each show* method first collapses everything, then reveals its own group
 * and ribbon buttons. The shared state is selObjTroca (the exchange being built), selProduto (the
 * product in the code field) and selMovimentoToAdd (the sale lines are drawn from). saveForm
 * persists selObjTroca only while the manual exchange group is visible and closes with
 * DialogResult true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using MibeVio.CRM;
using MibeVio.Estoque;
using MibeVio.Estoque.ProdutoUIs;
using MibeVio.Estoque.VarianteUIs;
using Entity;
using BLL;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Parameter;
using MibeVio.Configuracoes;
using DevExpress.Xpf.Core;
using Util;
using Util.CustomClasses;
using Util.Extensions;
using MibeVio.Configuracoes.OperacaoUIs;
using Util.Exceptions;
using DevExpress.Xpf.Editors;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class TrocaSimplificadaUI : ThemedWindow, IDisposable
    {
        #region "Variaveis"
        /// <summary>
        /// The exchange under construction: every added line goes here through
        /// MovimentoBLL.addTradeItem and saveForm persists it; fillForm replaces it with the stored
        /// exchange when the original sale already has one.
        /// </summary>
        public Movimento selObjTroca = new Movimento();
        /// <summary>
        /// The sale the exchange belongs to; its Efetivado flag blocks adding lines, opening the
        /// search screens and the confirm button.
        /// </summary>
        public Movimento objOriginal = new Movimento();
        /// <summary>
        /// Product currently shown in the code field; every lookup overwrites it and clearProduto
        /// resets it to an empty Produto.
        /// </summary>
        Produto selProduto;
        /// <summary>
        /// Stock quantity of selProduto at the login branch, loaded in fillItem and shown inside
        /// the code label.
        /// </summary>
        private decimal dcmEstoqueAtual = 0;
        /// <summary>
        /// Set after callSearchProduto fills the item so the LostFocus that follows the search
        /// dialog does not reload the product from the text; txtCodigo_LostFocus clears it again.
        /// </summary>
        private bool _handler = false;
        /// <summary>
        /// Default table from the caller; may be null, which fillForm checks before using it.
        /// </summary>
        private TabelaPreco tabelaPadraoPDV = new TabelaPreco();
        private List<TabelaPreco> selTabelaPreco;
        private Operacao OperacaoPadraoDevolucao = new Operacao();
        /// <summary>
        /// Composition of the current product when it is manufactured, otherwise an empty
        /// ProdutoComposicao; addItem passes it to addTradeItem and btnAlteraComposicao_Click may
        /// replace it with an edited copy.
        /// </summary>
        ProdutoComposicao selComposicao;
        private bool skipValidPermissao = false;
        /// <summary>
        /// Starts true so that a KeyUp reaching the window before any PreviewKeyDown inside it,
        /// such as the release of a key pressed in another window, is swallowed instead of firing a
        /// shortcut in ThemedWindow_KeyUp.
        /// </summary>
        private bool skipKeyUp = true;
        /// <summary>
        /// Holds the result of the last variant dialog; the key handlers open that dialog only
        /// while it is false and set it back to false after a successful choice.
        /// </summary>
        private bool isWindowClosing = false;
        /// <summary>
        /// Default customer id; a sale made to it triggers the mandatory customer choice in the
        /// constructor and is passed to changeClienteAndComissionadoTroca.
        /// </summary>
        private Guid clientePadraoIde = new Guid();
        /// <summary>
        /// Customer of the return, refreshed from compCliente in saveForm; when its Ide is empty
        /// the customer of selMovimentoToAdd is used instead.
        /// </summary>
        private Cli_For clienteDevolucao = new Cli_For();
        /// <summary>
        /// Results of the last super search, bound to grid by updateLinq.
        /// </summary>
        private List<Movimento> movs = new List<Movimento>();
        private Movimento selMovimento = new Movimento();
        /// <summary>
        /// Earlier sale picked in the search screens; its lines feed addItemAndShowTrocaAvulsa and
        /// its customer is the fallback in saveForm.
        /// </summary>
        private Movimento selMovimentoToAdd = new Movimento();
        /// <summary>
        /// Customer, branch and operation filters of the super search; selFilial starts as the
        /// login branch in the constructor.
        /// </summary>
        private Cli_For selCliente = new Cli_For();
        private Filial selFilial = new Filial();
        private Operacao selOperacao = new Operacao();
        /// <summary>
        /// Period and sequence copied from the search fields on every updateLinq call.
        /// </summary>
        private DateTime dataIN = Tool.getDefaultDateTime();
        private DateTime dataFN = Tool.getDefaultDateTime();
        private int sequencia = 0;
        /// <summary>
        /// Lines of selMovimentoToAdd that match the code/name filter;
        /// filterItemAddItemSelectedMovimento replaces the whole collection on each filter.
        /// </summary>
        public virtual ObservableCollection<Movimento_Produto> itemsInSelectedMovimento { get; set; } =
            new ObservableCollection<Movimento_Produto>();
        SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);
        /// <summary>
        /// User who authorised the last password-protected action in callExigeSenhaUser.
        /// </summary>
        private Funcionario userLiberou = new Funcionario();
        /// <summary>
        /// Parameterless delegate type used to dispatch TextEdit.SelectAll in the class focus
        /// handler.
        /// </summary>
        private delegate void SimpleDelegate();
        private static bool focusHandlerRegistered = false;
        #endregion
        #region "Eventos do Form"
        /// <summary>
        /// Order matters: the table list must be bound before fillForm selects a table in it, and
        /// fillForm must run before the exchange-group check because it may load an existing
        /// exchange. Exceptions from the customer dialog or the open-exchange validation propagate
        /// to the caller, so construction itself fails.
        /// </summary>
        public TrocaSimplificadaUI(Movimento obj, Operacao operacaoPadraoDev, Guid clientePadraoIde, bool isClienteDevolucaoObrigatorio, TabelaPreco tabela = null, bool mostrarCusto = false, bool skipValidPermissao = false, bool habilitarClienteComissionado1 = false, bool habilitarClienteComissionado2 = false, bool habilitarVendedor2 = false)
        {
            // The theme is applied before InitializeComponent so the controls are created with the
            // user's theme.
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            #region InitializeComponent
            this.InitializeComponent();
            // Hides every group and ribbon button, then leaves only the start group visible.
            collapseLayoutControlInicio();
            lycInicio.Visibility = Visibility.Visible;
            #endregion

            objOriginal = obj;
            // Commission clients and second seller are copied from the original sale; when
            // fillForm loads an existing exchange, selObjTroca is replaced and these values are
            // not carried over.
            selObjTroca.ClienteComissionado1 = Cli_ForBLL.get(obj.ClienteComissionado1__Ide);
            selObjTroca.ClienteComissionado2 = Cli_ForBLL.get(obj.ClienteComissionado2__Ide);
            selObjTroca.Vendedor2 = obj.Vendedor2;
            OperacaoPadraoDevolucao = operacaoPadraoDev;
            this.skipValidPermissao = skipValidPermissao;
            this.clientePadraoIde = clientePadraoIde;

            // A return customer is demanded only when the caller requires it and the sale was made
            // to the default customer; cancelling the dialog throws, so the window is never
            // opened.
            if (isClienteDevolucaoObrigatorio && obj.Cli_For__Ide.Equals(clientePadraoIde))
            {
                MibeVio.CRM.Cliente_SearchUI f = new MibeVio.CRM.Cliente_SearchUI(new Cli_For(), obj, false, false, Cli_For.TIPO.CLIENTE, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS, false);
                if (f.ShowDialog().Value)
                {
                    this.clienteDevolucao = f.selectedObject;
                    compCliente.Pessoa = this.clienteDevolucao;
                }
                else
                {
                    throw new Exception("Selecione um cliente");
                }
            }
            else
            {
                compCliente.Pessoa = obj.Cli_For;
            }
            // Runs after the customer choice and before any data loads; its exceptions leave the
            // constructor.
            MovimentoBLL.isValidOpenTroca(objOriginal, OperacaoPadraoDevolucao, skipValidPermissao);
            selProduto = new Produto();

            tabelaPadraoPDV = tabela;
            // The first argument is true only when the caller asked for cost prices and the
            // negative permission for hiding product cost allows it.
            selTabelaPreco = TabelaPrecoBLL.listAll(mostrarCusto && PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteVerPrecoDeCustoProduto, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, null), false, true, true);
            cbxTabela.ItemsSource = this.selTabelaPreco;
            cbxTabela.RefreshData();

            fieldVendedor.Funcionario = objOriginal.Vendedor;
            fieldVendedor2.fromFuncionarioForComissao(objOriginal.Vendedor2);
            // One permission check enables or disables both seller fields together.
            fieldVendedor.IsEnabled = fieldVendedor2.IsEnabled =
                PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteAlterarVendedorTrocaRapida, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, null);

            // If the loaded exchange already has lines, the window opens straight on the manual
            // exchange group instead of the start group.
            fillForm();
            if (objOriginal.Troca != null && objOriginal.Troca.ProdutosOnlyEntradaSaida.Any())
                showTrocaAvulsa();
            // The super search filters are pushed into their fields here, with the branch
            // defaulting to the login branch.
            selFilial = Login.get.Filial;
            fillOperacao();
            fillCliente();
            fillFilial();
            fillClienteComissao1();
            fillClienteComissao2();
            // Default search period is one month back to today, e.g. opening on 15 March gives 15
            // February to 15 March.
            txtSearch_DataIN.EditValue = DateTime.Now.Date.AddMonths(-1);
            txtSearch_DataFN.EditValue = DateTime.Now.Date;
            #region INIT Validacoes
            // Optional commission and second-seller groups are shown only when the caller enables
            // them.
            lgpClientesComissao1.Visibility = habilitarClienteComissionado1 ? Visibility.Visible : Visibility.Collapsed;
            lgpClientesComissao2.Visibility = habilitarClienteComissionado2 ? Visibility.Visible : Visibility.Collapsed;
            llyVendedor2.SetVisible(habilitarVendedor2);
            #endregion
            // The handler is registered for the TextEdit class, so it applies to every TextEdit in
            // the application, not only this window. It is registered only once per application
            // run. SelectAll is dispatched so it runs after the focus change finishes and
            // is not undone by the mouse click that gave focus.
            if (!focusHandlerRegistered)
            {
                focusHandlerRegistered = true;
                EventManager.RegisterClassHandler(typeof(TextEdit), UIElement.GotFocusEvent, new RoutedEventHandler(delegate (object s, RoutedEventArgs e) { var v = ((UIElement)s); v.Dispatcher.BeginInvoke(new SimpleDelegate(((TextEdit)s).SelectAll)); }));
            }
        }

        /// <summary>
        /// Empty body; implementing IDisposable only lets callers wrap the window in a using block.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Clearing the flag here lets the KeyUp of the same keystroke reach the shortcuts in
        /// ThemedWindow_KeyUp.
        /// </summary>
        private void DXRibbonWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.skipKeyUp = false;
        }

        /// <summary>
        /// Marks the dialog as cancelled before closing so the caller sees false from ShowDialog.
        /// </summary>
        private void callClose()
        {
            DialogResult = false;
            Close();
        }
        #endregion
        #region "Metodos Gerais"
        /// <summary>
        /// Shared reset for every screen switch: clears the status bar, collapses all groups and
        /// the exchange grid, and hides the ribbon buttons; each show* method then reveals only
        /// what it needs.
        /// </summary>
        private void collapseLayoutControlInicio()
        {
            bStatus.Content = string.Empty;
            lycBuscaMovimento.Visibility = lycTrocaAvulsa.Visibility = gridTroca.Visibility = lycInicio.Visibility = Visibility.Collapsed;
            hideButtons();
        }
        private void hideButtons()
        {
            biConfirmar.IsVisible = biBuscar.IsVisible = biBuscarMovimento.IsVisible = biSuperBusca.IsVisible = biSelecionarMovimento.IsVisible = biAdicionarItem.IsVisible = rpgSelecionar.IsVisible = false;
        }
        private void showInicio()
        {
            try
            {
                collapseLayoutControlInicio();
                lycInicio.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        private void biInicio_ItemClick(object sender, ItemClickEventArgs e)
        {
            showInicio();
        }
        #endregion
        #region "Eventos do ribbon"
        /// <summary>
        /// Keeps the exchange seller in sync with the field; a seller with a preferred second
        /// seller also overwrites the second seller field with a light lookup of that employee.
        /// </summary>
        private void fieldVendedor_FuncionarioChanged()
        {
            selObjTroca.Vendedor = fieldVendedor.Funcionario;
            if (fieldVendedor.Funcionario.Vendedor2Preferencial__Ide.isNotEmpty())
                fieldVendedor2.Funcionario = FuncionarioBLL.getLight(fieldVendedor.Funcionario.Vendedor2Preferencial__Ide);
        }

        private void fieldVendedor2_FuncionarioChanged() => selObjTroca.Vendedor2 = fieldVendedor2.toFuncionarioForComissao();
        #endregion
        #region "Dados do form"
        /// <summary>
        /// Either loads the stored exchange of the original sale and shows its lines, or starts a
        /// new one from the login branch, default return operation, original customer, login user
        /// and the user's preferred second seller (an empty view model when there is none). It then
        /// picks the price table and sets the confirm and item-entry permissions.
        /// </summary>
        private void fillForm()
        {
            if (objOriginal.Troca__Ide.isNotEmpty())
            {
                selObjTroca = MovimentoBLL.get(objOriginal.Troca__Ide);
                fillListProdutos();
            }
            else
            {
                selObjTroca.initMovimentoForTroca(Login.get.copyFilial, OperacaoPadraoDevolucao, objOriginal.Cli_For, Login.get.copyUser, Login.get.User.Vendedor2Preferencial__Ide.isNotEmpty() ? FuncionarioBLL.getVendedorForComissao(Login.get.User.Vendedor2Preferencial__Ide) : new Entity.Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel());
            }
            // The customer's mandatory table wins over the PDV default and locks the combo so it
            // cannot be changed.
            if (objOriginal.Cli_For.Tabela_Obrigatoria.Ide.isNotEmpty())
            {
                cbxTabela.SelectedItem = this.selTabelaPreco.FirstOrDefault(i => i.Ide.Equals(objOriginal.Cli_For.Tabela_Obrigatoria.Ide));
                cbxTabela.IsEnabled = false;
            }
            else if (tabelaPadraoPDV != null)
            {
                cbxTabela.SelectedItem = this.selTabelaPreco.Find(i => i.Ide.Equals(tabelaPadraoPDV.Ide));
            }

            // An already effective sale cannot be confirmed again.
            biConfirmar.IsEnabled = !objOriginal.Efetivado;

            // The condition reads as (permission || skipValidPermissao) ? Visible : Collapsed, so
            // skipping permission checks always shows the item entry group.
            lygItemAdd.Visibility = PermissionValidatorBLL.valPermissaoBool(Tela.TrocaAvulsa, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) || skipValidPermissao ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion
        #region "Eventos Mov."
        #region "Produto"

        /// <summary>
        /// Opens the product search seeded with the typed text and the selected table Ide, takes
        /// its selection and fills the item fields. _handler is set so the focus loss caused by the
        /// dialog does not reload the product. A missing table or an empty selection ends in the
        /// catch and shows the message in the status bar.
        /// </summary>
        private void callSearchProduto()
        {
            try
            {
                bStatus.Content = string.Empty;
                using (ProdutoSearchUI f = new ProdutoSearchUI(txtCodigo.DisplayText, superBuscaProdutoParameter, Entity.Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.VENDA_RAPIDA, false, cbxTabela.toObj<TabelaPreco>().Ide))
                {
                    f.ShowDialog();
                    selProduto = f.selectedObject;
                    txtCodigo.EditValue = selProduto.getCodigo_PadraoFilial.ToString();

                    fillItem();
                    _handler = true;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Each key release first reloads selProduto from the typed text. Down opens the search, Up
        /// resolves grade or variant products through their dialogs, and Return either ignores an
        /// empty entry, opens those dialogs, or adds the item through callAddItem.
        /// </summary>
        private void txtCodigo_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodigo.getStringValue());
                if (e.Key.Equals(Key.Down))
                {
                    callSearchProduto();
                }
                else if (e.Key.Equals(Key.Up))
                {
                    if (selProduto.Ide.isNotEmpty())
                    {
                        // Grade products always go through the grade dialog; variants open their
                        // dialog only when no variant choice is pending.
                        if (selProduto.isGrade())
                            callGradeProduto();
                        else if (selProduto.isVariante() && !isWindowClosing)
                        {
                            var retorno = callVariacaoProduto(selProduto);
                            if (!retorno)
                                throw new ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");

                            isWindowClosing = false;
                        }
                    }
                    else
                        throw new Exception("Não foi possível encontrar um produto com esse código digitado");
                }
                else if (e.Key.Equals(Key.Return))
                {
                    // Nothing typed that matches anything: Return is ignored without a message.
                    if (selProduto.Ide.isEmpty() && selProduto.Codigo.isEmpty()) return;

                    if (selProduto.isGrade())
                        callGradeProduto();
                    else if (selProduto.isVariante() && !isWindowClosing)
                    {
                        if (callVariacaoProduto(selProduto).Equals(false))
                            throw new ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");
                        isWindowClosing = false;
                    }
                    else if (selProduto.Ide.isNotEmpty())
                        callAddItem();
                    else if (txtCodigo.getStringValue().isNotEmpty())
                        callAddItem();
                    else throw new Exception("Não foi possível encontrar um produto com esse código digitado");
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// A leading "*" only looks up and fills the product and moves focus to quantity so it can
        /// be changed before adding; without it the product is looked up, filled with quantity 1 at
        /// table price and added immediately. Example: "*123" fills product 123 and waits; "123"
        /// adds one unit of it.
        /// </summary>
        private void callAddItem()
        {
            try
            {
                bStatus.Content = string.Empty;
                if (txtCodigo.DisplayText.isNotEmpty())
                {
                    var procurar = txtCodigo.DisplayText;
                    // Reading the first character is safe because the enclosing check guarantees
                    // non-empty text.
                    if (procurar.Substring(0, 1).Equals("*"))
                    {
                        procurar = procurar.Substring(1);

                        //Faz a busca por codigo
                        selProduto = ProdutoBLL.getAllCodigoForMovimento(procurar);
                        fillItem();
                        txtCodigo.EditValue = procurar;
                        txtQtde.Focus();
                    }
                    else
                    {
                        selProduto = ProdutoBLL.getAllCodigoForMovimento(procurar);
                        fillItem();
                        addItem();
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Looks the product up again from the code field, refuses an unknown code, then shows the
        /// grade dialog and takes its product whatever the dialog result, putting the chosen grade
        /// code into the field before filling the item.
        /// </summary>
        private void callGradeProduto()
        {
            try
            {
                bStatus.Content = string.Empty;
                selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodigo.getStringValue());
                if (selProduto.Ide.isEmpty()) throw new ExceptionFP("Não foi possível identificar o produto selecionado.");

                using (ProdutosUI_SearchGrade f = new ProdutosUI_SearchGrade(selProduto))
                {
                    var retorno = f.ShowDialog();
                    selProduto = f.selProduto;
                    txtCodigo.Text = selProduto.SelectedGrade.Codigo.ToString();

                    fillItem();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Returns the dialog result: false clears the code field and leaves selProduto as it was;
        /// true replaces selProduto with the chosen variant and shows its code. The dialog reads
        /// selProduto and needs a selected price table for its Ide.
        /// </summary>
        private bool callVariacaoProduto(Produto produto)
        {
            using (VariacoesUISearch f = new VariacoesUISearch(selProduto, ((TabelaPreco)this.cbxTabela.SelectedItem).Ide))
            {
                this.isWindowClosing = f.ShowDialog().Value;
                if (!this.isWindowClosing)
                {
                    txtCodigo.Text = string.Empty;
                    return this.isWindowClosing;
                }
                selProduto = f.selProduto;
                txtCodigo.EditValue = selProduto.Codigo;
            }
            return this.isWindowClosing;
        }
        /// <summary>
        /// Reloads the product from the field on focus loss, or clears the item when the field is
        /// empty; the first focus loss after a search is skipped because that search already filled
        /// the item.
        /// </summary>
        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;

                if (_handler)
                {
                    _handler = false;
                    return;
                }

                if (txtCodigo.DisplayText.isNotEmpty())
                {
                    selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodigo.DisplayText);
                    fillItem();
                }
                else
                {
                    selProduto = new Produto();
                    fillItem();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }

        }

        private void searchCodigo_Click(object sender, RoutedEventArgs e)
        {
            callSearchProduto();
        }
        #endregion
        /// <summary>
        /// Validates the product before showing it: a table must be selected, a grade product needs
        /// a chosen grade, and a product still marked as variant must first go through the variant
        /// dialog. It then shows code, name, quantity 1, table price, total, stock and the
        /// composition button; an empty code resets all item fields. Errors only reach the status
        /// bar, so callers continue after a failed fill.
        /// </summary>
        private void fillItem()
        {
            try
            {
                bStatus.Content = string.Empty;
                if (selProduto.Codigo.isNotEmpty())
                {
                    if (cbxTabela.SelectedItem == null)
                        throw new ExceptionFP("Selecione uma tabela de preço");
                    //se for um produto de grade e nao tiver selecionado uma grade exibe um erro
                    if (selProduto.isGrade() && selProduto.SelectedGrade.Codigo.isEmpty())
                        throw new ExceptionFP("Produto de grade. Pressione seta para cima para escolher a grade.");

                    if (selProduto.isVariante())
                        throw new ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");

                    this.txtCodigo.EditValue = this.selProduto.getCodigo_PadraoFilial;
                    this.lblProduto__Nome.Label = this.selProduto.getNome;
                    TabelaPreco tabela = (TabelaPreco)this.cbxTabela.SelectedItem;
                    this.txtQtde.EditValue = "1";
                    // Unit price comes from the selected table and is shown with the "n" format,
                    // e.g. 12.5 shows as 12.50 in a two-decimal culture.
                    decimal prcTabela = selProduto.getPrecoTabela(tabela, true);
                    this.txtValor_Unit.EditValue = prcTabela.ToString("n");
                    // With quantity fixed at 1 the total equals the unit price, so it is copied
                    // from the unit field's display text.
                    this.txtValor_Total.EditValue = this.txtValor_Unit.DisplayText;
                    this.txtValor_Total.EditValue = this.txtValor_Total.DisplayText;
                    this.txtCodigo.SelectAll();

                    // Stock is read for the login branch, not for the branch chosen in the search
                    // filters.
                    dcmEstoqueAtual = Estoque_AtualBLL.getEstoque__Qtde(Login.get.Filial.Codigo, selProduto);
                    txtQtde.Mask = selProduto.getMaskQtde;
                    // Example: stock 5 with an integer mask shows "Código [5]".
                    lblCodigo.Label = "Código [" + this.dcmEstoqueAtual.ToString(selProduto.getMaskQtde) + "]";

                    if (selProduto.Fabricado)
                    {
                        this.selComposicao = ProdutoComposicaoBLL.getByProdutoToLight(selProduto.Ide);
                        // Composition changes are offered only when the composition does not
                        // decrease stock and allows alteration.
                        if (this.selComposicao.BaixarEstoque == false && this.selComposicao.AlterarComposicao == true)
                            this.btnAlteraComposicao.Visibility = Visibility.Visible;
                        else
                            this.btnAlteraComposicao.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        this.selComposicao = new ProdutoComposicao();
                        this.btnAlteraComposicao.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    // Empty product: integer quantity mask and zeroed fields.
                    this.txtQtde.Mask = "f0";
                    this.txtQtde.EditValue = "0";
                    this.txtValor_Unit.EditValue = "0";
                    this.txtValor_Total.EditValue = "0";
                    this.lblProduto__Nome.Label = string.Empty;
                    this.txtCodigo.EditValue = string.Empty;
                    this.lblCodigo.Label = "Código";
                }

                // The unit price stays editable in both branches so the user can override the
                // table price.
                txtValor_Unit.IsEnabled = true;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Total is quantity times unit price and is computed only while a code is present, e.g. 3
        /// × 12.50 gives 37.50.
        /// </summary>
        private void fillItemCalculate()
        {
            if (txtCodigo.DisplayText.isNotEmpty())
                this.txtValor_Total.Text = (txtQtde.getDecimalValue() * txtValor_Unit.getDecimalValue()).ToString("n");
        }

        private void txtQtde_LostFocus(object sender, RoutedEventArgs e)
        {
            fillItemCalculate();
        }
        private void txtPreco_Unit_LostFocus(object sender, RoutedEventArgs e)
        {
            fillItemCalculate();
        }
        /// <summary>
        /// Return adds the item, first resolving a variant that has no pending choice; any other
        /// key updates the total as the quantity is typed.
        /// </summary>
        private void txtQtde_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
                try
                {
                    if (selProduto.isVariante() && !isWindowClosing)
                    {
                        var retorno = callVariacaoProduto(selProduto);
                        if (!retorno)
                            throw new ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");

                        isWindowClosing = false;
                    }
                    addItem();
                }
                catch (Exception ex)
                {
                    bStatus.Content = ex.getExceptionMessage();
                }
            }
            else
                fillItemCalculate();
        }
        /// <summary>
        /// Return on the unit price adds the item directly; other keys keep the total current.
        /// </summary>
        private void txtValor_Unit_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                addItem();
            else
                fillItemCalculate();
        }
        /// <summary>
        /// Uses the empty branch of fillItem to reset the entry fields after an item is added.
        /// </summary>
        private void clearProduto()
        {
            selProduto = new Produto();
            fillItem();
            bStatus.Content = string.Empty;
            btnAlteraComposicao.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Totals are recalculated on the exchange itself and shown formatted; saveForm later reads
        /// the total back from this label.
        /// </summary>
        private void calcTotalNota()
        {
            selObjTroca.calcTotais();
            lblTotal_Final.Label = selObjTroca.Total_Final.ToString("n");
        }
        /// <summary>
        /// Rebinds the grid to the exchange's entry/exit lines and refreshes the total; called
        /// after every add and cancel.
        /// </summary>
        private void fillListProdutos()
        {
            gridControl.DataContext = selObjTroca.ProdutosOnlyEntradaSaida;
            gridControl.RefreshData();
            calcTotalNota();
        }
        /// <summary>
        /// Finds the double-clicked line in the exchange's full product list by its Ide; First
        /// throws when it is missing and the message goes to the status bar. The composition window
        /// is opened with Show, so it is modeless and its result is not read.
        /// </summary>
        private void callConsultaInsumos()
        {
            try
            {
                bStatus.Content = string.Empty;
                gridControl.validSelectedRow();
                Movimento_Produto movProduto = selObjTroca.Produtos.Where(e => e.Ide.Equals(gridControl.getStringValueFromSelectedItem("Ide").toGuid())).First();
                if (movProduto.Composicao != null && movProduto.Composicao.Ide.isNotEmpty())
                {
                    Venda_RapidaUI_AlteraComposicao f = new Venda_RapidaUI_AlteraComposicao(movProduto.Composicao, false, selObjTroca, movProduto.Valor_Total);
                    f.Show();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Adds the current product with the quantity and unit price typed in the fields. An
        /// effective original sale and a failed password check both throw before addTradeItem, so
        /// nothing is added. On success the grid and total refresh, the entry fields clear and
        /// focus returns to the code field for the next item.
        /// </summary>
        private void addItem()
        {
            try
            {
                objOriginal.isEfetivadoThrow();
                bStatus.Content = string.Empty;
                TabelaPreco tabela = (TabelaPreco)cbxTabela.SelectedItem;
                // The password step runs only for products that require it and when the negative
                // permission for releasing them applies.
                if (selProduto.ExigeSenha && PermissionValidatorBLL.valPermissaoNegativaObrigatoriedadeBool(Tela.LiberarProdutoComSenha, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                    callExigeSenhaUser(Tela.LiberarProdutoComSenha);
                MovimentoBLL.addTradeItem(this.selObjTroca, this.selProduto, this.selObjTroca.Vendedor, this.txtQtde.getDecimalValue(), this.txtValor_Unit.getDecimalValue(), tabela, this.selComposicao, 0, selObjTroca.Vendedor2);
                fillListProdutos();
                clearProduto();
                txtCodigo.Focus();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Shows the authorisation dialog modally and records the user it returns even when
        /// validation fails; an unvalidated result throws, stopping the calling action.
        /// </summary>
        public void callExigeSenhaUser(Tela telaPermissao, bool validaPermissaoNegativa = false)
        {
            Venda_RapidaUI_ExigeSenhaUser f = new Venda_RapidaUI_ExigeSenhaUser(telaPermissao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, validaPermissaoNegativa);
            f.ShowDialog();
            this.userLiberou = f.userLiberou;
            if (!f.blnValidado) throw new ExceptionFP("Este usuário não pode executar essa função.");
        }


        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            addItem();
        }
        private void btnRemoveProduto_Click(object sender, RoutedEventArgs e)
        {
            callRemoveProduto();
        }

        private void callRemoveProduto()
        {
            using (Popup_Remove fs = new Popup_Remove(false))
            {
                if (fs.ShowDialog().Value)
                {
                    // remove totalmente
                    if (fs.Linha.isZero())
                    {
                        foreach (var item in selObjTroca.ProdutosOnlyEntradaSaida)
                            MovimentoBLL.cancelaItem(selObjTroca, item, Login.get.copyUser, Tela.Saida, false, Movimento_Produto.TIPO.TROCA, new Guid(), true);
                    }
                    else if (fs.Linha <= selObjTroca.ProdutosOnlyEntradaSaida.Count)  // indica a reducao das linhas na grid
                    {
                        // When no line carries that number an empty Movimento_Produto is passed to
                        // cancelaItem instead of null.
                        Movimento_Produto item = selObjTroca.ProdutosOnlyEntradaSaida.FirstOrDefault(i => i.Linha.Equals(fs.Linha)) ?? new Movimento_Produto();
                        MovimentoBLL.cancelaItem(selObjTroca, item, Login.get.copyUser, Tela.Saida, false, Movimento_Produto.TIPO.TROCA, new Guid(), true);
                    }
                    fillListProdutos();
                    txtCodigo.Focus();
                }
            }
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            saveForm();
        }
        /// <summary>
        /// The dialog edits a deep copy, so the composition changes only when the dialog is
        /// confirmed; the current total is passed with it. Focus then returns to quantity so the
        /// item can be added with the edited composition.
        /// </summary>
        private void btnAlteraComposicao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                Venda_RapidaUI_AlteraComposicao f = new Venda_RapidaUI_AlteraComposicao(DeepCopyByExpressionTrees.deepCloneByExpressionTree(this.selComposicao), true, this.selObjTroca, txtValor_Total.getDecimalValue());
                if (f.ShowDialog().Value)
                {
                    this.selComposicao = f.selProdutoComposicao;
                    txtQtde.Focus();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            callConsultaInsumos();
        }
        #endregion
        #region "Salvar"
        /// <summary>
        /// Saves only while the manual exchange group is visible; F2 or confirm on other screens
        /// does nothing. It sets the customer, validates, stamps table, date, total, operation type
        /// and Ide, then stores the exchange through saveTransaction and keeps the returned object.
        /// Any exception leaves the window open with the message in the status bar.
        /// </summary>
        private void saveForm()
        {
            try
            {
                if (this.lycTrocaAvulsa.Visibility.Equals(Visibility.Visible))
                {
                    bStatus.Content = "Aguarde salvando...";
                    clienteDevolucao = compCliente.Pessoa;
                    // An empty return customer falls back to the customer of the sale picked in
                    // the search.
                    MovimentoBLL.changeClienteMovimento(selObjTroca, clienteDevolucao.Ide.isEmpty() ? selMovimentoToAdd.Cli_For : clienteDevolucao, false, false, false, false, 9);
                    MovimentoBLL.validSaveTroca(objOriginal, (TabelaPreco)cbxTabela.SelectedItem);
                    // No selected table stores an empty TabelaPreco rather than null.
                    selObjTroca.TabelaPreco = (TabelaPreco)cbxTabela.SelectedItem ?? new TabelaPreco();
                    selObjTroca.Data = DateTime.Now;
                    // The total is parsed back from the label text last written by calcTotalNota.
                    selObjTroca.Total_Final = lblTotal_Final.Label.ToString().toDecimal();
                    selObjTroca.Tipo_Operacao = selObjTroca.Operacao.Tipo;
                    // A new exchange receives a fresh Guid here; a loaded one keeps its Ide.
                    selObjTroca.Ide = selObjTroca.Ide.genGuidIfEmpty();
                    selObjTroca = MovimentoBLL.saveTransaction(selObjTroca, true, false, true, Movimento.LIBERAR_MOVIMENTO.VENDA_OK, false, false, objOriginal.Efetivado);
                    bStatus.Content = "Gravado com sucesso!";
                    DialogResult = true;
                    Close();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region "Eventos Busca Movimento"
        /// <summary>
        /// Common base for both search screens: clears the sequence, refuses when the original sale
        /// is effective, and shows the search container and exchange grid with every search
        /// subgroup hidden for the caller to reveal.
        /// </summary>
        private void showBuscaMovimento()
        {
            bStatus.Content = string.Empty;
            txtSequencia.EditValue = string.Empty;
            objOriginal.isEfetivadoThrow();
            collapseLayoutControlInicio();
            lycBuscaMovimento.Visibility = gridTroca.Visibility = Visibility.Visible;
            this.lygSuperBusca.Visibility = this.lygGridControlSuperBusca.Visibility = this.lygBuscaRapida.Visibility = this.lygSelectedMovimento.Visibility = Visibility.Collapsed;
        }
        private void showSuperBusca()
        {
            try
            {
                showBuscaMovimento();
                biBuscar.IsVisible = biSelecionarMovimento.IsVisible = true;
                lygSuperBusca.Visibility = lygGridControlSuperBusca.Visibility = Visibility.Visible;
                // Focus is dispatched at Background priority so it runs after the layout pass that
                // makes the newly shown field focusable.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => { txtFilial_Codigo.Focus(); }));
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Quick search by sequence; only the super search button is offered from here.
        /// </summary>
        private void showBuscaRapida()
        {
            try
            {
                showBuscaMovimento();
                biSuperBusca.IsVisible = true;
                lygBuscaRapida.Visibility = Visibility.Visible;
                txtSequencia.Focus();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnBuscarMovimento_Click(object sender, EventArgs e)
        {
            showBuscaRapida();
        }

        /// <summary>
        /// Switches only when the search screen is not open or a sale has already been chosen in
        /// it, so F8 in the middle of a search before choosing a sale does nothing. Confirm and
        /// search buttons are hidden when the original sale is effective.
        /// </summary>
        private void showTrocaAvulsa()
        {
            try
            {
                bStatus.Content = string.Empty;
                if (lycBuscaMovimento.Visibility.Equals(Visibility.Collapsed) || lygSelectedMovimento.Visibility.Equals(Visibility.Visible))
                {
                    collapseLayoutControlInicio();
                    lycTrocaAvulsa.Visibility = gridTroca.Visibility = Visibility.Visible;
                    biConfirmar.IsVisible = biBuscarMovimento.IsVisible = !objOriginal.Efetivado;
                    fieldVendedor.txtFuncionario.Focus();
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void btnTrocaAvulsa_Click(object sender, EventArgs e)
        {
            showTrocaAvulsa();
        }

        private void biFechar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                callClose();

            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void biBuscarMovimento_ItemClick(object sender, ItemClickEventArgs e)
        {
            showBuscaRapida();
        }

        private void biConfirmar_ItemClick(object sender, ItemClickEventArgs e)
        {
            saveForm();
        }
        /// <summary>
        /// Reads period and sequence from the fields and lists movements with products filtered by
        /// branch code, customer Ide and operation code, then binds them and selects the first row.
        /// </summary>
        public void updateLinq()
        {
            string isSelected = 'S'.ToString();
            Movimento.TIPO_BUSCA_MOVIMENTO tipoBuscaMovimento = Movimento.TIPO_BUSCA_MOVIMENTO.PORTIPOEPERIODO;
            dataIN = txtSearch_DataIN.getDateTimeValue();
            dataFN = txtSearch_DataFN.getDateTimeValue();
            sequencia = txtSearch_Seq.getIntValue();
            this.movs = MovimentoBLL.listMovimentosComProdutos(this.dataIN, this.dataFN, isSelected, tipoBuscaMovimento, this.selFilial.Codigo, this.selCliente.Ide, this.selOperacao.Codigo, true, this.sequencia);
            this.grid.ItemsSource = this.movs;
            this.grid.RefreshData();
            grid.selectFirstItem();
        }
        /// <summary>
        /// Dates are required only when no sequence is given. Example: sequence 0 with a start date
        /// after the end date fails; sequence 42 skips all date checks.
        /// </summary>
        private void validForm()
        {
            if (txtSearch_Seq.getIntValue().isZero())
            {
                if (txtSearch_DataIN.getDateTimeValue().isDefaultDate()) throw new ExceptionFP("Data inicial é obrigatória.");
                if (txtSearch_DataFN.getDateTimeValue().isDefaultDate()) throw new ExceptionFP("Data final é obrigatória.");
                if (txtSearch_DataIN.getDateTimeValue() > txtSearch_DataFN.getDateTimeValue()) throw new ExceptionFP("A data inicial não pode ser maior que a data final.");
            }
        }
        #endregion
        #region "Eventos SuperBusca"
        /// <summary>
        /// Validation messages go to the status bar; unexpected errors are shown in a message box.
        /// </summary>
        private void buscarSuperBusca()
        {
            try
            {
                this.validForm();
                updateLinq();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        #endregion

        #region "Eventos Grids"

        /// <summary>
        /// Up on the first row moves back to the filter fields; Return picks the focused movement.
        /// </summary>
        private void grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Up) && this.tableViewMovimento.FocusedRowHandle.isZero())
                    setFocusInSuperBusca();

                else if (e.Key.Equals(Key.Return))
                    selectMovimentoForTrocaInList();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        private void setFocusInSuperBusca() => txtFilial_Codigo.Focus();
        private void setFocusInSearchItem() => txtSearchNome.Focus();
        /// <summary>
        /// Loads the full movement for the selected row, validating that a row is selected, then
        /// lists its lines.
        /// </summary>
        private void selectMovimentoForTrocaInList()
        {
            try
            {
                selMovimentoToAdd = MovimentoBLL.get(grid.getIdeFromSelectedItemAndValidateRow("Ide"));
                showSelectItemMovimento();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        /// <summary>
        /// Throws for an empty movement or one without entry/exit lines; callers catch and show it.
        /// It clears the name filter, rebuilds the search layout with the chosen sale's group and
        /// buttons, lists all its lines and selects the first.
        /// </summary>
        private void showSelectItemMovimento()
        {
            if (selMovimentoToAdd.Ide.isEmpty() || !selMovimentoToAdd.ProdutosOnlyEntradaSaida.Any())
                throw new ExceptionFP("Não foi possível identificar o movimento selecionado.");

            txtSearchNome.EditValue = string.Empty;
            showBuscaMovimento();
            lygSelectedMovimento.Visibility = Visibility.Visible;
            biInicio.IsVisible = biAdicionarItem.IsVisible = rpgSelecionar.IsVisible = true;
            filterItemAddItemSelectedMovimento();
            gridSelectedMovimento.selectFirstItem();
        }
        #endregion

        private void btnSelecionarMovimento_Click(object sender, RoutedEventArgs e)
        {
            selectMovimentoForTrocaInList();
        }

        private void biBuscar_ItemClick(object sender, ItemClickEventArgs e)
        {
            buscarSuperBusca();
        }
        private void biSeleconaMovimento_ItemClick(object sender, ItemClickEventArgs e)
        {
            selectMovimentoForTrocaInList();
        }

        private void biSuperBusca_ItemClick(object sender, ItemClickEventArgs e)
        {
            showSuperBusca();
        }

        private void biAdicionarItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            addItemAndShowTrocaAvulsa();
        }
        private void biSelecionarTodos_ItemClick(object sender, ItemClickEventArgs e)
        {
            selecionarTodos();
        }

        private void biSelecionarNenhum_ItemClick(object sender, ItemClickEventArgs e)
        {
            selecionarNenhum();
        }

        private void selecionarTodos()
        {
            try
            {
                bStatus.Content = string.Empty;
                gridSelectedMovimento.SelectAll();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        private void selecionarNenhum()
        {
            try
            {
                bStatus.Content = string.Empty;
                gridSelectedMovimento.UnselectAll();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// At least one line of the chosen sale must be selected before copying.
        /// </summary>
        private void isValidAddItem()
        {
            if (tableViewSelectedMovimento.Grid.GetSelectedRowHandles().Length.isZero())
                throw new ExceptionFP("Selecione um registro.");
        }
        /// <summary>
        /// Copies a sale line into the exchange using its product, seller, quantity and final unit
        /// value. That value also fills the argument where addItem passes 0, together with the
        /// product's composition and the line's second seller.
        /// </summary>
        private void addItemTrocaAvulsaByMovimento(Movimento_Produto obj, TabelaPreco tabela)
        {
            MovimentoBLL.addTradeItem(this.selObjTroca, obj.Produto, obj.Vendedor, obj.Qtde, obj.getValorUnitFinal, tabela, obj.Produto.ProdutosComposicao, obj.getValorUnitFinal, obj.Vendedor2);
        }
        /// <summary>
        /// Copies the selected lines of the chosen sale into the exchange. The table comes from
        /// that sale, or the combo when the sale's table is not found. Sellers come from the
        /// original sale and commission clients from the chosen sale before the BLL adjusts
        /// customer and commissioners. Each copied line is linked back to the exchange, the sale's
        /// document key is referenced, and the manual exchange screen is shown.
        /// </summary>
        private void addItemAndShowTrocaAvulsa()
        {
            try
            {
                isValidAddItem();
                objOriginal.isEfetivadoThrow();
                bStatus.Content = string.Empty;
                // Garanto os dados da tabela ou informo padroes de erro:
                TabelaPreco tabela = TabelaPrecoBLL.get(selMovimentoToAdd.Tabela_Preco);
                if (tabela.Ide.isEmpty())
                    tabela = (TabelaPreco)cbxTabela.SelectedItem;

                selObjTroca.Vendedor = objOriginal.Vendedor;
                selObjTroca.Vendedor2 = objOriginal.Vendedor2;
                selObjTroca.ClienteComissionado1 = selMovimentoToAdd.ClienteComissionado1;
                selObjTroca.ClienteComissionado2 = selMovimentoToAdd.ClienteComissionado2;
                MovimentoBLL.changeClienteAndComissionadoTroca(objOriginal, selMovimentoToAdd, selObjTroca, clientePadraoIde);
                fillClienteComissao1();
                fillClienteComissao2();

                foreach (var index in tableViewSelectedMovimento.Grid.GetSelectedRowHandles())
                {
                    Movimento_Produto obj = tableViewSelectedMovimento.toObjectFromRowIndex<Movimento_Produto>(index);
                    addItemTrocaAvulsaByMovimento(obj, tabela);
                    // The exchange Ide is written on the source line and stored through
                    // Movimento_ProdutoBLL at this point, ahead of saveForm.
                    obj.MovimentoDevolvido__Ide = selObjTroca.Ide;
                    Movimento_ProdutoBLL.updateMovimentoDevolvidoIde(obj);
                }
                MovimentoBLL.addChaveDfeReferenciaTroca(this.selObjTroca, selMovimentoToAdd);
                fillListProdutos();
                showTrocaAvulsa();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Return loads a sale of the login branch: "*57" looks it up by id 57, while "57" looks it
        /// up by sequence 57.
        /// </summary>
        private void txtSequencia_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                if (e.Key.Equals(Key.Return))
                {
                    if (txtSequencia.getStringValue().StartsWith("*"))
                        selMovimentoToAdd = MovimentoBLL.getSaidaById(txtSequencia.getStringValue().Substring(1).toInt(), Login.get.Filial.Codigo);
                    else
                        selMovimentoToAdd = MovimentoBLL.getSaida(Login.get.Filial.Codigo, txtSequencia.getIntValue());
                    showSelectItemMovimento();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Lines are shown ordered by Linha; the grid gets a new ordered sequence each time.
        /// </summary>
        private void fillProdutosInSelectedMovimento()
        {
            gridSelectedMovimento.ItemsSource = itemsInSelectedMovimento.OrderBy(i => i.Linha);
            gridSelectedMovimento.RefreshData();
        }

        /// <summary>
        /// Rebuilds the line list from the chosen sale filtered by the code/name text, with a null
        /// filter treated as empty so all lines show.
        /// </summary>
        private void filterItemAddItemSelectedMovimento()
        {
            try
            {
                bStatus.Content = string.Empty;
                itemsInSelectedMovimento = new ObservableCollection<Movimento_Produto>(Movimento_ProdutoBLL.searchItensMovimentoProdutoByCodigoNome(selMovimentoToAdd.ProdutosOnlyEntradaSaida, txtSearchNome.EditValue?.ToString() ?? string.Empty));
                fillProdutosInSelectedMovimento();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Treats the edited value as a new quantity for a line of the chosen sale: it must be
        /// positive, no greater than the sale's quantity, and whole for non-fractional products.
        /// Totals are then rescaled. Example: original quantity 4 with final value 100, new
        /// quantity 3 gives Valor_Final 100 / 4 × 3 = 75 and Valor_Total = unit × 3. Rejected
        /// values cancel the row edit.
        /// </summary>
        private void tableViewSelectedMovimento_ValidateCell(object sender, GridCellValidationEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                var obj = e.Row;
                if (obj == null || !(obj is Movimento_Produto)) return;

                var movimentoProduto = obj as Movimento_Produto;

                // The original quantity and final value are captured only on the first edit, so
                // later edits stay bounded by the sale's quantity: after 4 becomes 2, entering 3
                // is still accepted.
                if (movimentoProduto.qtdeOriginalTroca.isZero())
                {
                    movimentoProduto.qtdeOriginalTroca = e.CellValue.ToString().toDecimal();
                    movimentoProduto.valorFinalOriginalTroca = movimentoProduto.Valor_Final;
                }

                if ((e.Value == null ? 0 : e.Value.ToString().toDecimal()).isLessThanEqualToZero()) throw new ExceptionFP("Qtde inválido");
                if (movimentoProduto.qtdeOriginalTroca < e.Value.ToString().toDecimal())
                    throw new ExceptionFP("Qtde nova não pode ser maior que a do movimento.");
                if (!movimentoProduto.Produto.Fracionado && !e.Value.ToString().toDecimal().isInteger())
                    throw new ExceptionFP("Qtde inválido");


                movimentoProduto.Valor_Total = movimentoProduto.Valor_Unit * e.Value.ToString().toDecimal();
                movimentoProduto.Valor_Final = (movimentoProduto.valorFinalOriginalTroca / movimentoProduto.qtdeOriginalTroca) * e.Value.ToString().toDecimal();

                tableViewSelectedMovimento.CommitEditing();
            }
            catch (Exception ex)
            {
                tableViewSelectedMovimento.CancelRowEdit();
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Down moves into the line grid; any other key refilters the lines.
        /// </summary>
        private void txtSearchNome_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                gridSelectedMovimento.selectFirstItem();
            else
                filterItemAddItemSelectedMovimento();
        }
        /// <summary>
        /// Return copies the selected lines only when no cell is being edited, so the Return that
        /// commits a quantity edit does not also copy.
        /// </summary>
        private void gridSelecionaProdutos_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Up) && tableViewSelectedMovimento.FocusedRowHandle.isZero())
                    setFocusInSearchItem();

                else if (e.Key.Equals(Key.Return) && !tableViewSelectedMovimento.IsEditing)
                    addItemAndShowTrocaAvulsa();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        #region "Eventos de Filiais"

        /// <summary>
        /// A zero operation code shows an empty field.
        /// </summary>
        private void fillOperacao()
        {
            this.txtOperacao.EditValue = this.selOperacao.Codigo.isNotZero() ? this.selOperacao.Codigo.ToString() : string.Empty;
            this.lblOperacao__Nome.Label = this.selOperacao.Nome;
        }

        /// <summary>
        /// Operation search lists both entry and exit types, seeded with the typed text.
        /// </summary>
        private void callSearchOperacao()
        {
            using (OperacaoSearchUI f = new OperacaoSearchUI(txtOperacao.DisplayText, Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.AMBOS.toString(), "", false))
            {
                f.ShowDialog();
                selOperacao = f.selectedObject;
                fillOperacao();
            }
        }

        private void searchOperacao_Click(object sender, RoutedEventArgs e)
        {
            callSearchOperacao();
        }

        private void txtOperacao_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchOperacao();
        }
        /// <summary>
        /// Looks the operation up by the typed code among both entry and exit types; errors only
        /// reach the status bar.
        /// </summary>
        private void callLostFocusOperacao()
        {
            try
            {
                this.selOperacao = OperacaoBLL.get(txtOperacao.getIntValue(), Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.AMBOS);
                this.fillOperacao();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            callLostFocusOperacao();
        }
        #endregion
        #region "Eventos de Clientes"

        /// <summary>
        /// A zero customer code shows an empty field.
        /// </summary>
        private void fillCliente()
        {
            this.txtCliente.EditValue = this.selCliente.Codigo.isNotZero() ? this.selCliente.Codigo.ToString() : string.Empty;
            this.lblCliente__Nome.Label = this.selCliente.Nome;
        }

        private void callSearchCliente()
        {
            try
            {
                using (MibeVio.CRM.Cliente_SearchUI f = new MibeVio.CRM.Cliente_SearchUI(this.txtCliente.DisplayText, Cli_For.TIPO.CLIENTE, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO, null, true))
                {
                    f.ShowDialog();
                    selCliente = f.selectedObject;
                    fillCliente();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtCliente_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchCliente();
        }
        /// <summary>
        /// Reloads the customer filter from the typed code on focus loss.
        /// </summary>
        private void callLostFocusCliente()
        {
            try
            {
                selCliente = Cli_ForBLL.get(this.txtCliente.getLongValue());
                this.fillCliente();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            callLostFocusCliente();
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callSearchCliente();
        }
        #endregion
        #region "Eventos de Filiais"
        private void callFilialSearch()
        {
            try
            {
                using (MibeVio.Configuracoes.FilialUI_Search f = new MibeVio.Configuracoes.FilialUI_Search(this.txtFilial_Codigo.DisplayText))
                {
                    f.ShowDialog();
                    selFilial = f.filialSelected;
                    fillFilial();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtFilial_Codigo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callFilialSearch();
        }

        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            callLostFocusFilial();
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            callFilialSearch();
        }
        #endregion
        /// <summary>
        /// Gives the dialog result a value only when none was set, so a save keeps true and every
        /// other close reports false.
        /// </summary>
        private void DXRibbonWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!this.DialogResult.HasValue)
                this.DialogResult = false;
        }

        /// <summary>
        /// Reloads the branch filter from the typed code on focus loss.
        /// </summary>
        private void callLostFocusFilial()
        {
            try
            {
                this.selFilial = FilialBLL.get(this.txtFilial_Codigo.getIntValue(), false);
                this.fillFilial();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void fillFilial()
        {
            this.txtFilial_Codigo.Text = this.selFilial.Codigo.isNotZero() ? this.selFilial.Codigo.ToString() : string.Empty;
            this.lblFilial__Nome.Label = this.selFilial.Nome;
        }

        /// <summary>
        /// Shows commission client 1 from the exchange; a zero code leaves the field empty and
        /// errors go to the status bar.
        /// </summary>
        private void fillClienteComissao1()
        {
            try
            {
                this.txtClienteComissao1.EditValue = this.selObjTroca.ClienteComissionado1.Codigo.isNotZero() ? this.selObjTroca.ClienteComissionado1.Codigo.ToString() : string.Empty;
                this.lblClienteComissao1__Nome.Label = this.selObjTroca.ClienteComissionado1.Nome;
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchClienteComissao1_Click(object sender, RoutedEventArgs e)
        {
            callSearchClienteComissao1(this.txtClienteComissao1.DisplayText);
        }

        /// <summary>
        /// The commission search is restricted to TIPO.FORNECEDOR and owned by this window; its
        /// selection replaces commission client 1.
        /// </summary>
        private void callSearchClienteComissao1(string start_filtro)
        {
            try
            {
                using (MibeVio.CRM.Cliente_SearchUI f = new MibeVio.CRM.Cliente_SearchUI(start_filtro, Cli_For.TIPO.FORNECEDOR, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO, null, true))
                {
                    f.Owner = this;
                    f.ShowDialog();
                    selObjTroca.ClienteComissionado1 = f.selectedObject;
                    fillClienteComissao1();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtClienteComissao1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchClienteComissao1(this.txtClienteComissao1.DisplayText);
        }
        private void txtClienteComissao1_LostFocus(object sender, RoutedEventArgs e) => clienteComissao1LostFocus();

        /// <summary>
        /// Reloads commission client 1 from the typed code and lets MovimentoBLL update the
        /// exchange's commissions before refreshing the field.
        /// </summary>
        private void clienteComissao1LostFocus()
        {
            try
            {
                selObjTroca.ClienteComissionado1 = Cli_ForBLL.get(this.txtClienteComissao1.getLongValue());
                MovimentoBLL.updateClienteComissao(selObjTroca);
                this.fillClienteComissao1();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Shows commission client 2 the same way as commission client 1.
        /// </summary>
        private void fillClienteComissao2()
        {
            try
            {
                this.txtClienteComissao2.EditValue = this.selObjTroca.ClienteComissionado2.Codigo.isNotZero() ? this.selObjTroca.ClienteComissionado2.Codigo.ToString() : string.Empty;
                this.lblClienteComissao2__Nome.Label = this.selObjTroca.ClienteComissionado2.Nome;
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchClienteComissao2_Click(object sender, RoutedEventArgs e)
        {
            callSearchClienteComissao2(this.txtClienteComissao2.DisplayText);
        }

        /// <summary>
        /// Same search as for commission client 1, writing commission client 2.
        /// </summary>
        private void callSearchClienteComissao2(string start_filtro)
        {
            try
            {
                using (MibeVio.CRM.Cliente_SearchUI f = new MibeVio.CRM.Cliente_SearchUI(start_filtro, Cli_For.TIPO.FORNECEDOR, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO, null, true))
                {
                    f.Owner = this;
                    f.ShowDialog();
                    selObjTroca.ClienteComissionado2 = f.selectedObject;
                    fillClienteComissao2();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtClienteComissao2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchClienteComissao2(this.txtClienteComissao2.DisplayText);
        }

        /// <summary>
        /// Window shortcuts: Esc closes, F2 saves, F3 and F4 open the quick and super searches, F5
        /// returns to start, F7 runs the super search while it is visible, and F8 opens the manual
        /// exchange. Alt+A and Alt+N select all or no lines of the chosen sale. With Alt held WPF
        /// reports the letter in SystemKey, which is why those two checks read it.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (skipKeyUp)
            {
                skipKeyUp = false;
                return;
            }
            if (e.Key.Equals(Key.Escape))
                callClose();
            else if (e.Key.Equals(Key.F2))
                saveForm();
            else if (e.Key.Equals(Key.F3))
                showBuscaRapida();
            else if (e.Key.Equals(Key.F4))
                showSuperBusca();
            else if (e.Key.Equals(Key.F5))
                showInicio();
            else if (e.Key.Equals(Key.F7) && lygSuperBusca.Visibility.Equals(Visibility.Visible))
                buscarSuperBusca();
            else if (e.Key.Equals(Key.F8))
                showTrocaAvulsa();
            else if (e.SystemKey.Equals(Key.A) && Keyboard.Modifiers.Equals(ModifierKeys.Alt) && this.lygSelectedMovimento.Visibility.Equals(Visibility.Visible))
                this.selecionarTodos();
            else if (e.SystemKey.Equals(Key.N) && Keyboard.Modifiers.Equals(ModifierKeys.Alt) && this.lygSelectedMovimento.Visibility.Equals(Visibility.Visible))
                this.selecionarNenhum();
        }

        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) =>
            AbrirNavegador.padrao("https://help.example/publico/post/troca-simplificada/605264fc-57a9-4636-9bc1-def9ca5cb90b");

        /// <summary>
        /// Delete cancels the selected exchange line directly without the removal popup; unlike
        /// callRemoveProduto it passes Login.get.User instead of copyUser.
        /// </summary>
        private void tableView1_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Delete))
                {
                    gridControl.validRegistroSelecionado();
                    Movimento_Produto item = gridControl.getSelectedItem<Movimento_Produto>();
                    MovimentoBLL.cancelaItem(selObjTroca, item, Login.get.User, Tela.Saida, false, Movimento_Produto.TIPO.TROCA, new Guid(), true);
                    fillListProdutos();
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void txtClienteComissao2_LostFocus(object sender, RoutedEventArgs e) => clienteComissao2LostFocus();
        /// <summary>
        /// Reloads commission client 2 from the typed code and lets MovimentoBLL update the
        /// exchange's commissions before refreshing the field.
        /// </summary>
        private void clienteComissao2LostFocus()
        {
            try
            {
                selObjTroca.ClienteComissionado2 = Cli_ForBLL.get(this.txtClienteComissao2.getLongValue());
                MovimentoBLL.updateClienteComissao(selObjTroca);
                this.fillClienteComissao2();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Lets other windows write to the status bar; calling it with no argument clears it.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
