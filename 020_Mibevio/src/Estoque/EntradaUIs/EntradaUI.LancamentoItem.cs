/*
 * Runs the item-entry row of a goods-entry window: it loads a product typed into the code field
 * into the quantity, boxes, price and discount editors, and keeps the totals in step as the user
 * types. It adds the row to the movement in selObject, removes items, and runs menu actions for
 * changing the operation, applying a discount and previewing, sending or printing the NF-e. The
 * usual path starts when Enter in txtCodigo looks up selProduto. From there fillItem calls
 * fillItemCalculate, then addItem calls MovimentoBLL.addItemForEntrada, then fillListProdutos and
 * calcTotalNota refresh the grid and totals, and finally clearProduto resets the row. selProduto,
 * selObject, strComplemento, ideMovimentoProdutoParaAtualizar and blnAlterado are shared by all of
 * these steps. ExceptionFP messages are shown in the bStatus bar; other exceptions go either to a
 * MessageBox or to the status bar, depending on the handler.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Util.Exceptions;
using System.Windows.Input;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Util.Extensions;
using Entity.Configs;
using Entity;
using Entity.Reports;
using Entity.Enumerators;
using Util.Enumerators;
using BLL;
using System.Windows.Threading;
using MibeVio.Comercial;
using MibeVio.Comercial.SaidaUIs;
using DAL;
using MibeVio.Estoque.ImpostoUIs;
using System.CodeDom;
using System.Data.OleDb;
using System.Windows.Controls.Primitives;

namespace MibeVio.Estoque.EntradaUIs
{
    /// <summary>
    /// Lógica interna para EntradaUI.xaml
    /// </summary>
    public partial class EntradaUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Loads selProduto into the entry row when it has a code, and otherwise zeroes every
        /// field. A grade product without a chosen grade, or a variant whose variation dialog
        /// returns false, throws before any field is written, so the row keeps its previous values
        /// and only the status message changes. Field masks come from the product so that quantity
        /// and price display with the product's decimals. focusQtde is false when a caller wants to
        /// keep focus elsewhere.
        /// </summary>
        private void fillItem(bool focusQtde = true)
        {
            try
            {
                if (!string.IsNullOrEmpty(selProduto.Codigo))
                {
                    if (selProduto.isGrade())
                    {
                        if (string.IsNullOrEmpty(selProduto.SelectedGrade.Codigo)) throw new ExceptionFP("Produto de grade. Pressione seta para cima para escolher a grade.");
                    }
                    else if (selProduto.isVariante() && !isWindowClosing)
                    {
                        bool blnVariation = callVariacaoProduto(selProduto);
                        if (blnVariation.Equals(false)) throw new ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");
                        // The flag is reset only after a variation was accepted, so the next
                        // lookup can open the variation dialog again.
                        isWindowClosing = false;
                    }

                    this.txtCodigo.EditValue = selProduto.getCodigo;
                    lblProduto__Nome.Label = selProduto.getNome;
                    // The price comes from the price table selected in cbxTabela, so changing the
                    // table before a lookup changes the unit price filled in.
                    TabelaPreco tabela = (TabelaPreco)cbxTabela.SelectedItem;
                    decimal preco = selProduto.getPrecoTabela(tabela, true);
                    this.txtValor_Unit.Mask = selProduto.getMaskValor;
                    this.txtValor_Unit.EditValue = preco;
                    this.txtQtde.Mask = selProduto.getMaskQtde;
                    this.txtCaixasCom.Mask = selProduto.getMaskQtde;
                    this.txtQtdeTotal.Mask = selProduto.getMaskQtde;
                    // The quantity starts at 1, so an immediate addItem from the code field adds
                    // one unit (times boxes).
                    this.txtQtde.EditValue = 1.0m;
                    // Boxes per purchase come from the product's supplier entry that matches both
                    // the movement's Cli_For and the selected grade. With no match the value is 1,
                    // so the total quantity equals the typed quantity.
                    this.txtCaixasCom.EditValue = selProduto.Fornecedores.FirstOrDefault(i=>i.Cli_For__Ide.Equals(selObject.Cli_For.Ide) && i.ProdutoGrade__Ide.Equals(selProduto.SelectedGrade.Ide))?.Caixa_Com ?? 1;
                    // Total and final start equal to the unit price (quantity 1, no discount), and
                    // fillItemCalculate right after replaces them with the computed values.
                    this.txtValor_Total.EditValue = txtValor_Unit.DisplayText;
                    this.txtValor_Final.EditValue = txtValor_Unit.DisplayText; ;
                    this.txtDesc_Valor.EditValue = 0m;
                    this.txtDesc_Perc.EditValue = 0m;
                    fillItemCalculate();
                    this.txtCodigo.SelectAll();
                    // The label shows the current stock of this product in the logged-in branch,
                    // formatted with the product's quantity mask.
                    lblCodigo.Label = "Código [" + Estoque_AtualBLL.getEstoque__Qtde(Login.get.Filial.Codigo,selProduto).ToString(selProduto.getMaskQtde) + "]";                                
                    btnAlteraImposto.Visibility = selProduto.PermiteAlterarImposto ? Visibility.Visible : Visibility.Collapsed;
                    // Any complement typed for a previous product is dropped, so it never carries
                    // over to a new item.
                    strComplemento = string.Empty;
                    if (selProduto.Complemento)
                        btnComplemento.Visibility = Visibility.Visible;
                    else
                        btnComplemento.Visibility = Visibility.Collapsed;
                    _handler = true;
                    if (focusQtde)
                    {
                        txtQtde.Focus();
                        txtQtde.SelectAll();
                    }
                }
                else
                {
                    // With no product code, the masks fall back to zero decimals and all values
                    // are cleared, which leaves the row empty for the next code.
                    txtQtde.Mask = "f0";
                    this.txtQtde.EditValue = 0.0m;
                    txtCaixasCom.Mask = "f0";
                    this.txtCaixasCom.EditValue = 0.0m;
                    txtQtdeTotal.Mask = "f0";
                    this.txtQtdeTotal.EditValue = 0.0m;
                    this.txtValor_Unit.EditValue = 0.0m;
                    this.txtValor_Total.EditValue = 0.0m;
                    this.txtDesc_Valor.EditValue = 0.0m;
                    this.txtDesc_Perc.EditValue = 0.0m;
                    this.txtValor_Final.EditValue = 0.0m;
                    lblProduto__Nome.Label = String.Empty;
                    this.txtCodigo.EditValue = String.Empty;
                    lblCodigo.Label = "Código";
                }
            }
            catch (ExceptionFP ex)
            {
                // Validation messages (grade or variant missing) go to the status bar, while
                // unexpected errors open a message box.
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// Recomputes total quantity, gross value, surcharge and final value from the current field
        /// contents. With recalcDesconto true, the discount value is rebuilt from the percentage,
        /// so the percentage stays fixed while quantity changes. Otherwise the typed discount value
        /// is kept. Example: quantity 3 and boxes 12 give 36; at price 2.50 the total is 90.00; a
        /// 10% discount with recalcDesconto gives 9.00, so the final value is 81.00 plus the
        /// surcharge.
        /// </summary>
        private void fillItemCalculate(bool recalcDesconto = false)
        {
            try
            {
                decimal qtde = txtQtde.getDecimalValue();
                // Price and discounts are parsed from the displayed (masked) text, while
                // quantities are read through getDecimalValue.
                decimal preco = App.getDecimalTextBox(txtValor_Unit.DisplayText);
                decimal desc_Perc = App.getDecimalTextBox(txtDesc_Perc.DisplayText);
                decimal desc_Valor = App.getDecimalTextBox(txtDesc_Valor.DisplayText);
                // The surcharge percentage comes from the movement's customer or supplier and is
                // applied per item through Movimento_ProdutoBLL.
                decimal acrescimo = selObject.Cli_For.AcrescimoPercentual;

                // A boxes value of zero is treated as 1, so a product with no boxes setting never
                // zeroes the total quantity.
                decimal qtdeTotal = txtQtde.getDecimalValue() * (txtCaixasCom.getDecimalValue().isZero() ? 1 : txtCaixasCom.getDecimalValue());
                this.txtQtdeTotal.EditValue = qtdeTotal;
                var valorTotal = qtdeTotal * preco;
                acrescimoProduto = Movimento_ProdutoBLL.calcDescontoOuAcrescimoAddItem(0, qtdeTotal, preco, acrescimo);
                decimal valorFinal = 0m;
                if (recalcDesconto)
                {
                    // Rounded to two decimals with TipoArredondamento.ARREDONDAR, the same
                    // rounding used by calculaDescontoValor.
                    desc_Valor = ((valorTotal * desc_Perc) / 100).getRound(2, TipoArredondamento.ARREDONDAR);
                    this.txtDesc_Valor.EditValue = desc_Valor;
                    valorFinal = valorTotal - desc_Valor + acrescimoProduto;
                }
                else
                {
                    valorFinal = valorTotal - desc_Valor + acrescimoProduto;
                }

                this.txtValor_Total.EditValue = valorTotal;
                this.txtValor_Final.EditValue = valorFinal;
            }
            catch (Exception ex)
            {
                // Parse or calculation errors only update the status bar, and the fields keep
                // whatever was written before the failure.
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void txtQtde_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {

                // _handler is cleared here, after fillItem set it to true, before recalculating.
                _handler = false;
                fillItemCalculate();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void txtCaixasCom_LostFocus(object sender, RoutedEventArgs e)
        {
            fillItemCalculate();
        }
        private void txtPreco_Unit_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            fillItemCalculate();
        }
        private void txtDesc_Perc_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            calculaDescontoValor();
        }
        /// <summary>
        /// Runs when the discount percentage loses focus. A positive percentage rewrites the
        /// discount value; zero or negative leaves the current value as it is. Example: total
        /// 200.00 at 5% gives 10.00. The final value is then refreshed by fillItemCalculate without
        /// recalculating from the percentage.
        /// </summary>
        private void calculaDescontoValor()
        {
            try
            {
                decimal valorTotal = txtValor_Total.getDecimalValue();
                decimal desc_Perc = txtDesc_Perc.getDecimalValue();
                if (desc_Perc > 0.0m)
                {
                    decimal perc = desc_Perc / 100;
                    var desc_Valor = (valorTotal * perc).getRound(2, TipoArredondamento.ARREDONDAR);
                    this.txtDesc_Valor.EditValue = desc_Valor;
                }
                fillItemCalculate();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void txtDesc_Valor_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            calculaDescontoPercentual();
        }
        /// <summary>
        /// Runs when the discount value loses focus and derives the percentage from it. Example:
        /// 15.00 on a 200.00 total gives 7.5. The check on both values being above zero avoids
        /// dividing by a zero total. The percentage is not rounded here.
        /// </summary>
        private void calculaDescontoPercentual()
        {
            try
            {

                decimal valortotal = txtValor_Total.getDecimalValue();
                decimal desc_Valor = txtDesc_Valor.getDecimalValue();
                if (desc_Valor.isGreaterThanZero() && valortotal.isGreaterThanZero())
                {
                    decimal perc = desc_Valor / valortotal;
                    decimal desc_perc = perc * 100;
                    this.txtDesc_Perc.EditValue = desc_perc;
                }
                fillItemCalculate();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// The mouse-capture handlers select the whole content so a click followed by typing
        /// replaces the value instead of inserting into it.
        /// </summary>
        private void txtQtde_GotMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            txtQtde.SelectAll();
        }
        private void txtCaixasCom_GotMouseCapture(object sender, MouseEventArgs e)
        {
            txtCaixasCom.SelectAll();
        }
        private void txtPreco_Unit_GotMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            txtValor_Unit.SelectAll();
        }
        private void txtDesc_Perc_GotMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            txtDesc_Perc.SelectAll();
        }
        private void txtDesc_Valor_GotMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            txtDesc_Valor.SelectAll();
        }
        /// <summary>
        /// Enter in the code field loads the product and then either moves to the quantity field or
        /// adds the item right away. A leading '*' or the screen's QtdeManual setting chooses
        /// manual quantity. Every '*' is removed from the code before lookup, so "*123" searches
        /// "123". Enter on an empty or blank code clears the row instead.
        /// </summary>
        private void txtCodigo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (txtCodigo.getStringValue().Trim().isNotEmpty())
                {
                    var blnQtdeManual = txtCodigo.Text.First().Equals('*') || configTela.QtdeManual;
                    var strCodigo = txtCodigo.Text.Replace("*", "");
                    this.selProduto = ProdutoBLL.getAllCodigoForMovimento(strCodigo);
                    // fillItem runs before addItem so that the row holds the product's price,
                    // quantity 1 and boxes when it is added without manual entry.
                    fillItem();

                    if (blnQtdeManual)
                        txtQtde.Focus();
                    else
                        addItem();
                }
                else
                {
                    clearProduto();
                }
            }
        }
        /// <summary>
        /// Enter in any of the quantity, boxes, price or discount fields adds the current row using
        /// the values already shown.
        /// </summary>
        private void txtQtde_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                addItem();
            }
        }
        private void txtCaixasCom_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                addItem();
        }
        private void txtValor_Unit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
                addItem();
            }
        }
        private void txtDesc_Perc_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                addItem();
            }
        }
        private void txtDesc_Valor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                addItem();
            }
        }
        /// <summary>
        /// Only the quantity keystroke recalculates the discount value from the percentage, so a
        /// percentage discount scales with quantity while the other fields keep the typed discount
        /// value.
        /// </summary>
        private void txtQtde_KeyUp(object sender, KeyEventArgs e)
        {
            fillItemCalculate(true);
        }
        private void txtCaixasCom_KeyUp(object sender, KeyEventArgs e)
        {
            fillItemCalculate();
        }
        private void txtValor_Unit_KeyUp(object sender, KeyEventArgs e)
        {
            fillItemCalculate();
        }
        /// <summary>
        /// Rebuilds the discount value and final value on each keystroke of the percentage.
        /// Formatting with "n" and parsing back rounds both to two decimals. fillItemCalculate then
        /// recomputes the final value from the discount value just written.
        /// </summary>
        private void txtDesc_Perc_KeyUp(object sender, KeyEventArgs e)
        {
            if (txtDesc_Perc.getStringValue().isNotEmpty())
            {
                var qtde = txtQtde.getDecimalValue();
                // A line bought by price being edited holds its total in the unit field
                // (fillItemEdicao), so it is divided by quantity to get a unit value; a zero
                // quantity makes this throw, and the exception is not caught here.
                var valorUnit = selProduto.Compra_Por_Preco && ideMovimentoProdutoParaAtualizar.isNotEmpty() ? (txtValor_Unit.getDecimalValue() / qtde) : txtValor_Unit.getDecimalValue();
                var desconto = txtDesc_Perc.getDecimalValue();
                var valor_desc = desconto / 100 * (qtde * valorUnit);
                this.txtDesc_Valor.EditValue = decimal.Parse(valor_desc.ToString("n"));
                this.txtValor_Final.EditValue = decimal.Parse(((qtde * valorUnit) - valor_desc).ToString("n"));
            }
            fillItemCalculate();
        }
        /// <summary>
        /// Rebuilds the final value and percentage from a typed discount value, but only while
        /// quantity and unit price are positive. Example: total 80.00 with discount 8.00 gives
        /// final 72.00 and 10%. Any error is shown in the status bar.
        /// </summary>
        private void txtDesc_Valor_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (txtDesc_Valor.getStringValue().isNotEmpty() && txtQtde.getDecimalValue().isGreaterThanZero() && txtValor_Unit.getDecimalValue().isGreaterThanZero())
                {
                    this.txtValor_Final.EditValue = txtValor_Total.getDecimalValue() - txtDesc_Valor.getDecimalValue();
                    this.txtDesc_Perc.EditValue = (txtDesc_Valor.getDecimalValue() / txtValor_Total.getDecimalValue()) * 100;
                }
                fillItemCalculate();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Resets the row by replacing selProduto with an empty product, so fillItem takes its
        /// empty-code branch. The status bar is cleared afterwards, so it also removes messages
        /// left by fillItem.
        /// </summary>
        private void clearProduto()
        {
            selProduto = new Produto();
            strComplemento = string.Empty;
            btnComplemento.Visibility = Visibility.Collapsed;
            btnAlteraImposto.Visibility = Visibility.Collapsed;
            fillItem();
            bStatus.Content = string.Empty;
        }
        /// <summary>
        /// Recalculates the movement totals and updates the total labels. The operation field stays
        /// editable only while the movement has no products, which is also what biTrocarOperacao
        /// checks to decide between a message and the operation search.
        /// </summary>
        private void calcTotalNota()
        {
            selObject.calcTotais();
            lblTotal_Final.Label = selObject.Total_Final.ToString("n");
            lblQtdeFinal.Label = selObject.getQtde_Total;
            if (selObject.Produtos.Count == 0) txtOperacao.IsEnabled = true;
            else txtOperacao.IsEnabled = false;
        }
        private int getNextLinha()
        {
            int lin = 0;
            foreach (var item in selObject.Produtos)
            {
                lin++;
                item.Linha = lin;
            }
            lin++;
            return lin;
        }
        /// <summary>
        /// Binds the grid to the entry/exit products and moves to the last row, so a newly added
        /// item is visible. The items are hidden only when the permission check for
        /// NaoPermiteVerItensNaConferenciaDaEntrada returns true and the movement is in the
        /// EFETIVADO_CONFERIDO state; in that case the grid and totals are not refreshed.
        /// </summary>
        private void fillListProdutos()
        {
            if (!PermissionValidatorBLL.valPermissaoBool(Tela.NaoPermiteVerItensNaConferenciaDaEntrada) || !selObject.SituacaoMovimento.Equals((int)Movimento.SITUACAO_MOVIMENTO.EFETIVADO_CONFERIDO))
            {
                this.gridControl.DataContext = selObject.ProdutosOnlyEntradaSaida;
                this.gridControl.RefreshData();
                this.gridControl.View.MoveLastRow();
                blnAlterado = true;
                calcTotalNota();
            }
            else
            {
                bStatus.Content = "Faça uma conferência para ver os itens.";
            }
        }
        /// <summary>
        /// Adds the current row to the movement. The pending-billing and password checks run first
        /// and abort by exception, so nothing is added when they fail. The quantity sent is
        /// txtQtdeTotal (quantity × boxes), together with the unit price, discount value,
        /// complement, price table and boxes. ideMovimentoProdutoParaAtualizar carries the line
        /// being edited, if any, and is cleared right after. On failure the message goes to the
        /// status bar and the row keeps its values for correction.
        /// </summary>
        private void addItem()
        {
            try
            {
                checkFaturamentoPendente(selObject, selProduto);
                if (selProduto.ExigeSenha && PermissionValidatorBLL.valPermissaoNegativaObrigatoriedadeBool(Tela.LiberarProdutoComSenha))
                {
                    callExigeSenhaUser(Tela.LiberarProdutoComSenha);
                }

                MovimentoBLL.addItemForEntrada(selObject, selProduto, selObject.Vendedor, configTela, txtQtdeTotal.getDecimalValue(), txtValor_Unit.getDecimalValue(), txtDesc_Valor.getDecimalValue(), strComplemento, (TabelaPreco)cbxTabela.SelectedItem, txtCaixasCom.getDecimalValue(),false,false,ideMovimentoProdutoParaAtualizar, selObject.Vendedor2);
                clearIdeMovimentoProdutoParaEdicao();
                fillListProdutos();
                clearProduto();
                txtCodigo.Focus();
                blnAlterado = true;
                // Unselecting is queued at SystemIdle so it runs after the grid has finished the
                // refresh and the move to the last row.
                Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, (Action)(() =>
                {
                    this.gridControl.UnselectAll();
                }));
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Only service products are checked, and only while the login reports pending billing
        /// data. When the tax class operation for the product, operation and customer state
        /// calculates the ISS percentage automatically, the billing table dialog opens. The item is
        /// refused if billing is still pending after that dialog closes.
        /// </summary>
        private void checkFaturamentoPendente(Movimento mov, Produto prod)
        {
            if (prod.Tipo.Equals(Produto.TIPO.SERVICO.toStringDescription()))
            {
                if (Login.get.FaturamentoPendente)
                {
                    var opProd = ClasseImpostoOperacaoBLL.get(prod.ClasseImposto.Ide, mov.Operacao.Codigo, mov.Cli_For.UF);
                    if (opProd.CalculoAutomaticoIssPerc)
                    {
                        var fs = new TabelaSimplesNacionalFaturamentoUI();
                        fs.ShowDialog();
                        if (Login.get.FaturamentoPendente) throw new ExceptionFP("Não é possivel lançar esse produto com dados do faturamento pendente.");
                    }
                }
            }
        }
        /// <summary>
        /// Opens the password dialog for the given screen permission and records who authorized it
        /// in userLiberou, even when validation fails. The thrown ExceptionFP stops the caller,
        /// such as addItem.
        /// </summary>
        public void callExigeSenhaUser(Tela telaPermissao, bool validaPermissaoNegativa = false)
        {
            var fs = new Venda_RapidaUI_ExigeSenhaUser(telaPermissao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, validaPermissaoNegativa);
            fs.ShowDialog();
            userLiberou = fs.userLiberou;
            if (!fs.blnValidado) throw new ExceptionFP("Este usuário não pode executar essa função.");
        }
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            addItem();
        }
        /// <summary>
        /// Removal is blocked once the movement is effected.
        /// </summary>
        private void validRemoveItem()
        {
            if (selObject.Efetivado)
                throw new ExceptionFP("Movimento já efetivado.");
        }
        /// <summary>
        /// The popup returns a line number: 0 cancels every entry/exit product, 1 up to the item
        /// count cancels the product with that Linha, and a negative value cancels the rows
        /// selected in the grid. A number above the count matches no branch. After the dialog,
        /// whether confirmed or not, pending row edits and the edit id are discarded and the row
        /// and grid are refreshed.
        /// </summary>
        private void callRemoveProduto()
        {
            try
            {
                validRemoveItem();

                using (Popup_Remove fs = new Popup_Remove(true))
                {
                    if (fs.ShowDialog().Value)
                    {
                        if (fs.Linha.isGreaterThanEqualToZero())
                        {
                            if (fs.Linha.isZero())
                            {
                                blnAlterado = true;
                                foreach (var item in selObject.ProdutosOnlyEntradaSaida)
                                {
                                    MovimentoBLL.cancelaItem(selObject, item, Login.get.User, Tela.Entrada, false);
                                }
                            }
                            else if (fs.Linha <= selObject.ProdutosOnlyEntradaSaida.Count)
                            {
                                blnAlterado = true;
                                // If no product carries that line number, an empty
                                // Movimento_Produto is passed to cancelaItem.
                                var produto = selObject.ProdutosOnlyEntradaSaida.FirstOrDefault(i => i.Linha.Equals(fs.Linha)) ?? new Movimento_Produto();                                
                                MovimentoBLL.cancelaItem(selObject, produto, Login.get.User, Tela.Entrada, false);
                            }
                            if (selObject.Produtos.isEmpty()) throw new ExceptionFP("Não existem linhas a remover");                            
                        }
                        else
                        {
                            var listItens = gridControl.getListSelectedItensAndValidateRows<Movimento_Produto>();
                            foreach (var item in listItens)
                            {
                                MovimentoBLL.cancelaItem(selObject, item, Login.get.User, Tela.Entrada, false);
                            }
                        }
                    }
                    tableView1.CancelRowChanges();
                    clearIdeMovimentoProdutoParaEdicao();
                    clearProduto();
                    fillListProdutos();
                    txtCodigo.Focus();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }
        private void btnRemoveProduto_Click(object sender, RoutedEventArgs e)
        {
            callRemoveProduto();
        }
        //Outras operacoes
        private void biTrocarOperacao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // An enabled operation field means the movement has no items yet (see calcTotalNota),
            // so the change is refused.
            if (txtOperacao.IsEnabled) bStatus.Content = "Adicione ao menos um item";
            else callTrocaOperacao(int.Parse(txtOperacao.Text));
        }
        /// <summary>
        /// Opens the operation search limited to the current operation's entry/exit direction. A
        /// selected code of 0 is treated as no choice. changeOperacao receives selObject by ref,
        /// and fillOperacao then redisplays the operation.
        /// </summary>
        void callTrocaOperacao(int operacao)
        {
            try
            {
                using (Configuracoes.OperacaoUIs.OperacaoSearchUI fs = new Configuracoes.OperacaoUIs.OperacaoSearchUI(string.Empty, selObject.Operacao.Entrada_Saida))
                {
                    bool? blnok = fs.ShowDialog();
                    if (blnok.HasValue && blnok.Value)
                    {
                        if (fs.selectedObject.Codigo != 0)
                        {
                            MovimentoBLL.changeOperacao(ref selObject, fs.selectedObject, true, true, false);
                            fillOperacao();
                        }
                    }
                }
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
        /// Opens the discount window on the whole movement, parented to this window. Only a
        /// confirmed dialog triggers the total recalculation and grid refresh.
        /// </summary>
        public void callDesconto()
        {
            try
            {
                var fs = App.criaWindow(new Desconto_PDV(selObject, null, true, null, TipoDescontoAcrescimo.DESCONTO, Login.get.copyUser) { WindowStyle = WindowStyle.SingleBorderWindow, ShowIcon = false }, this);
                bool blnDialog = fs.ShowDialog().Value;
                if (blnDialog)
                {
                    selObject.calcTotais();
                    fillListProdutos();
                }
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

        private void biDesconto_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callDesconto();
        }

        /// <summary>
        /// Preview requires a sequence number, that is, a movement that was found or saved. Unlike
        /// sending and printing, it uses the in-memory selObject without reloading it from the
        /// database.
        /// </summary>
        private void biPreVisualizar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    if (!selObject.Operacao.Nota) throw new ExceptionFP("Operação não permite a emissão de NF-e");
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
                    validEnviaNFe();
                    var fs = new NFe_Print(selObject);
                    fs.ShowDialog();
                }
                else
                {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                }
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
        /// Reloads the movement before sending so the send window works on stored data. It then
        /// takes back the object the window returns and refreshes the fiscal documents display. The
        /// desefetivado check in validEnviaNFe is not run on this path.
        /// </summary>
        private void biEnviarNFe_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    selObject = MovimentoBLL.get(selObject.Ide); //carrega o mov do banco de dados
                    if (!selObject.Operacao.Nota) throw new ExceptionFP("Operação não permite a emissão de NF-e");
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
                    var fs = new SaidaUI_EnviarNFe(this.selObject, false);
                    fs.ShowDialog();
                    selObject = fs.selObject;
                    fillDocFiscais();
                }
                else
                {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                }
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

        private void biVerificarTotais_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                var fs = new SaidaUI_Totais(this.selObject);
                fs.ShowDialog();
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
        /// A desefetivado movement may only go on when its NF-e is already cancelled.
        /// </summary>
        private void validEnviaNFe()
        {
            if (selObject.Desefetivado && !selObject.Dados_NFe.isCancelada()) throw new ExceptionFP("Sequência desefetivada não é possível enviar Nota Fiscal");
        }

        /// <summary>
        /// Printing reloads the movement first. An NF-e with no situation or situation "P" goes
        /// through the send window (with its second argument set to true) instead of printing.
        /// Otherwise printing is allowed for authorized, cancelled, contingency or denied notes,
        /// and any other situation throws.
        /// </summary>
        private void biPrintNFe_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
               
                if (!string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                {
                    selObject = MovimentoBLL.get(selObject.Ide); //carrega o mov do banco de dados
                    if (!selObject.Operacao.Nota) throw new ExceptionFP("Operação não permite a emissão de NF-e");
                    selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
                    validEnviaNFe();
                    if (string.IsNullOrEmpty(selObject.Dados_NFe.NFe_Situacao) || selObject.Dados_NFe.NFe_Situacao.Equals('P'.ToString()))
                    {
                        var fs = new SaidaUI_EnviarNFe(this.selObject, true);
                        fs.ShowDialog();
                        selObject = fs.selObject;
                        fillDocFiscais();
                    }else
                    {
                        if (selObject.Dados_NFe.isAutorizada() || selObject.Dados_NFe.isCancelada() || selObject.Dados_NFe.isContingencia() || selObject.Dados_NFe.isDenegada())
                        {
                            var fs = new NFe_Print(this.selObject);
                            fs.ShowDialog();
                        }
                        else
                        {
                            throw new ExceptionFP("Nota Fiscal deve estar Autorizada ou Cancelada para impressão");
                        }
                    }               
                }
                else
                {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                }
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
    }
}
