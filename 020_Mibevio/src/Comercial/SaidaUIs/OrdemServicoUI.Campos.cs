/*
 * Handles the field-level events of the service-order window: fiscal document indicators, item
 * entry (code, quantity, unit price, discount), the product grid, the operation, the sellers and
 * the client. Handlers read the editors, update the shared `movimento` and `selProduto` state
 * through the BLL classes, and then call a `fill*` method to push the state back into the
 * controls. Most handlers catch every exception and show its message in `bStatus` instead of
 * letting it escape, so a failed lookup leaves the window open. `fill*` and `verifica*` methods
 * set `blnAlterado` whenever they change the order, and several `fill*` methods chain into others,
 * so the order of those calls decides which value wins.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entity.Configs;
using DevExpress.Xpf.Editors;
using BLL;
using Entity;
using DevExpress.Xpf.Grid;
using Util.Exceptions;
using System.Security.Authentication;
using MibeVio.Configuracoes;
using BLL.Configs;
using Entity.Enumerators;
using ConstantManager;
using Entity.Models.View.FuncionarioViewModels;
using Entity.Parameter;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core.Native;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Lógica interna para OrdemServicoUI.xaml
    /// </summary>
    public partial class OrdemServicoUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Shows the NFC-e number panel only when the fiscal parameter carries an NFC-e id. It then
        /// paints the border and both text backgrounds with the same brush, so the four parts
        /// always match. An empty id collapses the panel and leaves the old text and colours
        /// untouched.
        /// </summary>
        private void setNfceVisilityAndBackgroundColor(DocumentosFiscaisParameter docFiscais)
        {
            if (docFiscais.NfceIde.isEmpty())
            {
                lycNFCe.Visibility = Visibility.Collapsed;
                return;
            }

            lycNFCe.Visibility = Visibility.Visible;
            txtNumNFCe.Text = docFiscais.getNfceNumeroNotaFormat;
            borderNFCe.BorderBrush = borderNumNFCe.BorderBrush = txtNFCe.Background = txtNumNFCe.Background = docFiscais.GradientBrushNfce;
        }

        /// <summary>
        /// Same pattern as the NFC-e panel, applied to the CF-e panel and its own number format and
        /// brush.
        /// </summary>
        private void setCfeVisilityAndBackgroundColor(DocumentosFiscaisParameter docFiscais)
        {
            if (docFiscais.CfeIde.isEmpty())
            {
                lycCFe.Visibility = Visibility.Collapsed;
                return;
            }

            lycCFe.Visibility = Visibility.Visible;
            txtNumCFe.Text = docFiscais.getCfeNumeroNotaFormat;
            borderCFe.BorderBrush = borderNumCFe.BorderBrush = txtCFe.Background = txtNumCFe.Background = docFiscais.GradientBrushCfe;
        }

        /// <summary>
        /// Same pattern again for the NFS-e panel; the three methods are independent, so any
        /// combination of panels can be visible at once.
        /// </summary>
        private void setNfseVisilityAndBackgroundColor(DocumentosFiscaisParameter docFiscais)
        {
            if (docFiscais.NfseIde.isEmpty())
            {
                lycNFSe.Visibility = Visibility.Collapsed;
                return;
            }

            lycNFSe.Visibility = Visibility.Visible;
            txtNumNFSe.Text = docFiscais.getNfseNumeroNotaFormat;
            borderNFSe.BorderBrush = borderNumNFSe.BorderBrush = txtNFSe.Background = txtNumNFSe.Background = docFiscais.GradientBrushNfse;
        }

        /// <summary>
        /// The coupon panel depends on the order's `Cupom` flag rather than on a fiscal id.
        /// </summary>
        private void setCupomVisibility(Movimento movimento)
        {
            if (!movimento.Cupom)
            {
                lycCF.Visibility = Visibility.Collapsed;
                return;
            }

            lycCF.Visibility = Visibility.Visible;
            // The custom format groups digits with the current culture's separator: 1234567
            // becomes 1,234,567 (or 1.234.567 under pt-BR). Because every digit is optional, a CCF
            // of 0 produces an empty string.
            txtNumCF.Text = movimento.CCF.ToString("###,###,###");
        }

        /// <summary>
        /// Picks the initial focus from the screen configuration: 1 focuses the client, 2 focuses
        /// the main seller, and any other value focuses the operation field. When the operation
        /// field is disabled, focus falls back to the client.
        /// </summary>
        private void setFocoPadrao()
        {
            if (configTela.FocoPadrao.Equals(1))
                txtCliente.Focus();
            else if (configTela.FocoPadrao.Equals(2))
                fieldVendedorMovimento.txtFuncionario.Focus();
            else
            {
                if (txtOperacao.IsEnabled)
                    txtOperacao.Focus();
                else
                    txtCliente.Focus();
            }
        }

        /// <summary>
        /// Opens the password dialog for the given screen permission and copies the user who
        /// authorised it. On a failed validation it throws `ExceptionFP`, so callers must be ready
        /// to catch it and must not go on with the protected action. `userLiberou` is overwritten
        /// even when validation fails.
        /// </summary>
        public void callExigeSenhaUser(Entity.Tela telaPermissao, bool validaPermissaoNegativa = false)
        {
            Venda_RapidaUI_ExigeSenhaUser compraV_validSenha =
                new Venda_RapidaUI_ExigeSenhaUser(telaPermissao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, validaPermissaoNegativa);
            compraV_validSenha.ShowDialog();
            userLiberou = compraV_validSenha.userLiberou;
            if (compraV_validSenha.blnValidado.Equals(false))
            {
                throw new ExceptionFP("Este usuário não pode executar essa função.");
            }
        }

        #region [ Grid Insumos ]
        //***TABLEVIEW***
        //**TABLEVIEW1**
        //*KeyUp*
        private void tableView1_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter commits the current grid row and Escape discards its edits; other keys leave
            // the row alone.
            if (e.Key.Equals(Key.Return))
                this.tableView1.UpdateRow();
            else if (e.Key.Equals(Key.Escape))
                this.tableView1.CancelRowEdit();
        }

        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // A double click on an input row opens the input lookup.
            callConsultaInsumos();
        }

        //**BTN**

        //*btnOk*
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            addItem();
        }

        //*btnRemoveProduto*
        private void btnRemoveProduto_Click(object sender, RoutedEventArgs e)
        {
            excluiProduto();
        }
        #endregion

        #region [ Tela ]

        //***ITEM***

        //*txtQtde*
        private void txtQtde_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clears the `_handler` flag that makes the next `txtCodigo_LostFocus` skip its
                // product lookup, so leaving the quantity field re-arms that lookup.
                _handler = false;
                fillItemCalculate(false);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtQtde_GotMouseCapture(object sender, MouseEventArgs e)
        {
            txtQtde.SelectAll();
        }

        private void txtQtde_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                addItem();
        }

        private void txtQtde_KeyUp(object sender, KeyEventArgs e)
        {
            // Recalculates on every key release; this is the only handler in this file that passes
            // `true` to `fillItemCalculate`.
            fillItemCalculate(true);
        }

        private void txtQtde_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // A null new focus (for example, focus leaving the window) keeps the flag as it is.
            if (e.NewFocus == null) return;
            // Clears the flag only when focus moves outside the quantity editor. Moving between
            // its own inner parts must not count as leaving, or the dialog below would reopen.
            if (!LayoutHelper.IsChildElementEx((DependencyObject)sender, (DependencyObject)e.NewFocus, false))
                focadoQuantidade = false;
        }

        private void txtQtde_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Ignores focus changes that do not land inside this editor.
            if (!LayoutHelper.IsChildElement((DependencyObject)sender, e.NewFocus as System.Windows.DependencyObject)) return;
            // The flag makes the conversion/dimension dialog open once per entry into the field,
            // not on every inner focus change.
            if (focadoQuantidade)
                return;
            // The flag is set only when a product is selected, so with no product the dialog call
            // is not suppressed on the next focus change.
            if (selProduto.Ide.isNotEmpty())
                focadoQuantidade = true;
            callFatorConversaoOrVendaPorDimensaoUI();
        }

        //*txtCodigo*
        private void txtCodigo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                lancaItem();
        }

        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            // Clears the status bar before any lookup, so an old error does not stay next to a new
            // result.
            bStatus.resetContent();

            try
            {
                // When `_handler` is set, this one LostFocus is consumed: the flag is reset and
                // the product is not reloaded.
                if (_handler == true)
                {
                    _handler = false;
                    return;
                }

                // An empty code clears the selected product instead of querying, and `fillItem`
                // then blanks the item fields.
                if (txtCodigo.getStringValue().isNotEmpty())
                    selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodigo.getStringValue());
                else
                    selProduto = new Produto();

                fillItem();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtCodigo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Down opens the product search. Up re-reads the typed code without leaving the
                // field.
                if (e.Key.Equals(Key.Down))
                    callSearchProduto();
                else if (e.Key.Equals(Key.Up))
                {
                    selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodigo.getStringValue());
                    // A grade product opens the grade dialog and a variant fills the item
                    // directly. A product that is neither gets no further action here.
                    if (selProduto.Ide.isNotEmpty())
                    {
                        //*produto*
                        if (selProduto.isGrade())
                            callGradeProduto();
                        else if (selProduto.isVariante())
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

        //*txtValor_Unit*
        private void txtValor_Unit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                addItem();
        }

        private void txtPreco_Unit_GotMouseCapture(object sender, MouseEventArgs e)
        {
            txtValor_Unit.SelectAll();
        }

        private void txtPreco_Unit_LostFocus(object sender, RoutedEventArgs e)
        {
            fillItemCalculate(false);
        }

        private void txtValor_Unit_KeyUp(object sender, KeyEventArgs e)
        {
            fillItemCalculate(false);
        }

        //*desconto*
        //*txtDesc_Perc*
        private void txtDesc_Perc_GotMouseCapture(object sender, MouseEventArgs e)
        {
            txtDesc_Perc.SelectAll();
        }

        private void txtDesc_Perc_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Key.Equals(Key.Return)) return;
            addItem();
        }

        private void txtDesc_Perc_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                decimal desconto_valor, valor_final;

                // The BLL derives the discount amount and the final value from the percentage,
                // quantity and unit price. Both are written back before the recalculation, so
                // `fillItemCalculate` sees consistent fields.
                Movimento_ProdutoBLL.calculaDescontoValorByPrecoUnitAndValorFinal(
                    txtDesc_Perc.getDecimalValue(),
                    txtQtde.getDecimalValue(),
                    txtValor_Unit.getDecimalValue(), out desconto_valor, out valor_final);

                txtDesc_Valor.EditValue = desconto_valor;
                txtValor_Final.EditValue = valor_final;

                fillItemCalculate(false);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        //*txtDesc_Valor*
        private void txtDesc_Valor_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving one discount field recomputes the other: the amount updates the percentage,
            // and the percentage updates the amount.
            calculaDescontoPercentual();
        }

        private void txtDesc_Perc_LostFocus(object sender, RoutedEventArgs e)
        {
            calculaDescontoValor();
        }

        private void txtDesc_Valor_GotMouseCapture(object sender, MouseEventArgs e)
        {
            txtDesc_Valor.SelectAll();
        }

        private void txtDesc_Valor_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Key.Equals(Key.Return)) return;
            addItem();
        }

        private void txtDesc_Valor_KeyUp(object sender, KeyEventArgs e)
        {
            // Reverse path to the percentage handler: the typed discount amount drives the final
            // value and the percentage.
            decimal qtde = txtQtde.getDecimalValue();
            decimal desconto_valor = txtDesc_Valor.getDecimalValue();
            decimal preco_unit = txtValor_Unit.getDecimalValue();

            // The final value and percentage are recomputed only for a non-negative discount with
            // positive quantity and price; otherwise both fields keep their values. Example:
            // quantity 2, price 10.00 and discount 3.00 give a final value of 2 × 10 − 3 = 17.00,
            // with mathematical rounding to two decimals.
            if (desconto_valor.isGreaterThanEqualToZero() && qtde.isGreaterThanZero() && preco_unit.isGreaterThanZero())
            {
                txtValor_Final.EditValue = (qtde * preco_unit - desconto_valor).getRound(2, global::Util.Enumerators.TipoArredondamento.Matematico);
                txtDesc_Perc.EditValue = desconto_valor.calcPercByValor(qtde * preco_unit, 2);
            }
            // Runs even when the guard above fails, so the item totals are always refreshed.
            fillItemCalculate(false);
        }

        #endregion

        #region [ Operacao ]

        private void fillOperacao()
        {
            // A code of 0 is shown as an empty editor instead of "0".
            txtOperacao.EditValue = movimento.Operacao__Codigo.emptyIfZero();
            lblOperacao__Nome.Label = movimento.Operacao.Nome;

            blnAlterado = true;
        }

        //*txtOperacao*
        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            // A non-zero code is first checked against the logged-in user's allowed operations and
            // only then loaded; a zero code clears the operation.
            try
            {
                if (txtOperacao.getIntValue().isNotZero())
                {
                    FuncionarioBLL.validOperacao(Login.get.User, txtOperacao.getIntValue());
                    movimento.Operacao = OperacaoBLL.get(txtOperacao.getIntValue());
                }
                else
                    movimento.Operacao = new Operacao();
            }
            catch (Exception ex)
            {
                // Any failure, whether in the permission check or the load, leaves an empty
                // operation rather than a half-valid one.
                movimento.Operacao = new Operacao();
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                // Runs on success and on failure, so the editor and label always match
                // `movimento.Operacao`.
                fillOperacao();
            }
        }

        //*searchOperacao*
        private void searchOperacao_Click(object sender, RoutedEventArgs e)
        {
            callSearchOperacao();
        }

        private void callSearchOperacao()
        {
            // The search is limited to outbound ("Saida") operations and starts from the typed
            // code.
            using (MibeVio.Configuracoes.OperacaoUIs.OperacaoSearchUI form =
                new MibeVio.Configuracoes.OperacaoUIs.OperacaoSearchUI(txtOperacao.getStringValue()
                    , Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Saida.toString(), "", false, null, true))
            {
                // `ShowDialog` returns a nullable bool; only an explicit `true` applies the chosen
                // operation, and a cancelled dialog leaves the current one.
                if (form.ShowDialog().Value)
                {
                    movimento.Operacao = form.selectedObject;
                    fillOperacao();
                }
            }
        }

        //*txtOperacao*
        private void txtOperacao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchOperacao();
        }
        #endregion

        //***FIELD VENDEDOR***
        //*Vendedor*
        #region [ Vendedor ]
        private void clearVendedores()
        {
            // Clears both order-level seller fields and both item-level seller fields together.
            fieldVendedorMovimento.clearContent();
            fieldVendedor2Movimento.clearContent();
            fieldVendedorMovimentoProduto.clearContent();
            fieldVendedor2MovimentoProduto.clearContent();
        }

        /// <summary>
        /// Runs before the main seller changes. A failed validation only reports the error here;
        /// the change itself is checked again in `verificaVendedor`.
        /// </summary>
        private void fieldVendedorMovimento_FuncionarioToChange()
        {
            try
            {
                Cli_ForBLL.validAlterarFuncionario(movimento.Cli_For, movimento.Vendedor, false);
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void fieldVendedorMovimento_FuncionarioChanged()
        {
            // When the chosen seller has a preferred second seller, that seller is loaded into the
            // second field before the main seller is validated.
            if (fieldVendedorMovimento.Funcionario.Vendedor2Preferencial__Ide.isNotEmpty())
                fieldVendedor2Movimento.Funcionario = FuncionarioBLL.get(fieldVendedorMovimento.Funcionario.Vendedor2Preferencial__Ide);
            verificaVendedor();
        }

        //***FIELD VENDEDOR2***
        //*Vendedor2*
        private void fieldVendedor2Movimento_FuncionarioChanged()
        {
            verificaVendedor2();
        }

        /// <summary>
        /// Converts the second-seller field into the commission view model and stores it on the
        /// order. It then rejects inactive sellers, refreshes the field, recalculates commissions
        /// and reloads the product list, because item commissions can change.
        /// </summary>
        private void verificaVendedor2()
        {
            try
            {
                movimento.Vendedor2 = fieldVendedor2Movimento.toFuncionarioForComissao();
                FuncionarioBLL.verificaVendedorInativo(movimento.Vendedor2);
                fillVendedor2();
                MovimentoBLL.recalculaComissaoAoTrocarDeVendedor(movimento, configTela.TrocarVendedorAlteraMovProd, true);
                fillListProdutos();
                blnAlterado = true;
            }
            catch (Exception ex)
            {
                // On failure both the field and the order go back to an empty second seller, so
                // the screen and the order stay in agreement.
                fieldVendedor2Movimento.clearContent();
                movimento.Vendedor2 = new FuncionarioForComissaoViewModel();
                bStatus.setExceptionMessage(ex);
            }
        }
        #endregion

        #region [ Vendedor ]
        /// <summary>
        /// Same sequence as for the second seller, but validated against the client's rules with
        /// the flag set to `true`.
        /// </summary>
        private void verificaVendedor()
        {
            try
            {
                movimento.Vendedor = fieldVendedorMovimento.Funcionario;
                Cli_ForBLL.validAlterarFuncionario(movimento.Cli_For, movimento.Vendedor, true);
                fillVendedor();
                MovimentoBLL.recalculaComissaoAoTrocarDeVendedor(movimento, configTela.TrocarVendedorAlteraMovProd, true);
                fillListProdutos();
                blnAlterado = true;
            }
            catch (Exception ex)
            {
                // On failure both the field and the order are reset to an empty seller.
                fieldVendedorMovimento.clearContent();
                movimento.Vendedor = new Funcionario();
                bStatus.setExceptionMessage(ex);
            }
        }

        private void fillVendedor()
        {
            fieldVendedorMovimento.Funcionario = movimento.Vendedor;
            blnAlterado = true;
        }

        private void fillVendedor2()
        {
            // The second-seller layout is made visible when the order already has a second seller
            // but the screen configuration has not enabled that field, so an existing value is
            // never hidden.
            if (movimento.Vendedor2__Ide.isNotEmpty() && !configTela.HabilitarVendedor2)
                lyVendedor2Movimento.Visibility = Visibility.Visible;
            fieldVendedor2Movimento.fromFuncionarioForComissao(movimento.Vendedor2);
            blnAlterado = true;
        }

        /// <summary>
        /// Item-level seller fields follow the same preferred-second-seller rule as the order-level
        /// ones, but only check for inactive sellers; they do not recalculate commissions or touch
        /// `movimento`.
        /// </summary>
        private void fieldVendedorMovimentoProduto_FuncionarioChanged()
        {
            if (fieldVendedorMovimentoProduto.Funcionario.Vendedor2Preferencial__Ide.isNotEmpty())
                fieldVendedor2MovimentoProduto.Funcionario = FuncionarioBLL.get(fieldVendedorMovimentoProduto.Funcionario.Vendedor2Preferencial__Ide);

            verificaVendedorProduto();
        }

        private void verificaVendedorProduto()
        {
            try
            {
                FuncionarioBLL.verificaVendedorInativo(fieldVendedorMovimentoProduto.Funcionario);
            }
            catch (Exception ex)
            {
                fieldVendedorMovimentoProduto.Funcionario = new Funcionario();
                // An inactive item seller is replaced by an empty one and the reason is shown in
                // the status bar.
                bStatus.setExceptionMessage(ex);
            }
        }

        private void fieldVendedor2MovimentoProduto_FuncionarioChanged()
        {
            verificaVendedor2Prododuto();
        }

        /// <summary>
        /// Same inactive-seller check for the item-level second seller.
        /// </summary>
        private void verificaVendedor2Prododuto()
        {
            try
            {
                FuncionarioBLL.verificaVendedorInativo(fieldVendedor2MovimentoProduto.Funcionario);
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
                fieldVendedor2MovimentoProduto.Funcionario = new Funcionario();
            }
        }
        #endregion

        #region [ Cliente ]
        private void callSearchCliente()
        {
            try
            {
                // Opens the client search for outbound documents, starting from the typed code.
                using (MibeVio.CRM.Cliente_SearchUI form = new MibeVio.CRM.Cliente_SearchUI(txtCliente.getStringValue(),
                    Entity.Cli_For.TIPO.CLIENTE, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS, configTela, true))
                {
                    form.Owner = this;
                    form.ShowDialog();
                    // The selected object is passed on whatever the dialog returns, so
                    // `changeCliente` must cope with a search closed without a choice.
                    changeCliente(form.selectedObject);
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void verificaContatoAgregado()
        {
            try
            {
                // Asks for a contact when either the client itself or the global client
                // configuration requires one.
                if (movimento.Cli_For.SolicitaContatoSaida || CliForConfigBLL.get().SolicitaContatoSaida)
                    callSearchClienteContato();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        public void callSearchClienteContato()
        {
            MibeVio.CRM.ClienteContatoSearchUI form = new MibeVio.CRM.ClienteContatoSearchUI(movimento.Cli_For, movimento, false);
            form.ShowDialog();
            // The contact chosen in the dialog replaces the order's contact, and the client fields
            // are refilled to show it.
            movimento.PessoaContato = form.clienteContato;

            fillCliente();
        }

        private void verificaVendedorObrigatorio ()
        {
            // When the BLL finds the client's mandatory seller should be applied, it updates the
            // order and both seller fields are refreshed.
            if (MovimentoBLL.validAlterarVendedorObrigatorio(movimento))
            {
                MovimentoBLL.alteraVendedorObrigatorio(movimento, true, configTela.HabilitarVendedor2);
                fillVendedor();
                fillVendedor2();
            }

            // Both seller fields stay editable only when the client has no mandatory seller or the
            // user holds the permission to change it.
            fieldVendedorMovimento.IsEnabled = fieldVendedor2Movimento.IsEnabled = movimento.Cli_For.Vendedor_Obrigatorio.Ide.isEmpty() || PermissionValidatorBLL.valPermissaoBool(Entity.Tela.Altera_Vendedor_Obrigatorio_Cliente, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User);
        }

        private void verificaTabelaPrecoObrigatoria()
        {
            // The current table is compared with the mandatory table by name; a mismatch applies
            // the mandatory table, recalculates the items with the screen's stock-check setting
            // and reloads the list.
            if (movimento.Cli_For.Tabela_Obrigatoria__Ide.isNotEmpty() &&
                            !movimento.Tabela_Preco.Equals(movimento.Cli_For.Tabela_Obrigatoria.Nome))
            {
                MovimentoBLL.alteraTabelaRecalcula(movimento, movimento.Cli_For.Tabela_Obrigatoria, this.configTela.VerificarEstoque, false, true);
                fillListProdutos();
            }
        }

        private void fillCliente()
        {
            // A client code of 0 shows an empty editor, matching the operation field.
            txtCliente.EditValue = movimento.Cli_For__Codigo.emptyIfZero();
            lblCliente__Nome.Label = movimento.CliFor__Nome.toString();

            txtCpfCnpj.EditValue = movimento.Cli_For.CNPJ;
            txtCep.EditValue = movimento.Cli_For.CEP;
            txtUFCliente.EditValue = movimento.Cli_For.UF;
            txtCidadeCliente.EditValue = movimento.Cli_For.Cidade;
            txtEnderecoCliente.EditValue = movimento.Cli_For.Endereco;
            txtNumCliente.EditValue = movimento.Cli_For.Numero;
            txtBairroCliente.EditValue = movimento.Cli_For.Bairro;
            txtReferenciaCliente.EditValue = movimento.Cli_For.PontoReferencia;
            txtComplementoCliente.EditValue = movimento.Cli_For.Complemento;
            txtEmailCliente.EditValue = movimento.Cli_For.Email;
            txtTel1Cliente.EditValue = movimento.Cli_For.Fone1;
            txtTel2Cliente.EditValue = movimento.Cli_For.Fone2;
            txtCelularCliente.EditValue = movimento.Cli_For.Fax;

            //campos personalizados

            setValueCampoPersonalizado(this.txtCampo1, osConfig.Campo1, movimento.Cli_For.OsIdentificador1);
            // Custom fields are filled only while empty (see `setValueCampoPersonalizado`), so
            // values typed by the user survive later calls to this method.
            setValueCampoPersonalizado(this.txtCampo2, osConfig.Campo2, movimento.Cli_For.OsIdentificador2);
            setValueCampoPersonalizado(this.txtCampo3, osConfig.Campo3, movimento.Cli_For.OsIdentificador3);
            setValueCampoPersonalizado(this.txtCampo4, osConfig.Campo4, movimento.Cli_For.OsIdentificador4);
            setValueCampoPersonalizado(this.txtCampo5, osConfig.Campo5, movimento.Cli_For.OsIdentificador5);
            setValueCampoPersonalizado(this.txtCampo6, osConfig.Campo6, movimento.Cli_For.OsIdentificador6);
            setValueCampoPersonalizado(this.txtCampo7, osConfig.Campo7, movimento.Cli_For.OsIdentificador7);
            setValueCampoPersonalizado(this.txtCampo8, osConfig.Campo8, movimento.Cli_For.OsIdentificador8);
            setValueCampoPersonalizado(this.txtCampo9, osConfig.Campo9, movimento.Cli_For.OsIdentificador9);
            setValueCampoPersonalizado(this.txtCampo10, osConfig.Campo10, movimento.Cli_For.OsIdentificador10);

            // The contact icon appears only when the order has a contact.
            imgContato.Visibility = movimento.PessoaContato.Ide.isEmpty() ? Visibility.Collapsed : Visibility.Visible;

            // Order matters here: `fillCreditoCliente` can re-enable the price table combo, and
            // `verificaTabelaObrigatoria` runs after it so a mandatory table ends up locked.
            fillCreditoCliente();
            verificaTabelaObrigatoria();
            fillClienteObs();
            fillLimiteDisponivel();
            fillContasEmAberto();

            // Applying the mandatory price table and seller comes after the display steps, because
            // both can change the order and reload the product list.
            verificaTabelaPrecoObrigatoria();
            verificaVendedorObrigatorio();
            fillClienteComissao1();
            fillClienteComissao2();

            blnAlterado = true;
        }

        private void checkSituacaoSpc()
        {
            // Shows the SPC status in a message box only when the client qualifies for the check
            // under this screen's configuration.
            if (movimento.Cli_For.isValidConsultaSpc(configTela))
                MessageBox.Show(Cli_ForBLL.getSituacaoConsultaSpcCliente(movimento.Cli_For));
        }

        #endregion

        private void imgContato_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click on the contact icon opens the contact editor.
            callClienteContato();
        }

        public void callClienteContato()
        {
            MibeVio.CRM.ClienteContatoUI form = new MibeVio.CRM.ClienteContatoUI(movimento);
            form.ShowDialog();
            // The contact returned by the dialog replaces the order's contact, and the client data
            // is redrawn.
            movimento.PessoaContato = form.selClienteContato;

            fillCliente();
        }

        /// <summary>
        /// Fills one configurable field from the client's stored identifier, converting the text to
        /// the field's type.
        /// </summary>
        public void setValueCampoPersonalizado(TextEdit textEdit, CampoConfigOs campo, String osIdentificador)
        {
            // A field that already has a value is left as is.
            if (!textEdit.getStringValue().isEmpty())
                return;

            // An empty identifier clears the field instead of trying to convert it.
            if (osIdentificador.isEmpty())
            {
                textEdit.EditValue = string.Empty;
                return;
            }

            // Date and date-time fields get a `DateTime`, integer and decimal fields get a
            // decimal, and any other type gets the raw text.
            if (campo.tipoIsDate() || campo.tipoIsDateTime())
                textEdit.EditValue = osIdentificador.toDateTime();
            else if (campo.tipoIsInt() || campo.tipoIsDecimal())
                textEdit.EditValue = osIdentificador.toDecimal();
            else
                textEdit.EditValue = osIdentificador;
        }

        private void fillCreditoCliente()
        {
            //verifica se a empresa permite credito, verifica se o cliente é válido (caso seja um cliente diferente de consumidor + Id diferente de empty) - permite pular somente nesse caso
            if (movimento.Cli_For.Ide.isNotEmpty() &&  //verifica se existe o cliente
                this.configTela.PermiteCredito &&
                !movimento.Cli_For.Codigo.Equals(1L)) //garante se não é um cliente Consumidor
            {
                // Reads the client's total credit from the server. For example, a credit of 150
                // shows the credit row with 150 formatted as currency; a credit of 0 falls through
                // and hides it.
                decimal Credito = Financeiro_ContaBLL.getTotalCreditoServer(movimento.Cli_For, true);
                if (Credito.isNotZero())
                {
                    llyCredito.Visibility = Visibility.Visible;
                    lblCliente__Credito.Label = Credito.toCurrencyString();
                    // Returns before the lines below, so with a credit shown the price table
                    // combo's enabled state is not changed here.
                    return;
                }
            }

            // Reached when the client is empty, credit is disabled, the client has code 1, or the
            // credit is zero.
            llyCredito.Visibility = Visibility.Collapsed;
            lblCliente__Credito.Label = string.Empty;
            cbxTabela.IsEnabled = true;
        }

        private void verificaTabelaObrigatoria()
        {
            if (movimento.Cli_For.Tabela_Obrigatoria.Ide.isNotEmpty())
            {
                // `List.Find` returns null when the mandatory table is not in `listTabelaPreco`,
                // which leaves the combo with no selection while still disabled.
                cbxTabela.SelectedItem = listTabelaPreco.Find(i => i.Ide.Equals(movimento.Cli_For.Tabela_Obrigatoria.Ide));
                cbxTabela.IsEnabled = false;
            }
            else
                cbxTabela.IsEnabled = true;
        }

        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Acts only when the typed code differs from the order's client, so leaving the
                // field unchanged does not reload the client or redo the mandatory-rule steps.
                if (!txtCliente.getLongValue().Equals(movimento.Cli_For__Codigo))
                {
                    Cli_For tmpCliFor = new Cli_For();

                    // A code of 0 is treated as clearing the client, using a new empty `Cli_For`.
                    if (txtCliente.getLongValue().isNotZero())
                        tmpCliFor = Cli_ForBLL.get(txtCliente.getLongValue());

                    changeCliente(tmpCliFor);
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchCliente();
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callSearchCliente();
        }

        private void editCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The client editor needs a selected client; without one a message is shown in the
                // status bar.
                if (movimento.CliFor__Ide.isEmpty())
                    throw new ExceptionFP("Selecione um cliente");

                using (MibeVio.CRM.ClienteUI form = new CRM.ClienteUI(Cli_ForBLL.get(movimento.CliFor__Ide, true), false, true, false))
                {
                    form.ShowDialog();
                    // The client is reloaded after the editor closes, whatever its result, so any
                    // saved changes reach the order through `changeCliente`.
                    Cli_For t = Cli_ForBLL.get(movimento.CliFor__Ide, true);
                    changeCliente(t);
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}
