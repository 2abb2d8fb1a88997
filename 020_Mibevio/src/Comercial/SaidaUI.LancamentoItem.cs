/*
 * Handles item entry in the sale window: it resolves a typed or scanned product code into a
 * product, fills the item's price, stock and discount fields, recalculates totals as the user
 * edits them, and refreshes the note's totals. findItem is the main path, run on Enter or when the
 * code box loses focus. It loads selProduto through ProdutoBLL and calls fillItem, which checks
 * the price table, grade and variant rules and fills the fields. It then either calls addItem at
 * once or leaves the caret in the quantity box for manual entry. The handlers share window state
 * (selProduto, selComposicao, the dimension fields, isWindowClosing, _handler and the dialog
 * flags), so fillItem must run after selProduto is set and before fillItemCalculate, which reads
 * selProduto and selObject.Cli_For.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Estoque;
using MibeVio.Estoque.VarianteUIs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Comercial
{
    public partial class SaidaUI : ThemedWindow
    {
        /// <summary>
        /// Opens the variation search modally for the current product and the selected price table.
        /// On confirm it swaps selProduto for the chosen variation and shows its code; on cancel it
        /// clears the code box. The dialog result is both returned and kept in isWindowClosing,
        /// which fillItem reads so the dialog is not reopened.
        /// </summary>
        private bool callVariacaoProduto(Produto produto)
        {
            var uiVariacoesUISearch = new VariacoesUISearch(selProduto, ((TabelaPreco)cbxTabela.SelectedItem).Ide);
            uiVariacoesUISearch.Owner = this;
            using (var ui = uiVariacoesUISearch)
            {
                // ShowDialog returns a nullable bool here; .Value takes it as the confirm/cancel
                // outcome.
                isWindowClosing = ui.ShowDialog().Value;
                if (isWindowClosing)
                {
                    selProduto = ui.selProduto;
                    txtCodigo.EditValue = selProduto.Codigo;
                }
                else
                    txtCodigo.EditValue = string.Empty;
                return isWindowClosing;
            }
        }

        /// <summary>
        /// Runs the lookup when the code box loses focus, with focusQtde true, so a plain code is
        /// loaded but not added. A scale label is still added, because findItem's scale branch
        /// ignores focusQtde.
        /// </summary>
        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            try
            {
                // fillItem sets _handler after loading a product. The flag is consumed once here
                // so the focus move that fillItem itself makes (code box to quantity box) does not
                // trigger a second lookup.
                if (_handler)
                {
                    _handler = false;
                    return;
                }
                findItem(true);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens at most one dialog per call. The conversion-factor dialog opens when Fator is
        /// above zero; otherwise the dimension dialog opens when the product sells by dimension.
        /// Each flag blocks re-entry while its dialog is open.
        /// </summary>
        private void callFatorConversaoOrVendaPorDimensaoUI()
        {
            try
            {
                if (!flagFatorConversao && selProduto.Fator > 0)
                {
                    flagFatorConversao = true;
                    // The dialog receives the quantity typed so far; when confirmed, its converted
                    // quantity replaces the value in the quantity box.
                    var ui = new FatorConversaoUI(selProduto, txtQtde.getDecimalValue()) { Owner = this };
                    var res = (bool)ui.ShowDialog();
                    if (res) txtQtde.EditValue = ui.qtdeConvertida;
                    flagFatorConversao = false;
                }
                else if (!flagVendaPorDimensao && selProduto.isVendaPorDimensao())
                {
                    flagVendaPorDimensao = true;
                    var ui = new SaidaUIInformarDimensoes(selProduto, txtQtde.getDecimalValue()) { Owner = this };
                    var res = (bool)ui.ShowDialog();
                    if (res)
                    {
                        txtQtde.EditValue = ui.QtdeCalculada;
                        // The measured dimensions are kept in window fields next to the calculated
                        // quantity; clearProduto zeroes them again.
                        dimensaoLargura = ui.dimensaoLargura;
                        dimensaoAltura = ui.dimensaoAltura;
                        dimensaoProfundidade = ui.dimensaoProfundidade;
                    }
                    flagVendaPorDimensao = false;
                }
            }
            catch (Exception ex)
            {
                // Both flags are reset on failure; otherwise a thrown dialog would leave a flag
                // set and block that dialog from opening again.
                flagFatorConversao = false;
                flagVendaPorDimensao = false;
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #region SearchProduto

        /// <summary>
        /// Abrir tela search para encontrar produto por código
        /// </summary>
        private void searchCodigo_Click(object sender, RoutedEventArgs e) => callSearchProduto(txtCodigo.Text);
        private void newProduto_Click(object sender, RoutedEventArgs e) => callNewProduto();

        /// <summary>
        /// Lets the user register a product from inside the sale. If the product form is confirmed,
        /// its object becomes selProduto and fillItem loads it as if it had been looked up.
        /// </summary>
        private void callNewProduto()
        {
            try
            {
                using (ProdutoUI ui = new ProdutoUI())
                {
                    var res = (bool)ui.ShowDialog();
                    if (res)
                    {
                        selProduto = ui.obj;
                        txtCodigo.EditValue = selProduto.getCodigo_PadraoFilial;
                        fillItem();
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion SearchProduto      

        #region Movimento_Produto

        /// <summary>
        /// Has two modes, chosen by whether selProduto.Codigo is non-empty. With a code it
        /// validates, then fills name, price, stock, discount and buttons; without a code it zeroes
        /// every item field. Validation failures throw ExceptionFP, which callers show in bStatus.
        /// Both modes end by setting whether the unit price is editable from
        /// configTela.ProdAlteraPreco.
        /// </summary>
        private void fillItem(bool focusQtde = true)
        {
            if (selProduto.Codigo.isNotEmpty())
            {
                // A null table with the combo enabled means none was chosen. A null table with the
                // combo disabled is reported as the user lacking access to the table.
                if (cbxTabela.SelectedItem == null && cbxTabela.IsEnabled)
                    throw new ExceptionFP("Selecione uma tabela de preço");
                if (cbxTabela.SelectedItem == null && !cbxTabela.IsEnabled)
                    throw new ExceptionFP("Usuário logado não possui acesso à tabela selecionada");

                // Grade products must already have a SelectedGrade. Only non-grade variant
                // products open the variation dialog, and only while isWindowClosing is false.
                if (selProduto.isGrade())
                {
                    if (string.IsNullOrEmpty(selProduto.SelectedGrade.Codigo))
                        throw new ExceptionFP("Produto de grade. Pressione seta para cima para escolher a grade.");
                }
                else
                {
                    if (selProduto.isVariante() && !isWindowClosing)
                    {
                        // The password prompt runs before the variation dialog, and only if the
                        // product demands it and the permission check for LiberarProdutoComSenha
                        // returns true.
                        if (selProduto.ExigeSenha && PermissionValidatorBLL.valPermissaoNegativaObrigatoriedadeBool(Tela.LiberarProdutoComSenha, TipoPermissionEnumerator.Permitir))
                            callExigeSenhaUser(Tela.LiberarProdutoComSenha, false);

                        // Cancelling the variation dialog aborts the fill; callVariacaoProduto has
                        // already cleared the code box.
                        if (callVariacaoProduto(selProduto).Equals(false))
                            throw new ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");

                        // Resets the flag after a successful pick so the next variant product
                        // opens its dialog again.
                        isWindowClosing = false;
                    }
                }

                txtCodigo.EditValue = selProduto.getCodigo_PadraoFilial;
                lblProduto__Nome.Label = selProduto.getNome;
                TabelaPreco tb = cbxTabela.toObj<TabelaPreco>();
                // Quantity starts at 1, so the total and final values start equal to the unit
                // price taken from the selected table.
                txtQtde.setText("1");
                decimal amount = selProduto.getPrecoTabela(tb, true);
                string maskValor = selProduto.getMaskValor;
                string mask = selProduto.getMaskQtde;

                txtValor_Unit.setText(amount.ToString(maskValor));
                txtValor_Total.setText(txtValor_Unit.DisplayText);
                txtValor_Total.setText(txtValor_Total.DisplayText);
                txtValor_Final.setText(txtValor_Unit.DisplayText);

                // Shows the current stock of the logged-in user's branch, formatted with the
                // product's quantity mask.
                estoqueAtual = BLL.Estoque_AtualBLL.get(Login.get.Filial.Codigo, selProduto);
                txtEstoqueAtual.EditValue = estoqueAtual.Qtde.ToString(selProduto.getMaskQtde);
                // When the customer has a discount or surcharge percentage, the discount percent
                // is preset and calculaDescontoValor derives the value and totals. Otherwise both
                // discount fields are zeroed.
                if (selObject.Cli_For.Desc_Percentual.isGreaterThanZero() || selObject.Cli_For.AcrescimoPercentual.isGreaterThanZero())
                {
                    txtDesc_Perc.EditValue = selObject.Cli_For.Desc_Percentual;
                    calculaDescontoValor();
                }
                else
                {
                    txtDesc_Valor.EditValue = 0d;
                    txtDesc_Perc.EditValue = 0d;
                }
                txtCodigo.SelectAll();
                txtQtde.Mask = mask;
                txtValor_Unit.Mask = maskValor;
                if (selProduto.Fabricado)
                {
                    // The composition is reloaded only for a new item (no movement line being
                    // updated) whose loaded composition differs from the product's. This keeps a
                    // composition already edited for the line being changed.
                    if (ideMovimentoProdutoParaAtualizar.isEmpty() && !selComposicao.Ide.Equals(selProduto.ProdutosComposicao?.Ide)) selComposicao = ProdutoComposicaoBLL.getByProdutoToLight(selProduto.Ide);
                    // Composition changes are offered only when the composition does not lower
                    // stock itself and allows changes.
                    if (!selComposicao.BaixarEstoque && selComposicao.AlterarComposicao)
                        btnAlteraComposicao.Visibility = Visibility.Visible;
                    else
                        btnAlteraComposicao.Visibility = Visibility.Collapsed;
                }
                else
                {
                    selComposicao = new ProdutoComposicao();
                    btnAlteraComposicao.Visibility = Visibility.Collapsed;
                }
                btnAlteraImposto.Visibility = selProduto.PermiteAlterarImposto ? Visibility.Visible : Visibility.Collapsed;
                btnInformacoesPedidoProduto.Visibility = configTela.InformacoesPedido.toVisibility(false);
                // The complement text is cleared only for a new item, so editing an existing line
                // keeps its complement.
                if (ideMovimentoProdutoParaAtualizar.isEmpty()) strComplemento = string.Empty;
                if (selProduto.Complemento)
                    btnComplemento.Visibility = Visibility.Visible;
                else
                    btnComplemento.Visibility = Visibility.Collapsed;

                // Arms the one-shot skip read by txtCodigo_LostFocus before focus moves to the
                // quantity box.
                _handler = true;
                if (focusQtde)
                {
                    txtQtde.Focus();
                    txtQtde.SelectAll();
                }
            }
            else
            {
                // Empty product: an integer mask and zeroes everywhere, with both discount fields
                // re-enabled in case calculaDescontoValor had locked them.
                txtQtde.Mask = "f0";
                txtQtde.setText("0");
                txtValor_Unit.setText("0");
                txtValor_Total.setText("0");
                txtDesc_Valor.setText("0");
                txtDesc_Perc.setText("0");
                txtDesc_Perc.IsEnabled = true;
                txtDesc_Valor.IsEnabled = true;
                txtValor_Final.setText("0");
                txtEstoqueAtual.EditValue = "0";
                lblProduto__Nome.Label = string.Empty;
                txtCodigo.setText(string.Empty);
                lblCodigo.Label = "Código";
            }
            if (configTela.ProdAlteraPreco)
                txtValor_Unit.IsEnabled = true;
            else
                txtValor_Unit.IsEnabled = false;
        }

        /// <summary>
        /// Computes the line from the current control values. The total is qty × unit price, or the
        /// qty field itself for Venda_Por_Preco products, where the field holds an amount. The
        /// surcharge comes from the customer's AcrescimoPercentual; final = total − discount +
        /// surcharge, rounded to 2 places away from zero. Example with recalcDesconto: qty 3, unit
        /// 10.00, 5% discount, no surcharge gives a total of 30.00, a discount of 1.50 and a final
        /// of 28.50.
        /// </summary>
        private void fillItemCalculate(bool recalcDesconto = false)
        {
            decimal qtde = txtQtde.getDecimalValue();
            decimal amount = App.getDecimalTextBox(txtValor_Unit.DisplayText);
            decimal descontoPercentual = App.getDecimalTextBox(txtDesc_Perc.DisplayText);
            decimal descontoValor = App.getDecimalTextBox(txtDesc_Valor.DisplayText);

            decimal acrescimoPer = selObject.Cli_For.AcrescimoPercentual;
            decimal total = selProduto.Venda_Por_Preco ? qtde : qtde * amount;
            // For Venda_Por_Preco the surcharge helper gets the amount converted back to units: an
            // amount of 20 at a price of 4 is sent as quantity 5. A zero price divides by 1
            // instead, to avoid dividing by zero.
            acrescimoProduto = Movimento_ProdutoBLL.calcDescontoOuAcrescimoAddItem(0, selProduto.Venda_Por_Preco ? qtde / (amount.isGreaterThanZero() ? amount : 1) : qtde, amount, acrescimoPer, false);
            decimal Final_Unit = 0;
            if (recalcDesconto)
            {
                // With recalcDesconto the discount value is rebuilt from the percent with ABNT
                // rounding and written back, so it follows quantity and price edits. Without it,
                // the value already in the box is kept.
                descontoValor = (total * descontoPercentual / 100).getRound(2, TipoArredondamento.ABNT);
                txtDesc_Valor.EditValue = descontoValor;
                Final_Unit = total - descontoValor + acrescimoProduto;
            }
            else
                Final_Unit = total - descontoValor + acrescimoProduto;

            txtValor_Total.setText(decimal.Round(total, 2, MidpointRounding.AwayFromZero).ToString("n"));
            txtValor_Final.setText(decimal.Round(Final_Unit, 2, MidpointRounding.AwayFromZero).ToString("n"));
        }

        /// <summary>
        /// Enter in the code box is marked handled and runs findItem with focusQtde false. A code
        /// with no "*" prefix, while QtdeManual is off, is therefore added right away.
        /// </summary>
        private void txtCodigo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Return))
            {
                e.Handled = true;
                findItem();
            }
        }

        /// <summary>
        /// Routes the code into one of three paths: a scale label, manual-quantity entry, or
        /// immediate add. Any exception, including ExceptionFP from fillItem or addItem, ends up in
        /// bStatus.
        /// </summary>
        private void findItem(bool focusQtde = false)
        {
            try
            {
                decimal qtde;
                if (Entity.Extensions.getStringValue(txtCodigo).Trim().isNotEmpty())
                {
                    string leitura = txtCodigo.Text;
                    string codigo = txtCodigo.Text;
                    // A scale label is taken to be 13 characters starting with "2" while the scale
                    // is enabled. The product code is the next BalancaDigitos characters parsed as
                    // an int, which drops leading zeros. The value field runs from index
                    // BalancaDigitos+1 and leaves out the final character. Example with
                    // BalancaDigitos 4: code = chars 1–4, valorQtde = 5, len = 13 − 5 − 1 = 7,
                    // value = chars 5–11.
                    if (configTela.BalancaUtiliza && leitura.Substring(0, 1).Equals("2") && leitura.Length == 13)
                    {
                        codigo = int.Parse(leitura.Substring(1, configTela.BalancaDigitos)).ToString();
                        int valorQtde = configTela.BalancaDigitos + 1;
                        int len = leitura.Length - valorQtde - 1;
                        selProduto = BLL.ProdutoBLL.getAllCodigoForMovimento(codigo);
                        if (string.IsNullOrEmpty(selProduto.Codigo)) throw new ExceptionFP("Produto não encontrado");
                        fillItem();
                        TabelaPreco tb = (TabelaPreco)cbxTabela.SelectedItem;
                        decimal preco = selProduto.getPrecoTabela(tb, true);
                        if (preco == 0) throw new ExceptionFP("Produto sem preço unitário");

                        // Return type 0 means the label carries a price. A comma is inserted
                        // before the last two digits ("0001250" becomes "00012,50", i.e. 12.50)
                        // and the quantity is price ÷ unit price. For example, 12.50 at 25.00
                        // gives 0.5, which is rejected for a non-fractioned product.
                        if (configTela.BalancaEtiquetaTipoRetorno == 0)
                        {
                            string valor = leitura.Substring(valorQtde, len).Insert(len - 2, ",");
                            qtde = decimal.Round(decimal.Parse(valor), 2, MidpointRounding.AwayFromZero);
                            decimal qtdeTemp = qtde / preco;
                            dcmValorFinal = qtde;
                            txtValor_Final.EditValue = qtde;
                            txtQtde.EditValue = qtdeTemp;
                            if (!selProduto.Fracionado && !qtdeTemp.isInteger()) throw new ExceptionFP("Etiqueta com valor decimal para produto inteiro");
                        }
                        else
                        {
                            // Any other return type means the label carries a quantity with
                            // Qtde_Decimal decimals. With 3 decimals, "0001250" becomes
                            // "0001,250", i.e. 1.250, and the line value is that quantity × the
                            // unit price.
                            string valor = leitura.Substring(valorQtde, len).Insert(len - selProduto.Qtde_Decimal, ",");
                            qtde = decimal.Round(decimal.Parse(valor), selProduto.Qtde_Decimal, MidpointRounding.AwayFromZero);
                            decimal val = qtde * preco;
                            dcmValorFinal = val;
                            txtValor_Final.EditValue = val;
                            txtQtde.EditValue = qtde;
                            // The check runs after the fields are written, so a rejected label
                            // still leaves its values on screen.
                            if (!selProduto.Fracionado && !qtde.isInteger()) throw new ExceptionFP("Etiqueta com quantidade decimal para produto não fracionado");
                        }
                        addItem();
                    }
                    else if ((codigo.Substring(0, 1).Equals("*") || configTela.QtdeManual) || focusQtde)
                    {
                        codigo = codigo.Substring(0, 1).Equals("*") ? codigo.Substring(1) : codigo;
                        selProduto = BLL.ProdutoBLL.getAllCodigoForMovimento(codigo);
                        fillItem(true);
                        txtCodigo.Text = codigo;
                        txtQtde.Focus();
                    }
                    else
                    {
                        // Default path: load, fill and add the item with quantity 1 and the preset
                        // discounts in a single step.
                        selProduto = BLL.ProdutoBLL.getAllCodigoForMovimento(codigo);
                        fillItem(true);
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
        /// Enter in the quantity, unit price or either discount box commits the line through
        /// addItem. Errors go to the status bar.
        /// </summary>
        private void txtQtde_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(System.Windows.Input.Key.Return))
                {
                    e.Handled = true;
                    addItem();
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void txtValor_Unit_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(System.Windows.Input.Key.Return))
                {
                    e.Handled = true;
                    addItem();
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void txtDesc_Perc_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(System.Windows.Input.Key.Return))
                {
                    e.Handled = true;
                    addItem();
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void txtDesc_Valor_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(System.Windows.Input.Key.Return))
                {
                    e.Handled = true;
                    addItem();
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Recalculates on every keystroke with recalcDesconto true. Business errors (ExceptionFP)
        /// go to the status bar; any other error opens a message box.
        /// </summary>
        private void txtQtde_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                fillItemCalculate(true);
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

        private void txtValor_Unit_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                fillItemCalculate(true);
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

        /// <summary>
        /// Derives the discount value from the percent and the current total box. For example, a
        /// total of 200 at 10% gives 20 off and a final of 180. fillItemCalculate then reruns
        /// without recalculating the discount, so it keeps this value and adds any surcharge.
        /// </summary>
        private void txtDesc_Perc_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (txtDesc_Perc.getStringValue().isNotEmpty())
                {
                    decimal qtde = txtQtde.getDecimalValue();
                    decimal preco = txtValor_Total.getDecimalValue();
                    decimal descPerc = txtDesc_Perc.getDecimalValue();
                    decimal descT = preco * descPerc / 100;
                    txtDesc_Valor.EditValue = descT;
                    txtValor_Final.EditValue = preco - descT;
                }
                fillItemCalculate();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Runs only when quantity and unit price are both above zero, which keeps qty × price from
        /// being a zero divisor. Example: qty 2, price 50, discount 10 gives a final of 90 and a
        /// percent of 10.
        /// </summary>
        private void txtDesc_Valor_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (txtDesc_Valor.getStringValue().isNotEmpty() && txtQtde.getDecimalValue().isGreaterThanZero() && txtValor_Unit.getDecimalValue().isGreaterThanZero())
                {
                    decimal qtde = txtQtde.getDecimalValue();
                    decimal preco = App.getDecimalTextBox(txtValor_Unit.DisplayText);
                    decimal descValor = App.getDecimalTextBox(txtDesc_Valor.DisplayText);
                    // Formatting with "n" and parsing back rounds the final value to the number
                    // format's decimals before it is shown.
                    txtValor_Final.EditValue = decimal.Parse((qtde * preco - descValor).ToString("n"));
                    decimal descPerc = (descValor / (qtde * preco)) * 100;
                    txtDesc_Perc.EditValue = descPerc;
                }
                fillItemCalculate();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Resets every per-item field of the window, then calls fillItem on the fresh product to
        /// reset the controls. The buttons fillItem may have shown are hidden again afterwards.
        /// </summary>
        private void clearProduto()
        {
            try
            {
                selProduto = new Produto();
                selComposicao = new ProdutoComposicao();
                dimensaoLargura = 0;
                dimensaoAltura = 0;
                dimensaoProfundidade = 0;
                strComplemento = string.Empty;
                btnComplemento.Visibility = Visibility.Collapsed;
                dcmValorFinal = 0;
                fillItem(true);
                bStatus.Content = string.Empty;
                btnAlteraComposicao.Visibility = Visibility.Collapsed;
                btnAlteraImposto.Visibility = Visibility.Collapsed;
                btnInformacoesPedidoProduto.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Does nothing when the customer has neither a discount nor a surcharge. The percent comes
        /// from getDescontoMaximoProduto, given the customer's rate and the product's maximum. When
        /// the result equals the product maximum, that maximum is shown and both discount boxes are
        /// locked. Example: a result of 10% on a total of 100 gives a discount value of 10.00 (ABNT
        /// rounding).
        /// </summary>
        private void calculaDescontoValor()
        {
            if (selObject.Cli_For.Desc_Percentual.isZero() && selObject.Cli_For.AcrescimoPercentual.isZero()) return;
            decimal val = App.getDecimalTextBox(txtValor_Total.DisplayText);

            decimal desconto = Movimento_Produto.getDescontoMaximoProduto(selObject.Cli_For.Desc_Percentual, selProduto.Desconto_Maximo_Perc);
            if (desconto.Equals(selProduto.Desconto_Maximo_Perc))
            {
                txtDesc_Perc.EditValue = selProduto.Desconto_Maximo_Perc.ToString();
                bStatus.Content = "Desconto do produto está sendo considerado";
                txtDesc_Perc.IsEnabled = txtDesc_Valor.IsEnabled = false;
            }
            else
                txtDesc_Perc.IsEnabled = txtDesc_Valor.IsEnabled = true;
            if (desconto > 0)
            {
                decimal fator = desconto / 100;
                decimal descontoVal = (val * fator).getRound(2, TipoArredondamento.ABNT);
                txtDesc_Valor.EditValue = descontoVal;
            }
            fillItemCalculate();
        }

        /// <summary>
        /// Turns the discount value into a percent of the total box, only when both are positive,
        /// to avoid dividing by zero. Example: 15 off 60 is 25%.
        /// </summary>
        private void calculaDescontoPercentual()
        {
            decimal preco = App.getDecimalTextBox(txtValor_Total.DisplayText);
            decimal descontoVal = App.getDecimalTextBox(txtDesc_Valor.DisplayText);
            if (descontoVal.isGreaterThanZero() && preco.isGreaterThanZero())
            {
                decimal fator = descontoVal / preco;               
                decimal descontoPercentual = fator * 100;
                txtDesc_Perc.EditValue = descontoPercentual;
            }
            fillItemCalculate();
        }

        private void txtDesc_Valor_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                calculaDescontoPercentual();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Clicking selects the whole text, so the next keystrokes replace the value instead of
        /// appending to it.
        /// </summary>
        private void txtQtde_GotMouseCapture(object sender, MouseEventArgs e)
        {
            txtQtde.SelectAll();
        }

        private void txtPreco_Unit_GotMouseCapture(object sender, MouseEventArgs e)
        {
            txtValor_Unit.SelectAll();
        }

        private void txtDesc_Perc_GotMouseCapture(object sender, MouseEventArgs e)
        {
            txtDesc_Perc.SelectAll();
        }

        private void txtDesc_Valor_GotMouseCapture(object sender, MouseEventArgs e)
        {
            txtDesc_Valor.SelectAll();
        }

        private void txtPreco_Unit_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                fillItemCalculate();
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

        /// <summary>
        /// When the customer has a discount or surcharge, leaving the box puts back the customer's
        /// percent, overriding a manual edit, and recalculates.
        /// </summary>
        private void txtDesc_Perc_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (selObject.Cli_For.Desc_Percentual.isGreaterThanZero() || selObject.Cli_For.AcrescimoPercentual.isGreaterThanZero())
                {
                    txtDesc_Perc.EditValue = selObject.Cli_For.Desc_Percentual;
                    calculaDescontoValor();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtQtde_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clears the skip flag so that a value left over from fillItem cannot suppress the
                // next lookup on the code box.
                _handler = false;
                fillItemCalculate();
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

        /// <summary>
        /// Recomputes document totals only when items exist. It then shows either the total and
        /// quantity of services only, of non-services only, or the whole document, depending on
        /// tipoProduto. The first two cases sum Valor_Final and getQtde over
        /// ProdutosOnlyEntradaSaida.
        /// </summary>
        private void calcTotalNota()
        {
            if (selObject.Produtos.Any()) selObject.calcTotais();
            decimal _Final;
            string label;
            string qtdeTotal;
            switch (tipoProduto)
            {
                case TipoBuscaProduto.Servico:
                    _Final = selObject.ProdutosOnlyEntradaSaida.Where(i => i.Produto.isServico()).Sum(i => i.Valor_Final);
                    label = "Total de serviços";
                    qtdeTotal = selObject.ProdutosOnlyEntradaSaida.Where(i => i.Produto.isServico()).Sum(i => i.getQtde).ToString();
                    break;

                case TipoBuscaProduto.Produto:
                    _Final = selObject.ProdutosOnlyEntradaSaida.Where(i => i.Produto.isNotServico()).Sum(i => i.Valor_Final);
                    label = "Total de produtos";
                    qtdeTotal = selObject.ProdutosOnlyEntradaSaida.Where(i => i.Produto.isNotServico()).Sum(i => i.getQtde).ToString();
                    break;

                default:
                    _Final = selObject.Total_Final;
                    label = "Total";
                    qtdeTotal = selObject.getQtde_Total;
                    break;
            }
            lblTotal_Final.Label = _Final.ToString("n");
            lblTotal.Label = label;
            lblQtdeFinal.Label = qtdeTotal;

            // The operation field stays editable only while the document has no items; the discard
            // just hosts the conditional assignment.
            _ = selObject.Produtos.Count.Equals(0) ? txtOperacao.IsEnabled = true : txtOperacao.IsEnabled = false;
        }

        #endregion Movimento_Produto
    }
}
