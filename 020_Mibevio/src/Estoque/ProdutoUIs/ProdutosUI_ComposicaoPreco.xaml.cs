/*
 * A WPF window for composing one product price, either as a cost table price or as a sale table
 * price. The constructor stores the edited price and the sibling prices, then fillForm picks the
 * mode: cost mode works on a clone in custo and shows the last-purchase panel, while sale mode
 * builds custo from the default cost table and venda from the edited price. fillPrecos pushes both
 * entities into the editors. After that, key handlers read the editors back into custo/venda
 * (fillObject, fillObjectLucro) and write the derived values to the display editors (calcFields,
 * calcFieldsLucro). Saving hands custo or venda back through newProduto_Preco, marked as changed,
 * and cancelling hands back the instance that was passed in.
 */
using DevExpress.Xpf.Editors;
using MibeVio.Estoque.EntradaUIs;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Exceptions;
using Util.Extensions;
using static BLL.ProdutoPrecoBLL;
using static BLL.Movimento_ProdutoBLL;

namespace MibeVio.Estoque.ProdutoUIs
{
    public partial class ProdutosUI_ComposicaoPreco : DevExpress.Xpf.Ribbon.DXRibbonWindow, IDisposable
    {
        //entidade que será alterada
        ProdutoPreco produtoPreco = new ProdutoPreco();
        
        //entidade para retorno
        public ProdutoPreco newProduto_Preco = new ProdutoPreco();

        /// <summary>
        /// Working copies: custo holds the cost composition and venda the sale composition. In cost
        /// mode venda stays a fresh instance, but fillObject and calcFields still read and write
        /// it.
        /// </summary>
        ProdutoPreco custo = new ProdutoPreco();
        ProdutoPreco venda = new ProdutoPreco();
        /// <summary>
        /// Filled only in cost mode. In sale mode it stays the empty instance created here, and
        /// fillUltimaCompra still reads it.
        /// </summary>
        Movimento_Produto ultimaCompra = new Movimento_Produto();

        /// <summary>
        /// Can be null through the constructor default, but it is only read in sale mode, where
        /// fillForm calls FirstOrDefault on it and so needs a list.
        /// </summary>
        List<ProdutoPreco> selPrecos = new List<ProdutoPreco>();

        public void Dispose()
        {
            
        }

        /// <summary>
        /// Abre tela de composição do preço
        /// </summary>
        /// <param name="produtoPreco">Tabela de preco que será alterado</param>
        /// <param name="precos">Precos das outras tabelas, precisa caso seja tabela de venda</param>
        public ProdutosUI_ComposicaoPreco(ProdutoPreco produtoPreco, List<ProdutoPreco> precos = null)
        {
            InitializeComponent();
            // Runs before any field is assigned, so an exception raised here leaves the window
            // unconstructed.
            BLL.ProdutoPrecoBLL.isValidToOpenComposicaoPreco(produtoPreco);
            this.produtoPreco = produtoPreco;
            this.selPrecos = precos;
            // Starts as the same reference as the input, so a window closed without saving returns
            // the caller's own object.
            this.newProduto_Preco = this.produtoPreco;
            fillForm();
        }

        /// <summary>
        /// Preenche o Form
        /// </summary>
        void fillForm()
        {
            // The price table's Custo flag selects cost mode or sale mode for the whole window.
            if (produtoPreco.TabelaPreco.Custo)
            {
                custo = (ProdutoPreco)produtoPreco.Clone();
                ultimaCompra = BLL.Movimento_ProdutoBLL.getLastCompra(produtoPreco.Produto__Codigo);
                llcUltimaCompra.Visibility = Visibility.Visible;
                llcComposicaoVenda.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Looks up the logged-in default cost table among the supplied prices and clones
                // it. When no price matches, an empty ProdutoPreco is used, so the sale side is
                // computed against whatever that empty instance holds.
                custo = (ProdutoPreco)selPrecos.FirstOrDefault(i => i.TabelaPreco.Ide.Equals(Login.get.TabelaPrecoCustoPadrao__Ide))?.Clone() ?? new ProdutoPreco();
                venda = (ProdutoPreco)produtoPreco.Clone();
                venda.Margem = produtoPreco.Margem;
                // The sale side inherits the cost figures rounded to cents, away from zero: a cost
                // Preco of 10.125 becomes a CustoReposicao of 10.13.
                venda.CustoReposicao = decimal.Round(custo.Preco, 2, MidpointRounding.AwayFromZero);
                venda.CustoBase = decimal.Round(custo.CustoBase, 2, MidpointRounding.AwayFromZero);
                venda.IcmsCompraValor = decimal.Round(custo.IcmsCompraValor, 2, MidpointRounding.AwayFromZero);
                venda.Frete = custo.Frete;

                llcUltimaCompra.Visibility = Visibility.Collapsed;
                llcComposicaoVenda.Visibility = Visibility.Visible;
                // In sale mode the cost editors only display the default cost table's values, so
                // they are disabled.
                txtCustoBase.IsEnabled = false;
                txtICMS.IsEnabled = false;
                txtICMS_ST.IsEnabled = false;
                txtIPI.IsEnabled = false;
                txtFrete.IsEnabled = false;
                txtOutros.IsEnabled = false;
                txtSeguro.IsEnabled = false;
                txtDesconto.IsEnabled = false;
                txtCustoFinal.IsEnabled = false;
                txtFcpSt.IsEnabled = false;
            }

            // Populates every editor and runs the first full calculation. This must happen after
            // custo and venda are prepared above.
            fillPrecos();

            // Overwrites the value calcFieldsLucro wrote from venda.Preco, so the editor shows the
            // edited record's stored price. In cost mode that record differs from the empty venda.
            txtVndPreco_Praticado.EditValue = produtoPreco.Preco;
        }

        /// <summary>
        /// Preenche dado da última compra
        /// </summary>
        void fillUltimaCompra()
        {
            // Each value is the percentage times the unit value over 100, rounded to cents: 7.5%
            // of 12.34 gives 0.9255, which becomes 0.93.
            var ICMS_Valor = decimal.Round(ultimaCompra.getICMS_Perc * ultimaCompra.Valor_Unit / 100, 2, MidpointRounding.AwayFromZero);
            var ICMS_ST_Valor = decimal.Round(ultimaCompra.getICMS_ST_Perc * ultimaCompra.Valor_Unit / 100, 2, MidpointRounding.AwayFromZero);
            var IPI_Valor = decimal.Round(ultimaCompra.getIPI_Perc * ultimaCompra.Valor_Unit / 100, 2, MidpointRounding.AwayFromZero);
            var Frete_Valor = decimal.Round(ultimaCompra.getFrete_Perc * ultimaCompra.Valor_Unit / 100, 2, MidpointRounding.AwayFromZero);
            var Outros_Valor = decimal.Round(ultimaCompra.getOutro_Perc * ultimaCompra.Valor_Unit / 100, 2, MidpointRounding.AwayFromZero);
            var Seguro_Valor = decimal.Round(ultimaCompra.getSeguro_Perc * ultimaCompra.Valor_Unit / 100, 2, MidpointRounding.AwayFromZero);
            var Desconto_Valor = decimal.Round(ultimaCompra.Desc_Perc * ultimaCompra.Valor_Unit / 100, 2, MidpointRounding.AwayFromZero);
            // FCP-ST goes through the toPercent and getRound extensions instead of the /100 and
            // decimal.Round pattern used above.
            var FcpSt_Valor = (ultimaCompra.pFCPST * ultimaCompra.Valor_Unit.toPercent()).getRound(2, Util.Enumerators.TipoArredondamento.Aritmetico);
     
            txtUltCustoBase.EditValue = decimal.Round(ultimaCompra.Valor_Unit, 2, MidpointRounding.AwayFromZero);
            txtUltICMS_Valor.EditValue = ICMS_Valor;
            txtUltICMS_ST_Valor.EditValue = ICMS_ST_Valor;
            txtUltIPI_Valor.EditValue = IPI_Valor;
            txtUltFrete_Valor.EditValue = Frete_Valor;
            txtUltOutros_Valor.EditValue = Outros_Valor;
            txtUltSeguro_Valor.EditValue = Seguro_Valor;
            txtUltDesconto_Valor.EditValue = Desconto_Valor;
            txtUltCusto_Calculado.EditValue = decimal.Round(ultimaCompra.Valor_Final_Unitario, 2, MidpointRounding.AwayFromZero);
            txtUltFcpSt_Valor.EditValue = FcpSt_Valor;

            txtUltICMS.EditValue = ultimaCompra.getICMS_Perc;
            txtUltICMS_ST.EditValue = ultimaCompra.getICMS_ST_Perc;
            txtUltIPI.EditValue = ultimaCompra.getIPI_Perc;
            txtUltFrete.EditValue = ultimaCompra.getFrete_Perc;
            txtUltOutros.EditValue = ultimaCompra.getOutro_Perc;
            txtUltSeguro.EditValue = ultimaCompra.getSeguro_Perc;
            txtUltDesconto.EditValue = ultimaCompra.Desc_Perc;
            txtUltFcpSt.EditValue = ultimaCompra.pFCPST;
            txtFilial.Text = ultimaCompra.Filial__Codigo.ToString();
            // The sequence comes from a separate query keyed on the product code, not from
            // ultimaCompra.
            txtSequencia.Text = getSequenciaUltimaCompra(produtoPreco.Produto__Codigo).ToString();

            // The sequence editor is enabled only when the last purchase belongs to the branch of
            // the logged-in user.
            if (ultimaCompra.Filial__Codigo != Login.get.Filial.Codigo)
                txtSequencia.IsEnabled = false;
            else
                txtSequencia.IsEnabled = true;
        }

        /// <summary>
        /// Faz divisão entre valor e quantidade do movimento
        /// </summary>
        /// <param name="valor">Valor que será dividido</param>
        /// <returns></returns>
        public decimal calcQtdeValorMov(decimal valor)
        {
            // A zero or negative quantity yields 0 instead of dividing. For example, 100 with a
            // quantity of 3 gives 33.33.
            if (ultimaCompra.Qtde > 0)
                return decimal.Round(valor / ultimaCompra.Qtde, 2, MidpointRounding.AwayFromZero);
            else
                return 0;
        }

        /// <summary>
        /// Preenche objeto com dados do form
        /// </summary>
        public void fillObject()
        {
            // Reads the text each editor displays and parses it through App.getDecimalTextBox,
            // except the FCP-ST editor, which uses getDecimalValue.
            custo.CustoBase = App.getDecimalTextBox(txtCustoBase.DisplayText);
            custo.Icms = App.getDecimalTextBox(txtICMS.DisplayText);
            custo.IcmsSt = App.getDecimalTextBox(txtICMS_ST.DisplayText);
            custo.Ipi = App.getDecimalTextBox(txtIPI.DisplayText);
            custo.Frete = App.getDecimalTextBox(txtFrete.DisplayText);
            custo.Outros = App.getDecimalTextBox(txtOutros.DisplayText);
            custo.Seguro = App.getDecimalTextBox(txtSeguro.DisplayText);
            custo.Desconto = App.getDecimalTextBox(txtDesconto.DisplayText);
            custo.Preco = App.getDecimalTextBox(txtCustoFinal.DisplayText);
            custo.FcpSt = txtFcpSt.getDecimalValue();

            // Sale-side taxes and discounts are read before the margin fields, so they are in
            // place before the suggested price is derived from venda.
            fillObjectLucro();

            // The editor names are crossed against the properties: txtMarkup carries the margin
            // and txtMargem the markup, matching how fillPrecos fills them. calcMarkupByMargem
            // runs between the two reads, so Markup ends up holding the value typed in txtMargem.
            venda.MargemNovoCalc = App.getDecimalTextBox(txtMarkup.DisplayText);
            venda.calcMarkupByMargem();
            venda.Markup = App.getDecimalTextBox(txtMargem.DisplayText);
        }

        /// <summary>
        /// Preenche objeto lucro com dados do form
        /// </summary>
        void fillObjectLucro()
        {
            venda.Icms = App.getDecimalTextBox(txtVndICMS.DisplayText);
            venda.CustoOperacional = App.getDecimalTextBox(txtVndCusto_Operacional.DisplayText);
            venda.Desconto = App.getDecimalTextBox(txtVndDesconto.DisplayText);
            venda.Comissao = App.getDecimalTextBox(txtVndComissao.DisplayText);
            venda.PisPorFora = txtVndPis.getDecimalValue();
            venda.CofinsPorFora = txtVndCofins.getDecimalValue();
        }

        /// <summary>
        /// Calcula campos após alteração
        /// </summary>
        public void calcFields()
        {
            // Only copies computed properties of custo and venda into the display editors. It must
            // follow fillObject so those properties reflect the current input.
            txtICMS_Valor.EditValue = custo.IcmsValor;
            txtICMS_ST_Valor.EditValue = custo.IcmsStValor;
            txtIPI_Valor.EditValue = custo.IpiValor;
            txtFrete_Valor.EditValue = custo.FreteValor;
            txtOutros_Valor.EditValue = custo.OutrosValor;
            txtSeguro_Valor.EditValue = custo.SeguroValor;
            txtDesconto_Valor.EditValue = custo.DescontoValor;
            txtCusto_Calculado.EditValue = custo.CustoCalculado;
            txtFcpSt_Valor.EditValue = custo.FcpStValor;
            txtMarkupValor.EditValue = venda.MargemValor;
            txtVndCusto_Final.EditValue = venda.CustoFinal;
            txtVndPreco_Sugerido.EditValue = venda.PrecoSugerido;

            // The profit section is refreshed last, after the suggested price is shown.
            calcFieldsLucro();
        }

        /// <summary>
        /// Calcula campos lucro após alteração
        /// </summary>
        void calcFieldsLucro()
        {
            txtVndDesconto_Valor.EditValue = venda.DescontoValorVenda;
            txtVndComissao_Valor.EditValue = venda.ComissaoValorVenda;
            // Writes venda.Preco into the practiced-price editor, so handlers that change the
            // price assign venda.Preco before calling this.
            txtVndPreco_Praticado.EditValue = venda.Preco;
            txtVndLucroCusto.EditValue = venda.LucroCusto;
            txtVndLucroCusto_Valor.EditValue = venda.LucroCustoValor;
            txtVndLucroVenda.EditValue = venda.LucroVenda;
            txtVndICMS_Valor.EditValue = venda.IcmsValorVenda;
            txtVndCusto_Operacional_Valor.EditValue = venda.CustoOperacionalValor;
            txtVndPis_Valor.EditValue = venda.PisValor;
            txtVndCofins_Valor.EditValue = venda.CofinsValor;
        }

        /// <summary>
        /// Preenche preços do produto
        /// </summary>
        void fillPrecos()
        {
            // Cost editors receive custo's stored percentages and prices, whichever mode is
            // active.
            txtCustoBase.EditValue = custo.CustoBase;
            txtICMS.EditValue = custo.Icms;
            txtICMS_ST.EditValue = custo.IcmsSt;
            txtIPI.EditValue = custo.Ipi;
            txtFrete.EditValue = custo.Frete;
            txtOutros.EditValue = custo.Outros;
            txtSeguro.EditValue = custo.Seguro;
            txtDesconto.EditValue = custo.Desconto;
            txtCustoFinal.EditValue = custo.Preco;
            txtFcpSt.EditValue = custo.FcpSt;

            // On the sale side, the replacement cost shows the cost table's final price.
            txtVndCusto_Reposicao.EditValue = custo.Preco;
            txtVndICMS.EditValue = venda.Icms;
            txtVndCusto_Operacional.EditValue = venda.CustoOperacional;
            txtVndPis.EditValue = venda.PisPorFora;
            txtVndCofins.EditValue = venda.CofinsPorFora;
            txtVndDesconto.EditValue = venda.Desconto;
            txtVndComissao.EditValue = venda.Comissao;
            txtMarkup.EditValue = venda.Margem;
            // Markup is derived from the stored margin before it is displayed, because only Margem
            // was copied onto venda.
            venda.calcMarkupByMargem();
            txtMargem.EditValue = venda.Markup;
            // Runs in both modes. In sale mode it reads the empty movement from the field
            // initializer.
            fillUltimaCompra();
            // Round trip: the values just shown are read back and recalculated, so the derived
            // editors match what is displayed.
            fillObject();
            calcFields();
        }

        /// <summary>
        /// Valida formulario
        /// </summary>
        void validForm()
        {
            // The message refers to a negative price. The ExceptionFP is caught in btnSalvar_Click
            // and shown in the status bar instead of a message box.
            if (txtVndPreco_Praticado.HasValidationError)
                throw new ExceptionFP("Preço não pode ser negativo");
        }
        
        /// <summary>
        /// Salva dados do form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                validForm();
                // Returns the working copy that matches the mode chosen in fillForm, not the
                // instance received.
                if (produtoPreco.TabelaPreco.Custo)
                    newProduto_Preco = custo;
                else
                    newProduto_Preco = venda;

                newProduto_Preco.PrecoAlterado = true;

                // Setting DialogResult needs the window to have been opened with ShowDialog.
                // Otherwise WPF throws, and the general catch below reports the error.
                this.DialogResult = true;

                this.Close();

            }
            catch (ExceptionFP ex)
            {
                // Validation messages go to the status bar. Any other exception is shown in a
                // message box, and the window stays open in both cases.
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Cancela alteração
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            // Hands back the original reference. DialogResult is not set, so ShowDialog returns
            // false to the caller.
            newProduto_Preco = produtoPreco;
            this.Close();
        }

        /// <summary>
        /// Abre tela do movimento
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchMov_Click(object sender, RoutedEventArgs e)
        {
            // Opens the entry screen for the movement of the last purchase, loaded by its Ide, as
            // a modal dialog.
            EntradaUI entrada = new EntradaUI(BLL.MovimentoBLL.get(ultimaCompra.Movimento__Ide, 0), false);
            entrada.ShowDialog();
        }

        /// <summary>
        /// Preenche formulario
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtCustoBase_KeyDown(object sender, KeyEventArgs e)
        {
            // Recalculates on both key down and key up, so the display follows every keystroke in
            // the cost editors.
            fillObject();
            calcFields();
        }

        /// <summary>
        /// Preenche formulario
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtCustoBase_KeyUp(object sender, KeyEventArgs e)
        {
            fillObject();
            calcFields();
        }

        /// <summary>
        /// Preenche formulario
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtVndCustoBase_KeyUp(object sender, KeyEventArgs e)
        {
            // Sale-side edits that do not affect cost refresh only the profit section. Venda's
            // price and the suggested price stay as they are.
            fillObjectLucro();
            calcFieldsLucro();
        }

        /// <summary>
        /// Preenche formulario
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtVndMargem_KeyUp(object sender, KeyEventArgs e)
        {
            // Editing the margin derives the markup and shows it, then reads everything back in.
            // Only after that is the practiced price reset to the new suggested price, because
            // PrecoSugerido depends on the values fillObject just read.
            venda.MargemNovoCalc = txtMarkup.getDecimalValue();
            venda.calcMarkupByMargem();

            txtMargem.EditValue = venda.Markup;
            fillObject();
            venda.Preco = venda.PrecoSugerido;
            calcFields();
        }

        /// <summary>
        /// Preenche formulario
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtVndMarkup_KeyUp(object sender, KeyEventArgs e)
        {
            // This is the inverse of the margin handler: the markup drives the margin. The
            // practiced price again follows the suggested price.
            venda.Markup = App.getDecimalTextBox(txtMargem.DisplayText);
            venda.calcMargemByMarkup();

            txtMarkup.EditValue = venda.Margem;
            fillObject();
            venda.Preco = venda.PrecoSugerido;
            calcFields();
        }

        /// <summary>
        /// Preenche formulario
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtVndVenda_Final_KeyUp(object sender, KeyEventArgs e)
        {
            // A price typed by the user replaces venda.Preco. Only the profit figures are
            // recalculated, so the suggested price is left as computed.
            venda.Preco = App.getDecimalTextBox(txtVndPreco_Praticado.DisplayText);
            calcFieldsLucro();
        }

        /// <summary>
        /// Preenche formulario
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtVndICMS_KeyUp(object sender, KeyEventArgs e)
        {
            // A change in sale ICMS resets the practiced price to the newly suggested one.
            fillObject();
            venda.Preco = venda.PrecoSugerido;
            calcFields();
            txtVndPreco_Praticado.EditValue = venda.Preco;
        }

        /// <summary>
        /// Copia o custo calculado para o custo final e recalcula
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CopyCusto_Click(object sender, RoutedEventArgs e)
        {
            // Copies the calculated cost into the final cost, then recalculates both sides from
            // it.
            txtCustoFinal.EditValue = txtCusto_Calculado.getDecimalValue();
            fillObject();
            calcFields();
        }

        /// <summary>
        /// Preenche formulario
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtVndPis_KeyUp(object sender, KeyEventArgs e)
        {
            // The PIS value is applied to venda's price and recalculated in the same way as for
            // ICMS, resetting the practiced price to the suggested one.
            fillObject();
            venda.Preco = venda.PrecoSugerido;
            calcFields();
            venda.Preco = venda.PrecoSugerido;
            calcFields();
            txtVndPreco_Praticado.EditValue = venda.Preco;

        }

        /// <summary>
        /// Preenche formulario
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtVndCofins_KeyUp(object sender, KeyEventArgs e)
        {
            // The COFINS value is applied the same way as ICMS: read back, reset the price to the
            // suggested one and recalculate.
            fillObject();
            venda.Preco = venda.PrecoSugerido;
            calcFields();
            txtVndPreco_Praticado.EditValue = venda.Preco;
        }
    }
}
