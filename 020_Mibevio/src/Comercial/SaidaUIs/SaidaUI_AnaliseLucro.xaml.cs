/*
 * Reviews the profitability of a movement's product lines and lets the user reprice them before
 * the caller accepts the changes. The constructor clones the incoming movement twice: one copy is
 * edited and one is kept as it was. The grid lists the edited copy's lines whose Tipo matches
 * VENDA_ENTREGA, and picking a line (double click, Enter, or typing its number) loads a deep clone
 * of it into the edit fields. Editing the price, quantity, discount, markup, margin or profit runs
 * calculateFields, which recomputes the line totals and taxes and writes them back to the fields;
 * Enter or OK then commits through addMovProd into the live line, and rolls back if the
 * calculation failed. Batch buttons reprice every selected line to one markup or margin, and F2 or
 * Save close with a true dialog result only when the original movement is not yet effective and
 * the permission check passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Util;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using Clipboard = System.Windows.Clipboard;
using Color = System.Windows.Media.Color;
using DataGrid = System.Windows.Controls.DataGrid;
using DataGridCell = System.Windows.Controls.DataGridCell;
using Keys = System.Windows.Forms.Keys;


// ReSharper disable once CheckNamespace
namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Interaction logic for SaidaUI_AnaliseLucro.xaml
    /// </summary>
    public partial class SaidaUI_AnaliseLucro : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Every price table, inactive ones included, loaded once in initializeWindow and bound to
        /// cbxTabela.
        /// </summary>
        private List<TabelaPreco> selTabelaPreco;
        /// <summary>
        /// Working copy of the movement that every edit, tax calculation, grid row and footer
        /// summary reads from; it is public, so the edited result stays reachable on this instance
        /// after the window closes.
        /// </summary>
        public Movimento selObjMov_Novo = new Movimento();
        /// <summary>
        /// Untouched copy of the incoming movement; here only its Efetivado flag is read, to block
        /// saving an already effective movement.
        /// </summary>
        public readonly Movimento selObjMov_Original = new Movimento();
        /// <summary>
        /// Product behind the line being edited, reloaded from the BLL in fillProduto; an empty
        /// Produto (no Codigo) makes validAddProduto reject the commit.
        /// </summary>
        private Produto selProduto = new Produto();
        /// <summary>
        /// Line being edited. After fillProduto it is a detached deep clone, so typing does not
        /// touch the grid row; inside addMovProd it is rebound to the live line in selObjMov_Novo,
        /// so the final calculation writes straight into the movement.
        /// </summary>
        private Movimento_Produto selMovProd = new Movimento_Produto();
        private Movimento_Produto movimentoProdutoOriginal = new Movimento_Produto();
        private Saida_Config configTela = new Saida_Config();
        private bool validUser = false;
        /// <summary>
        /// Set by calculateFields when it catches an ExceptionFP, and read by addMovProd to decide
        /// whether to restore the line's previous values.
        /// </summary>
        private bool falhaCalculo = false;

        /// <summary>
        /// Builds the window around clones of objMov; the edit form starts empty and the line field
        /// gets focus so a line number can be typed straight away.
        /// </summary>
        public SaidaUI_AnaliseLucro(Movimento objMov, bool validUser = true)
        {
            // Both copies must exist before initializeWindow runs, because it reads Tabela_Preco
            // and the product list from selObjMov_Novo.
            selObjMov_Novo = (Movimento)objMov.Clone();
            selObjMov_Original = (Movimento)objMov.Clone();
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            initializeWindow();
            txtLinha.Focus();
            formatGridToolTips();
            this.validUser = validUser;
        }

        /// <summary>
        /// InitializeComponent must come first because every later step touches named controls.
        /// </summary>
        private void initializeWindow()
        {
            InitializeComponent();
            // Without the access permission a password dialog is shown; if it is not validated,
            // callExigeSenha throws an ExceptionFP that nothing here catches, so construction of
            // the window fails.
            if (!BLL.PermissionValidatorBLL.valPermissaoBool(Tela.Analise_lucratividade, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar)) callExigeSenha();
            BLL.LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Analise_lucratividade.logAcessou(), Tela.Analise_lucratividade);
            configTela = BLL.Configs.Saida_ConfigBLL.get();
            selTabelaPreco = BLL.TabelaPrecoBLL.listAll(listarInativos: true);
            cbxTabela.ItemsSource = selTabelaPreco;
            cbxTabela.RefreshData();
            // Preselects the movement's own price table by its text, so changeTabelaPreco prices
            // from that table unless the user picks another.
            cbxTabela.Text = selObjMov_Novo.Tabela_Preco;
            biConsultarProduto.IsVisible = Login.get.isNotPdv();
            // The form is cleared before the grid is filled, so the window opens with no line
            // loaded and selProduto and selMovProd empty.
            clearForm();
            fillListProdutos();
        }

        /// <summary>
        /// The keys are tested one after another rather than with else-if, but a single KeyUp
        /// carries one key, so at most one branch acts.
        /// </summary>
        private void MetroWindow_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(System.Windows.Input.Key.Escape))
                {
                    finalizarAnalise(false);
                }
                if (e.Key.Equals(System.Windows.Input.Key.F2))
                {
                    // Saving is refused when the original movement is already effective; the
                    // ExceptionFP ends up in the status bar below.
                    if (!selObjMov_Original.Efetivado) finalizarAnalise(true);
                    else throw new ExceptionFP("Venda já efetivada, não é possivel alterá-la!");
                }
                if (e.Key.Equals(System.Windows.Input.Key.F3) && Login.get.isNotPdv()) abrirProduto();
                // Down from the line field moves focus to the grid's first row; tableView1_KeyUp
                // sends Up on row 0 back to the line field.
                if (e.Key.Equals(System.Windows.Input.Key.Down))
                {
                    if (txtLinha.IsKeyboardFocusWithin)
                    {
                        gridControl.Focus();
                        gridControl.View.MoveFirstRow();
                        gridControl.SelectItem(0);
                    }
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The markup and margin footers are not built from the column cells: the Calculate phase
        /// takes its totals from selObjMov_Novo's movement-wide methods, and the other summary
        /// phases are left alone.
        /// </summary>
        private void gridControl_CustomSummaryCalculate(object sender, DevExpress.Data.CustomSummaryEventArgs e)
        {
            if (e.SummaryProcess.Equals(DevExpress.Data.CustomSummaryProcess.Calculate))
            {
                if (((DevExpress.Xpf.Grid.GridSummaryItem)e.Item).FieldName.Equals(colMarkupPerc.FieldName))
                {
                    e.TotalValue = selObjMov_Novo.calculateTotalMarkupMovimento();
                }
                else if (((DevExpress.Xpf.Grid.GridSummaryItem)e.Item).FieldName.Equals(colMargemPerc.FieldName))
                {
                    e.TotalValue = selObjMov_Novo.calculateTotalMargemMovimento();
                }
            }
        }

        /// <summary>
        /// Passing true sets DialogResult only if the Permitir check also passes. If that check
        /// throws an ExceptionFP, Close is skipped and the window stays open with the message; with
        /// false, the window just closes.
        /// </summary>
        private void finalizarAnalise(bool DiagResult)
        {
            try
            {
                if (DiagResult && BLL.PermissionValidatorBLL.valPermissao(Tela.Analise_lucratividade, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir)) DialogResult = DiagResult;
                Close();
            }
            catch (ExceptionFP ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Copies the listed monetary and quantity fields from selMovProd onto the movement line
        /// with the same Linha. addMovProd uses it after a failed calculation, when selMovProd
        /// holds the pre-edit clone, to overwrite whatever calculateFields had already written into
        /// the live line.
        /// </summary>
        private void refreshListaMovimento()
        {
            selObjMov_Novo.Produtos.Find(i => i.Linha.Equals(selMovProd.Linha)).Produto = selMovProd.Produto;
            selObjMov_Novo.Produtos.Find(i => i.Linha.Equals(selMovProd.Linha)).Qtde = selMovProd.Qtde;
            selObjMov_Novo.Produtos.Find(i => i.Linha.Equals(selMovProd.Linha)).Valor_Unit = selMovProd.Valor_Unit;
            selObjMov_Novo.Produtos.Find(i => i.Linha.Equals(selMovProd.Linha)).Valor_Total = selMovProd.Valor_Total;
            selObjMov_Novo.Produtos.Find(i => i.Linha.Equals(selMovProd.Linha)).Valor_Aprox_Trib = selMovProd.Valor_Aprox_Trib;
            selObjMov_Novo.Produtos.Find(i => i.Linha.Equals(selMovProd.Linha)).ValorAproximadoTributosEstadual = selMovProd.ValorAproximadoTributosEstadual;
            selObjMov_Novo.Produtos.Find(i => i.Linha.Equals(selMovProd.Linha)).ValorAproximadoTributosMunicipal = selMovProd.ValorAproximadoTributosMunicipal;
            selObjMov_Novo.Produtos.Find(i => i.Linha.Equals(selMovProd.Linha)).Total_Custo = selMovProd.Total_Custo;
            selObjMov_Novo.Produtos.Find(i => i.Linha.Equals(selMovProd.Linha)).Desc_Valor = selMovProd.Desc_Valor;
            selObjMov_Novo.Produtos.Find(i => i.Linha.Equals(selMovProd.Linha)).Valor_Promocao = selMovProd.Valor_Promocao;
            selObjMov_Novo.Produtos.Find(i => i.Linha.Equals(selMovProd.Linha)).Valor_Final = selMovProd.Valor_Final;
            selObjMov_Novo.Produtos.Find(i => i.Linha.Equals(selMovProd.Linha)).Valor_ICMS_ST = selMovProd.Valor_ICMS_ST;
            selObjMov_Novo.Produtos.Find(i => i.Linha.Equals(selMovProd.Linha)).Valor_IPI = selMovProd.Valor_IPI;
        }

        private void addMovProd()
        {
            try
            {
                // Snapshot of the live line taken before anything is written, so the line can be
                // restored if the calculation fails.
                Movimento_Produto linhaAnterior = selObjMov_Novo.ProdutosOnlyEntradaSaida.FirstOrDefault(i => i.Ide.Equals(selMovProd.Ide)).deepCloneByExpressionTree();
                // Rebinds selMovProd from the detached clone to the actual line object in the
                // movement; from here on, calculateFields changes the movement itself.
                selMovProd = selObjMov_Novo.ProdutosOnlyEntradaSaida.FirstOrDefault(i => i.Ide.Equals(selMovProd.Ide));
                // A validation failure throws before any calculation, so the live line is still
                // unchanged and the catch below only shows the message.
                validAddProduto();
                calculateFields();
                // calculateFields may have assigned Desc_Valor, Total_Custo, Qtde and Valor_Unit
                // before the tax step threw, so those partial values are undone by restoring the
                // snapshot.
                if (falhaCalculo)
                {
                    selMovProd = linhaAnterior;
                    refreshListaMovimento();
                    return;
                }
                // Stores the product loaded in fillProduto on the line; the grid is then rebound
                // and the form cleared, which ends the edit.
                selMovProd.Produto = selProduto;
                fillListProdutos();
                clearForm();
            }
            catch (Exception e)
            {
                bStatus.setExceptionMessage(e);
            }
        }

        /// <summary>
        /// Checks run in order and the first failure throws an ExceptionFP. Among them: a line must
        /// be chosen, txtPreco_Total must be above zero, the customer needs a UF because the tax
        /// calculation depends on it, and a product marked Fabricado needs at least one composition
        /// record.
        /// </summary>
        private void validAddProduto()
        {
            if (String.IsNullOrEmpty(txtLinha.Text)) throw new ExceptionFP("Selecione uma linha para editar");
            if (selObjMov_Novo.Operacao.Codigo <= 0) throw new ExceptionFP("Selecione uma operação");
            if (String.IsNullOrEmpty(selProduto.Codigo) || String.IsNullOrEmpty(lblCodigo.Label.ToString())) throw new ExceptionFP("Selecione um produto");
            Decimal total = MibeVio.App.getDecimalTextBox(txtPreco_Total.DisplayText);
            if (total <= 0) throw new ExceptionFP("Preço final do produto deve ser superior a zero");
            if (String.IsNullOrEmpty(selObjMov_Novo.Cli_For.UF)) throw new ExceptionFP("Cliente não possui UF, portanto não é possível determinar os impostos");
            if (selProduto.Fabricado && !BLL.ProdutoComposicaoBLL.hasAnyByProduto__Codigo(selProduto.Ide)) throw new ExceptionFP("Não há composição para o produto selecionado. Vá até a tela de composições e efetue o cadastro");
        }

        /// <summary>
        /// Clears every field and replaces selProduto and selMovProd with empty instances. An empty
        /// lblCodigo is what makes calculateFields, changeTabelaPreco and btnOK_Click do nothing
        /// until another line is loaded.
        /// </summary>
        private void clearForm()
        {
            txtLinha.Text = string.Empty;
            lblCodigo.Label = string.Empty;
            txtQtde.Text = string.Empty;
            txtPreco_Unit.Text = string.Empty;
            txtPreco_Total.Text = string.Empty;
            txtCustoUnit.Text = string.Empty;
            txtCustoTotal.Text = string.Empty;
            lblProduto__Nome.Label = string.Empty;
            txtIPI.Text = string.Empty;
            txtDesc_Valor.Text = string.Empty;
            txtDesc_Perc.Text = string.Empty;
            txtLucroVal.Text = string.Empty;
            txtLucroTotal.Text = string.Empty;
            txtMarkupPerc.Text = string.Empty;
            txtTotal_Final.Text = string.Empty;
            txtST.Text = string.Empty;
            txtMargemPerc.EditValue = null;
            selProduto = new Produto();
            selMovProd = new Movimento_Produto();
        }

        /// <summary>
        /// Exactly one selected row is required; zero or several rows both raise the same message.
        /// </summary>
        private void validSelectedRow()
        {
            if (gridControl.GetSelectedRowHandles().Length != 1) throw new ExceptionFP("Selecione um registro.");
        }

        private void fillListProdutos()
        {
            // Where is a deferred LINQ query that yields the movement's own line objects, so
            // committed edits to those lines show up when the grid refreshes.
            gridControl.DataContext = selObjMov_Novo.ProdutosOnlyEntradaSaida.Where(e => e.Tipo.Equals(Movimento_Produto.TIPO.VENDA_ENTREGA.toStringDescription()));
            gridControl.RefreshData();
        }

        /// <summary>
        /// With fromGrid false the single-selection check is skipped; txtLinha_LostFocus uses this
        /// because the line there comes from its number, not from the grid.
        /// </summary>
        private void fillProduto(Movimento_Produto mp, bool fromGrid = true)
        {
            try
            {
                if (fromGrid) validSelectedRow();
                // A deep clone is edited so that typing and recalculating never touch the grid row
                // until addMovProd commits.
                selMovProd = mp.deepCloneByExpressionTree();
                txtLinha.EditValue = selMovProd.Linha;
                lblCodigo.Label = selMovProd.Produto.getCodigo;
                lblProduto__Nome.Label = selMovProd.Produto.getNome;
                txtQtde.Mask = selMovProd.Produto.getMaskQtde;
                txtQtde.EditValue = selMovProd.Qtde.ToString(selMovProd.Produto.getMaskQtde);
                txtPreco_Unit.EditValue = selMovProd.getValor_Unit;
                // The total shown is unit price times quantity, before discount;
                // desconto_lostfocus converts between discount value and percentage against this
                // figure.
                txtPreco_Total.EditValue = selMovProd.getValor_Unit * selMovProd.getQtde;
                txtCustoUnit.EditValue = selMovProd.getCusto_Unit;
                txtCustoTotal.EditValue = selMovProd.Total_Custo;
                txtDesc_Perc.EditValue = selMovProd.Desc_Perc;
                txtDesc_Valor.EditValue = selMovProd.Desc_Valor;
                txtIPI.EditValue = selMovProd.Valor_IPI;
                txtST.EditValue = selMovProd.getValorIcmsSt();
                txtTotal_Final.EditValue = selMovProd.Valor_Final;
                txtMarkupPerc.EditValue = selMovProd.getMarkupPerc;
                txtMargemPerc.EditValue = selMovProd.getMargemPerc;
                txtLucroVal.EditValue = selMovProd.getLucro_val;
                // Grid products are looked up by their grid code, and all others by plain Codigo.
                if (selMovProd.Produto.isGrade()) selProduto = BLL.ProdutoBLL.getByCodigoGrade(selMovProd.Produto.getCodigo);
                else selProduto = BLL.ProdutoBLL.get(selMovProd.Produto.Codigo);
                txtPreco_Unit.Focus();
                formatMarkup();
            }
            catch (ExceptionFP x)
            {
                bStatus.setExceptionMessage(x);
            }
        }


        /// <summary>
        /// Recomputes the loaded line from the form and writes the results back. It does nothing
        /// until a product code and a quantity are present, and it catches only ExceptionFP, which
        /// sets falhaCalculo; any other exception reaches the caller.
        /// </summary>
        private void calculateFields()
        {
            try
            {
                bStatus.resetContent();
                falhaCalculo = false;

                if (!String.IsNullOrEmpty(lblCodigo.Label.ToString()) && !String.IsNullOrEmpty(txtQtde.Text))
                {
                    // The discount field that has focus is treated as the one the user typed in: a
                    // focused value field updates the percentage, and otherwise the percentage
                    // updates the value.
                    if (txtDesc_Valor.IsKeyboardFocusWithin) desconto_lostfocus("val");
                    else desconto_lostfocus("perc");
                    // Cost total is rebuilt as quantity times unit cost, e.g. 3 × 12.50 = 37.50,
                    // and is then copied into the line below.
                    txtCustoTotal.EditValue = txtQtde.getDecimalValue() * txtCustoUnit.getDecimalValue();
                    selMovProd.Desc_Valor = txtDesc_Valor.getDecimalValue();
                    selMovProd.Total_Custo = txtCustoTotal.getDecimalValue();
                    selMovProd.Qtde = txtQtde.getDecimalValue();
                    selMovProd.Valor_Unit = txtPreco_Unit.getDecimalValue();
                    // Totals are computed before the tax strategy so it works from the current
                    // quantity, price and discount, and again afterwards so the line totals are
                    // rebuilt with the taxes it set.
                    selMovProd.calcTotaisParaAnaliseLucro();
                    new BLL.ImpostoBLL.CalculadoraImpostoStrategyBLL().calcularImposto(selObjMov_Novo, selMovProd);
                    selMovProd.calcTotaisParaAnaliseLucro();
                    // Movement totals are recalculated as well, so the footer and the other
                    // figures on the movement reflect this line.
                    selObjMov_Novo.calcTotais();
                    txtTotal_Final.EditValue = selMovProd.Valor_Final;
                    txtPreco_Total.EditValue = selMovProd.Valor_Total;
                    txtCustoTotal.EditValue = selMovProd.Total_Custo;
                    txtMarkupPerc.EditValue = selMovProd.getMarkupPerc;
                    txtMargemPerc.EditValue = selMovProd.getMargemPerc;
                    // The per-unit profit goes into txtLucroVal, and the line's whole profit goes
                    // into txtLucroTotal.
                    txtLucroVal.EditValue = selMovProd.getLucroValorUnitario;
                    txtLucroTotal.EditValue = selMovProd.Lucro_valor;
                    txtIPI.EditValue = selMovProd.Valor_IPI;
                    txtST.EditValue = selMovProd.Valor_ICMS_ST;
                    formatMarkup();
                }
            }
            catch (ExceptionFP x)
            {
                falhaCalculo = true;
                bStatus.setExceptionMessage(x);
            }
        }

        /// <summary>
        /// Unit price from unit cost and the markup field, rounded to 2 places with the
        /// REGRAS_ANTIGA rounding, then a full recalculation.
        /// </summary>
        private void calculatePrecoByMarkup()
        {
            try
            {
                txtPreco_Unit.EditValue = txtCustoUnit.getDecimalValue().calcPrecoByMarkup(txtMarkupPerc.getDecimalValue(), 2, TipoArredondamento.REGRAS_ANTIGA);
                calculateFields();
            }
            catch (Exception e)
            {
                bStatus.setExceptionMessage(e);
            }
        }

        /// <summary>
        /// Same as the markup path but from the margin field with 5 places. formatMargem runs after
        /// calculateFields so the margin thresholds, not the markup ones, decide the profit field's
        /// colour.
        /// </summary>
        private void calculatePrecoByMargem()
        {
            try
            {
                txtPreco_Unit.EditValue = txtCustoUnit.getDecimalValue().calcPrecoByMargem(txtMargemPerc.getDecimalValue(), 5, TipoArredondamento.REGRAS_ANTIGA);
                calculateFields();
                formatMargem();
            }
            catch (Exception e)
            {
                bStatus.setExceptionMessage(e);
            }
        }

        /// <summary>
        /// The price becomes cost plus the profit per unit; for example, cost 10.00 and profit 4.00
        /// give 14.00. calculateFields then derives the markup and margin from that price.
        /// </summary>
        private void calculateMargemMarkupByLucro()
        {
            try
            {
                txtPreco_Unit.EditValue = txtCustoUnit.getDecimalValue() + txtLucroVal.getDecimalValue();
                calculateFields();
                formatMargem();
            }
            catch (Exception e)
            {
                bStatus.setExceptionMessage(e);
            }
        }

        /// <summary>
        /// Only sets the unit price from the chosen table; totals are not recalculated until the
        /// next calculateFields, triggered for example by leaving an edit field.
        /// </summary>
        private void changeTabelaPreco()
        {
            try
            {
                bStatus.Content = "";

                if (!String.IsNullOrEmpty(lblCodigo.Label.ToString()) && !String.IsNullOrEmpty(cbxTabela.DisplayText))
                {
                    TabelaPreco tp = (TabelaPreco)cbxTabela.SelectedItem;
                    decimal valorUnit = selProduto.getPrecoTabela(tp, true);
                    // A zero price from the table is treated as "no price" and rejected, so the
                    // unit price is left as it was.
                    if (valorUnit == 0) throw new ExceptionFP("Tabela sem preço unitário para este produto.");
                    txtPreco_Unit.EditValue = valorUnit;
                }
            }
            catch (ExceptionFP x)
            {
                bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Keeps the discount value and percentage consistent against txtPreco_Total. For "val",
        /// total 200 and discount 50 give 25%; for "perc", 10% of 200 gives 20. When the total is
        /// zero or less, no conversion is done.
        /// </summary>
        private void desconto_lostfocus(string PercOUval)
        {
            Decimal total = MibeVio.App.getDecimalTextBox(txtPreco_Total.DisplayText);

            if (PercOUval == "val")
            {
                Decimal desc = MibeVio.App.getDecimalTextBox(txtDesc_Valor.DisplayText);
                // A discount above zero that is equal to or above the total is rejected, and both
                // discount fields are cleared before throwing so no half-valid pair remains.
                if (desc > 0 && desc >= total)
                {
                    txtDesc_Perc.Text = string.Empty;
                    txtDesc_Valor.Text = string.Empty;
                    throw new ExceptionFP("Desconto deve ser menor que o valor do produto!");
                }
                if (total > 0)
                {
                    decimal percent = desc / total;
                    decimal perc = percent * 100;
                    txtDesc_Perc.EditValue = perc;
                }
            }
            else if (PercOUval == "perc")
            {
                decimal perc = MibeVio.App.getDecimalTextBox(txtDesc_Perc.DisplayText);
                // Exactly 100% is already rejected, and both fields are cleared as in the value
                // branch; a percentage of 99.99 passes.
                if (perc >= 100)
                {
                    txtDesc_Perc.Text = string.Empty;
                    txtDesc_Valor.Text = string.Empty;
                    throw new ExceptionFP("Desconto deve ser menor que o valor do produto!");
                }
                if (total > 0)
                {
                    decimal percent = perc / 100;
                    decimal desc = total * percent;
                    txtDesc_Valor.EditValue = desc;
                }
            }
        }

        /// <summary>
        /// Every key press in an edit field recalculates; Return also commits the line, but only
        /// when a line number is present.
        /// </summary>
        private void txtedit_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                calculateFields();
                if (e.Key == System.Windows.Input.Key.Return)
                {
                    if (!String.IsNullOrEmpty(txtLinha.Text)) addMovProd();
                }
            }
            catch (ExceptionFP x)
            {
                bStatus.Content = x.getExceptionMessage();
            }
            catch (Exception ex)
            {
                // ExceptionFP messages go to the status bar; any other failure escaping
                // calculateFields or addMovProd is shown in a message box.
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Converts the percentage into a value explicitly before recalculating, because
        /// calculateFields picks the direction from focus, which has already moved on.
        /// </summary>
        private void txtDesc_Perc_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                desconto_lostfocus("perc");
                calculateFields();
            }
            catch (ExceptionFP x)
            {
                bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Same as the percentage handler but converts the value into a percentage; a rejected
        /// discount stops the recalculation here.
        /// </summary>
        private void txtDesc_Valor_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                desconto_lostfocus("val");
                calculateFields();
            }
            catch (ExceptionFP x)
            {
                bStatus.Content = x.getExceptionMessage();
            }
        }

        private void tableView1_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            fillProduto(gridControl.getSelectedItemAndValidateRow<Movimento_Produto>(), true);
        }

        private void btnVoltar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            finalizarAnalise(false);
        }
        private void btnOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!String.IsNullOrEmpty(lblCodigo.Label.ToString()))
            {
                addMovProd();
            }
        }

        private void cbxTabela_LostFocus(object sender, RoutedEventArgs e)
        {
            changeTabelaPreco();
        }

        /// <summary>
        /// Return loads the selected row, or an empty line when nothing is selected, which lets
        /// fillProduto's selection check report it. Up on the first row returns to the line field.
        /// </summary>
        private void tableView1_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return) fillProduto((Movimento_Produto)gridControl.SelectedItem ?? new Movimento_Produto(), true);
            if (e.Key == System.Windows.Input.Key.Up)
            {
                if (tableView1.FocusedRowHandle == 0) txtLinha.Focus();
            }
        }

        private void txtLinha_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // A non-numeric entry leaves nLinha at 0, so text like "abc" clears the form just
                // like an empty field or 0.
                int nLinha = 0;
                int.TryParse(txtLinha.DisplayText, out nLinha);
                if (String.IsNullOrEmpty(txtLinha.Text) || nLinha == 0) clearForm();
                if (nLinha > 0)
                {
                    selMovProd = selObjMov_Novo.getLinhaProd(int.Parse(txtLinha.DisplayText));
                    fillProduto(selMovProd, false);
                }
            }
            catch (ExceptionFP x)
            {
                bStatus.Content = x.getExceptionMessage();
            }
        }

        /// <summary>
        /// Leaving any edit field recalculates and refreshes the grid so the summaries follow the
        /// edited copy's recalculated totals.
        /// </summary>
        private void txtEdit_LostFocus(object sender, RoutedEventArgs e)
        {
            calculateFields();
            gridControl.RefreshData();
        }

        /// <summary>
        /// Colours the markup and profit fields by markup: below 30 orange-red, 30 up to below 60
        /// orange, 60 or more sea green. The margin field uses the same 30/60 bands; for example, a
        /// markup of 45 is orange.
        /// </summary>
        private void formatMarkup()
        {
            System.Windows.Media.Brush corVermelha = System.Windows.Media.Brushes.OrangeRed;
            System.Windows.Media.Brush corLaranja = System.Windows.Media.Brushes.Orange;
            System.Windows.Media.Brush corVerde = System.Windows.Media.Brushes.LightSeaGreen;

            decimal markup = txtMarkupPerc.getDecimalValue();
            if (markup < 30)
            {
                txtMarkupPerc.Foreground = corVermelha;
                txtLucroVal.Foreground = corVermelha;
            }
            else if (markup >= 30 && markup < 60)
            {
                txtMarkupPerc.Foreground = corLaranja;
                txtLucroVal.Foreground = corLaranja;
            }
            else if (markup >= 60)
            {
                txtMarkupPerc.Foreground = corVerde;
                txtLucroVal.Foreground = corVerde;
            }

            decimal margem = txtMargemPerc.getDecimalValue();
            if (margem < 30) txtMargemPerc.Foreground = corVermelha;
            else if (margem >= 30 && margem < 60) txtMargemPerc.Foreground = corLaranja;
            else if (margem >= 60) txtMargemPerc.Foreground = corVerde;
        }

        /// <summary>
        /// Margin-based colouring with 23/37 bands that also sets the profit field, overriding the
        /// colour formatMarkup gave it; for example, a margin of 30 shows orange.
        /// </summary>
        private void formatMargem()
        {
            System.Windows.Media.Brush corVermelha = System.Windows.Media.Brushes.OrangeRed;
            System.Windows.Media.Brush corLaranja = System.Windows.Media.Brushes.Orange;
            System.Windows.Media.Brush corVerde = System.Windows.Media.Brushes.LightSeaGreen;

            decimal margem = txtMargemPerc.getDecimalValue();
            if (margem < 23)
            {
                txtMargemPerc.Foreground = corVermelha;
                txtLucroVal.Foreground = corVermelha;
            }
            else if (margem >= 23 && margem < 37)
            {
                txtMargemPerc.Foreground = corLaranja;
                txtLucroVal.Foreground = corLaranja;
            }
            else if (margem >= 37)
            {
                txtMargemPerc.Foreground = corVerde;
                txtLucroVal.Foreground = corVerde;
            }
        }

        private void formatGridToolTips()
        {
        }

        /// <summary>
        /// Opens the selected grid row's product, fully loaded, in a separate non-modal window; any
        /// failure, such as no row being selected, goes to the status bar.
        /// </summary>
        private void abrirProduto()
        {
            try
            {
                Estoque.ProdutoUI janProduto = new Estoque.ProdutoUI(BLL.ProdutoBLL.getFullProdutoAndMarcarPrecosComoNaoAlterados(gridControl.getSelectedItem<Movimento_Produto>().Produto.Ide));
                janProduto.Show();
            }
            catch (Exception e)
            {
                bStatus.setExceptionMessage(e);
            }
        }

        private void biConsultarProduto_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => abrirProduto();

        /// <summary>
        /// Same rule as F2: it is refused when the original movement is already effective.
        /// </summary>
        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                if (!selObjMov_Original.Efetivado) finalizarAnalise(true);
                else throw new ExceptionFP("Venda já efetivada, não é possivel alterá-la!");
            }
            catch (ExceptionFP x)
            {
                bStatus.setExceptionMessage(x);
            }
        }

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => Util.CustomClasses.AbrirNavegador.padrao("https://ajuda.example/publico/post/analise-de-lucratividade-do-movimento/fc33fc1d-b311-4228-955a-d21a2e6739d8");

        /// <summary>
        /// The markup, margin and profit fields each reprice the line from their own value, either
        /// by button or by Return.
        /// </summary>
        private void calculateMarkupPerc_Click(object sender, System.Windows.RoutedEventArgs e) => calculatePrecoByMarkup();

        private void txtMarkupPerc_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Return)) calculatePrecoByMarkup();
        }

        private void calculateMargemPerc_Click(object sender, System.Windows.RoutedEventArgs e) => calculatePrecoByMargem();

        private void txtMargemPerc_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Return)) calculatePrecoByMargem();
        }

        private void calculateMargemAndMarkupByLucro_Click(object sender, System.Windows.RoutedEventArgs e) => calculateMargemMarkupByLucro();

        private void txtLucroVal_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Return)) calculateMargemMarkupByLucro();
        }

        /// <summary>
        /// Applies the typed markup to every selected row's line in the edited movement through the
        /// BLL. The colours are set from that value before the form is cleared.
        /// </summary>
        private void biRemarcarMarkupSelecionados_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                BLL.MovimentoBLL.calculateMarkupParaMovimento(gridControl.listIdesFromSelectedItemsAndValidateRow(), selObjMov_Novo, txtMarkupPerc.getDecimalValue());
                gridControl.RefreshData();
                formatMarkup();
                clearForm();
            }
            catch (Exception x)
            {
                bStatus.setExceptionMessage(x);
            }
        }

        /// <summary>
        /// Margin counterpart of the batch markup action; it rebinds the grid with fillListProdutos
        /// instead of only refreshing it.
        /// </summary>
        private void biRemarcarMargemSelecionados_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                BLL.MovimentoBLL.calculateMargemParaMovimento(gridControl.listIdesFromSelectedItemsAndValidateRow(), selObjMov_Novo, txtMargemPerc.getDecimalValue());
                fillListProdutos();
                formatMargem();
                clearForm();
            }
            catch (Exception x)
            {
                bStatus.setExceptionMessage(x);
            }
        }

        /// <summary>
        /// Select-all and select-none set the rows that the batch markup and margin actions apply
        /// to.
        /// </summary>
        private void biTodos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                gridControl.SelectAll();
            }
            catch (Exception x)
            {
                bStatus.setExceptionMessage(x);
            }
        }

        private void biNenhum_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                gridControl.UnselectAll();
            }
            catch (Exception x)
            {
                bStatus.setExceptionMessage(x);
            }
        }

        public void Dispose()
        {

        }

        /// <summary>
        /// Opens a modal password check for the Permitir permission and throws an ExceptionFP when
        /// it is not validated, so the caller's next step does not run.
        /// </summary>
        private void callExigeSenha()
        {
            SaidaUIs.Venda_RapidaUI_ExigeSenhaUser exigeSenha = new SaidaUIs.Venda_RapidaUI_ExigeSenhaUser(Tela.Analise_lucratividade, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, false);
            exigeSenha.ShowDialog();
            if (!exigeSenha.blnValidado) throw new ExceptionFP("Este usuário não pode executar essa função.");
        }
    }
}
