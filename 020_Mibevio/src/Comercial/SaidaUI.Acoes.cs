/*
 * Action handlers for the sale window's current movement, held in `selObject`. They open helper
 * dialogs (order, clone, photo, delivery monitor, scheduled delivery, CFOP/CST adjustment,
 * returned movements), re-add an item with purchase-order details, remove payment entries, and
 * refresh the form after financial finalization. The handlers share window state. `blnAlterado`
 * marks unsaved edits. `selProduto`, `ideMovimentoProdutoParaAtualizar`, `strComplemento` and
 * `selComposicao` carry the item being entered or edited. `bStatus` shows messages. Most handlers
 * catch every exception and write its message to `bStatus` instead of letting it escape the UI
 * event.
 */
using BLL;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Bars;
using Entity;
using Entity.Enumerators;
using Entity.Parameter;
using MibeVio.Comercial.TransporteUIs.EntregaProgramadaUIs;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Estoque.TransporteUIs.MonitorDeliveryUIs;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using DevExpress.Xpf.LayoutControl;
using System.Linq.Expressions;
using System.Windows.Input;
using DevExpress.Xpf.Ribbon;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.SaidaEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using ConstantManager;
using BLL.CresceVendas;
using DevExpress.Xpf.Editors;
using DAL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using System.Windows.Threading;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using BLL.Tef.DestaxaDll;
using BLL.Tef.SoftwareExpress;
using BLL.Tef;
using DevExpress.Mvvm;
using DALCore;

namespace MibeVio.Comercial
{
    public partial class SaidaUI : ThemedWindow
    {
        #region Telas Auxiliares de Análises
        private void callEncomenda()
        {
            // A failed check throws before the dialog opens, so the order screen is never shown
            // with unsaved changes or without permission.
            try
            {
                // Edits on a movement that is not yet finalized must be saved first. This block is
                // skipped when `MovimentoBLL.validOperacaoBloqueadaModoBridge` returns true.
                if (blnAlterado && selObject.isNotEfetivado() && !MovimentoBLL.validOperacaoBloqueadaModoBridge(selObject, false))
                    throw new ExceptionFP("Sequência teve alterações, grave antes de prosseguir");

                PermissionValidatorBLL.valPermissao(Tela.AcessarTelaDeEncomenda);

                var saidaUIEncomenda = new SaidaUIs.SaidaUIEncomenda(selObject);
                saidaUIEncomenda.ShowDialog();
            }
            catch (Exception exception)
            {
                // Writes the message straight to `Content` instead of using `setExceptionMessage`
                // as most other handlers do.
                bStatus.Content = exception.getExceptionMessage();
            }
        }

        private void biTef_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                // Validates the movement for ticket printing before the TEF receipt is printed; a
                // failed validation stops the print and shows its message.
                validPrintTicket();
                PrintTefBLL.printTEF(selObject);
            }
            catch (Exception exception)
            {
                bStatus.setExceptionMessage(exception);
            }
        }

        #endregion

        #region Métodos Globais

        #region Ações

        private void btnInformacoesPedidoProduto_Click(object sender, RoutedEventArgs e)
        {
            // A deep copy is taken before anything changes, so the movement can be restored both
            // when the dialog is cancelled and when any step throws.
            Movimento copia = selObject.deepCloneByExpressionTree();

            try
            {
                bStatus.resetContent();

                if (selProduto.Ide.isEmpty())
                    throw new ExceptionFP("Produto não encontrado");

                // Checks pending billing for this product before the item is added to the
                // movement.
                checkFaturamentoPendente(selObject, selProduto);

                // A non-empty id means an existing item is being edited, set by `fillItemEdicao`.
                // Its order number and order item number are copied onto `selProduto` so the
                // re-added item keeps them.
                if (ideMovimentoProdutoParaAtualizar.isNotEmpty())
                {
                    Movimento_Produto itemEdicao = selObject.Produtos.FirstOrDefault(i => i.Ide.Equals(ideMovimentoProdutoParaAtualizar));
                    selProduto.xPed = itemEdicao.xPed;
                    selProduto.nItemPed = itemEdicao.nItemPed;
                }

                // Adds or updates the item with grouping on and
                // `validarTipoParaSomenteInformacaoPedido` set. The composition is passed as null
                // when its Ide is empty. `quantidadeComoValor` is true only when `dcmValorFinal`
                // is zero. The passed id makes the call update that item rather than append a new
                // one.
                var produtoAtual = MovimentoBLL.addItemForSaida(selObject, selProduto, selObject.Vendedor, txtQtde.getDecimalValue(),
                    (TabelaPreco) cbxTabela.SelectedItem, configTela.ComportNovoItem, txtDesc_Valor.getDecimalValue(),
                    configTela.ProdSemEstoque, blnGerarFinanceiroAutomatico: false, valorCampanha: txtValor_Unit.getDecimalValue(), modeloEnum: Movimento_Produto.TIPO.SAIDA,
                    composicao: selComposicao.Ide.Equals(Guid.Empty) ? null : selComposicao, strComplemento: strComplemento,
                    blnSomaTotalComissao: selObject.Operacao.TotalSomaComissao, agruparItens: true,
                    validarTipoParaSomenteInformacaoPedido: true, tipoBuscaProduto: tipoProduto, fixarFrete: FixarFrete, movimentoTransportadora: selMovimentoTransportadora, ideMovimentoProdutoParaAtualizar: ideMovimentoProdutoParaAtualizar, vendedor2: selObject.Vendedor2, filialCodigoEstoque: getFilialEfetivaEstoque(), quantidadeComoValor: dcmValorFinal.isZero());

                SaidaUIInformacoesPedido informacoesPedidoProduto = new SaidaUIInformacoesPedido(produtoAtual);
                // On confirm the shared finishing step runs; on cancel the pre-edit copy replaces
                // `selObject`, discarding the added item.
                if (informacoesPedidoProduto.ShowDialog().Value)
                {
                    this.fillListProdutoAfterEditImposto(produtoAtual);
                    
                }
                else
                {
                    selObject = copia;
                }
            }
            catch (Exception exception)
            {
                selObject = copia;
                bStatus.setExceptionMessage(exception);
            }
        }

        /// <summary>
        /// Shared finishing step after an item is confirmed: shows product notes, recalculates
        /// totals, refreshes the grid and clears the edit state and product fields, in that order.
        /// </summary>
        private void fillListProdutoAfterEditImposto(Movimento_Produto produtoAtual)
        {
            this.fillObsItem();

            selObject.calcTotais();
            this.fillListProdutos();
            this.clearIdeMovimentoProdutoParaEdicao();
            this.clearProduto();

            txtCodigo.Focus();

            // Marks the form dirty, which makes `callEncomenda` demand a save first.
            blnAlterado = true;
        }

        private void biClonarMovimento_ItemClick(object sender, ItemClickEventArgs e) => callClonarMovimento();

        private void callClonarMovimento()
        {
            try
            {
                // The clone dialog gets the inverse of the "product without stock" setting as its
                // second argument.
                ClonarMovimentoUI clonarMovimento = new ClonarMovimentoUI(selObject, !configTela.ProdSemEstoque);
                if (clonarMovimento.ShowDialog().Value)
                {
                    // Cleared before branching so that `clearForm` and `fillForm` work on a form
                    // not flagged as edited.
                    blnAlterado = false;

                    // A clone that is an entry opens in its own entry window, and this window
                    // keeps its current movement. Only an outgoing clone replaces `selObject`.
                    if (clonarMovimento.movimentoNovo.isEntrada())
                    {
                        var entradaUI = new Estoque.EntradaUIs.EntradaUI(clonarMovimento.movimentoNovo, false);
                        entradaUI.Show();
                    }
                    else
                    {
                        this.clearForm();

                        selObject = clonarMovimento.movimentoNovo;

                        // When the branch uses CresceVendas and the clone carries either a
                        // CresceVendas voucher discount or any total discount, those discounts are
                        // reverted on the new movement.
                        if (Login.get.Filial.isCresceVendasConfigurado() && (selObject.TotalDescontoValeComprasCresceVendas.isGreaterThanZero() || selObject.Total_Desconto.isGreaterThanZero()))
                            CresceVendasBLL.revertDescontosCresceVendas(selObject, false);

                        // Taxes are recalculated before `fillForm` so the form shows the clone's
                        // recalculated values.
                        this.callRecalcularImpostos();

                        this.fillForm(selObject);
                    }

                    // Runs in both branches, so this window ends flagged as edited even when the
                    // clone opened as an entry.
                    blnAlterado = true;
                }
            }
            catch (Exception exception)
            {
                this.bStatus.Content = exception.getExceptionMessage();
            }
        }

        private void fillItemEdicao(Movimento_Produto movimentoProduto)
        {
            // Storing the item's id here turns the next item confirmation into an update of this
            // item; `clearIdeMovimentoProdutoParaEdicao` resets it.
            ideMovimentoProdutoParaAtualizar = movimentoProduto.Ide;
            strComplemento = movimentoProduto.Complemento;
            selComposicao = movimentoProduto.Composicao;

            this.txtValor_Unit.EditValue = movimentoProduto.Valor_Unit.ToString(selProduto.getMaskValor);
            // Products sold by price show their total value in the quantity field; other products
            // show their quantity. The quantity mask comes from the item's product.
            this.txtQtde.EditValue = movimentoProduto.Produto.Venda_Por_Preco ? movimentoProduto.Valor_Total : (object)movimentoProduto.Qtde;
            this.txtQtde.Mask = movimentoProduto.Produto.getMaskQtde;
            this.txtDesc_Valor.EditValue = movimentoProduto.Desc_Valor;
            this.txtValor_Total.EditValue = movimentoProduto.Valor_Total;
            this.txtValor_Final.EditValue = movimentoProduto.Valor_Final;
            
            // Runs last so the percentage is derived from the values just loaded into the fields.
            this.calculaDescontoPercentual();
        }

        private void biMonitorDelivery_ItemClick(object sender, ItemClickEventArgs e) => callMonitorDelivery();

        private void callMonitorDelivery()
        {
            try
            {
                using (var monitorDeliveryUI = new MonitorDeliveryUI(this))
                {
                    monitorDeliveryUI.Show();
                }

                // The analytics entry is saved only if opening the monitor did not throw.
                AnalyticsBLL.saveAnalytics(Tela.NaoPermiteAbrirMonitorDeliveryPDV);
            }
            catch (Exception exception)
            {
                bStatus.setExceptionMessage(exception);
            }
        }

        public bool isValidChangeStatusDelivery(List<Movimento> movimentos = null)
        {
            // Returns true when the window is closing or no movement is loaded. It also returns
            // true when a list is given and the current movement is not in it, or when the current
            // movement is finalized. Example: current Ide A, list holding only B, gives true. The
            // same list with A in it, on an unfinalized movement in an open window, gives false.
            return this.isWindowClosing
                   || selObject.Ide.isEmpty()
                   || (movimentos != null && !movimentos.Any(i => i.Ide.Equals(selObject.Ide)))
                   || (selObject.Ide.isNotEmpty() && selObject.isEfetivado());
        }

        #endregion

        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) => AbrirNavegador.padrao("https://ajuda.example/publico/post/saida-de-produtos/5c58aca9-ac14-4901-9d5d-312e38c57878");

        private void biMenuAdministrativoTef_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Uses the negative permission check on the "does not allow administrative menu"
                // entry before the administrative TEF transaction runs with the shared progress
                // parameter.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteAbrirMenuAdministrativo, TipoPermissionEnumerator.Permitir);
                TransacaoAdministrativaTefBLL.efetuar(progressoParameter);
            }
            catch (Exception exception)
            {
                bStatus.setExceptionMessage(exception);
            }
        }

        private void biFotoMovimento_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                // Validates that the movement can take a photo before the dialog opens; the
                // success message appears only when the dialog returns true.
                FotoBLL.validFotoForMovimento(selObject);

                var fotoMovimentoUI = new SaidaUIs.FotoMovimentoUI(selObject);
                if (fotoMovimentoUI.ShowDialog().Value)
                    bStatus.Content = "Foto gravada com sucesso!";
            }
            catch (Exception exception)
            {
                bStatus.setExceptionMessage(exception);
            }
        }

        public bool modoContingencia() => false;

        private void btnRecarregaMovimento(object sender, RoutedEventArgs e)
        {
            try
            {
                // An unsaved movement has nothing to reload. A saved one is read again through
                // `MovimentoBLL.get`, and the form is refilled, discarding edits made on screen.
                if (selObject.Ide.isNotEmpty())
                {
                    selObject = MovimentoBLL.get(this.selObject.Ide);
                    this.fillForm(selObject);
                }
            }
            catch (Exception exception)
            {
                bStatus.setExceptionMessage(exception);
            }
        }

        private void biEntregaProgramada_ItemClick(object sender, ItemClickEventArgs e) => callEntregaProgramada();

        private void callEntregaProgramada()
        {
            try
            {
                EntregaProgramadaUIInformarDetalhe entregaProgramada = new EntregaProgramadaUIInformarDetalhe(selObject);
                entregaProgramada.ShowDialog();
                // Freight is recalculated after the dialog closes, whatever the dialog returned.
                this.calculaFreteAntesDeReceber();
            }
            catch (Exception e)
            {
                bStatus.setExceptionMessage(e);
            }
        }

        public static void inicializaTef()
        {
            // Does nothing when TEF is not active for the logged-in branch.
            if (!Login.get.Filial.Ativar_TEF)
                return;

            // SiTef through the DLL is initialized only when no SiTef configuration is loaded yet.
            // A non-empty return string is treated as an error and shown. The method then returns
            // without checking the Destaxa option.
            if (Login.get.Filial.isTefSkyTefDll() && Login.get.ConfiguracaoSitef == null)
            {
                string retorno = SiTefCoreBLL.InicializarTef();
                if (retorno.isNotEmpty())
                    MessageBox.Show(retorno, "Erro SiTef", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (Login.get.Filial.isTefDestaxaDll())
                DestaxaCoreBLL.startClient();
        }

        private void runAfterEfetivacaoFinanceiro()
        {
            this.fillIconEfetivado();
            this.fillListProdutos();
            this.clearListMovimentosImportados();
            this.fillFinanceiros();
            this.fillCliente();
            this.fillClienteComissao1();
            blnAlterado = false;

            // Focus is queued at idle priority so it is applied after pending layout and rendering
            // work from the refreshes above.
            this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() => { txtCodigo.selectAllAndFocus(); }));

            // Clears grid format conditions once the movement is finalized.
            this.tableView1.FormatConditions.Clear();
        }

        private void runDfeBasedOnFormaPagamento()
        {
            // Checks active payments in a fixed priority: self-sent NFC-e first, then CF-e, then
            // automatic ticket; only the first match runs. NF-e replaces NFC-e when the setting is
            // on and the customer is a legal entity. Example: one payment with both NFC-e and
            // ticket flags issues only the NFC-e.
            if (selObject.FinanceiroOnlyAtivos.Exists(i => i.Forma_Pagamento?.SelfSendNfce == true))
                this.callNfce(configTela.AlterarNfceParaNfeCasoCnpj && this.selObject.Cli_For.isPessoaJuridica() ? Movimento_NFe.MODELO.NFe : Movimento_NFe.MODELO.NFCe);
            else if (selObject.FinanceiroOnlyAtivos.Exists(i => i.Forma_Pagamento?.SelfSendCfe == true))
                this.callCfe();
            else if (selObject.FinanceiroOnlyAtivos.Exists(i => i.Forma_Pagamento?.TicketAutomatico == true))
                this.printTicketTermica(LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET_POS_PAPEL_80X210_PRETO_BRANCO);
        }

        private void TableView_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Delete))
                {
                    // Only the Delete key acts. Permission and a selected row are both checked
                    // before the selected payment entry is removed.
                    PermissionValidatorBLL.valPermissao(Tela.PermiteApagarFinanceiroLancadoMovimento, TipoPermissionEnumerator.Permitir);
                    gridResumoFormaPagamento.validRegistroSelecionado();

                    //remove uma forma de pagamento
                    Movimento_Financeiro selFinanceiro = gridResumoFormaPagamento.getSelectedItem<Movimento_Financeiro>();
                    ProcessamentoModalUI.removeFinanceiro(this, selObject, selFinanceiro.Ide, progressoParameter);
                    // Rebinds the grid to the filtered active list so the removed entry
                    // disappears.
                    gridResumoFormaPagamento.ItemsSource = selObject.FinanceiroOnlyAtivos;
                    gridResumoFormaPagamento.RefreshData();
                }
            }
            catch (Exception exception)
            {
                bStatus.setExceptionMessage(exception);
            }
        }

        private void biLimparPagamentoLancado_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // A movement whose financial part is already finalized cannot have its payments
                // cleared.
                if (selObject.isEfetivadoFinanceiro())
                    throw new ExceptionFP("Movimento já efetivado.");

                // Acts only when there are active payment entries. After the modal removal, the
                // local `Financeiro` list is also cleared so the grid rebinds to an empty set.
                if (selObject.isNotEfetivadoFinanceiro() && selObject.FinanceiroOnlyAtivos.isNotEmpty())
                {
                    PermissionValidatorBLL.valPermissao(Tela.PermiteApagarFinanceiroLancadoMovimento, TipoPermissionEnumerator.Permitir);

                    ProcessamentoModalUI.removeAllFinanceiro(this, selObject, progressoParameter);
                    selObject.Financeiro.Clear();
                    this.gridResumoFormaPagamento.ItemsSource = this.selObject.FinanceiroOnlyAtivos;
                    this.gridResumoFormaPagamento.RefreshData();
                }
            }
            catch (Exception exception)
            {
                bStatus.setExceptionMessage(exception);
            }
        }

        private void fillFinanceiros()
        {
            // The payments tab is visible only when the configured receipt screen type is
            // Financeiro.
            this.taiFinanceiros.Visibility = configTela.TipoTelaRecebimento.Equals(TipoTelaRecebimentoEnumerator.Financeiro.toInt()).toVisibility(false);
            this.gridResumoFormaPagamento.ItemsSource = selObject.FinanceiroOnlyAtivos;
        }

        private void fillIndicadorConsumidorFinal()
        {
            // Only an unsaved movement (empty Ide) takes the configured default; a saved movement
            // keeps its stored value.
            if (selObject.Ide.isEmpty())
                selObject.IndicadorConsumidorFinal = configTela.IndicadorConsumidorFinal;
        }

        private void biAbrirUltimoMovimentoImportado_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.bStatus.Content = string.Empty;

            try
            {
                // Loads the last imported movement by its stored Ide and opens it through the
                // outgoing movements view.
                Movimento movimento = MovimentoBLL.get(this.selObject.UltimoMovimentoImportado__Ide);
                Saidas_View.openMovimento(movimento);
            }
            catch (Exception exception)
            {
                bStatus.setExceptionMessage(exception);
            }
        }

        private void fillObsItem()
        {
            // Shows the product's notes only when the product is flagged to display them on sale.
            if (selProduto.ExibirObsVenda)
                new SaidaUI_Obs(selProduto.Obs).ShowDialog();
        }

        private void biAbrirObsProduto_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Reads the product again by Ide through `ProdutoBLL.getOnlyProduto` and shows
                // that result's notes; the row is validated first, so no selection ends in the
                // status bar.
                Produto produto = ProdutoBLL.getOnlyProduto(gridControl.getSelectedItemAndValidateRow<Movimento_Produto>().Produto.Ide);
                SaidaUI_Obs popupObs = new SaidaUI_Obs(produto.Obs);
                popupObs.ShowDialog();
            }
            catch (Exception exception)
            {
                bStatus.setExceptionMessage(exception);
            }
        }

        private void biAjusteCfopCstItem_ItemClick(object sender, ItemClickEventArgs e) => ajustarCfopCstItem();

        private void ajustarCfopCstItem()
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.AjustarCfopCstDoItem);
                // Finds the selected row's item among entry and exit items by Ide. `First` throws
                // when none matches, and that message goes to the status bar. The grid is
                // refreshed only when the dialog is confirmed.
                var itemSelecionado = selObject.ProdutosOnlyEntradaSaida.Where(i => i.Ide.Equals(this.gridControl.getIdeFromSelectedItemAndValidateRow("Ide"))).First();

                AjustaCfopCstItemUI ajustaCfopCstItemUI = new AjustaCfopCstItemUI(itemSelecionado, selObject);
                if (ajustaCfopCstItemUI.ShowDialog().Value)
                    this.gridControl.RefreshData();
            }
            catch (Exception exception)
            {
                bStatus.setExceptionMessage(exception);
            }
        }

        private void fillDevolvido()
        {
            // Collects items that reference a returned movement; the Devolvido layout item is
            // shown only when at least one exists.
            this.produtosDevolvidos = this.selObject.ProdutosOnlyEntradaSaida.Where(i => i.MovimentoDevolvido__Ide.isNotEmpty()).ToList();
            this.lyDevolvido.Visibility = this.produtosDevolvidos.isNotEmpty().ToVisibility();
        }

        private void btnDevolvido_Click(object sender, RoutedEventArgs e)
        {
            // Counts distinct returned movements. Exactly one opens that movement in an entry
            // window; more than one opens the list dialog; zero does nothing. Example: three items
            // pointing to two movements gives a count of 2, so the list dialog opens.
            int idesDevolvidos = this.produtosDevolvidos.Select(i => i.MovimentoDevolvido__Ide).Distinct().Count();

            if (idesDevolvidos.Equals(1))
            {
                Movimento movimentoDevolvido = MovimentoBLL.get(this.produtosDevolvidos.Select(i => i.MovimentoDevolvido__Ide).FirstOrDefault());
                Estoque.EntradaUIs.EntradaUI edtUI = new Estoque.EntradaUIs.EntradaUI(movimentoDevolvido, false);
                edtUI.Show();
            }
            else if (idesDevolvidos.isGreaterThanZero())
            {
                MovimentosDeDevolucaoUI dialog = new MovimentosDeDevolucaoUI(this.produtosDevolvidos);
                dialog.Show();
            }
        }
        #endregion
    }
}
