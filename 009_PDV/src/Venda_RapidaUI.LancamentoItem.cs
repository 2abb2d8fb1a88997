/*
 * Adds a product line to the open sale shown by this point-of-sale screen, and handles leaving the
 * screen, cancelling receipt or exchange mode, kitchen ticket printing and invoice emission.
 * addItem works on the shared fields prodSel (the product being entered), selObject (the sale),
 * mudaQtd, valorEtiqueta and pesoBalanca, and the txtQtd and txtPrecoUnit editors. It returns
 * early whenever it needs more input from the operator, and txtQtd_KeyDown calls it again after
 * Enter. Once all checks pass it calls the business layer to add the item, saves the sale unless
 * saving is manual, and prints. resetaTela then clears the shared fields for the next product.
 */
using DevExpress.Xpf.WindowsUI;
using Entity;
using MibeVio.Comercial;
using MibeVio.Comercial.AcertoEmprestimoUIs;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Estoque.ImpostoUIs;
using MibeVio.Estoque.ProdutoUIs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Util.Extensions;
using Exceptions = Util.Exceptions;

namespace PDV
{
    /// <summary>
    /// Interaction logic for Venda_RapidaUI.xaml
    /// </summary>
    public partial class Venda_RapidaUI : UserControl
    {
        /// <summary>
        /// Can run more than once for the same product: each call either adds the item or stops to
        /// ask for one piece of input (grade, quantity, weight or price). Once the business-layer
        /// add call is reached, any failure is rolled back to the previous line count and shown to
        /// the operator.
        /// </summary>
        public void addItem()
        {
            try
            {
                // These checks can throw; the outer catch shows the message and puts the cursor
                // back in the barcode field.
                validCliente();
                BLL.PermissionValidatorBLL.valPermissaoNegativa(Entity.Tela.NaoPermiteLancarProdutosPDV, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                checkFaturamentoPendente(selObject, prodSel);
                // A grade product with no grade code chosen opens the grade picker and stops, so
                // nothing is added in this call.
                if (prodSel.isGrade())
                {
                    if (prodSel.SelectedGrade.Codigo.isEmpty())
                    {
                        callGradeProduto();
                        return;
                    }
                }
                else if (prodSel.isVariante())
                {
                    if (prodSel.ExigeSenha && BLL.PermissionValidatorBLL.valPermissaoNegativaObrigatoriedadeBool(Entity.Tela.LiberarProdutoComSenha, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                        callLiberarPassword(Entity.Tela.LiberarProdutoComSenha, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                    // A variant product must have its variation chosen; if the picker returns
                    // false, the thrown message tells the operator how to open it.
                    bool result = callVariacaoProduto(prodSel);
                    if (!result)
                        throw new Exceptions.ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");
                }

                // mudaQtd means the quantity still has to be entered. Automatic weighing is tried
                // only for a fractional scale product with no typed weight and no label value. Any
                // other product gets focus on the quantity field and stops here.
                if (mudaQtd)
                {
                    configQtde();
                    _handler = true;
                    if (prodSel.Exportar_Balanca
                        && prodSel.Fracionado
                        && pesoBalanca.isEmpty()
                        && valorEtiqueta.isZero())
                    {
                        try
                        {
                            if (!efetuarPesagemAutomatica())
                                return;
                            // The weighing filled txtQtd, so the quantity step is done and the add
                            // goes on in this same call.
                            mudaQtd = false;
                        }
                        catch (Exception ex)
                        {
                            // If the scale read fails, the quantity defaults to 0.1 and the error
                            // is shown in the footer, so the operator can type the weight.
                            configQtde();
                            txtQtd.Focus();
                            txtQtd.EditValue = 0.1M;
                            principal.bResult.Content = ex.getExceptionMessage();
                            return;
                        }
                    }
                    else
                    {
                        txtQtd.Focus();
                        txtQtd.SelectAll();
                        return;
                    }
                }
                else if (prodSel.Exportar_Balanca)
                {
                    // For scale products when no quantity step is pending, weighing is tried only
                    // while the quantity still looks untouched (exactly 1 or at most zero). A
                    // typed 2.5, for example, skips the scale.
                    if (prodSel.Fracionado && pesoBalanca.isEmpty() && valorEtiqueta.isZero() && (txtQtd.getDecimalValue().Equals(1) || txtQtd.getDecimalValue().isLessThanEqualToZero()))
                    {
                        try
                        {
                            if (!efetuarPesagemAutomatica())
                                return;
                        }
                        catch (Exception ex)
                        {
                            txtQtd.Mask = prodSel.getMaskQtde;
                            configQtde();
                            txtQtd.EditValue = 0.1M;
                            txtQtd.focusAndSelectAll();
                            principal.bResult.Content = ex.getExceptionMessage();
                            return;
                        }
                    }
                    else if (!valorEtiqueta.Equals(0M) && ((Entity.Configs.Saida_Config)Entity.Login.@get.PDV).BalancaEtiquetaTipoRetorno == 1)
                    {
                        configQtde();
                        txtQtd.EditValue = valorEtiqueta;
                        if (!prodSel.Fracionado && valorEtiqueta % 1 != 0)
                        {
                            valorEtiqueta = 0M;
                            throw new Exceptions.ExceptionFP("Etiqueta com quantidade decimal para produto não fracionado");
                        }
                        valorEtiqueta = 0M;
                    }
                    else if (!valorEtiqueta.Equals(0M) && ((Entity.Configs.Saida_Config)Entity.Login.@get.PDV).BalancaEtiquetaTipoRetorno == 0 && !prodSel.Fracionado && valorEtiqueta / prodSel.getPrecoTabela(selTabela, true) % 1 != 0)
                    {
                        valorEtiqueta = 0M;
                        throw new Exceptions.ExceptionFP("Etiqueta com quantidade decimal para produto não fracionado");
                    }
                }
                // A zero in the price field means the product's table price for the selected table
                // is used.
                decimal precoUnit = txtPrecoUnit.getDecimalValue() == 0M ? prodSel.getPrecoTabela(selTabela, true) : txtPrecoUnit.getDecimalValue();

                //Validando se input de preco foi informado
                if (Login.@get.PDV.ProdExibirPreco
                    && ((Entity.Configs.Saida_Config)Login.@get.PDV).ProdAlteraPreco
                    && precoUnit <= 0
                    && valorEtiqueta == 0
                )
                {
                    txtPrecoUnit.Mask = prodSel.getMaskValor;
                    txtPrecoUnit.DisplayFormatString = prodSel.getMaskValor;
                    txtPrecoUnit.Focus();
                    txtPrecoUnit.SelectAll();
                    return;
                }

                string strTelaComplemento = string.Empty;
                // The complement text stays empty unless the product asks for one. The modal
                // dialog is disposed when the using block ends.
                if (prodSel.Complemento)
                {
                    using (var frmComplemento = new SaidaUI_Complemento(string.Empty, prodSel.Obs))
                    {
                        frmComplemento.ShowDialog();
                        strTelaComplemento = frmComplemento.strComplemento;
                    }
                }

                if (prodSel.ExigeSenha && BLL.PermissionValidatorBLL.valPermissaoNegativaObrigatoriedadeBool(Entity.Tela.LiberarProdutoComSenha, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                    callLiberarPassword(Entity.Tela.LiberarProdutoComSenha, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                Entity.Movimento_Produto movProd = new Entity.Movimento_Produto();
                Entity.ProdutoComposicao composicao = new Entity.ProdutoComposicao();

                // A loan operation asks for its settlement date only on the first product. If the
                // date is still the default afterwards, the add is refused.
                if (selObject.Operacao.isEmprestimo() && selObject.Produtos.isEmpty())
                {
                    var dataAcerto = new AcertoEmprestimoUI_DataAcerto(selObject);
                    dataAcerto.ShowDialog();
                    if (selObject.DataAcerto.isDefaultDate() && selObject.Operacao.isEmprestimo())
                        throw new Exceptions.ExceptionFP("É necessário informar a data de acerto para operações do tipo empréstimo");
                    selObject = dataAcerto.selObject;
                }

                // Only manufactured products load a composition. Otherwise composicao keeps an
                // empty Ide, and null is passed to the add call.
                if (prodSel.Fabricado)
                    composicao = BLL.ProdutoComposicaoBLL.getByProdutoToLight(prodSel.Ide);

                // The mask is reapplied before reading the quantity, so the value is read under
                // the current product's format.
                configQtde();
                decimal qtd = txtQtd.getDecimalValue();
                // The line count before the add is what the catch below passes to
                // rollbackMovProdAdicionado to drop lines added by this attempt.
                int count = selObject.Produtos.Count;
                try
                {
                    // A sale not yet saved but tied to a table first checks that the table is
                    // still open.
                    if (selObject.Ide.isEmpty() && ((Guid)selObject.Movimento_Mesa.Mesa.Ide).isNotEmpty())
                        BLL.MovimentoBLL.validMesaEmAberto(selObject.Movimento_Mesa.Mesa, selObject);

                    BLL.MovimentoBLL.validReajustePrecoProdutoSomenteParaCima(precoUnit, prodSel, selTabela);

                    // Discount and surcharge use the same label value, quantity and price. The
                    // discount limit comes from the customer percent and the product maximum; the
                    // surcharge comes from the customer's surcharge percent.
                    decimal desconto = BLL.Movimento_ProdutoBLL.calcDescontoOuAcrescimoAddItem(valorEtiqueta, qtd, precoUnit, Entity.Movimento_Produto.getDescontoMaximoProduto(selObject.Cli_For.Desc_Percentual, prodSel.Desconto_Maximo_Perc), prodSel.Venda_Por_Preco);
                    decimal acrescimo = BLL.Movimento_ProdutoBLL.calcDescontoOuAcrescimoAddItem(valorEtiqueta, qtd, precoUnit, selObject.Cli_For.AcrescimoPercentual, prodSel.Venda_Por_Preco);
                    // Commission applies when the sale is tied to a table, or when the
                    // configuration does not exclude orders from commission.
                    bool isComissionado = !selObject.Movimento_Mesa.Mesa.Ide.isEmpty() || !Entity.Login.@get.PDV.NaoCobrarComissaoEmPedidos;
                    // The stock record is reloaded only when none is cached or it belongs to
                    // another product or grade, so repeated adds of the same item reuse it.
                    if ((estoqueAtual.Ide.isEmpty() || estoqueAtual.Produto__Ide.isNotEquals(prodSel.Ide)) || estoqueAtual.ProdutoGrade__Ide.isNotEquals(prodSel.SelectedGrade.Ide))
                        estoqueAtual = BLL.Estoque_AtualBLL.get(Entity.Login.@get.Filial.Codigo, prodSel);

                    // May open a branch picker or throw if the operator cancels it.
                    int filialEfetivaEstoqueCodigo = getFilialEfetivaEstoque();

                    // For value-based products the quantity field holds a monetary value ("Valor"
                    // label), so qtd is passed as the label value instead of valorEtiqueta.
                    movProd = BLL.MovimentoBLL.addOutgoingItemComAdicionalAutomaticoAndAberturaMesaTransaction(
                         selObject
                        , prodSel
                        , selVendedor
                        , qtd
                        , selTabela
                        , Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.MANUAL.toStringDescription()
                        , desconto
                        , the_ValidaEstoque: ((Entity.Configs.Saida_Config)Entity.Login.@get.PDV).ProdSemEstoque
                        , the_IncluiFinanceiroAutomatico: false
                        , the_Obs_Encerramento: false
                        , the_PrecoUnit: precoUnit
                        , the_TipoManual: Entity.Movimento_Produto.TIPO.MANUAL
                        , the_Composicao: composicao.Ide.isEmpty() ? null : composicao
                        , the_Complemento: strTelaComplemento
                        , the_ComissaoVenda: isComissionado ? selObject.Operacao.TotalSomaComissao : false
                        , the_ValorEtiqueta: prodSel.Venda_Por_Preco ? qtd : valorEtiqueta
                       , the_isComissionado: isComissionado
                       , the_Acrescimo: acrescimo
                       , the_numero_pessoas: qtdePessoasNaMesa
                       , the_dimensaoAltura: dimensaoAltura
                       , the_dimensaoLargura : dimensaoLargura
                       , the_dimensaoProfundidade : dimensaoProfundidade
                       , vendedorView: selVendedor2
                       , the_filialEfetivaEstoqueCodigo: filialEfetivaEstoqueCodigo);
                    selectItemAutomaticamente(movProd);
                    alterarTabelaAutomaticamente();

                    // Unless saving is manual, the sale is saved now. A freight or promotion value
                    // triggers a full save of the sale; otherwise only the new line is saved. The
                    // table's command card is then blocked.
                    if (!Login.@get.PDV.GravarManual)
                    {
                        if (selObject.Valor_Frete.isGreaterThanZero()
                            || movProd.Valor_Promocao.isGreaterThanZero())
                        {
                            BLL.MovimentoBLL.saveTransaction(selObject, true, false, true, Entity.Movimento.LIBERAR_MOVIMENTO.MANUTENCAO, true, true, listMovimentosImportados: listMovimentosImportados);
                        }
                        else
                        {
                            BLL.MovimentoBLL.saveLightTransaction(selObject, movProd, true, Entity.Movimento.LIBERAR_MOVIMENTO.MANUTENCAO, null, listMovimentosImportados: listMovimentosImportados);
                        }

                        BLL.Catraca.CatracaIntegradaPdvBLL.bloqueiaComanda(selObject.Movimento_Mesa.Mesa);
                    }

                    // Printing runs inside the try, so a printing error also rolls back the added
                    // line.
                    verificaImpressaoAutomatica(movProd);
                }
                catch
                {
                    // Removes the lines added in this attempt, then rethrows so the outer catch
                    // shows the error.
                    BLL.MovimentoBLL.rollbackMovProdAdicionado(selObject, count);
                    throw;
                }

                // Clearing prodSel before resetaTela makes the masks and labels go back to the
                // defaults for an empty product.
                prodSel = new Entity.Produto();
                // Freight is recalculated for all items only when the configuration allows
                // automatic freight for this customer.
                if (Login.@get.PDV.canCalcularFreteAutomatico(selObject.Cli_For__Codigo))
                {
                    selObject.informarFrete(((Entity.Configs.Saida_Config)Login.@get.PDV).TipoFretePadrao, currentFrete);
                    BLL.MovimentoBLL.calcFreteItens(selObject, false, false, produtosRetirada);
                }
                resetaTela();
                fillSequencia();
                principal.setIconsFooter(selObject, false);
            }
            catch (Exception ex)
            {
                // The error is shown as an OK-only message, and the barcode field is reset for the
                // next scan.
                mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Error, true);
                setTxtEan(true, true);
            }
        }

        /// <summary>
        /// Caso o parâmetro esteja configurado como -1 abre o uma tela para selecionar a filial que será baixado o estoque, caso contrário verifica a filial que quem será baixado(Aleatoria ou Filial)
        /// </summary>
        /// <returns></returns>
        private int getFilialEfetivaEstoque()
        {
            // Any value other than the two special codes is returned unchanged as the branch code.
            // PERGUNTAR_AO_VENDEDOR asks the operator and throws if the dialog is cancelled;
            // ALEATORIO uses the logged-in branch.
            int filialEfetivaEstoqueCodigo = estoqueAtual.FilialEfetivaEstoque;
            if (estoqueAtual.FilialEfetivaEstoque.Equals(Entity.Enumerators.ProdutoEnumerators.FilialEfetivaEstoqueProdutoEnumerator.PERGUNTAR_AO_VENDEDOR.toInt()))
            {
                var frm = new ProdutoSelecionarFilialEfetivaEstoqueUI(prodSel);
                if (frm.ShowDialog().Value)
                    filialEfetivaEstoqueCodigo = frm.filialCodigoSelected;
                else
                    throw new Exceptions.ExceptionFP("Obrigatório informar filial para baixa estoque");
            }
            else if (estoqueAtual.FilialEfetivaEstoque.Equals(Entity.Enumerators.ProdutoEnumerators.FilialEfetivaEstoqueProdutoEnumerator.ALEATORIO.toInt()))
                filialEfetivaEstoqueCodigo = Entity.Login.@get.Filial.Codigo;
            return filialEfetivaEstoqueCodigo;
        }

        /// <summary>
        /// Returns true only when txtQtd received a weight. Returns false when the operator must
        /// finish by hand, and addItem then stops. Throws if no scale is configured.
        /// </summary>
        private bool efetuarPesagemAutomatica()
        {
            if (balanca == null)
                throw new Exceptions.ExceptionFP("Balança não configurada");
            configQtde();
            // The loop runs 11 times (i = 0 to 10); a read that throws is ignored, and the first
            // success fills the quantity.
            for (int i = 0; i <= 10; i++)
            {
                try
                {
                    balanca.continuaLeitura = false;
                    txtQtd.EditValue = balanca.Read();
                    return true;
                }
                catch { }
            }

            // With the waiting screen enabled, confirming it uses its weight. Otherwise manual
            // weighing focuses the quantity, and a plain cancel clears the barcode.
            if (!((Entity.Configs.Saida_Config)Login.@get.PDV).NaoExibirTelaAguardandoBalanca)
            {
                var frmPesagemProduto = new PesagemProdutoUI(this);
                if (frmPesagemProduto.ShowDialog().Value)
                {
                    txtQtd.EditValue = frmPesagemProduto.peso;
                    return true;
                }
                else if (frmPesagemProduto.pesagemManual)
                    txtQtd.focusAndSelectAll();
                else
                    txtEan.EditValue = string.Empty;
            }
            else
            {
                // Without the waiting screen, one more read is put in the focused quantity field
                // and false is still returned, so the operator confirms it with Enter. An
                // exception here reaches addItem's handler.
                txtQtd.focusAndSelectAll();
                txtQtd.EditValue = balanca.Read();
            }

            return false;
        }

        /// <summary>
        /// Applies only to items of type PRODUTO while billing data is pending. If the tax
        /// operation computes the ISS percentage automatically, the billing table dialog opens, and
        /// the add is refused if data is still pending afterwards.
        /// </summary>
        private void checkFaturamentoPendente(Entity.Movimento mov, Entity.Produto prod)
        {
            if (prod.Tipo.Equals(Entity.Produto.TIPO.PRODUTO.toStringDescription()) && Login.@get.FaturamentoPendente)
            {
                var opImposto = BLL.ClasseImpostoOperacaoBLL.get(prod.ClasseImposto.Ide, mov.Operacao.Codigo, mov.Cli_For.UF);
                if (opImposto.CalculoAutomaticoIssPerc)
                {
                    var frmTabelaSimplesNacionalFaturamento = new TabelaSimplesNacionalFaturamentoUI();
                    frmTabelaSimplesNacionalFaturamento.ShowDialog();
                    if (Login.@get.FaturamentoPendente)
                        throw new Exceptions.ExceptionFP("Não é possivel lançar esse produto com dados do faturamento pendente.");
                }
            }
        }

        /// <summary>
        /// Prints the new line only in the print-on-add mode, when the line has no print date and
        /// the sale is not in exchange mode. If asking is configured, a yes prints and sends to the
        /// kitchen display.
        /// </summary>
        private void verificaImpressaoAutomatica(Entity.Movimento_Produto movProd)
        {
            try
            {
                if (Login.@get.PDV.ImprimeItemAuto.Equals(Entity.Enumerators.TipoImpressaoAutomaticaItem.LANCAR_ITEM_TRANCAR_TELA.toInt()) && movProd.Impressao_Data.isDefaultDate() &&
                        selObject.isNotModoTroca())
                {
                    if (Login.@get.PDV.PerguntarSeDesejaImprimirTicketCozinha
                        && movProd.Impressao_Data.isDefaultDate())
                    {
                        if (mensagemPdv("Imprimir ticket de cozinha?"))
                            BLL.MovimentoBLL.imprimeItemNasAreasDeImpressaAndLancaKds(selObject, movProd, BLL.TIPO_IMPRESSAO_ITEM.NOVO, Login.@get.PDV.AreasImpressao);
                        else
                        {
                            // Não deseja imprimir o Ticket de cozinhar então preenche a data de impressão para não aparecer a mensagem novamente na próxima vez
                            movProd.Impressao_Data = DateTime.Now;
                            movProd.Impressao_Por = Entity.Login.@get.User.Codigo;
                            BLL.Movimento_ProdutoBLL.saveLight(movProd);
                        }
                    }
                    else
                        BLL.MovimentoBLL.imprimeItemNasAreasDeImpressaAndLancaKds(selObject, movProd, BLL.TIPO_IMPRESSAO_ITEM.NOVO, Login.@get.PDV.AreasImpressao);
                }
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged to addItem, which rolls back the line.
                throw;
            }
        }

        /// <summary>
        /// Runs only for a saved sale in the print-on-close mode. The operator is asked only if
        /// some line is still unprinted; otherwise the whole sale is printed directly.
        /// </summary>
        private void verificaImpressaoFechamento()
        {
            try
            {
                if (((Guid)selObject.Ide).isNotEmpty()
                    && Login.@get.PDV.ImprimeItemAuto.Equals(Entity.Enumerators.TipoImpressaoAutomaticaItem.FECHAR_TELA.toInt()))
                {
                    if (Login.@get.PDV.PerguntarSeDesejaImprimirTicketCozinha && selObject.Produtos.Any(i => i.Impressao_Data.isDefaultDate()))
                    {
                        if (mensagemPdv("Imprimir ticket de cozinha?"))
                            BLL.MovimentoBLL.imprimeMovimentoNasAreasDeImpressaoAndLancaKds(selObject, Login.@get.PDV.AreasImpressao);
                        else
                            // Não deseja imprimir o Ticket de cozinhar então preenche a data de impressão para não aparecer a mensagem novamente na próxima vez
                            BLL.Movimento_ProdutoBLL.atualizaImpressaoDataAposSelecaoNaoDesejaImprimirTicketCozinha(selObject.Produtos);
                    }
                    else
                        BLL.MovimentoBLL.imprimeMovimentoNasAreasDeImpressaoAndLancaKds(selObject, Login.@get.PDV.AreasImpressao);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Value-based products get a two-decimal mask; others use the product's quantity mask. The
        /// label is updated to match.
        /// </summary>
        private void configQtde()
        {
            txtQtd.Mask = prodSel.Venda_Por_Preco ? "n2" : prodSel.getMaskQtde;
            configLabelQtde();
        }

        /// <summary>
        /// Limpa a tela e posiciona o cursor no código de barras
        /// </summary>
        public void resetaTela()
        {
            // Clears mudaQtd, valorEtiqueta and pesoBalanca so the next addItem starts with no
            // pending quantity, label value or typed weight. The quantity returns to 1 and the
            // price to zero.
            fillListProdutos();

            //Seta o foco no último item do GRID
            gridProdutos.View.MoveLastRow();

            mudaQtd = false;
            valorEtiqueta = 0;

            configLabelQtde();
            if (txtQtd.IsReadOnly)
                txtQtd.IsReadOnly = false;
            txtQtd.Mask = prodSel.getMaskQtde;
            pesoBalanca = string.Empty;
            principal.bResult.Content = string.Empty;
            setTxtEan(true, true);
            // configQtde runs after the mask set just above and sets the mask again from prodSel.
            configQtde();
            txtQtd.EditValue = 1d;
            txtPrecoUnit.EditValue = 0.00M;
            txtPrecoUnit.Mask = "n2";
            txtPrecoUnit.DisplayFormatString = "n0";
        }

        private void configLabelQtde()
        {
            liQtd.Label = prodSel.Venda_Por_Preco ? "Valor" : "Qt";
        }

        /// <summary>
        /// Enter confirms the quantity, Escape abandons the current product, and Tab moves to the
        /// price only while a quantity step is pending and the price can be edited.
        /// </summary>
        private void txtQtd_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys are ignored while the splash screen is active.
            if (DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                return;

            if (e.Key == Key.Enter && !string.IsNullOrEmpty(txtQtd.DisplayText) && !txtQtd.HasValidationError)
            {
                // A typed weight for a fractional scale product is kept in pesoBalanca, so the
                // next addItem does not try automatic weighing.
                if (prodSel.Exportar_Balanca && prodSel.Fracionado)
                    pesoBalanca = txtQtd.DisplayText;

                // With the price still to confirm, Enter moves to the price editor. Otherwise the
                // quantity step is closed and the item is added.
                if (mudaQtd && Login.@get.PDV.ProdExibirPreco && ((Entity.Configs.Saida_Config)Login.@get.PDV).ProdAlteraPreco)
                    txtPrecoUnit.focusAndSelectAll();
                else
                {
                    mudaQtd = false;
                    addItem();
                    txtEan.focusAndSelectAll();
                }
            }
            else if (e.Key == Key.Escape)
            {
                // Drops the selected product and restores default price and quantity. Asterisks
                // are removed from the barcode text before refocusing it.
                e.Handled = true;
                prodSel = new Entity.Produto();
                setaFotoProduto();
                fillEstoque();
                txtNomeProd.Text = string.Empty;
                txtPrecoUnit.EditValue = 0.00M;
                txtPrecoUnit.Mask = "n2";
                txtPrecoUnit.DisplayFormatString = "n0";
                mudaQtd = false;
                configQtde();
                txtQtd.EditValue = 1d;
                txtEan.EditValue = txtEan.DisplayText.Replace("*", string.Empty);
                txtEan.focusAndSelectAll();
            }
            else if (e.Key == Key.Tab)
            {
                if (mudaQtd && Login.@get.PDV.ProdExibirPreco && ((Entity.Configs.Saida_Config)Login.@get.PDV).ProdAlteraPreco)
                {
                    // Queued at background priority so the focus change runs after the current key
                    // event has been processed.
                    Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        txtPrecoUnit.Focus();
                        txtPrecoUnit.SelectAll();
                    }));
                }
                else
                    e.Handled = true;
            }
        }

        /// <summary>
        /// True while the sale has at least one product line.
        /// </summary>
        internal bool vendaAberta()
        {
            return selObject.Produtos.Count > 0;
        }

        /// <summary>
        /// For an unfinished sale in receipt mode, table conference status leaves the screen and
        /// any other status cancels receipt mode. Exchange mode is cancelled; otherwise the screen
        /// is closed.
        /// </summary>
        public void callEscape()
        {
            if (selObject.ModoRecebimento && selObject.isNotEfetivado())
            {
                if (selObject.Movimento_Mesa.StatusMesa.Equals(Entity.Movimento_Mesa.STATUS_MESA.STATUS_CONFERENCIA.toInt()))
                    callSairTela();
                else if (selObject.ModoRecebimento)
                    callCancelaModoRecebimento();
            }
            else if (selObject.ModoTroca)
                cancelaModoTroca();
            else
                callSairTela();
        }

        private void cancelaModoTroca()
        {
            // The second argument is true when saving is automatic (GravarManual off).
            BLL.MovimentoBLL.cancelaModoTroca(selObject, !Entity.Login.@get.PDV.GravarManual);
            fillListProdutos();
        }

        /// <summary>
        /// Validation errors are shown in the footer instead of a dialog. The finally block runs
        /// the TEF cancellation print on every path.
        /// </summary>
        public void callCancelaModoRecebimento()
        {
            try
            {
                try
                {
                    selObject.isValidModoTroca();
                    BLL.MovimentoBLL.isEfetivado(selObject, true);

                    if (((Guid)selObject.Movimento_Mesa.Mesa.Ide).isNotEmpty())
                    {
                        // For a table sale, cancelling the conference needs confirmation plus
                        // either the user's permission or a password release. Only then is receipt
                        // mode turned off and the form refilled.
                        if (mensagemPdv("Deseja cancelar a conferência de mesa?"))
                        {
                            if (BLL.PermissionValidatorBLL.valPermissaoBool(Entity.Tela.Cancelar_Fechar_Mesa, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Entity.Login.@get.User)
                                || callLiberarPassword(Entity.Tela.Cancelar_Fechar_Mesa, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                            {
                                BLL.MovimentoBLL.cancelaConferenciaMesa(selObject, selVendedor);
                                selObject.ModoRecebimento = false;
                                fillForm(false, false, false, false);
                            }
                            setTxtEan(true, false);
                        }
                    }
                    else
                    {
                        // passo ends true only when the restriction applies and the password is
                        // not released. Otherwise, after confirmation, all financial entries are
                        // removed and receipt mode ends.
                        bool passo = BLL.PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Entity.Tela.NaoPermiteCancelarModoRecebimento, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                        if (passo)
                            passo = !callLiberarPassword(Entity.Tela.NaoPermiteCancelarModoRecebimento, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, true, false);
                        if (!passo && mensagemPdv("Deseja cancelar o modo recebimento?"))
                        {
                            ProcessamentoModalUI.removeAllFinanceiro(this, selObject, progressoParameter);
                            selObject.ModoRecebimento = false;
                            fillListProdutos();
                            setTxtEan(true, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    principal.bResult.setExceptionMessage(ex);
                }
            }
            finally
            {
                BLL.Tef.PrintTefBLL.printCancelamentoTEF();
            }
        }

        public void callSairTela()
        { 
            try
            {
                bool passo = false;
                // Confirmation is asked only for an unfinished sale with entry or exit lines, and
                // is skipped when the configuration disables it.
                if (selObject.isNotEfetivado()
                    && selObject.ProdutosOnlyEntradaSaida.Count.isGreaterThanZero())
                {
                    passo = Login.@get.PDV.Nao_Solicita_Confirmacao_Fechar ? true : mensagemPdv("Deseja sair da venda?");
                }
                else
                    passo = true;

                if (passo)
                {
                    // A password is needed to close only when configured and the sale has entry or
                    // exit lines. A failed release returns the cursor to the barcode.
                    if (Login.@get.PDV.ExigeSenhaFecharTela && selObject.ProdutosOnlyEntradaSaida.Any())
                    {
                        if (callLiberarPassword(Tela.Permite_Fechar_Saida, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                            passo = true;
                        else
                            passo = false;
                    }
                    else passo = true;

                    if (passo)
                    {
                        // Primeiro chama essa função pois a saída irá resetar o atributo selObject.
                        verificaImpressaoFechamento();
                        retornaPrincipal();
                    }
                    else
                        setTxtEan(true, false);
                }
                else
                    setTxtEan(true, false);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Error, true);
            }
        }

        /// <summary>
        /// Returns the dialog's answer; callers use true as "yes".
        /// </summary>
        public bool mensagemPdv(string title, string msg = "", MessageBoxImage mode = MessageBoxImage.None, bool okOnly = false) =>
            Entity.CommonVr.mensagemPdv(this, title, msg, mode, okOnly);

        private void retornaPrincipal()
        {
            // A new empty sale replaces selObject before the footer and the cash register view are
            // refreshed. The view shown depends on whether a cash movement is open.
            selObject = new Entity.Movimento();
            principal.setIconsFooter(selObject, false);
            if (Entity.Login.@get.CaixaMov.Ide.isEmpty())
                principal.callCaixaFechado();
            else
                principal.callCaixaAberto();
        }

        private void validEnviaNFe() 
        {
            // A sale that was un-finalized cannot emit an invoice.
            if (selObject.Desefetivado)
                throw new Exceptions.ExceptionFP("Sequência desefetivada não é possível enviar Nota Fiscal");
        }

        /// <summary>
        /// Needs a saved sale. NFC-e also needs an operation that allows fiscal coupons. The
        /// emission dialog returns the updated sale, which replaces selObject before the footer,
        /// the credit receipt and, unless skipLimparTela, the after-print behaviour.
        /// </summary>
        public void callNf(Entity.Movimento_NFe.MODELO modelo, bool skipLimparTela = false)
        {
            try
            {
                if (((Guid)selObject.Ide).isNotEmpty())
                {
                    validEnviaNFe();
                    if (modelo.Equals(Entity.Movimento_NFe.MODELO.NFCe) && !selObject.Operacao.CupomFiscal)
                        throw new Exceptions.ExceptionFP("Operação não permite a emissão de NFC-e");
                    selObject.setTipo_NFe_Emissao = modelo;
                    BLL.MovimentoBLL.verificaDeliveryNaoRecebido(selObject, ((Entity.Configs.Saida_Config)Login.@get.PDV).VerificarEstoque);
                    var frmSaida_Emissao = new SaidaUI_EnviarNFe(selObject, true, naoimprimir: Login.@get.PDV.NaoImprimirNFCeAuto, multiNf: Login.@get.PDV.TrabalharComMultiNf, enviarContingencia: principal.modoContingencia(), imprimirBoletoAutomatico: Login.@get.PDV.ImprimirBoletoComNfe) { Owner = principal };
                    frmSaida_Emissao.ShowDialog();
                    selObject = frmSaida_Emissao.selObject;

                    principal.setIconsFooter(selObject, false);

                    checkPrintComprovanteCreditoCliente();

                    if (!skipLimparTela)
                        callComportamentoAposImpressao();
                }
                else
                    MessageBox.Show("Encontre ou grave uma sequência antes");
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Error, true);
            }
        }
    }
}
