/*
 * Runs an editing window for one Transferencia document that moves stock from the logged-in filial
 * (Origem) to a destination filial (Destino). It also drives the document's later steps: efetivar,
 * desefetivar, confirm receipt and count the received items. initializeWindow loads permissions,
 * configs and price tables, then clearForm builds a blank selObj. fillForm copies selObj into the
 * controls, and configButtons decides which ribbon actions show by comparing the logged filial
 * with Origem/Destino and the document state. Items flow from a typed or searched code into
 * selProduto, then fillItem, validProduto_Campos and TransferenciaBLL.addItem; the conference tab
 * has a parallel path through addOrIncrementaItemConferencia. Each workflow action calls
 * fillObject before its BLL call and fillForm after it, so selObj and the screen stay in step.
 */
using BLL;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Estoque.TransferenciaUIs
{
    public partial class TransferenciaUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Product currently loaded in the item entry box. Both the product tab and the conference
        /// tab share it. Every lookup, search or picker dialog replaces it, and
        /// clearBusca/clearBuscaConf reset it to a blank Produto.
        /// </summary>
        Produto selProduto = new Produto();
        /// <summary>
        /// The Transferencia being edited. It is replaced by clearForm, by the constructor that
        /// receives an object, and by the value that efetivarTransaction returns. Item lists are
        /// changed on this instance directly by the BLL calls.
        /// </summary>
        Transferencia selObj = new Transferencia();
        /// <summary>
        /// Price table read from cbxTabela on each fillItem call and used to price selProduto.
        /// </summary>
        TabelaPreco tabelaPreco = new TabelaPreco();
        /// <summary>
        /// Screen settings loaded in initializeWindow. QtdeManual is changed by chkQtdManual and
        /// written back on every saveTransferencia.
        /// </summary>
        Entity.Configs.Transferencia_Config configTela = new Entity.Configs.Transferencia_Config();
        /// <summary>
        /// Only DesabilitarGeracaoEtiquetaRelacionado is read from it, when label printing is
        /// scheduled.
        /// </summary>
        Entity.Configs.Entrada_Config configTelaEntrada = new Entity.Configs.Entrada_Config();
        /// <summary>
        /// Default error margins for counting, shown when selObj has zero margins of its own.
        /// </summary>
        Entity.Configs.ConferenciaTransferenciaConfig conferenciaTransferenciaConfig = new Entity.Configs.ConferenciaTransferenciaConfig();
        /// <summary>
        /// Last Movimento linked to selObj, loaded by fillMovimentoNF. An empty Ide means no
        /// movement exists, and callVisualizarSequencia refuses to open one in that case.
        /// </summary>
        Movimento selMovimento = new Movimento();
        /// <summary>
        /// When true, the next LostFocus on either product code box resets it to false and skips
        /// the lookup for that one event.
        /// </summary>
        bool _handler = false;

        /// <summary>
        /// Price tables offered in cbxTabela, kept so the configured default can be found by Ide.
        /// </summary>
        List<TabelaPreco> listTabelaPreco = new List<TabelaPreco>();
        /// <summary>
        /// Set by fillItemConf from the conference product.
        /// </summary>
        string maskValor;
        /// <summary>
        /// Set by fillItemConf from the conference product and applied as the mask of txtQtdeConf.
        /// </summary>
        string maskQtde;

        /// <summary>
        /// One parameter object reused by both product searches; configBuscaInlcuirInsumo is
        /// applied to it before each search dialog opens.
        /// </summary>
        Entity.Parameter.SuperBuscaProdutoParameter superBuscaProdutoParameter = new Entity.Parameter.SuperBuscaProdutoParameter(false, false, false, false);

        /// <summary>
        /// Signature matching TextEdit.SelectAll so the call can be queued on the dispatcher.
        /// </summary>
        private delegate void SimpleDelegate();
        /// <summary>
        /// Static, so it is shared by every window of this class in the process. The class-level
        /// GotFocus handler is registered only by the first window and then applies to every
        /// TextEdit in the application.
        /// </summary>
        private static bool selectAllRegistrado;

        /// <summary>
        /// Opens on a blank new transfer, built by the clearForm call inside initializeWindow.
        /// </summary>
        public TransferenciaUI()
        {
            initializeWindow();
        }

        /// <summary>
        /// initializeWindow first builds the blank form; the given object then replaces selObj and
        /// fillForm repaints everything from it.
        /// </summary>
        public TransferenciaUI(Transferencia obj)
        {
            initializeWindow();
            selObj = obj;
            fillForm();
        }

        /// <summary>
        /// Order matters here: the user and access permission checks and the access log run first.
        /// clearForm then runs before the configs and price tables are loaded, so its fillItem and
        /// fillForm calls see the default-constructed config objects and an unfilled cbxTabela.
        /// </summary>
        private void initializeWindow()
        {
            App.valCurrentUserActive();
            InitializeComponent();
            // Fills the situation combo from the Transferencia.SITUACAO enum values; fillForm
            // later filters which of them are offered.
            cbSituacao.fillByEnum<Transferencia.SITUACAO>();
            #region PERMISSÃO
            PermissionValidatorBLL.valPermissao(Tela.Transferencia, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            LogBLL.save(Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Transferencia.logAcessou(), Tela.Transferencia, false);
            #endregion
            clearForm();
            configTela = BLL.Configs.Transferencia_ConfigBLL.get();
            configTelaEntrada = BLL.Configs.Entrada_ConfigBLL.get();
            conferenciaTransferenciaConfig = BLL.Configs.ConferenciaTransferenciaConfigBLL.get();
            // New documents start with receipt confirmation on when BridgeOn is set; clearForm
            // copies the same flag into selObj.
            chkConfirmacao_Recebimento.IsChecked = Login.get.BridgeOn;

            // Sorted by Custo descending and then by Nome, which sets the order shown in
            // cbxTabela.
            listTabelaPreco = TabelaPrecoBLL.listAll(configTela.Mostrar_Tabela_Custo, false, true, true).OrderByDescending(i => i.Custo).ThenBy(i => i.Nome).ToList();
            cbxTabela.ItemsSource = listTabelaPreco;
            // If the configured default Ide is not in the list, a blank TabelaPreco is selected
            // instead, so this line never leaves SelectedItem null.
            cbxTabela.SelectedItem = listTabelaPreco.FirstOrDefault(i => i.Ide.Equals(configTela.TabelaPreco__Ide)) ?? new TabelaPreco();
            chkQtdManual.EditValue = configTela.QtdeManual;

            // Transfers without prices hide the price group and both price columns. Otherwise the
            // current product is bound to the selected table.
            if (!configTela.Transferencia_Com_Preco)
            {
                llgPrecos.Visibility = Visibility.Collapsed;
                colPrecoUnit.Visible = false;
                colPrecoTotal.Visible = false;
            }
            else
                selProduto.SelectedTabela_Preco = (TabelaPreco)cbxTabela.SelectedItem;

            // The conference quantity column is visible only to users who may view products during
            // conference.
            colQtdeConf.Visible = PermissionValidatorBLL.valPermissaoBool(Tela.Conferencia_Transf_Visualizar_Produtos, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            // The price table combo is enabled or disabled by the negative-permission check for
            // changing the price table on transfers.
            cbxTabela.IsEnabled = PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteAlterarTabelaPrecoTransferencia, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            cbxTabela.RefreshData();

            //evento que seleciona o texto quando você entrar em um campo TextEdit
            if (!selectAllRegistrado)
            {
                selectAllRegistrado = true;
                // SelectAll is queued with BeginInvoke rather than called directly, so it runs
                // after the current focus handling has finished. The sender is cast to TextEdit
                // because the handler is registered only for that class.
                EventManager.RegisterClassHandler(typeof(DevExpress.Xpf.Editors.TextEdit), UIElement.GotFocusEvent, new RoutedEventHandler((s, e) => ((DevExpress.Xpf.Editors.TextEdit)s).Dispatcher.BeginInvoke(new SimpleDelegate(((DevExpress.Xpf.Editors.TextEdit)s).SelectAll))));
            }
        }

        /// <summary>
        /// Shows the origin filial's code and name from selObj.Origem.
        /// </summary>
        private void fillFilialOrigem()
        {
            txtFilial_Origem.EditValue = selObj.Origem.Codigo.ToString();
            lblFilial_Origem_Nome.Label = selObj.Origem.Nome;
        }

        /// <summary>
        /// Repaints the whole window from selObj in this order: header fields, enabled states,
        /// conference tabs, funcionario, both grids, ribbon buttons, linked movement, and finally
        /// tab 0. Call it after any change to selObj made outside the controls.
        /// </summary>
        private void fillForm()
        {
            fillFilialOrigem();
            fillFilial_Destino();

            txtDescricao.EditValue = selObj.Descricao;
            // Builds a filter on the enum's int value. A Desefetivado document lists only that
            // value, and any other document lists every value except Desefetivado. For example, an
            // Efetivado transfer cannot be moved to Desefetivado through the combo; that only
            // happens through callDesefetivar.
            cbSituacao.FilterCriteria = (selObj.Situacao.Equals(Transferencia.SITUACAO.Desefetivado.toInt()) ? DevExpress.Data.Filtering.CriteriaOperator.Parse(string.Format("Value='{0}'", Transferencia.SITUACAO.Desefetivado.toInt())) : DevExpress.Data.Filtering.CriteriaOperator.Parse(string.Format("Not(Value='{0}')", Transferencia.SITUACAO.Desefetivado.toInt())));
            cbSituacao.selectIndexFromStringValue(selObj.Situacao.ToString());
            chkRecebido.IsChecked = selObj.Recebido;
            chkConfirmacao_Recebimento.IsChecked = selObj.Confirmacao_Recebimento;

            lblData.Label = selObj.Data.toStringOrEmpty();
            lblData_Efetivacao.Label = selObj.Efetivado_Data.toStringOrEmpty();
            lblData_Confirmacao.Label = selObj.Recebido_Data.toStringOrEmpty();
            lblData_Desefetivacao.Label = selObj.DesefetivadoData.toStringOrEmpty();
            lblSequencia.Label = selObj.Sequencia;

            // Once the document is Efetivado, destination, description and the confirmation
            // checkbox are locked.
            txtFilial_Destino.IsEnabled = !selObj.Efetivado;
            txtDescricao.IsEnabled = !selObj.Efetivado;
            chkConfirmacao_Recebimento.IsEnabled = !selObj.Efetivado;
            // The situation can no longer be edited after Recebido or Desefetivado.
            cbSituacao.IsEnabled = !(selObj.Situacao.Equals(Transferencia.SITUACAO.Recebido.toInt()) || selObj.Situacao.Equals(Transferencia.SITUACAO.Desefetivado.toInt()));
            // For a user logged in at the destination filial, the situation combo is always
            // read-only. When the document has reached Efetivado, Recebido or Desefetivado, tabs 2
            // and 3 are revealed and tab 2 is selected.
            if (Login.get.Filial.Codigo.Equals(selObj.Destino.Codigo))
            {
                cbSituacao.IsEnabled = false;
                if (selObj.Situacao.Equals(Transferencia.SITUACAO.Efetivado.toInt()) || selObj.Situacao.Equals(Transferencia.SITUACAO.Recebido.toInt()) || selObj.Situacao.Equals(Transferencia.SITUACAO.Desefetivado.toInt()))
                {
                    TabControl.ShowTabItem(2, true);
                    TabControl.ShowTabItem(3, true);
                    TabControl.SelectedIndex = 2;
                }
            }

            // The responsible funcionario is reloaded by Ide in its light form.
            funcionarioComponent.Funcionario = FuncionarioBLL.getLight(selObj.Funcionario__Ide);

            fillGridProduto();
            fillGridProdutoConf();
            configButtons();
            fillMovimentoNF();
            TabControl.SelectTabItem(0);
        }

        /// <summary>
        /// A movement is looked up only for saved documents (non-empty Ide). The labels are cleared
        /// when there is none.
        /// </summary>
        private void fillMovimentoNF()
        {
            if (!selObj.Ide.Equals(Guid.Empty))
            {
                selMovimento = MovimentoBLL.getLastByTransferencia__Ide(selObj.Ide);
                if (!selMovimento.Ide.Equals(Guid.Empty))
                {
                    txtSeq.EditValue = selMovimento.Sequencia;
                    // The NF label reads "Serie - Numero_Nota", for example "1 - 345", and only
                    // when the movement has an NFe with a non-empty Ide; otherwise it is empty.
                    lblNumNF.Label = selMovimento.NFe.Ide.isNotEmpty() ? string.Format("{0} - {1}", selMovimento.NFe.Serie, selMovimento.NFe.Numero_Nota) : string.Empty;
                }
                else
                    limpaDadosMovimento();
            }
            else
                limpaDadosMovimento();
        }

        private void limpaDadosMovimento()
        {
            lblNumNF.Label = string.Empty;
            txtSeq.EditValue = string.Empty;
        }

        /// <summary>
        /// Hides all six ribbon items first and then turns each one back on by its own rule. The
        /// rules apply only once the document has a Sequencia above zero, or has an Ide in bridge
        /// mode. The DXRibbonWindow_KeyUp shortcuts for F8, F9 and F10 also depend on this
        /// visibility.
        /// </summary>
        private void configButtons()
        {
            biEtiquetas.IsVisible = biDesefetivar.IsVisible = biGerarSaida.IsVisible = bbilConferencia.IsVisible = bbilConfirmar.IsVisible = bbilEfetivar.IsVisible = false;
            if (selObj.Sequencia.isGreaterThanZero() || (Login.get.ModoBridge && !selObj.Ide.isEmpty()))
            {
                // Confirm receipt is offered only at the destination, only when confirmation is
                // required, and only while the document is neither received nor Desefetivado.
                if (selObj.Confirmacao_Recebimento && Login.get.Filial.Codigo.Equals(selObj.Destino.Codigo) && !selObj.Recebido && !selObj.Desefetivado)
                    bbilConfirmar.IsVisible = true;

                // Efetivar is offered only at the origin and only before the document is
                // effective.
                if (!selObj.Efetivado && Login.get.Filial.Codigo.Equals(selObj.Origem.Codigo))
                    bbilEfetivar.IsVisible = true;

                // Compared with Filial_Origem, the same field callVisualizarSequencia and
                // validGerarSaida check.
                if (Login.get.Filial.Codigo.Equals(selObj.Filial_Origem))
                    biGerarSaida.IsVisible = true;

                // Conference is offered at the destination while the document is not received, not
                // Desefetivado and its situation is not yet Efetivado. callConferir sets the
                // situation to Efetivado, which then hides this button.
                if (Login.get.Filial.Codigo.Equals(selObj.Destino.Codigo) && !selObj.Recebido && !selObj.Situacao.Equals(Transferencia.SITUACAO.Efetivado.toInt()) && !selObj.Desefetivado)
                    bbilConferencia.IsVisible = true;

                if (selObj.Efetivado)
                    biDesefetivar.IsVisible = true;

                // Label printing is available for any saved document.
                biEtiquetas.IsVisible = true;
            }

            // A Desefetivado document overrides the rules above: the combo stays locked and
            // desefetivar stays hidden.
            if (selObj.Desefetivado.Equals(true))
            {
                cbSituacao.IsEnabled = false;
                biDesefetivar.IsVisible = false;
            }
        }

        /// <summary>
        /// Copies the editable header controls into selObj. Destino and the item lists are not
        /// copied here; they are changed on selObj directly by their own handlers. Every save and
        /// workflow action runs this first so unsaved edits reach the BLL.
        /// </summary>
        private void fillObject()
        {
            selObj.Descricao = txtDescricao.DisplayText;
            // Reads IsChecked.Value, so the checkbox must hold true or false here.
            selObj.Confirmacao_Recebimento = chkConfirmacao_Recebimento.IsChecked.Value;
            selObj.Situacao = cbSituacao.getIntValue();
            selObj.MargemErroQuantidade = txtQtdeMargemErro.getDecimalValue();
            selObj.MargemErroFracionado = txtFracionadoMargemErro.getDecimalValue();
            selObj.Funcionario__Ide = funcionarioComponent.Funcionario.Ide;
        }

        /// <summary>
        /// Saves the document and then the screen config, which persists the QtdeManual choice.
        /// Exceptions are not caught here, so callers decide how to report them.
        /// </summary>
        private void saveTransferencia()
        {
            fillObject();
            TransferenciaBLL.saveTransaction(selObj, true);
            BLL.Configs.Transferencia_ConfigBLL.save(configTela);
        }

        /// <summary>
        /// Saves and repaints, reporting both progress and errors in the status bar instead of
        /// throwing. Callers such as callImprimir and btnImportar_Click therefore continue even
        /// when the save fails.
        /// </summary>
        private void saveForm()
        {
            try
            {
                bStatus.Content = "Aguarde salvando...";
                // Pumps pending UI work so the waiting message is drawn before the save starts.
                App.DoEvents();
                saveTransferencia();
                // Repainting after the save picks up values the save assigned, such as Sequencia,
                // and refreshes the ribbon buttons.
                fillForm();
                bStatus.Content = "Gravado com sucesso!";

                // getSeqOrIde identifies the document in the log text.
                string strLog = "Cadastrou a transferência " + selObj.getSeqOrIde + " da filial " + selObj.Filial_Origem.ToString() + " para " + selObj.Filial_Destino.ToString();
                LogBLL.save(Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, strLog, Tela.Transferencia, Login.get.User);

                bStatus.Content = "Transferência salva.";
                configButtons();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtSearchProduto_Click(object sender, RoutedEventArgs e)
        {
            callSearchProduto();
        }

        /// <summary>
        /// Down opens the product search. Up looks the typed code up and, for a grade or variant
        /// product, first opens the matching picker so a specific grade or variation gets chosen.
        /// </summary>
        private void txtCodProduto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down))
                    callSearchProduto();
                else if (e.Key.Equals(Key.Up))
                {
                    // An empty Ide on the result is treated as "not found" below.
                    selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodProduto.getStringValue());
                    if (selProduto.Ide.isNotEmpty())
                    {
                        if (selProduto.isGrade())
                            callGradeProduto(txtCodProduto.getStringValue());
                        else if (selProduto.isVariante())
                            callVariacaoProduto(selProduto);
                        // Shows the product in the entry fields; fillItem still rejects a grade
                        // product without a chosen grade.
                        fillItem();
                    }
                    else
                        throw new ExceptionFP("Não foi possível encontrar um produto com esse código digitado");
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Clears the status, then reloads selProduto from the code box when leaving it. An empty
        /// box resets to a blank Produto, so the entry fields clear.
        /// </summary>
        private void txtCodProduto_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                if (_handler)
                {
                    _handler = false;
                    return;
                }

                // The emptiness test trims the value, but the lookup uses DisplayText.
                if (txtCodProduto.getStringValue().Trim().isNotEmpty())
                    selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodProduto.DisplayText);
                else
                    selProduto = new Produto();

                fillItem();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the product search filtered by the current code and the selected price table's
        /// Ide. The dialog's selectedObject replaces selProduto and is shown by fillItem.
        /// </summary>
        private void callSearchProduto()
        {
            try
            {
                superBuscaProdutoParameter.configBuscaInlcuirInsumo();
                using (ProdutoSearchUI frmProSearch = new ProdutoSearchUI(txtCodProduto.getStringValue(), superBuscaProdutoParameter, Entity.Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.PADRAO, false, cbxTabela.toObj<TabelaPreco>().Ide))
                {
                    frmProSearch.Owner = this;
                    frmProSearch.ShowDialog();
                    selProduto = frmProSearch.selectedObject;
                    fillItem();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reloads the product only when the code differs from the one already in selProduto, so
        /// the Up key path does not look it up twice. The dialog's return value is ignored:
        /// whatever product the picker holds is taken, and the code box shows its chosen grade
        /// code.
        /// </summary>
        private void callGradeProduto(string codigo)
        {
            try
            {
                if (!selProduto.Codigo.Equals(codigo))
                    selProduto = ProdutoBLL.getAllCodigoForMovimento(codigo);

                using (ProdutoUIs.ProdutosUI_SearchGrade frm = new ProdutoUIs.ProdutosUI_SearchGrade(selProduto, false, decimal.Zero, true))
                {
                    frm.Owner = this;
                    bool? dialog = frm.ShowDialog();
                    selProduto = (Produto)frm.selProduto;
                    txtCodProduto.EditValue = selProduto.SelectedGrade.Codigo.ToString();
                    fillItem();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the variation picker for the current selProduto with the selected table's Ide. The
        /// picker's product and code replace the current ones. The Up key handler calls fillItem
        /// afterwards.
        /// </summary>
        private void callVariacaoProduto(Produto produto)
        {
            using (VarianteUIs.VariacoesUISearch frm = new VarianteUIs.VariacoesUISearch(this.selProduto, ((TabelaPreco)this.cbxTabela.SelectedItem).Ide))
            {
                frm.Owner = this;
                frm.ShowDialog();
                this.selProduto = frm.selProduto;
                this.txtCodProduto.EditValue = this.selProduto.Codigo;
            }
        }

        /// <summary>
        /// Enter handling for the product code. A leading '*' is stripped before lookup and marks
        /// the quantity as manual. For example, "*123" loads product 123 and moves focus to
        /// txtQtde. "123" with QtdeManual off adds one unit at once (fillItem defaults the quantity
        /// to 1) and clears the entry fields.
        /// </summary>
        private void txtCodProduto_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Return))
                {
                    // Marked handled so Enter does nothing further once processed here.
                    e.Handled = true;
                    string codigoDigitado = txtCodProduto.getStringValue();
                    // The Substring call is guarded by the emptiness check, so an empty box cannot
                    // throw here.
                    if (codigoDigitado.isNotEmpty() && codigoDigitado.Substring(0, 1).Equals("*"))
                        codigoDigitado = codigoDigitado.Substring(1);
                    if (txtCodProduto.getStringValue().Trim().isNotEmpty())
                        selProduto = ProdutoBLL.getAllCodigoForMovimento(codigoDigitado);
                    else
                        selProduto = new Produto();

                    bool hasAsteristico = false;
                    // The asterisk test reads DisplayText before fillItem rewrites the box with
                    // the product's own code.
                    if (codigoDigitado.isNotEmpty())
                        hasAsteristico = txtCodProduto.DisplayText.Substring(0, 1).Equals("*");

                    fillItem();
                    // Quick-add path: add immediately unless the user asked for manual quantity,
                    // either per item with '*' or for every item through the config.
                    if (!hasAsteristico && !configTela.QtdeManual)
                    {
                        addItem();
                        clearBusca();
                    }
                    else
                        txtQtde.focusAndSelectAll();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Refreshes the entry fields from selProduto and the selected price table. It throws for a
        /// grade product with no grade chosen and for any variant product, so callers stop before
        /// adding and show the message. Quantity defaults to 1, and the unit price comes from
        /// getPrecoTabela for that table and is formatted with the product's value mask.
        /// </summary>
        private void fillItem()
        {
            tabelaPreco = cbxTabela.toObj<TabelaPreco>();
            selProduto.SelectedTabela_Preco = cbxTabela.toObj<TabelaPreco>();
            if (selProduto.isGrade() && selProduto.SelectedGrade.Codigo.isEmpty())
            {
                // Puts the base code back in the box so that pressing Up next opens the grade
                // picker for it.
                txtCodProduto.EditValue = selProduto.Codigo;
                throw new ExceptionFP("Produto de grade. Pressione seta para cima para escolher a grade.");
            }
            if (selProduto.isVariante())
                throw new ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");

            txtQtde.Mask = selProduto.getMaskQtde;
            // A zero quantity becomes 1 and any other value is kept. For example, 0 shows as 1
            // while 5 stays 5.
            txtQtde.EditValue = (txtQtde.getDecimalValue().isZero() ? 1m : txtQtde.EditValue);

            // The box shows the product code as formatted for the logged filial, which replaces
            // whatever was typed, including a leading '*'.
            txtCodProduto.EditValue = selProduto.getCodigo_PadraoFilial;
            lblProduto_Nome.Label = selProduto.getNome;

            txtValor_Unit.Mask = selProduto.getMaskValor;
            txtValor_Unit.EditValue = selProduto.getPrecoTabela(tabelaPreco, true).ToString(selProduto.getMaskValor);

            fillTotal();
        }

        /// <summary>
        /// Recomputes the line total only when a quantity is shown and prices are enabled. It uses
        /// unit × quantity rounded to 2 places; for example, 12.50 × 3 gives 37.50, and 1.333 × 3 =
        /// 3.999 gives 4.00.
        /// </summary>
        private void fillTotal()
        {
            if (txtQtde.DisplayText.isNotEmpty() && configTela.Transferencia_Com_Preco)
                txtValor_Total.EditValue = (txtValor_Unit.getDecimalValue() * txtQtde.getDecimalValue()).getRound(2);
        }

        /// <summary>
        /// Row actions require exactly one selected row; none or several give the "Selecione um
        /// registro." message.
        /// </summary>
        private void validSelectedRow()
        {
            if (!tableViewProdutos.Grid.GetSelectedRowHandles().Length.Equals(1))
                throw new ExceptionFP("Selecione um registro.");
        }

        /// <summary>
        /// Validates the entry and asks TransferenciaBLL to add it to selObj, then refreshes the
        /// grid. Every failure is caught and shown by the exception overlay instead of the status
        /// bar. Because the exception does not propagate, callers still run clearBusca afterwards.
        /// </summary>
        private void addItem()
        {
            try
            {
                validProduto_Campos();
                TransferenciaBLL.addItem(selObj, selProduto, configTela, txtQtde.getDecimalValue(), txtValor_Unit.getDecimalValue());
                fillGridProduto();
                bStatus.Content = string.Empty;
            }
            catch
            {
                showExceptionGrid();
            }
        }

        private void  btnAdicinonar_Produto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                addItem();
                clearBusca();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Resets the entry area for the next item. fillItem runs on a blank product first, which
        /// would put 1 in the quantity box, so the boxes are emptied after it. Focus returns to the
        /// code box with its text selected.
        /// </summary>
        private void clearBusca()
        {
            selProduto = new Produto();
            fillItem();
            txtQtde.EditValue = string.Empty;
            txtQtdeConf.EditValue = string.Empty;
            txtValor_Total.EditValue = string.Empty;
            txtCodProduto.Focus();
            txtCodProduto.SelectAll();
        }

        /// <summary>
        /// Item checks in order: services are refused, then a code and a quantity above zero are
        /// required. The document must not already be effective or received, and stock is checked
        /// when the config forbids items without stock.
        /// </summary>
        private void validProduto_Campos()
        {
            if (selProduto.isServico())
                throw new ExceptionFP("Não é possível adicionar serviço em transferências.");

            if (txtCodProduto.DisplayText.isEmpty())
                throw new ExceptionFP("Informe o produto.");

            if (txtQtde.DisplayText.isEmpty() || txtQtde.getDecimalValue().isLessThanEqualToZero())
                throw new ExceptionFP("Informe a quantidade.");

            // Effectiveness is read from the stored record through the BLL, while Recebido is read
            // from the in-memory object.
            if (TransferenciaBLL.isEfetivado(selObj.Ide) || selObj.Recebido)
                throw new ExceptionFP("Transferência já efetivada, não é possível alterar itens.");

            // Counts units already on non-cancelled rows for the same product and grade. For
            // example, with stock 10, 6 units already listed and 5 typed, 10 − (6 + 5) = −1, so
            // the item is refused; typing 4 leaves 0 and is accepted.
            if (!configTela.Produto_Sem_Estoque)
            {
                decimal estoque = Estoque_AtualBLL.getEstoque__Qtde(Login.get.Filial.Codigo, selProduto);
                decimal qtdeTotalNoGrid = selObj.TransferenciaProdutoOnlyNaoCancelado.Where(i => i.Produto__Ide.Equals(selProduto.Ide) && i.ProdutoGrade__Ide.Equals(selProduto.SelectedGrade.Ide)).Sum(i => i.Qtde);
                decimal qtdeShouldStore = estoque - (qtdeTotalNoGrid + txtQtde.getDecimalValue());
                if (qtdeShouldStore.isLessThanZero())
                    throw new ExceptionFP("Produto não possui estoque suficiente");
            }
        }

        /// <summary>
        /// Binds every row except Pedido-type rows. A user at the destination of a document not yet
        /// Recebido needs the product-viewing permission for the binding. Without it, ItemsSource
        /// is left as it was.
        /// </summary>
        private void fillGridProduto()
        {
            if ((Login.get.Filial.Codigo.Equals(selObj.Destino.Codigo) && !selObj.Situacao.Equals(Transferencia.SITUACAO.Recebido.toInt()) && PermissionValidatorBLL.valPermissaoBool(Tela.Conferencia_Transf_Visualizar_Produtos, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir)) || !(Login.get.Filial.Codigo.Equals(selObj.Destino.Codigo) && !selObj.Situacao.Equals(Transferencia.SITUACAO.Recebido.toInt())))
                gridTransferencia_Produto.ItemsSource = selObj.Transferencia_Produtos.Where(i => !i.Tipo.Equals(Movimento_Produto.TIPO.Pedido.toStringDescription()));

            gridTransferencia_Produto.RefreshData();
        }

        /// <summary>
        /// Starts a new blank document: an unsaved selObj whose Origem is the logged filial and
        /// whose date is now. It also resets the product entry, hides the conference tabs and
        /// repaints the form.
        /// </summary>
        private void clearForm()
        {
            selObj = new Transferencia();
            // An empty Ide marks the document as unsaved; fillMovimentoNF, callImprimir and
            // validGerarSaida all test for it.
            selObj.Ide = Guid.Empty;
            selObj.Origem = Login.get.copyFilial;
            selObj.Data = DateTime.Now;
            selObj.Confirmacao_Recebimento = Login.get.BridgeOn;
            selProduto = new Produto();
            // Zero quantities are set so that fillItem fills in its default of 1.
            txtQtde.EditValue = 0m;
            txtQtdeConf.EditValue = 0m;
            fillItem();

            // The conference tabs are hidden here; fillForm shows them again only for a saved
            // document viewed at its destination.
            TabControl.HideTabItem(2, true);
            TabControl.HideTabItem(3, true);
            fillForm();

            // Set after fillForm because fillForm loads the funcionario from
            // selObj.Funcionario__Ide, which is still empty for a new document.
            funcionarioComponent.Funcionario = Login.get.User;

            if (TabControl.SelectedIndex.isNotZero())
            {
                TabControl.SelectedIndex = 0;
                // Lets the tab switch finish before focus moves to the destination field.
                App.DoEvents();
            }
            txtFilial_Destino.Focus();
            bStatus.Content = string.Empty;
        }

        /// <summary>
        /// Opens the sale linked to the transfer, as a non-modal window with the movement reloaded
        /// by Ide. The document must be saved, must have a linked movement, and the user must be
        /// logged in at its origin filial.
        /// </summary>
        private void callVisualizarSequencia()
        {
            bStatus.Content = string.Empty;
            try
            {
                if (selObj.Ide.isEmpty())
                    throw new ExceptionFP("Selecione uma transferência.");

                if (selMovimento.Ide.isEmpty())
                    throw new ExceptionFP("Não há movimento vinculado à transferência.");

                if (!Login.get.Filial.Codigo.Equals(selObj.Filial_Origem))
                    throw new ExceptionFP("Só é permitido visualizar a saída logado na filial de origem da transferência.");

                Comercial.SaidaUI frm = new Comercial.SaidaUI(MovimentoBLL.get(selMovimento.Ide, 0), false);
                frm.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            saveForm();
        }

        /// <summary>
        /// Delete removes the selected item row.
        /// </summary>
        private void gridTransferencia_Produto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Delete))
                delProdutoGrid();
        }

        /// <summary>
        /// Removes the single selected row through the BLL and redraws the grid; errors such as "no
        /// row selected" go to the status bar.
        /// </summary>
        private void delProdutoGrid()
        {
            try
            {
                this.validSelectedRow();
                TransferenciaBLL.delTransferenciaProduto(selObj, (Transferencia_Produto)this.gridTransferencia_Produto.SelectedItem);
                this.fillGridProduto();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the screen configuration dialog modally.
        /// </summary>
        private void biConfigurar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                Transferencia_ConfigUI frm = new Transferencia_ConfigUI();
                frm.ShowDialog();
                bStatus.Content = string.Empty;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biEfetivar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callEfetivar();
        }

        /// <summary>
        /// Saves first so edits are stored and the document has an Ide. If receipt confirmation is
        /// on and the user lacks the Efetivar permission, another user must authorise through the
        /// password dialog; a refusal throws and stops here. Outside bridge mode the BLL adjusts
        /// item filials. The object efetivarTransaction returns then replaces selObj and is
        /// repainted and logged.
        /// </summary>
        private void callEfetivar()
        {
            try
            {
                saveTransferencia();
                if (selObj.Confirmacao_Recebimento && !PermissionValidatorBLL.valPermissaoBool(Tela.Efetivar_Transferencia, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
                {
                    Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser frmLibPwd = new Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser(Tela.Efetivar_Transferencia, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) { Owner = this };
                    frmLibPwd.ShowDialog();
                    if (frmLibPwd.blnValidado)
                        LogBLL.save(Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, string.Format("Autorizou a transferência {0} da filial {1} para {2}", selObj.getSeqOrIde, selObj.Filial_Origem.ToString(), selObj.Filial_Destino.ToString()), Tela.Efetivar_Transferencia, frmLibPwd.userLiberou);
                    else
                        throw new ExceptionFP("Transferência não efetivada.");
                }
                if (Login.get.isNotModoBridge)
                    TransferenciaBLL.ajustaFilialCydaroNosProdutosSemFilialDestino(selObj);

                fillObject();
                selObj = TransferenciaBLL.efetivarTransaction(selObj);
                fillForm();
                LogBLL.save(Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, string.Format("Efetivou a transferência {0} da filial {1} para {2}", selObj.getSeqOrIde, selObj.Filial_Origem.ToString(), selObj.Filial_Destino.ToString()), Tela.Efetivar_Transferencia, Login.get.User);
                bStatus.Content = "Transferência efetivada.";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Asks for confirmation first; the message says the operation cannot be undone.
        /// </summary>
        private void biDesefetivar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (CommonBLL.callMessageBox(this, "Desefetivar Transferência", "Deseja DESEFETIVAR o movimento?\n\nEssa operação não poderá ser revertida."))
                    callDesefetivar();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Proceeds if the user has the permission or another user authorises through the password
        /// dialog. Otherwise it returns without a message, since callLiberarPassword reports its
        /// own errors. After the BLL call, fillForm shows the new state, which hides desefetivar
        /// and locks the combo.
        /// </summary>
        private void callDesefetivar()
        {
            try
            {
                if (!PermissionValidatorBLL.valPermissaoBool(Tela.DesefetivarTransferencia, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User) && !callLiberarPassword(Tela.DesefetivarTransferencia, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, false))
                    return;

                fillObject();
                TransferenciaBLL.desefetivarTransferenciaTransaction(selObj);
                fillForm();

                bStatus.Content = "Transferência desefetivada!";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Mirrors callEfetivar for receipt: authorisation is required only when confirmation is on
        /// and the user lacks Receber_Transferencia. The BLL then confirms and the form is
        /// repainted and logged.
        /// </summary>
        private void callConfirmar()
        {
            try
            {
                if (selObj.Confirmacao_Recebimento && !PermissionValidatorBLL.valPermissaoBool(Tela.Receber_Transferencia, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
                {
                    Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser frmLibPwd = new Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser(Tela.Receber_Transferencia, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) { Owner = this };
                    frmLibPwd.ShowDialog();
                    if (frmLibPwd.blnValidado)
                        LogBLL.save(Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, string.Format("Autorizou a transferência {0} da filial {1} para {2}", selObj.getSeqOrIde, selObj.Filial_Origem.ToString(), selObj.Filial_Destino.ToString()), Tela.Efetivar_Transferencia, frmLibPwd.userLiberou);
                    else
                        throw new ExceptionFP("Transferência não confirmada.");
                }

                fillObject();
                TransferenciaBLL.confirmarTransaction(selObj);
                fillForm();

                LogBLL.save(Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, string.Format("Confirmou a transferência {0} da filial {1} para {2}", selObj.getSeqOrIde, selObj.Filial_Origem.ToString(), selObj.Filial_Destino.ToString()), Tela.Receber_Transferencia, Login.get.User);
                bStatus.Content = "Transferência confirmada.";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Preconditions for generating a sale: the document is saved, the user is at its origin
        /// filial, transfers carry prices, and no non-cancelled row has a zero or negative total.
        /// </summary>
        private void validGerarSaida()
        {
            if (selObj.Ide.isEmpty())
                throw new ExceptionFP("Salve a transferência.");
            if (!Login.get.Filial.Codigo.Equals(selObj.Filial_Origem))
                throw new ExceptionFP("Só é permitido gerar saídas logado na filial de origem da transferência.");

            if (!configTela.Transferencia_Com_Preco)
                throw new ExceptionFP("Só é permitido gerar saídas para transferências com preço.");

            if (selObj.TransferenciaProdutoOnlyNaoCancelado.Any(i => i.Valor_Total.isLessThanEqualToZero()))
                throw new ExceptionFP("Não é possível gerar saídas de produtos com valor zerado");
        }

        /// <summary>
        /// After the checks, a dialog collects the operation and the client or supplier. Only an OK
        /// result (DialogResult true) generates the Movimento, which opens modally in SaidaUI. The
        /// NF and sequence labels are then reloaded. Errors propagate to biGerarSaida_ItemClick,
        /// which shows them.
        /// </summary>
        private void callGerarSaida()
        {
            try
            {
                validGerarSaida();
                using (Transferencia_DadosParaSaidaUI frm = new Transferencia_DadosParaSaidaUI())
                {
                    frm.ShowDialog();
                    if (frm.DialogResult.HasValue && frm.DialogResult.Value)
                    {
                        Movimento mov = TransferenciaBLL.gerarSaida(selObj, frm.selOperacao, frm.selCli_For);

                        Comercial.SaidaUI frmSaida = new Comercial.SaidaUI(mov, false);
                        frmSaida.ShowDialog();

                        fillMovimentoNF();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Starts the count at the destination. The situation becomes Efetivado in memory only, and
        /// the combo is set to match so fillObject keeps that value on the next save. The
        /// conference tabs are then revealed and tab 2 is selected.
        /// </summary>
        private void callConferir()
        {
            try
            {
                selObj.Situacao = Transferencia.SITUACAO.Efetivado.toInt();
                bbilConferencia.IsVisible = false;
                cbSituacao.selectIndexFromStringValue(selObj.Situacao.ToString());

                TabControl.ShowTabItem(2, true);
                TabControl.ShowTabItem(3, true);
                TabControl.SelectedIndex = 2;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biFechar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Keyboard shortcuts: F2 save, F5 new, F8 efetivar, F9 confirm, F10 conference, F11 print.
        /// F8, F9 and F10 act only while their ribbon items are visible, so they follow
        /// configButtons. F10 arrives as a system key, so it is read from SystemKey and marked
        /// handled.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                saveForm();
            else if (e.Key.Equals(Key.F5))
                clearForm();
            else if (e.Key.Equals(Key.F8) && bbilEfetivar.IsVisible)
                callEfetivar();
            else if (e.Key.Equals(Key.F9) && bbilConfirmar.IsVisible)
                callConfirmar();
            else if (e.SystemKey.Equals(Key.F10))
            {
                e.Handled = true;
                if (bbilConferencia.IsVisible)
                    callConferir();
            }
            else if (e.Key.Equals(Key.F11))
                callImprimir();
        }

        /// <summary>
        /// Down opens the filial search, starting from the typed text.
        /// </summary>
        private void txtFilial_Destino_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchFilial(txtFilial_Destino.DisplayText);
        }

        /// <summary>
        /// Loads the destination filial from the typed code and echoes its code and name back.
        /// Lookup errors go to the status bar.
        /// </summary>
        private void txtFilial_Destino_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                selObj.Destino = FilialBLL.get(txtFilial_Destino.getIntValue(), true);
                fillFilial_Destino();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtFilial_Destino_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                callSearchFilial(txtFilial_Destino.DisplayText);
        }

        private void txtSearchFilial_Destino_Click(object sender, RoutedEventArgs e)
        {
            callSearchFilial(txtFilial_Destino.DisplayText);
        }

        /// <summary>
        /// The filial chosen in the search dialog becomes selObj.Destino, and the field shows its
        /// code and name.
        /// </summary>
        private void callSearchFilial(string start_filtro)
        {
            using (Configuracoes.FilialUI_Search frm = new Configuracoes.FilialUI_Search(start_filtro))
            {
                frm.Owner = this;
                frm.ShowDialog();
                selObj.Destino = frm.filialSelected;
                fillFilial_Destino();
            }
        }

        private void fillFilial_Destino()
        {
            // A destination with code 0 shows as an empty field instead of "0".
            txtFilial_Destino.EditValue = (selObj.Destino.Codigo.isZero() ? string.Empty : selObj.Destino.Codigo.ToString());
            lblFilial_Destino_Nome.Label = selObj.Destino.Nome;
        }

        /// <summary>
        /// Recomputes the total on every key. Enter also adds the item and clears the entry fields.
        /// </summary>
        private void txtValor_Unit_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                fillTotal();
                if (e.Key.Equals(Key.Return))
                {
                    addItem();
                    clearBusca();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Recomputes the line total when the unit price box loses focus.
        /// </summary>
        private void txtValor_Unit_LostFocus(object sender, RoutedEventArgs e) =>
            fillTotal();

        /// <summary>
        /// Recomputes the line total when the quantity box loses focus.
        /// </summary>
        private void txtQtde_LostFocus(object sender, RoutedEventArgs e) =>
            fillTotal();

        private void biConfirmar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                callConfirmar();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biConferencia_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                callConferir();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Re-prices the current product with the chosen table on each key. Enter also adds the
        /// item and clears the entry fields.
        /// </summary>
        private void cbxTabela_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                fillItem();
                if (e.Key.Equals(Key.Return))
                {
                    addItem();
                    clearBusca();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Tab 1 puts focus in the product code; every other tab puts it in the destination filial.
        /// </summary>
        private void DXTabControl_SelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
        {
            if (e.NewSelectedIndex.Equals(1))
                txtCodProduto.Focus();
            else
                txtFilial_Destino.Focus();
        }

        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            clearForm();
        }

        /// <summary>
        /// On KeyDown the box does not yet hold the new keystroke, so the total is brought up to
        /// date again on KeyUp. Enter adds the item and clears the entry fields.
        /// </summary>
        private void txtQtde_KeyDown(object sender, KeyEventArgs e)
        {
            fillTotal();
            try
            {
                if (e.Key.Equals(Key.Return))
                {
                    addItem();
                    clearBusca();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtQtde_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                fillTotal();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biImprimir_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                callImprimir();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Requires the print permission or an authorising user, and a saved document. It saves
        /// current edits before the BLL print check, then opens the report without blocking,
        /// passing whether prices are shown.
        /// </summary>
        private void callImprimir()
        {
            try
            {
                if (!PermissionValidatorBLL.valPermissaoBool(Tela.Imprimir_Transferencia, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
                {
                    if (!callLiberarPassword(Tela.Imprimir_Transferencia, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, false))
                        return;
                }
                if (selObj.Ide.isEmpty())
                    throw new ExceptionFP("Nenhuma transferência selecionada para impressão.");

                saveForm();
                TransferenciaBLL.isValidForPrint(selObj);

                MibeVio.Estoque.Relatorios.TranferenciaUIs.RelTransferenciaUIResult frm = new Relatorios.TranferenciaUIs.RelTransferenciaUIResult(selObj, configTela.Transferencia_Com_Preco);
                frm.Show();
                bStatus.Content = string.Empty;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biGerarSaida_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                callGerarSaida();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchSeq_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callVisualizarSequencia();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biTicket_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            
        }

        /// <summary>
        /// Re-prices the current product whenever another price table is chosen.
        /// </summary>
        private void cbTabela_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                fillItem();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Essa função gera uma modal para o usuário com permissão
        /// </summary>
        /// <param name="telaPermissao">Tela que deve ser validada</param>
        /// <returns>Retorna se o usuário que foi informado na tela possui permissão</returns>
        public bool callLiberarPassword(Tela telaPermissao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator type = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, bool validaPermissaoNegativa = false)
        {
            // Starts false, so an error while showing the dialog counts as not authorised.
            bool result = false;
            try
            {
                Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser frmExigePwd = new Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser(telaPermissao, type, validaPermissaoNegativa) { Owner = this };
                frmExigePwd.ShowDialog();
                result = frmExigePwd.blnValidado;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            return result;
        }

        /// <summary>
        /// Conference code box: Down opens the product search. Up loads the typed code and opens
        /// the grade picker for it.
        /// </summary>
        private void txtCodProdutoConf_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down))
                    callSearchProdutoConf();
                else if (e.Key.Equals(Key.Up))
                {
                    selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodProdutoConf.DisplayText);
                    if (selProduto.Ide.isNotEmpty())
                        callGradeProdutoConf();
                    else
                        throw new Exception("Não foi possível encontrar um produto com esse código digitado");
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reloads the conference product when the code box loses focus; an empty box resets to a
        /// blank Produto.
        /// </summary>
        private void txtCodProdutoConf_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_handler)
                {
                    _handler = false;
                    return;
                }

                if (txtCodProdutoConf.DisplayText.isNotEmpty())
                    selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodProdutoConf.DisplayText);
                else
                    selProduto = new Produto();

                fillItemConf();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Enter in the code box adds the counted item.
        /// </summary>
        private void txtCodProdutoConf_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                getItemToAddConf();
        }

        /// <summary>
        /// The search button opens the conference product search.
        /// </summary>
        private void txtSearchProdutoConf_Click(object sender, RoutedEventArgs e) =>
            callSearchProdutoConf();

        /// <summary>
        /// Enter in the quantity box also adds the item, using the code still in the code box.
        /// </summary>
        private void txtQtdeConf_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                getItemToAddConf();
        }

        /// <summary>
        /// Delete removes the selected counted row.
        /// </summary>
        private void gridTransferencia_ProdutoConf_PreviewKeyDown(object sender, KeyEventArgs e)
        {
             if (e.Key.Equals(Key.Delete))
                delProdutoGridConf();
        }

        /// <summary>
        /// The add button runs the same path as Enter.
        /// </summary>
        private void btnAdicinonar_ProdutoConf_Click(object sender, RoutedEventArgs e) =>
             getItemToAddConf();

        /// <summary>
        /// Same search as the product tab, filtered by the conference code and the selected price
        /// table. When the search returns a product with an empty Ide, focus is moved to
        /// txtCodProduto before fillItemConf runs.
        /// </summary>
        private void callSearchProdutoConf()
        {
            try
            {
                superBuscaProdutoParameter.configBuscaInlcuirInsumo();
                using (ProdutoSearchUI frmProSearch = new ProdutoSearchUI(txtCodProdutoConf.DisplayText, superBuscaProdutoParameter, Entity.Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.PADRAO, false, cbxTabela.toObj<TabelaPreco>().Ide))
                {
                    frmProSearch.Owner = this;
                    frmProSearch.ShowDialog();
                    selProduto = frmProSearch.selectedObject;
                    if (selProduto.Ide.isEmpty())
                        txtCodProduto.focusAndSelectAll();
                    fillItemConf();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the grade picker for selProduto and shows the chosen grade's code in the
        /// conference box; the dialog result is ignored.
        /// </summary>
        private void callGradeProdutoConf()
        {
            try
            {
                using (ProdutoUIs.ProdutosUI_SearchGrade frm = new ProdutoUIs.ProdutosUI_SearchGrade(selProduto, false, decimal.Zero, true))
                {
                    frm.Owner = this;
                    bool? dialog = frm.ShowDialog();
                    selProduto = (Produto)frm.selProduto;
                    txtCodProdutoConf.EditValue = selProduto.SelectedGrade.Codigo.ToString();
                    fillItemConf();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Shows selProduto in the conference fields and throws for a grade product with no grade
        /// chosen. dirField is computed before the code box is rewritten: it is true when the typed
        /// text starts with '*' or QtdeManual is on. For example, "*789" moves focus to the
        /// quantity box.
        /// </summary>
        private void fillItemConf()
        {
            bool dirField = txtCodProdutoConf.DisplayText.isNotEmpty() ? txtCodProdutoConf.DisplayText.First().ToString().Equals("*") || configTela.QtdeManual : false;

            if (selProduto.isGrade() && selProduto.SelectedGrade.Codigo.isEmpty())
            {
                txtCodProdutoConf.EditValue = selProduto.Codigo;
                throw new ExceptionFP("Produto de grade. Pressione seta para cima para escolher a grade.");
            }

            maskValor = selProduto.getMaskValor;
            maskQtde = selProduto.getMaskQtde;

            // A zero quantity becomes 1 and any other value is kept, as in fillItem.
            txtQtdeConf.EditValue = txtQtdeConf.getDecimalValue().isZero() ? 1m : txtQtdeConf.EditValue;
            txtQtdeConf.Mask = maskQtde;
            txtCodProdutoConf.EditValue = selProduto.getCodigo_PadraoFilial;
            lblProduto_NomeConf.Label = selProduto.getNome;

            if (dirField)
                txtQtdeConf.focusAndSelectAll();
        }

        /// <summary>
        /// Passes selProduto and the typed quantity to addOrIncrementaItemConferencia, then redraws
        /// the conference grid.
        /// </summary>
        private void addItemConf()
        {

            TransferenciaBLL.addOrIncrementaItemConferencia(selObj, selProduto, txtQtdeConf.getDecimalValue());
            fillGridProdutoConf();
            bStatus.Content = string.Empty;
        }

        /// <summary>
        /// Only a non-empty code is processed: a leading '*' is dropped before lookup. The item is
        /// shown, added with the quantity in txtQtdeConf (1 if it was zero), and the fields are
        /// cleared so focus returns to the code box. A grade product with no grade chosen throws in
        /// fillItemConf and nothing is added.
        /// </summary>
        private void getItemToAddConf()
        {
            try
            {
                if (txtCodProdutoConf.DisplayText.isNotEmpty())
                {
                    string codigoDigitado = txtCodProdutoConf.DisplayText;
                    if (codigoDigitado.First().ToString().Equals("*"))
                        codigoDigitado = codigoDigitado.Substring(1);

                    selProduto = txtCodProdutoConf.DisplayText.isNotEmpty() ? ProdutoBLL.getAllCodigoForMovimento(codigoDigitado) : new Produto();
                    fillItemConf();
                    addItemConf();
                    clearBuscaConf();
                    bStatus.Content = string.Empty;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// A destination user without the product-viewing permission, on a document whose situation
        /// is not 4, sees only rows with a counted quantity above zero. Everyone else sees every
        /// non-Pedido row. Each margin shows the document's own value when non-zero, otherwise the
        /// configured default.
        /// </summary>
        private void fillGridProdutoConf()
        {
            if (Login.get.Filial.Codigo == selObj.Destino.Codigo && !selObj.Situacao.Equals(4) ? !PermissionValidatorBLL.valPermissaoBool(Tela.Conferencia_Transf_Visualizar_Produtos, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) : false)
                gridTransferencia_ProdutoConf.ItemsSource = selObj.Transferencia_Produtos.Where(i => !i.Tipo.Equals(Movimento_Produto.TIPO.Pedido.toStringDescription()) && i.Qtde_Conferencia.isGreaterThanZero());
            else
                gridTransferencia_ProdutoConf.ItemsSource = selObj.Transferencia_Produtos.Where(i => !i.Tipo.Equals(Movimento_Produto.TIPO.Pedido.toStringDescription()));

            txtFracionadoMargemErro.EditValue = selObj.MargemErroFracionado.isNotZero() ? selObj.MargemErroFracionado : conferenciaTransferenciaConfig.MargemErroFracionado;
            txtQtdeMargemErro.EditValue = selObj.MargemErroQuantidade.isNotZero() ? selObj.MargemErroQuantidade : conferenciaTransferenciaConfig.MargemErroQuantidade;
            gridTransferencia_ProdutoConf.RefreshData();
        }

        /// <summary>
        /// Resets the conference entry and selects the code box for the next scan.
        /// </summary>
        private void clearBuscaConf()
        {
            selProduto = new Produto();
            lblProduto_NomeConf.Label = string.Empty;
            txtQtdeConf.EditValue = string.Empty;
            txtCodProdutoConf.EditValue = string.Empty;
            txtCodProdutoConf.focusAndSelectAll();
        }

        /// <summary>
        /// Reads the Ide column text of the first selected row handle and parses it as a Guid.
        /// selObj then drops that row's conference entry. A value that is not a Guid throws and is
        /// shown in the status bar.
        /// </summary>
        private void delProdutoGridConf()
        {
            try
            {
                validSelectedRowConf();
                string ide = gridTransferencia_ProdutoConf.GetCellDisplayText(int.Parse(tableViewProdutosConf.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableViewProdutosConf.Grid.Columns["Ide"]).ToString();
                selObj.delTransferencia_Produto_Conferencia(Guid.Parse(ide));
                fillGridProdutoConf();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Exactly one conference row must be selected.
        /// </summary>
        private void validSelectedRowConf()
        {
            if (!tableViewProdutosConf.Grid.GetSelectedRowHandles().Length.Equals(1))
                throw new ExceptionFP("Selecione um registro.");
        }

        /// <summary>
        /// Double-click loads the row's product and counted quantity into the entry fields for
        /// editing; the row itself is left in the grid.
        /// </summary>
        private void tableViewProdutosConf_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e) =>
            editProdutoConferencia(gridTransferencia_ProdutoConf.getStringValueFromSelectedItem("Produto.Codigo"));

        /// <summary>
        /// Does nothing when no product is found for the code.
        /// </summary>
        private void editProdutoConferencia(string codigoProduto)
        {
            Produto obj = ProdutoBLL.get(codigoProduto);
            if (obj.Ide.isNotEmpty())
            {
                txtCodProdutoConf.EditValue = obj.Codigo;
                lblProduto_NomeConf.Label = obj.Nome;
                txtQtdeConf.EditValue = gridTransferencia_ProdutoConf.getDecimalValueFromSelectedItem("getStrQtdeConferencia");
                txtQtdeConf.Mask = obj.getMaskQtde;

                txtQtdeConf.focusAndSelectAll();
            }
        }

        /// <summary>
        /// Imports a collector count file. The file gives products with their QtdeColetada plus a
        /// list of unknown codes, and each product is added to the count. The document is saved
        /// when no movement sequence exists. The grid is refreshed before the unknown-code count is
        /// raised as a status message. The splash screen is closed in finally, whatever happens.
        /// </summary>
        private void btnImportar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int errors = 0;
                validConferencia();
                App.initializeSplashScreen("Aguarde, carregando arquivo de contagem...");

                List<Produto> lstProdutos;
                lstProdutos = MovimentoBLL.readArquivoColetor(txtArquivo.getStringValue(), out List<string> codigosProdBarrasInvalidos);
                // A null list of invalid codes counts as zero errors.
                errors = codigosProdBarrasInvalidos?.Count ?? 0;
                foreach (Produto produto in lstProdutos)
                    TransferenciaBLL.addOrIncrementaItemConferencia(selObj, produto, produto.QtdeColetada);

                if (selMovimento.Sequencia.isZero())
                    saveForm();

                CommonVr.setSplashScreenState("Aguarde, atualizando itens na contagem...");
                fillGridProdutoConf();
                clearBuscaConf();
                txtArquivo.EditValue = string.Empty;
                txtCodProdutoConf.Focus();
                if (errors.isGreaterThanZero())
                    throw new ExceptionFP(string.Format("{0} produtos não encontrados.", codigosProdBarrasInvalidos.Count));
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// A Windows Forms file dialog offers .txt and .csv files first, with all files as a second
        /// filter.
        /// </summary>
        private void btnLocalizarArquivoColetor_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "Arquivo de Contagem (*.txt,*.csv)|*.txt; *.csv|Todos Arquivos (*.*)|*.*";
            openFileDialog.FilterIndex = 1;

            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                txtArquivo.EditValue = openFileDialog.FileName;
        }

        /// <summary>
        /// No count changes are accepted once the linked movement is effective.
        /// </summary>
        private void validConferencia()
        {
            if (selMovimento.Efetivado)
                throw new ExceptionFP("Operação já efetivada não é permitido alterar");
        }

        /// <summary>
        /// Changes only the in-memory config; it is persisted on the next saveTransferencia. The
        /// cast needs EditValue to hold a bool.
        /// </summary>
        private void chkQtdManual_EditValueChanged(object sender, RoutedEventArgs e)
        {
            configTela.QtdeManual = (bool)chkQtdManual.EditValue;
        }

        /// <summary>
        /// Shows the error overlay and disables the entry controls until it is dismissed. Focus
        /// goes to the OK button so Escape or a click can close it.
        /// </summary>
        private void showExceptionGrid()
        {
            this.gridException.Visibility = System.Windows.Visibility.Visible;
            this.lblDeleteLinha1.Visibility = System.Windows.Visibility.Hidden;
            this.lblDeleteLinha2.Visibility = System.Windows.Visibility.Hidden;
            this.txtQtde.IsEnabled = false;
            this.txtQtdeConf.IsEnabled = false;
            this.txtCodProduto.IsEnabled = false;
            this.btnAdicinonar_Produto.IsEnabled = false;
            this.btnGridExceptionOk.Focus();
        }

        /// <summary>
        /// Closes the overlay, clears both quantity boxes, re-enables entry and returns focus to
        /// the product code.
        /// </summary>
        private void fechar_GridExcpetion()
        {
            this.txtQtde.EditValue = string.Empty;
            this.txtQtdeConf.EditValue = string.Empty;
            this.txtQtde.IsEnabled = true;
            this.txtQtdeConf.IsEnabled = true;
            this.txtCodProduto.IsEnabled = true;
            this.btnAdicinonar_Produto.IsEnabled = true;
            this.gridException.Visibility = System.Windows.Visibility.Collapsed;
            this.lblDeleteLinha1.Visibility = System.Windows.Visibility.Visible;
            this.lblDeleteLinha2.Visibility = System.Windows.Visibility.Visible;
            this.txtCodProduto.focusAndSelectAll();
        }

        /// <summary>
        /// Escape on the overlay's OK button closes it.
        /// </summary>
        private void gridExceptionOk_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                fechar_GridExcpetion();
        }


        /// <summary>
        /// Only a left-button press closes the overlay.
        /// </summary>
        private void btnGridExceptionOk_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton.Equals(MouseButtonState.Pressed))
                fechar_GridExcpetion();
        }


        /// <summary>
        /// Clears the status and schedules labels only after the user answers Yes.
        /// </summary>
        private void BiEtiquetas_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (MessageBox.Show("Deseja gerar as etiquetas para essa transferência?", "Geração de etiquetas", MessageBoxButton.YesNo).Equals(MessageBoxResult.Yes))
                callAgendarImpressaoEtiquetas();
        }

        /// <summary>
        /// The save button stores the current margins as the new conference defaults.
        /// </summary>
        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            salvarPadroesConferencia();
        }

        /// <summary>
        /// Needs the save-defaults permission, which valPermissao checks. The two margin boxes are
        /// saved as a new config. The local variable has the same name as the field, so the field
        /// keeps its old defaults in this window.
        /// </summary>
        private void salvarPadroesConferencia()
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.SalvarConfiguracaoPadraoConferenciaTransferencia, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                Entity.Configs.ConferenciaTransferenciaConfig conferenciaTransferenciaConfig = new Entity.Configs.ConferenciaTransferenciaConfig();
                conferenciaTransferenciaConfig.MargemErroQuantidade = txtQtdeMargemErro.getDecimalValue();
                conferenciaTransferenciaConfig.MargemErroFracionado = txtFracionadoMargemErro.getDecimalValue();
                BLL.Configs.ConferenciaTransferenciaConfigBLL.saveTransaction(conferenciaTransferenciaConfig);

                bStatus.Content = "Padrões de conferência salvos com sucesso.";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Schedules label printing for the document; the entry config decides whether related
        /// labels are generated.
        /// </summary>
        private void callAgendarImpressaoEtiquetas()
        {
            try
            {
                EtiquetaBLL.createAgendamentoImpressao(selObj, configTelaEntrada.DesabilitarGeracaoEtiquetaRelacionado);
                bStatus.Content = "As impressões de etiqueta foram agendadas com sucesso!";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Lets other windows write to this window's status bar; calling it without an argument
        /// clears the status.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
