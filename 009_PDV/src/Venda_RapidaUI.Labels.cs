/*
 * Part of the quick-sale control that keeps the sale header in step with the PDV configuration in
 * Login.get.PDV and the current sale held in selObject. The header covers the client, credit,
 * credit limit, open instalments, sellers, operation, price table, stock, sequence and unit price.
 * Each habilitaLabel method first fills its value, usually through a fill method, and then sets
 * visibility, so the value is current even while hidden. The file also exports an NFC-e for a
 * saved sale. Its key handlers search products, switch the sale into payment mode, page the item
 * grid, move focus and step back between view modes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MibeVio.Comercial;
using Util;
using Util.Extensions;
using Entity;
using BLL;
using static Entity.Produto;
using Util.Exceptions;
using Entity.Enumerators.PermissionValidatorEnumerators;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Models.View.FuncionarioViewModels;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;

namespace PDV
{
    /// <summary>
    /// Interação lógica para Venda.xam
    /// </summary>
    public partial class Venda_RapidaUI : UserControl
    {
        #region PARAMETROS

        /// <summary>
        /// Função responsável por habilitar a label quando cliente é utilizado.
        /// </summary>
        private void habilitaLabelCliente(bool b)
        {
            #region LABELCLIENTE
            //Seta a exibição da label
            if (b)
            {
                lblCliente.Visibility = Visibility.Visible;
            }
            else
            {
                lblCliente.Visibility = Visibility.Collapsed;
            }
            #endregion

            #region LABELCREDITO
            // The credit tab appears only when the PDV allows credit, the sale has a client id,
            // and that client is neither the PDV default client nor code 1; every other case
            // collapses it and clears the label.
            if (Login.get.PDV.PermiteCredito
                && GuidExtension.isNotEmpty(this.selObject.Cli_For__Ide)
                && !this.selObject.Cli_For.Ide.Equals(Login.get.PDV.ClientePadrao)
                && !this.selObject.Cli_For.Codigo.Equals(1L))
            {
                //validação se obtem o total de crédito para o cliente para ser exibido na aba crédito no caixa de venda
                Decimal totalCreditoServer = Financeiro_ContaBLL.tryGetTotalCreditoServer(this.selObject.Cli_For);
                // A zero balance hides the tab instead of showing an empty amount.
                if (totalCreditoServer.isNotZero())
                {
                    //torna visivel a aba crédito para exibir o valor e passa o valor formatado em forma de moeda
                    llyCredito.Visibility = Visibility.Visible;
                    this.lblCliente__Credito.Label = totalCreditoServer.toCurrencyString();
                }
                else
                {
                    //torna invisivel a aba crédito e coloca o valor vazio no campo de crédito
                    llyCredito.Visibility = Visibility.Collapsed;
                    this.lblCliente__Credito.Label = string.Empty;
                }

            }
            else
            {
                //torna invisivel a aba crédito e coloca o valor vaziono campo de crédito
                llyCredito.Visibility = Visibility.Collapsed;
                this.lblCliente__Credito.Label = string.Empty;
            }


            //seta parametros das labels visiveis
            llyPrestacao.Visibility = llyLimite.Visibility = Visibility.Collapsed;
            lblPrestacao.Label = llyPrestacao.ToolTip = llyLimite.ToolTip = string.Empty;
            lblLimite.Label = string.Empty;

            //valida toltip de alerta
            if (Login.get.PDV.VerificarLimiteCredito && Login.get.PDV.IsExibirLimiteCredito()
                && !this.selObject.Cli_For.Ide.Equals(Login.get.PDV.ClientePadrao)
                && !this.selObject.Cli_For.Codigo.Equals(1L))
            {
                Decimal totalLimiteCredito = Financeiro_ContaBLL.getTotalLimiteCreditoDisponivel(this.selObject.Cli_For);
                // A zero limit leaves the area collapsed. A non-zero limit is shown with a green
                // background when zero or more and red when negative, for example 200 gives green
                // and -50 gives red.
                if (totalLimiteCredito.isNotZero())
                {
                    llyLimite.Visibility = Visibility.Visible;
                    llyLimite.ToolTip = "Limite de crédito disponível: " + totalLimiteCredito.toCurrencyString() + Environment.NewLine;
                    lblLimite.Label = totalLimiteCredito.toCurrencyString();
                    llyLimite.Background = totalLimiteCredito.isGreaterThanEqualToZero() ? new SolidColorBrush(Colors.Green) : new SolidColorBrush(Colors.Red);
                }
            }

            // When this check is false, the instalment area stays collapsed from the reset above.
            if (Login.get.PDV.VerificarPrestacoesEmAberto && Financeiro_ContaBLL.isHabilitadoParaExibirContaAtrasoForSaida(this.selObject.Cli_For, this.principal.selClientePadrao))
            {
                Decimal totalPrestacoesEmAberto = Financeiro_ContaBLL.getTotalDebitoServer(this.selObject.Cli_For, "");
                Decimal totalContaEmAbertoAVencer = Financeiro_ContaBLL.getValorContasVencidasServer(this.selObject.Cli_For, Financeiro_Conta.TIPO.PrestacaoCredito);
                // Overdue accounts take priority over open instalments. With overdue 100 and open
                // 300, it shows 100 on red. With overdue 0 and open 300, it shows 300 on dark
                // green. With both zero, it stays hidden.
                if (totalContaEmAbertoAVencer.isGreaterThanZero())
                {
                    llyPrestacao.Visibility = Visibility.Visible;
                    lblPrestacao.Label = totalContaEmAbertoAVencer.toCurrencyString();
                    llyPrestacao.ToolTip = "Total das contas vencidas: " + totalContaEmAbertoAVencer.toCurrencyString();
                    llyPrestacao.Background = new SolidColorBrush(Colors.Red);
                }
                else if (totalPrestacoesEmAberto.isGreaterThanZero())
                {
                    llyPrestacao.Visibility = Visibility.Visible;
                    lblPrestacao.Label = totalPrestacoesEmAberto.toCurrencyString();
                    llyPrestacao.ToolTip = "Total das prestações em aberto: " + totalPrestacoesEmAberto.toCurrencyString();
                    llyPrestacao.Background = new BrushConverter().ConvertFrom("#00821f") as SolidColorBrush;
                }
                else
                    llyPrestacao.Visibility = Visibility.Collapsed;
            }
            #endregion LABELCREDITO

        }

        /// <summary>
        /// Função responsável por habilitar a label do vendedor na venda.
        /// </summary>
        private void habilitaLabelVendedor(Boolean visibleLabel)
        {
            lblVendedor.SetVisible(visibleLabel);
        }

        /// <summary>
        /// Função responsável por habilitar a label do vendedor2 na venda.
        /// </summary>
        private void habilitaLabelVendedor2(Boolean visibleLabel)
        {
            // The second seller label also needs a second seller with a non-empty id, so passing
            // true alone does not show it.
            lblVendedor2.SetVisible(visibleLabel && GuidExtension.isNotEmpty(this.selVendedor2.Ide));
        }

        /// <summary>
        /// Função responsável por habilitar a label do clienteComissionado1 na venda.
        /// </summary>
        private void habilitaLabelClienteComissionado(Boolean visibleLabel)
        {
            lblClienteComissionado1.SetVisible(visibleLabel);
        }

        /// <summary>
        /// Função responsável por habilitar a label do clienteComissionado2 na venda.
        /// </summary>
        private void habilitaLabelClienteComissionado2(Boolean visibleLabel)
        {
            lblClienteComissionado2.SetVisible(visibleLabel);
        }

        /// <summary>
        /// Função responsável por habilitar a label da operação
        /// </summary>
        private void habilitaLabelOperacao()
        {
            // The operation is filled whether or not its label will be visible.
            fillOperacao();
            if (Login.get.PDV.Exibir_Operacao)
            {
                lblOperacao.Visibility = Visibility.Visible;
            }
            else
            {
                lblOperacao.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Função responsável por preencher a tabela de preço
        /// </summary>
        private void fillTabela(Boolean updateSelTabela = false)
        {
            if (updateSelTabela)
            {
                // A mandatory table on the client replaces the selected table only when its id is
                // non-empty; otherwise the current selection is kept.
                this.selTabela = this.selObject.Cli_For.Tabela_Obrigatoria.Ide.isEmpty() ? this.selTabela : this.selObject.Cli_For.Tabela_Obrigatoria;
            }

            // The sale's price table is assigned only while that product collection is empty. The
            // text box always shows selTabela's name, even when the sale keeps its earlier table.
            if (!this.selObject.ProdutosOnlyEntradaSaida.Any()) { this.selObject.TabelaPreco = selTabela; }
            txtTabela.EditValue = selTabela.Nome;
        }
        private void fillEstoque()
        {
            //Pegua o estoque
            if (Login.get.PDV.Exibir_Estoque)
            {
                // Stock is read from the server only for a selected product whose cached quantity
                // is zero. The result is cached on prodSel, so a product with no stock is read
                // again on every call.
                if (prodSel.Ide.isNotEmpty() && (prodSel.Estoque_Atual.isZero()))
                {
                    estoqueAtual = Estoque_AtualBLL.get(Login.get.Filial.Codigo, prodSel);
                    prodSel.Estoque_Atual = estoqueAtual.Qtde;
                }

                // The quantity is formatted with the product's own quantity mask.
                txtEstoque.EditValue = $"{prodSel.Estoque_Atual.ToString(prodSel.getMaskQtde)}";
            }
        }

        /// <summary>
        /// Valida a exibição das labels e o valor das labels sequencia
        /// </summary>
        private void fillSequencia()
        {
            this.txtSequencia.EditValue = $"{this.selObject.Sequencia}";
            // The sequence text is filled even when the label is hidden.
            this.lblSequencia.Visibility = Login.get.PDV.ExibirSequencia ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Função responsável por habilitar a label da tabela
        /// </summary>
        private void habilitaLabelTabela()
        {
            // Called without the update flag, so the current table is kept and not replaced by the
            // client's mandatory one.
            fillTabela();
            if (Login.get.PDV.Exibir_Tabela_Preco)
            {
                this.lblTabela.Visibility = Visibility.Visible;
            }
            else
            {

                this.lblTabela.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Função responsável por habilitar a label do estoque
        /// </summary>
        private void habilitaLabelEstoque()
        {
            fillEstoque();
            if (Login.get.PDV.Exibir_Estoque)
            {
                lblEstoque.Visibility = Visibility.Visible;
            }
            else
            {
                lblEstoque.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Função responsável por habilitar a label do preco unit
        /// </summary>
        private void habilitaLabelPrecoUnit()
        {
            if (Login.get.PDV.ProdExibirPreco)
            {
                liPrecoUnit.Visibility = Visibility.Visible;
            }
            else
            {
                liPrecoUnit.Visibility = Visibility.Collapsed;
            }

            // The price field is editable only when price changes are allowed. It is a tab stop
            // only when it is both shown and editable, so tabbing skips a hidden or read-only
            // field.
            txtPrecoUnit.IsEnabled = Login.get.PDV.ProdAlteraPreco;
            txtPrecoUnit.IsTabStop = Login.get.PDV.ProdExibirPreco && Login.get.PDV.ProdAlteraPreco;
        }

        #endregion

        #region CHAMADA

        /// <summary>
        /// Requires a saved sale with a non-empty id. It marks the emission model as NFC-e before
        /// checking the status, so the model stays set even when export is refused. The export
        /// dialog opens modally, owned by the main window, only for status "A" or "C"; any error is
        /// shown through mensagemPdv.
        /// </summary>
        public void callExportarNFCe()
        {
            #region EXPORTAR_NFCE

            try
            {
                if (GuidExtension.isEmpty(this.selObject.Ide))
                {
                    throw new ExceptionFP("Encontre ou grave uma sequência antes");
                }

                this.selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;
                if (this.selObject.Dados_NFe.NFe_Situacao.Equals('A'.ToString()) || this.selObject.Dados_NFe.NFe_Situacao.Equals('C'.ToString()))
                {
                    SaidaUI_ExportarNFe frm = new SaidaUI_ExportarNFe(this.selObject);
                    frm.Owner = this.principal;
                    frm.ShowDialog();
                }
                else
                {
                    throw new ExceptionFP("Nota Fiscal deve estar Autorizada ou Cancelada para ser exportada");
                }
            }
            catch (Exception X)
            {
                this.mensagemPdv(X.getExceptionMessage(), "", MessageBoxImage.Error, true);
            }

            #endregion
        }
        #endregion
        private void txtEan_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Keys are ignored while the splash screen is active.
            if (DXSplashScreen.IsActive) return;

            if (e.Key.Equals(Key.Down))
            {
                // Down opens the product search only in product view; in other views the key is
                // left unhandled.
                if (this.modoVisualizacao.Equals(VISUALIZACAO.Produto))
                {
                    e.Handled = true;
                    this.callSearchProduto();
                }
            }
            else if (e.Key.Equals(Key.Space) && ((TextEdit)sender).DisplayText.isEmpty() == true)
            {
                // Marked handled so the space is not typed into the empty EAN box before payment
                // mode is requested.
                e.Handled = true;
                this.callAtivarModoRecebimento();
            }
        }

        /// <summary>
        /// Ativa o modo recebimento da venda
        /// </summary>
        private void callAtivarModoRecebimento()
        {
            // The previous flag is kept so the catch block can restore it.
            Boolean modoRecebimentoAnterior = this.selObject.ModoRecebimento;
            try
            {
                // Payment mode needs an empty EAN box, a sale not already in payment mode, not
                // finalised, not in exchange mode, and with at least one product.
                if (this.txtEan.DisplayText.isEmpty() && !this.selObject.ModoRecebimento
                    && this.selObject.isNotEfetivado() && this.selObject.isNotModoTroca()
                    && selObject.Produtos.Any())
                {
                    // The permission and optional stock checks run before the flag is set, so a
                    // failure there changes nothing on the sale.
                    PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteAtivarModoRecebimentoPDV, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
                    if (Login.get.PDV.VerificarEstoqueAntesRecebimento)
                    {
                        MovimentoBLL.checkEstoque(selObject);
                    }
                    // The flag is set before promotions are recalculated and the sale is saved, so
                    // both see the sale in payment mode.
                    this.selObject.ModoRecebimento = true;
                    this.callCalcPromocao();
                    MovimentoBLL.saveForPdv(this.selObject, true, this.listMovimentosImportados);
                    // A table or command order is also put into conference once the save succeeds.
                    if (this.selObject.Movimento_Mesa.Mesa.isMesa() || this.selObject.Movimento_Mesa.Mesa.isComanda())
                    {
                        this.callColocaMesaEmConferencia();
                    }
                    this.setTxtEan(true, false);
                }
                else if (this.txtEan.DisplayText.isEmpty())
                {
                    // Reached when the EAN box is empty but a condition above fails; with text in
                    // the box, nothing happens.
                    throw new ExceptionFP("Não é possível ativar o modo recebimento.");
                }
            }
            catch (Exception X)
            {
                // On any failure the flag is restored to its previous value and the product list is
                // redrawn, so the screen does not stay half in payment mode after a failed save or
                // stock check.
                this.selObject.ModoRecebimento = modoRecebimentoAnterior;
                this.fillListProdutos();
                this.txtEan.Clear();
                this.mensagemPdv(X.getExceptionMessage(), "", MessageBoxImage.Hand, true);
            }
        }

        private void UserControl_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (DXSplashScreen.IsActive) return;

            // PageUp and PageDown page the item grid, Left returns focus to the EAN box, and Right
            // selects the first row only when no row is selected.
            if (e.Key.Equals(Key.Prior)) this.tblVisualizacao.MovePrevPage();
            else if (e.Key.Equals(Key.Next)) this.tblVisualizacao.MoveNextPage();
            else if (e.Key.Equals(Key.Left)) this.txtEan.focusAndSelectAll();
            else if (e.Key.Equals(Key.Right))
            {
                if (this.tblVisualizacao.Grid.SelectedItem == null) this.tblVisualizacao.Grid.selectFirstItem();
            }
            else if (e.Key.Equals(Key.Escape))
            {
                // Escape first closes the error grid. Otherwise, in table view it goes to
                // associated command orders when there are any and to product view when there are
                // none. In other views it does nothing.
                if (this.gridException.Visibility == Visibility.Visible) this.fecharGridExcpetion();
                else if (this.modoVisualizacao.Equals(VISUALIZACAO.Mesa))
                {
                    if (this.selObject.Movimento_Mesa.HasComandasAssociadas) this.setModoVisualizacao(VISUALIZACAO.ComandasAssociadas);
                    else this.setModoVisualizacao(VISUALIZACAO.Produto);
                }
            }
        }
    }
}
