/*
 * Lets the user apply a discount or a surcharge to one of three targets, picked by comportamento:
 * a whole sale (Venda), one sale item (Grid), or a set of financial accounts, where the surcharge
 * is labelled interest (Contas). The constructor sets up the screen for that mode, then the key-up
 * handlers recompute the amount, the percentage and the final total and write them into lblValor,
 * lblPerc and lblValor_Final. confirmForm reads those three labels rather than the text boxes,
 * validates them, asks for supervisor release when the discount limit is exceeded, and applies the
 * change through the BLL classes before closing. The handlers share the valorFinal field and the
 * desconto flag, so the order in which they run decides what is shown and applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BLL;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using MibeVio.Interfaces;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class Desconto_PDV : UserControl, IDisposable, IBuildable
    {
        private Movimento selMov;
        /// <summary>
        /// Set from the constructor argument in every mode, so validForm runs its item checks
        /// whenever an item was passed, not only in Grid mode.
        /// </summary>
        private Movimento_Produto selMovProd;
        /// <summary>
        /// Only set in Grid mode and stays zero otherwise; confirmForm uses a non-zero value to
        /// work out how far the unit price was changed.
        /// </summary>
        private decimal valorUnitOriginal;
        /// <summary>
        /// Running final total shared by the configuration methods, the key-up handlers and
        /// calcValorFinal; it is left at zero when comportamento matches no case.
        /// </summary>
        private decimal valorFinal;
        public decimal valorPerc;
        /// <summary>
        /// Decides whether the unit price box is enabled and focused in Grid mode.
        /// </summary>
        public bool podeAlterarPreco;
        private TipoDescontoAcrescimo comportamento;
        private List<Financeiro_Conta> selContas;
        private Funcionario func;
        /// <summary>
        /// Filled by callLiberarPassword with whoever answered the password dialog, even when
        /// validation failed.
        /// </summary>
        private Funcionario userLiberou;
        private Venda_RapidaUI_ExigeSenhaUser pass;
        /// <summary>
        /// True means a discount and false means a surcharge or interest; the radio handlers and
        /// the F1/F2 shortcuts change it, and every calculation checks it to choose the sign.
        /// </summary>
        public bool desconto = true;

        #region BUILDABLE MODALWINDOW

        /// <summary>
        /// Window settings exposed through IBuildable; the fields further down hold their defaults.
        /// </summary>
        public System.Windows.WindowStartupLocation WindowStartupLocation
        {
            get { return windowStartupLocation; }
            set { windowStartupLocation = value; }
        }

        public System.Windows.WindowStyle WindowStyle
        {
            get { return windowStyle; }
            set { windowStyle = value; }
        }

        public bool ShowIcon
        {
            get { return showIcon; }
            set { showIcon = value; }
        }

        public System.Windows.ResizeMode ResizeMode
        {
            get { return resizeMode; }
            set { resizeMode = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public double WindowWidth
        {
            get { return windowWidth; }
            private set { windowWidth = value; }
        }
        /// <summary>
        /// The configuration methods write the backing field directly: Venda and Contas use 340,
        /// and Grid adds 20 to the default 400 when a promotion row is shown.
        /// </summary>
        public double WindowHeight
        {
            get { return windowHeight; }
            private set { windowHeight = value; }
        }


        private System.Windows.WindowStartupLocation windowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
        private System.Windows.WindowStyle windowStyle = System.Windows.WindowStyle.None;
        private bool showIcon = false;
        private System.Windows.ResizeMode resizeMode = System.Windows.ResizeMode.NoResize;
        private string title = "Desconto";
        private double windowWidth = 380;
        private double windowHeight = 400;
        #endregion

        /// <summary>
        /// comportamento and func are stored before configTela because the configuration and the
        /// later validation read them. After the screen is set up, lblValor_Final gets the existing
        /// final total and calcValorFinal works out the discount already in place; for example, an
        /// item totalling 100 with a final of 90 opens showing 10 and 10%.
        /// </summary>
        public Desconto_PDV(Movimento mov, Movimento_Produto movimentoProd, bool alterapreco, List<Financeiro_Conta> selContas, TipoDescontoAcrescimo comportamento, Funcionario func)
        {
            InitializeComponent();
            this.comportamento = comportamento;
            this.func = func;
            rdoDesconto.IsChecked = true;
            // A null sale is replaced with an empty Movimento so the later selMov checks have an
            // object to read.
            selMov = mov ?? new Movimento();
            selMovProd = movimentoProd;
            this.selContas = selContas;
            podeAlterarPreco = alterapreco;
            configTela();
            lblValor_Final.Content = valorFinal.ToString("n");
            calcValorFinal();

            // PreviewKeyDown sees Escape before child controls can handle it.
            this.PreviewKeyDown += HandleEsc;
        }

        private void configTela()
        {
            try
            {
                // A mode not listed here leaves the screen unconfigured and valorFinal at zero.
                switch (comportamento)
                {
                    case TipoDescontoAcrescimo.Venda:
                        configTelMovimento();
                        break;
                    case TipoDescontoAcrescimo.Grid:
                        configTelaMovProd();
                        break;
                    case TipoDescontoAcrescimo.Contas:
                        configTelaContas();
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void configTelMovimento()
        {
            try
            {
                // The final total already includes the sale's discounts and surcharges, while the
                // base total set below excludes them, so the gap between them shows as the current
                // discount.
                valorFinal = selMov.getTotalProdutoComDescontoTotalAndAcrescimoTotal;
                windowHeight = 340;
                layValorUnit.Visibility = Visibility.Collapsed;
                txtValor_Total.EditValue = selMov.getTotalProdutoMenosPromocaoAndComissaoQueSomar;
                txtDesconto_Valor.Focus();
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void configTelaMovProd()
        {
            // The final total is read before the try block, so a missing item fails before any
            // control is touched.
            valorFinal = selMovProd.getValorTotalMenosDesconto;

            try
            {
                if (selMovProd.Valor_Promocao.isGreaterThanZero())
                {
                    lyiPromo.Visibility = Visibility.Visible;
                    windowHeight += 20;
                }
                else lyiPromo.Visibility = Visibility.Collapsed;

                layValorUnit.Visibility = Visibility.Visible;
                // The unit price is rounded to the product's own price decimals, and the input
                // mask below uses the same number so the box shows exactly that precision.
                valorUnitOriginal = Math.Round(selMovProd.Valor_Unit, selMovProd.Produto.Preco_Decimal, MidpointRounding.AwayFromZero);
                txtValor_Unit.EditValue = valorUnitOriginal;
                txtValor_Unit.IsEnabled = podeAlterarPreco;

                txtValor_Unit.Mask = "n" + selMovProd.Produto.Preco_Decimal;
                txtValor_Promocao.EditValue = Math.Round(selMovProd.Valor_Promocao, 2, MidpointRounding.AwayFromZero);
                txtQtde.EditValue = selMovProd.Qtde;
                txtQtde.Mask = "n" + selMovProd.Produto.Qtde_Decimal;

                // The base total is the item total less its promotion; calcValorFinal compares it
                // with valorFinal to show the existing discount.
                txtValor_Total.EditValue = selMovProd.getValorTotalMenosDescontoPromocao;
                rdoAcres.Visibility = Visibility.Visible;
                if (podeAlterarPreco)
                    txtValor_Unit.Focus();
                else
                    txtDesconto_Valor.Focus();
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// In account mode the base total and the starting final total are both the sum of the
        /// account values.
        /// </summary>
        private void configTelaContas()
        {
            try
            {
                valorFinal = selContas.Sum(i => i.Valor);
                Title = "Aplicar desconto / juros";

                rdoAcres.Content = "Juros (F2)";
                // Account mode opens with the interest option selected, not the discount option.
                rdoAcres.IsChecked = true;

                windowHeight = 340;
                layValorUnit.Visibility = Visibility.Collapsed;
                txtValor_Total.EditValue = valorFinal;
                txtDesconto_Valor.Focus();
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape closes only when the control sits directly inside a Window, and the
                // result is the same as pressing Cancel.
                if (e.Key == Key.Escape && Parent is Window)
                {
                    e.Handled = true;
                    this.Close(false);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Marks the sale as released by a supervisor so the discount limit of the person who
        /// released it applies. Errors are shown and not rethrown, so validForm goes on and checks
        /// Liberou_Saida itself.
        /// </summary>
        public void callLiberaVenda()
        {
            try
            {
                selMov.isValidModoTroca();

                // Release needs a saved sale, because the log entry below is tied to its Ide.
                if (selMov.Ide.isEmpty())
                    throw new ExceptionFP("Movimento deve estar gravado para liberar.");

                if (callLiberarPassword(Tela.Liberar_Venda, TipoPermissionEnumerator.Permitir))
                {
                    selMov.Liberou_Saida = true;
                    selMov.Liberou_User = userLiberou;
                    LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.Liberar_Venda.logPermitiu("Liberou Saída " + selMov.getSeqOrIde + " Filial " + selMov.Filial.Codigo), Tela.Liberar_Venda, selMov.Liberou_User, selMov.Ide);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        public bool callLiberarPassword(Tela telaPermissao, TipoPermissionEnumerator type = TipoPermissionEnumerator.Permitir, bool validaPermissaoNegativa = false, bool saveLog = false, string customLogMenssagem = "")
        {
            bool blnValidado = false;

            // Two password dialogs exist. The one for barcode passwords is used when the PDV or
            // Gourmet setting asks for it, and the user-and-password dialog is used otherwise.
            // Each branch copies the releasing user and the outcome, and logs only when saveLog is
            // set and validation passed.
            if (Login.get.PDV?.UsarSenhaBarras == true || Login.get.Gourmet?.UsarSenhaBarras == true)
            {
                Venda_RapidaUI_ExigeSenha uiExigeSenha = new Venda_RapidaUI_ExigeSenha(telaPermissao, validaPermissaoNegativa, type);
                try
                {
                    uiExigeSenha.ShowDialog();
                    this.userLiberou = uiExigeSenha.userLiberou;

                    if (saveLog && uiExigeSenha.blnValidado)
                        LogBLL.save(TipoPermissionEnumerator.Permitir, customLogMenssagem, telaPermissao, uiExigeSenha.userLiberou);

                    blnValidado = uiExigeSenha.blnValidado;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.getExceptionMessage());
                }
                finally
                {
                    // The dialog is closed in finally whether it succeeded or threw; after an
                    // exception the method returns false.
                    uiExigeSenha.Close();
                }
            }
            else
            {
                try
                {
                    pass = new Venda_RapidaUI_ExigeSenhaUser(telaPermissao, type, validaPermissaoNegativa);
                    pass.ShowDialog();
                    blnValidado = pass.blnValidado;
                    userLiberou = pass.userLiberou;
                    if (saveLog && pass.blnValidado)
                        LogBLL.save(TipoPermissionEnumerator.Permitir, customLogMenssagem, telaPermissao, pass.userLiberou);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.getExceptionMessage());
                }
                finally
                {
                    pass.Close();
                }
            }

            return blnValidado;
        }
        private void validForm(decimal vl_final, decimal perc)
        {
            // The item checks need positive unit and total values read from what the boxes
            // display; the last call checks price changes against the product and its price table.
            if (selMovProd != null)
            {
                if (App.getDecimalTextBox(txtValor_Unit.DisplayText) <= 0)
                    throw new ExceptionFP("Valor unitário deve ser superior a zero");

                if (App.getDecimalTextBox(txtValor_Total.DisplayText) <= 0)
                    throw new ExceptionFP("Valor total deve ser superior a zero");

                Movimento_ProdutoBLL.validItemCancelado(selMovProd);
                MovimentoBLL.validReajustePrecoProdutoSomenteParaCima(txtValor_Unit.getDecimalValue(), selMovProd.Produto, selMovProd.Tabela_Preco);
            }

            if (lblPerc.getDecimalValue() < 0)
                throw new ExceptionFP("Valor calculado não pode ser negativo");

            // A negative final value means the discount exceeds the base total.
            if (lblValor_Final.getDecimalValue() < 0)
                throw new ExceptionFP("Total final não pode ser negativo");

            if (selMov.isNotEditable)
                throw new ExceptionFP("Movimento já efetivado.");

            // A discount above the operator's limit asks for release first. For example, with an
            // operator limit of 5 and a 8% discount, a supervisor whose limit is 10 lets it
            // through, while a supervisor whose limit is 7 causes an error naming 7. If release
            // was refused, the error names the operator's own limit of 5. Surcharges skip this
            // check.
            if (perc > func.DescontoMaximo && desconto)
            {
                if (selMov?.Liberou_Saida == false) callLiberaVenda();

                if (selMov?.Liberou_Saida == true && perc > selMov.Liberou_User.DescontoMaximo) throw new ExceptionFP(string.Format("Desconto superior ao permitido. Máximo autorizado {0:n2}", selMov.Liberou_User.DescontoMaximo));

                if (selMov?.Liberou_Saida == false) throw new ExceptionFP(string.Format("Desconto superior ao permitido. Máximo autorizado {0:n2}", func.DescontoMaximo));
            }

        }

        #region Actions

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                confirmForm();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        public void confirmForm()
        {
            try
            {
                bool blnOk = true;
                // The labels hold the last calculated figures, and these are the values that get
                // applied.
                decimal vl_final = lblValor_Final.getDecimalValue();
                decimal perc = lblPerc.getDecimalValue();
                decimal valor = lblValor.getDecimalValue();

                // The change is applied only when every typed entry above zero matches its
                // calculated label. If one disagrees, for example a typed amount whose key-up was
                // never processed, nothing happens and the dialog stays open.
                if (!(((txtDesconto_Valor.getDecimalValue().isGreaterThanZero() && valor.isNotEquals(txtDesconto_Valor.getDecimalValue())) ||
                    (txtDesconto_Perc.getDecimalValue().isGreaterThanZero() && perc.isNotEquals(txtDesconto_Perc.getDecimalValue())))
                  || (txtValor_Final.getDecimalValue().isGreaterThanZero() && vl_final.isNotEquals(txtValor_Final.getDecimalValue()))))
                {
                    bStatus.Content = string.Empty;

                    // A surcharge on a whole sale needs its own permission unless the sale was
                    // already released.
                    if (!desconto && comportamento.Equals(TipoDescontoAcrescimo.Venda))
                    {
                        if (!selMov.Liberou_Saida == true)
                            PermissionValidatorBLL.valPermissao(Tela.Permite_Aplicar_Acrescimo_Na_Venda, TipoPermissionEnumerator.Permitir);
                    }
                    else if (desconto && valor.isNotZero())
                        selMov.validPossibilidadeDesconto(valorUnitOriginal.isGreaterThanZero() ? txtValor_Unit.getDecimalValue() - valorUnitOriginal : 0);

                    validForm(vl_final, perc);
                    switch (comportamento)
                    {
                        case TipoDescontoAcrescimo.Venda:
                            MovimentoBLL.aplicaDescontoVenda(selMov, valor, perc, desconto);
                            break;
                        case TipoDescontoAcrescimo.Grid:
                            // The selling total over the quantity is compared against the product's
                            // price in the default cost table; going below it needs the negative
                            // permission unless the sale was already released by a supervisor.
                            if (vl_final / selMovProd.Qtde < selMovProd.Produto.getPrecoTabela(Login.get.TabelaPrecoCustoPadrao__Ide, true) && !selMov.Liberou_Saida == true)
                                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVenderAbaixoDoCusto, TipoPermissionEnumerator.Permitir);

                            // The unit price comes from the displayed text, so it is the rounded
                            // value the user sees.
                            decimal valorUnit = App.getDecimalTextBox(txtValor_Unit.DisplayText);
                            selMovProd.Valor_Unit = valorUnit;

                            decimal promocao = txtValor_Promocao.getDecimalValue();
                            // The item total is rebuilt before the discount is applied. For
                            // example, 3 × 2.335 = 7.005 rounds away from zero to 7.01, and 7.01
                            // less a 0.50 promotion gives 6.51.
                            selMovProd.Valor_Total = Decimal.Round((selMovProd.Valor_Unit * selMovProd.Qtde), 2, MidpointRounding.AwayFromZero) - promocao;
                            aplicaDescontoProduto(valor);

                            break;
                        case TipoDescontoAcrescimo.Contas:
                            aplicaDescJurosContas(vl_final, perc, desconto);
                            break;
                        default:
                            blnOk = false;
                            break;
                    }

                    // blnOk is false only for an unknown mode; every mode that was applied resets
                    // the sale's commission.
                    if (blnOk) selMov.resetComissao();

                    // Closes with a true result only after the change was applied; any validation
                    // error goes up to btnOK_Click, which shows it.
                    this.Close(true);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// A discount goes through the BLL, and the last but one argument is true when the sale has
        /// not been released. A surcharge is stored as an absolute value in Valor_Outro, so a
        /// negative amount from calcValorFinal still counts as an addition. Totals are recalculated
        /// in both cases.
        /// </summary>
        private void aplicaDescontoProduto(decimal desc)
        {
            if (desconto)
                Movimento_ProdutoBLL.aplicarDesconto(selMov, selMovProd, desc, !selMov?.Liberou_Saida == true, false);
            else
                selMovProd.Valor_Outro = Math.Abs(desc);

            new Movimento_ProdutoBLL().calcularTotais(selMov, selMovProd, true);
        }

        private void aplicaDescJurosContas(decimal valorFinal, decimal valorPerc, bool eDesconto)
        {
            // The difference is positive for a discount and negative for interest. For example,
            // accounts summing to 200 with a final of 220 give -20, which is validated with its
            // sign and spread as 20.
            decimal descontoOuJuros = (selContas.Sum(i => i.Valor) - valorFinal);
            Financeiro_ContaBLL.validDiluirDesconto(selContas, valorPerc, descontoOuJuros, eDesconto);
            Financeiro_ContaBLL.diluirDesconto(selContas, valorPerc, Math.Abs(descontoOuJuros), eDesconto);
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close(false);
        }
        #endregion

        /// <summary>
        /// The control holds nothing to release; the method exists to meet IDisposable.
        /// </summary>
        public void Dispose()
        {
        }

        #region Validations
        private void txtDesconto_Valor_KeyUp(object sender, KeyEventArgs e)
        {
            // Tab, Shift and F13 keystrokes are ignored, and so is an empty box, so moving focus
            // does not wipe the other fields.
            if (!(new List<object> { Key.Tab, Key.LeftShift, Key.RightShift, Key.F13 }.Contains(e.Key) || txtDesconto_Valor.getStringValue().isEmpty()))
            {
                // Clearing the percentage and final-value boxes keeps a single entry driving the
                // calculation, which confirmForm relies on when it compares entries with labels.
                txtDesconto_Perc.EditValue = null;
                txtValor_Final.EditValue = null;

                decimal valorUnit = App.getDecimalTextBox(txtValor_Unit.DisplayText);
                decimal promocao = txtValor_Promocao.getDecimalValue();
                decimal total = 0;

                switch (comportamento)
                {
                    case TipoDescontoAcrescimo.Grid:

                        // The base total is recomputed from the current unit price, so a price
                        // edit is included in the discount calculation.
                        valorFinal = total = Decimal.Round((selMovProd.Qtde * valorUnit), 2, MidpointRounding.AwayFromZero) - promocao;
                        break;
                    case TipoDescontoAcrescimo.Venda:
                        valorFinal = total = selMov.getTotalProdutoMenosPromocaoAndComissaoQueSomar;
                        break;
                    case TipoDescontoAcrescimo.Contas:
                        valorFinal = total = selContas.Sum(i => i.Valor);
                        break;
                }

                txtValor_Total.EditValue = valorFinal;

                decimal percentual = 0;
                decimal valor = txtDesconto_Valor.getDecimalValue();
                if (valor.isGreaterThanZero() && total > 0)
                {
                    // Formatting with "n" and parsing back rounds the final total to the culture's
                    // default number of decimals. For example, a total of 250 with an amount of 25
                    // gives 225 as a discount or 275 as a surcharge, both at 10%.
                    if (desconto)
                        this.valorFinal = decimal.Parse((total - valor).ToString("n"));
                    else
                        this.valorFinal = decimal.Parse((total + valor).ToString("n"));

                    percentual = ((valor / total) * 100);
                }

                lblValor_Final.Content = valorFinal.ToString("n");
                lblPerc.Content = percentual.ToString("n");
                lblValor.Content = valor.ToString("n");
            }
        }

        /// <summary>
        /// This is the reverse of the amount handler: the percentage drives the amount, which is
        /// rounded to two decimals, so 12.5% of 80 gives 10.00.
        /// </summary>
        private void txtDesconto_Perc_KeyUp(object sender, KeyEventArgs e)
        {
            if (!(new List<object> { Key.Tab, Key.LeftShift, Key.RightShift, Key.F13 }.Contains(e.Key) || txtDesconto_Perc.getStringValue().isEmpty()))
            {
                txtDesconto_Valor.EditValue = null;
                txtValor_Final.EditValue = null;

                decimal valorUnit = txtValor_Unit.getDecimalValue();
                decimal promocao = txtValor_Promocao.getDecimalValue();
                decimal total = 0;

                switch (comportamento)
                {
                    case TipoDescontoAcrescimo.Grid:
                        valorFinal = total = Decimal.Round((selMovProd.Qtde * valorUnit), 2, MidpointRounding.AwayFromZero) - promocao;
                        break;
                    case TipoDescontoAcrescimo.Venda:
                        valorFinal = total = selMov.getTotalProdutoMenosPromocaoAndComissaoQueSomar;
                        break;
                    case TipoDescontoAcrescimo.Contas:
                        valorFinal = total = selContas.Sum(i => i.Valor);
                        break;
                }

                txtValor_Total.EditValue = valorFinal;

                decimal percentual = txtDesconto_Perc.getDecimalValue();
                decimal valor = 0;
                if (percentual.isGreaterThanZero() && total > 0)
                {
                    valor = (percentual / 100 * total).getRound(2);
                    if (desconto)
                        this.valorFinal = decimal.Parse((total - valor).ToString("n"));
                    else
                        this.valorFinal = decimal.Parse((total + valor).ToString("n"));
                }

                lblValor_Final.Content = valorFinal.ToString("n");
                lblPerc.Content = percentual.ToString("n");
                lblValor.Content = valor.ToString("n");
            }
        }

        /// <summary>
        /// There is no empty check here. An empty box reads as zero, and calcValorFinal then resets
        /// the final total to the base total.
        /// </summary>
        private void txtValor_Final_KeyUp(object sender, KeyEventArgs e)
        {
            if (!(new List<object> { Key.Tab, Key.LeftShift, Key.RightShift, Key.F13 }.Contains(e.Key)))
            {
                lblValor_Final.Content = txtValor_Final.getDecimalValue().ToString("n");
                calcValorFinal();
            }
        }

        #endregion

        /// <summary>
        /// Works the amount and percentage out backwards from lblValor_Final and the base total,
        /// and clears both entry boxes. For example, with a base of 200, a discount final of 180
        /// gives 20 and 10%. A surcharge final of 230 gives -30, which is flipped to 30 and 15%.
        /// When the final is zero or below, no change is assumed.
        /// </summary>
        private void calcValorFinal()
        {
            txtDesconto_Valor.EditValue = null;
            txtDesconto_Perc.EditValue = null;

            decimal percentual = 0;
            decimal valor = 0;

            decimal total = txtValor_Total.getDecimalValue();
            // When the base total is not positive, valorFinal is left as it was and the amount and
            // percentage show zero.
            if (total > 0)
            {
                decimal vl_final = lblValor_Final.getDecimalValue();
                if (vl_final.isGreaterThanZero())
                {
                    valor = total - vl_final;
                    if (!desconto)
                        valor *= -1;

                    percentual = ((valor / total) * 100);

                    valorFinal = vl_final;
                }
                else
                {
                    valorFinal = total;
                }

            }


            lblValor_Final.Content = valorFinal.ToString("n");
            lblPerc.Content = percentual.ToString("n");
            lblValor.Content = valor.ToString("n");
        }

        private void rdoDesconto_Checked(object sender, RoutedEventArgs e)
        {
            desconto = true;
            liDescPerc.Label = "Desconto %";
            liDescValor.Label = "Desconto $";

            // Changing mode sets the final back to the base total, so any amount already typed is
            // dropped and shows as zero.
            lblValor_Final.Content = txtValor_Total.getDecimalValue().ToString("n");
            calcValorFinal();
        }

        private void rdoAcres_Checked(object sender, RoutedEventArgs e)
        {
            desconto = false;

            // Only account mode uses the interest wording; item and sale modes use surcharge
            // wording.
            switch (comportamento)
            {
                case TipoDescontoAcrescimo.Grid:
                case TipoDescontoAcrescimo.Venda:
                    liDescPerc.Label = "Acréscimo %";
                    liDescValor.Label = "Acréscimo $";
                    break;
                case TipoDescontoAcrescimo.Contas:
                    liDescPerc.Label = "Juros %";
                    liDescValor.Label = "Juros $";
                    break;
            }

            lblValor_Final.Content = txtValor_Total.getDecimalValue().ToString("n");
            calcValorFinal();
        }

        /// <summary>
        /// F1 picks discount. F2 picks surcharge only when its option is visible.
        /// </summary>
        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
                rdoDesconto.IsChecked = desconto = true;
            else if (e.Key == Key.F2 && rdoAcres.Visibility.Equals(Visibility.Visible))
            {
                desconto = false;
                rdoAcres.IsChecked = true;
            }
        }

        /// <summary>
        /// Editing the unit price rebuilds the base total and resets the final to it, which brings
        /// the discount back to zero.
        /// </summary>
        private void txtValor_Unit_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (!(new List<object> { Key.Tab, Key.LeftShift, Key.RightShift, Key.F13 }.Contains(e.Key)))
            {
                decimal valorUnit = App.getDecimalTextBox(txtValor_Unit.DisplayText);
                decimal promocao = txtValor_Promocao.getDecimalValue();

                switch (comportamento)
                {
                    case TipoDescontoAcrescimo.Grid:

                        valorFinal = Decimal.Round((selMovProd.Qtde * valorUnit), 2, MidpointRounding.AwayFromZero) - promocao;
                        break;
                    case TipoDescontoAcrescimo.Venda:
                        valorFinal = selMov.getTotalProdutoMenosPromocaoAndComissaoQueSomar;
                        break;
                    case TipoDescontoAcrescimo.Contas:
                        valorFinal = selContas.Sum(i => i.Valor);
                        break;
                }

                txtValor_Total.EditValue = valorFinal;

                lblValor_Final.Content = valorFinal.ToString("n");

                calcValorFinal();
            }
        }
    }
}
