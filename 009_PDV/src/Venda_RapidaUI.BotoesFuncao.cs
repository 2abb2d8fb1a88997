/*
 * Handles the actions behind the sale screen's function keys: discounts and surcharges, the TEF
 * administrative menu, commission changes, freight, the customer document prompt, quick payment by
 * one payment form, and releasing a sale. Each F4 to F12 handler passes the ButtonItem configured
 * on the PDV to callFuncaoFx, which routes it to one of these methods or to others on the same
 * partial class. They all work on the shared current sale in selObject and use principal as the
 * owner of their dialogs. Most entry points catch every exception and show it through mensagemPdv,
 * so a failed check ends the action without closing the screen.
 */
using BLL;
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Configuracoes.SaidasUIs;
using MibeVio;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Configs;
using Entity.Parameter;
using Util.Extensions;

namespace PDV {
    public partial class Venda_RapidaUI : System.Windows.Controls.UserControl {

        #region Métodos Gerais
        /// <summary>
        /// Applies a discount or surcharge, either to the whole sale (descontoNoItem false) or to
        /// one item (true). For an item, the target is either a product read from txtEan and added
        /// as a new discount-type line, or an existing line the operator picks in Cancela_ItemUI.
        /// The Desconto_PDV dialog then edits the value. On confirm, the sale's totals are
        /// recalculated, it is saved and the screen is reset. Whether the dialog is confirmed or
        /// cancelled, the product list, footer icons and sequence are refreshed afterwards.
        /// </summary>
        public void callDescontoAcrescimo(bool descontoNoItem = false)
        {
            // Stays null for a whole-sale discount. Its being null or not is what selects
            // PorCancelamento or PorItem further down.
            Entity.Movimento_Produto itemCancelar = null;
            // Set only once the discount dialog has returned. The catch block reads it to decide
            // whether to close the window and start the whole flow again.
            bool IsOpenedWindow = false;
            Window win = null;

            try
            {
                // Both checks run before anything is added or selected, so a throw here leaves the
                // sale untouched.
                selObject.isValidModoTroca();
                valStatusMovimento();

                if (descontoNoItem)
                {

                    // Text in the EAN field means the operator typed a product. It is launched
                    // into the sale, and the line returned by addOutgoingItem becomes the item the
                    // discount applies to.
                    if (!String.IsNullOrEmpty(txtEan.DisplayText))
                    {
                        // Starts as an empty composition. It is passed to addOutgoingItem as null
                        // when its Ide is still empty, which is the case for any product that is
                        // not Fabricado.
                        Entity.ProdutoComposicao composicao = new Entity.ProdutoComposicao();

                        if (prodSel.Fabricado)//pego a composição padrão
                            composicao = BLL.ProdutoComposicaoBLL.getByProdutoToLight(prodSel.Ide);

                        // The quantity typed in txtQtd is passed with quantidadeComoValor set to
                        // true. The launch type is the DESCONTO_POR_ITEM description, and the
                        // stock rule comes from the PDV's ProdSemEstoque setting.
                        decimal qtd = Entity.Extensions.getDecimalValue(txtQtd);

                        itemCancelar = BLL.MovimentoBLL.addOutgoingItem(selObject, searchProdForDescontoAcrescimo(), selVendedor, qtd,
                            selTabela, Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.DESCONTO_POR_ITEM.toStringDescription(),
                            0, ((Entity.Configs.Saida_Config)Entity.Login.get.PDV).ProdSemEstoque, false, false, 0, Entity.Movimento_Produto.TIPO.PRODUTO, composicao.Ide.isEmpty() ? null : composicao, quantidadeComoValor: true);
                    }
                    else
                    {
                        // With no EAN typed, the discount must target a line already in the sale,
                        // so an empty sale stops here with a message.
                        if (selObject.Produtos.Count > 0)
                        {
                            // The dialog is given the count of ProdutosOnlyEntradaSaida, so the
                            // Linha it returns is a 1-based position in that list, not in
                            // Produtos.
                            Cancela_ItemUI ui = new Cancela_ItemUI(selObject.ProdutosOnlyEntradaSaida.Count, selVendedor, true, Entity.MotivoCancelamento.TIPO_CANCELAMENTO.PDV);
                            ui.Owner = principal;
                            using (Cancela_ItemUI form = ui)
                            {
                                bool ret = form.ShowDialog().Value;
                                int index = form.Linha;

                                // A cancelled dialog or a Linha of 0 ends the method before any
                                // window or save. For example, Linha 3 passes the check and
                                // selects index 2.
                                if (!ret || index - 1 < 0)
                                {
                                    MessageBox.Show("Selecione um item.");
                                    return;
                                }

                                // The chosen line takes the reason's Ide and the typed observation
                                // as its discount/surcharge reason before the discount window
                                // opens.
                                itemCancelar = selObject.ProdutosOnlyEntradaSaida[index - 1];
                                itemCancelar.MotivoDescontoAcrescimo__Ide = form.MotivoCancelamento.Ide;
                                itemCancelar.MotivoDescontoAcrescimo = form.Obs;
                            }
                        }
                        else
                        {
                            MessageBox.Show("Não existem itens lançados.");
                            return;
                        }
                    }
                }
                else
                {
                    // A whole-sale discount needs at least one item. Otherwise the method shows a
                    // message and returns before any permission check or window.
                    if (selObject.Produtos.Count == 0)
                    {
                        MessageBox.Show("Não existem itens lançados.");
                        return;
                    }
                }

                // As MibeVio's callers: the sale's discount with a mandatory reason and none
                // registered is told before its window, the sale left as it was.
                if (!descontoNoItem && BLL.PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Entity.Tela.MotivoDescontoMovimento, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir)
                    && !BLL.MotivoCancelamentoBLL.existsByTipo(Entity.MotivoCancelamento.TIPO_CANCELAMENTO.CancelarDesAc.toInt()))
                    throw new Util.Exceptions.ExceptionFP("Obrigatório motivo para desconto no movimento mas não há motivos cadastrados. Faça o cadastro dos motivos.");

                // PorItem is used whenever a line was chosen or added above. Otherwise
                // PorCancelamento is used.
                Entity.Enumerators.TipoDescontoAcrescimo tipo = (itemCancelar == null ? Entity.Enumerators.TipoDescontoAcrescimo.PorCancelamento : Entity.Enumerators.TipoDescontoAcrescimo.PorItem);
                bool exitWindow = true;
                // The dialog receives the sale, the target line (or null), the PDV's
                // ProdAlteraPreco setting and a copy of the logged-in user.
                win = MibeVio.App.criaWindow(new MibeVio.Comercial.SaidaUIs.Desconto_PDV(selObject, itemCancelar,
                    ((Entity.Configs.Saida_Config)Entity.Login.get.PDV).ProdAlteraPreco, null, tipo, Entity.Login.get.copyUser), this.principal);

                win.Owner = principal;
                exitWindow = win.ShowDialog().Value;

                // From this point an exception no longer triggers the close-and-retry path in the
                // catch block.
                IsOpenedWindow = true;

                if (exitWindow)
                {

                    // A reason for the discount is only asked for a whole-sale discount. Item
                    // discounts already took their reason from Cancela_ItemUI.
                    if (!descontoNoItem)
                    {

                        if (BLL.PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Entity.Tela.MotivoDescontoMovimento, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                        {
                            // The search is limited to CancelarDesAc reasons, the same type whose
                            // existence was required before the discount window opened.
                            CancelarMovimentoSearch sw = new CancelarMovimentoSearch(Entity.MotivoCancelamento.TIPO_CANCELAMENTO.CancelarDesAc);
                            sw.Owner = principal;
                            using (CancelarMovimentoSearch ui = sw)
                            {
                                ui.ShowDialog();
                                // The selected reason is read after the dialog closes, and its Ide
                                // is stored on the sale itself.
                                selObject.MotivoDescontoAcrescimo__Ide = ui.selectedObject.Ide;
                            }
                        }
                    }

                    // The release reset and calcTotais run before saveTransaction, so the
                    // persisted totals already include the new discount or surcharge.
                    BLL.MovimentoBLL.resetFuncionarioLiberacao(selObject);

                    selObject.calcTotais();
                    BLL.MovimentoBLL.saveTransaction(selObject, true, false, true, Entity.Movimento.LIBERAR_MOVIMENTO.NenhumaAcao, true, true, true);
                    // The screen is reset only after a confirmed and saved discount.
                    resetaTela();
                }
                else
                    win.Close();

                // Runs in both the confirmed and cancelled cases, so the list reflects any line
                // added from the EAN field even when the dialog was cancelled.
                fillListProdutos();
                principal.setIconsFooter(selObject);
                fillSequencia();
            }
            catch (Exception ex)
            {
                // The error is always shown first, whatever happens next.
                mensagemPdv(ex.getExceptionMessage());

                // When the window was created but the dialog had not yet returned, the window is
                // closed and the whole flow restarts with the same flag. Failures before
                // criaWindow (win still null) or after the dialog returned do not restart.
                if (!IsOpenedWindow && win != null)
                {
                    win.Close();
                    this.callDescontoAcrescimo(descontoNoItem);
                }
            }
        }

        /// <summary>
        /// Opens the TEF administrative menu. This is allowed only when no sale is open, meaning
        /// selObject has no Ide.
        /// </summary>
        public void callTefMenuAdministrativo()
        {
            try
            {
                if (selObject.Ide.isNotEmpty())
                    throw new Util.Exceptions.ExceptionFP("Operação bloqueada para movimentos em aberto.");

                // The password release is requested only when the first check returns false,
                // because of the short-circuit ||. Either one returning true lets the TEF call
                // run.
                if (BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Entity.Tela.NaoPermiteAbrirMenuAdministrativo, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, null)
                    || this.callLiberarPassword(Entity.Tela.NaoPermiteAbrirMenuAdministrativo, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                {
                    BLL.Tef.TransacaoAdministrativaTefBLL.efetuar(this.progressoParameter);
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Cancels the sale's commissions. The bool returned by callLiberarPassword is not checked
        /// here, and cancelarComissaoTransaction runs next with whatever user userLiberou holds at
        /// that moment.
        /// </summary>
        public void callCancelarComissao()
        {
            try
            {
                this.callLiberarPassword(Entity.Tela.CancelarComissao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, false);

                BLL.MovimentoBLL.cancelarComissaoTransaction(selObject, userLiberou);

                // The product list is refreshed so the grid shows the cancelled commissions.
                this.fillListProdutos();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Opens ComissaoUI for the current sale once validAlterarComissao passes and either the
        /// user has the AlterarComissao permission or a password release succeeds. The screen is
        /// reset only when that dialog is confirmed.
        /// </summary>
        public void callAlterarComissao()
        {
            try
            {
                this.validAlterarComissao();

                if (BLL.PermissionValidatorBLL.valPermissaoBool(Entity.Tela.AlterarComissao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) || this.callLiberarPassword(Entity.Tela.AlterarComissao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, false))
                {
                    Window win = MibeVio.App.criaWindow(new ComissaoUI(this.selObject), this.principal);
                    win.Owner = principal;
                    if (win.ShowDialog().Value)
                        this.resetaTela();
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Throws when the sale is effective or merged (as judged by
        /// validMovimentoEfetivadoOuMesclado) or has a second seller. The throw is a plain
        /// Exception, which callAlterarComissao catches and shows.
        /// </summary>
        void validAlterarComissao()
        {
            BLL.MovimentoBLL.validMovimentoEfetivadoOuMesclado(this.selObject, false);

            if (this.selObject.Vendedor2__Ide.isNotEmpty())
                throw new Exception("Não é possível alterar comissão de um movimento com vendedor 2 atribuído");
        }

        /// <summary>
        /// Edits freight in SaidaUIFrete, passing produtosRetirada.
        /// </summary>
        public void callFrete()
        {
            try
            {
                MibeVio.Comercial.SaidaUIFrete ui = new MibeVio.Comercial.SaidaUIFrete(this.selObject, false, false, false, produtosRetirada);
                ui.Owner = principal;
                bool exit = ui.ShowDialog().Value;

                // On confirm, the edited sale replaces selObject and is saved through
                // callGravar(true). currentFrete is read only after that save, so it holds the
                // freight of the saved sale.
                if (exit)
                {
                    this.selObject = ui.movimento;

                    callGravar(true);

                    currentFrete = this.selObject.Valor_Frete;
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Routes a configured button to its action. A payment-form button is tested first by its
        /// Tipo. All other buttons are matched by comparing Codigo against the static ButtonItem
        /// codes, and the first match wins. A code matching none of them does nothing.
        /// </summary>
        void callFuncaoFx(Entity.ButtonItem buttonItem)
        {
            try
            {
                // Some actions share a method with different arguments: DescontoAcrescimoItem and
                // DescontoAcrescimoVenda call callDescontoAcrescimo with true and false, and Nfce
                // and Nfe call callNf with the two models. VoltarAutoatendimento is compared
                // through an int cast of the item itself rather than its Codigo.
                if (buttonItem.Tipo.Equals(Entity.ButtonItem.TIPO.FormaPagamento))
                    callRecebimentoRapido(buttonItem.Forma_Pagamento);
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.Sair.Codigo))
                    callEscape();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.BuscaSequencia.Codigo))
                    this.callSearchSeq();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.JuntarMesa.Codigo))
                    this.callJuntarMesa();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.ListarMesa.Codigo))
                    this.callListarMesas("");
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.LiberarVenda.Codigo))
                    this.callLiberaVenda();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.ConsultarProduto.Codigo))
                    this.callSearchProduto();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.DescontoAcrescimoItem.Codigo))
                    this.callDescontoAcrescimo(true);
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.AbrirGaveta.Codigo))
                    callAbreGaveta(Entity.Login.get.User);
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.QtdeValor.Codigo))
                    this.callQtde();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.Ticket.Codigo))
                    this.callTicket(true);
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.Nfce.Codigo))
                    this.callNf(Entity.Movimento_NFe.MODELO.NFCe);
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.NfceExportar.Codigo))
                    this.callExportarNFCe();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.NfceCancelar.Codigo))
                    this.callCancelaNFCe();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.NotasContingencia.Codigo))
                    this.callContingencia();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.Cfe.Codigo))
                    this.callCFe();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.CfeExportar.Codigo))
                    this.callExportarCfe();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.CfeCancelar.Codigo))
                    this.callCancelaCfe();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.LerQrCode.Codigo))
                    this.callHabilitaLeituraQRCode();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.TrocaSimplificada.Codigo))
                    this.callTroca();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.CarneRapido.Codigo))
                    this.callCarneRapido();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.DescontoAcrescimoVenda.Codigo))
                    this.callDescontoAcrescimo(false);
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.ResumoCaixa.Codigo))
                    this.callRelatorioCaixaAberto();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.RetiradaCaixa.Codigo))
                    this.callRetiradaCaixa(Entity.Login.get.User);
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.EntradaCaixa.Codigo))
                    this.callEntradaCaixa(Entity.Login.get.User);
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.AlterarComposicao.Codigo))
                    this.callAlteraComposicao();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.InformarVendedor.Codigo))
                    this.callInformaVendedor();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.TrocarTabela.Codigo))
                    this.callTrocaTabela();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.RelatorioGerenciais.Codigo))
                    this.callRelatoriosGerenciais();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.TrocaOperacao.Codigo))
                    this.callTrocaOperacao();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.TransformaOrcamentoVenda.Codigo))
                    this.callTransformaOrcamentoVenda();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.CalcularPromoAtacarejo.Codigo))
                    this.callCalcPromocao();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.Desefetivar.Codigo))
                    this.callDesefetivaWithConfirm();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.LiberarMovimento.Codigo))
                    this.callLiberarMovimento();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.CancelarLiberacao.Codigo))
                    this.callCancelarLiberacao();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.TefMenuAdministrativo.Codigo))
                    this.callTefMenuAdministrativo();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.AtivarModoContingencia.Codigo))
                    this.callModoContingencia();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.Limpar.Codigo))
                    this.callLimpar();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.Gravar.Codigo))
                    this.callGravar(true);
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.InformarDetalhes.Codigo))
                    this.callSolicitaCpfUI();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.BuscaMovimento.Codigo))
                    this.callBuscaMovimento();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.MovimentoAnterior.Codigo))
                    this.loadMovimentoAnterior();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.MovimentoProximo.Codigo))
                    this.loadProximoMovimento();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.CancelaConferenciaMesa.Codigo))
                    this.callCancelaModoRecebimento();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.TefReimprimir.Codigo))
                    this.callReimprimirTef();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.OutrasFormas.Codigo))
                    this.callRecebimento();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.CancelarItem.Codigo))
                    this.cancelaItem(true, false);
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.BuscaCliente.Codigo))
                    this.callBuscaCliente(false);
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.OutrasOpcoes.Codigo))
                    this.callOutrasOpcoes();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.ImportarProdutosMovimento.Codigo))
                    this.callImportarProdutosMovimento();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.AssociarComanda.Codigo))
                    this.callAssociarComanda();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.TransformaReservaVenda.Codigo))
                    this.callTransformaReservaVenda();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.GerenciarDelivery.Codigo))
                    this.callMonitorDelivery();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.Delivery.Codigo))
                    this.callDelivery();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.NfsePrint.Codigo))
                    this.callPrintNfse();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.NfseCancela.Codigo))
                    this.callCancelaNfse();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.CancelarComissao.Codigo))
                    this.callCancelarComissao();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.AlterarComissao.Codigo))
                    this.callAlterarComissao();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.SelecionarContato.Codigo))
                    this.callClienteContato();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.Frete.Codigo))
                    this.callFrete();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.Totem.Codigo))
                    this.callTotem();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.CancelarMesa.Codigo))
                    this.callCancelarMesa();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.Efetivar.Codigo))
                    this.callEfetivar();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.ImprimirCarne.Codigo))
                    this.callImprimirCarne();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.RecalcularImpostos.Codigo))
                    this.callRecalcularImpostos();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.EncomendarProdutos.Codigo))
                    this.callEncomendarProdutos();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.BuscarEncomendas.Codigo))
                    this.callBuscarEncomendas();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.EnviarEmail.Codigo))
                    this.callEnviarEmail();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.ImprimirDav.Codigo))
                    this.callImprimirDav();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.ClonarMovimento.Codigo))
                    this.callClonarMovimento();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.FotoMovimento.Codigo))
                    this.callFotoMovimento();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.InformarVendedor2.Codigo))
                    this.callInformaVendedor2();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.InformarClienteComissionado.Codigo))
                    this.callInformarClienteComissionado();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.InformarClienteComissionado2.Codigo))
                    this.callInformarClienteComissionado2();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.Nfe.Codigo))
                    this.callNf(Entity.Movimento_NFe.MODELO.NFe);
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.NfeExportar.Codigo))
                    this.callExportarNfe();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.NfeCancelar.Codigo))
                    this.callCancelaNfe();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.AnaliseDeLucratividade.Codigo))
                    this.callAnaliseDeLucratividade();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.ObservacoesProduto.Codigo))
                    this.callObsProduto();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.BuscaSorteio.Codigo))
                    this.callBuscaSorteio();
                else if (buttonItem.Codigo.Equals((int)Entity.ButtonItem.VoltarAutoatendimento))
                    this.toggleAutoatendimento();
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.ImprimirDavNfse.Codigo))
                    this.callImprimirDav(true);
                else if (buttonItem.Codigo.Equals(Entity.ButtonItem.AcertoDataEmprestimo.Codigo))
                    this.callAcertoDataEmprestimo();
            }
            catch (Exception ex)
            {
                // Catches anything the chosen action lets escape, so one failing button does not
                // stop the screen.
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Each F-key handler reads the ButtonItem assigned to that key in the logged-in PDV
        /// configuration at the moment of the click.
        /// </summary>
        void btnFuncaoF4_Click(object sender, EventArgs e)
        {
            callFuncaoFx(Entity.Login.get.PDV.FuncaoF4);
        }

        void btnFuncaoF6_Click(object sender, EventArgs e)
        {
            callFuncaoFx(Entity.Login.get.PDV.FuncaoF6);
        }

        void btnFuncaoF7_Click(object sender, EventArgs e)
        {
            callFuncaoFx(Entity.Login.get.PDV.FuncaoF7);
        }

        void btnFuncaoF8_Click(object sender, EventArgs e)
        {
            callFuncaoFx(Entity.Login.get.PDV.FuncaoF8);
        }

        void btnFuncaoF9_Click(object sender, EventArgs e)
        {
            callFuncaoFx(Entity.Login.get.PDV.FuncaoF9);
        }

        void btnFuncaoF10_Click(object sender, EventArgs e)
        {
            callFuncaoFx(Entity.Login.get.PDV.FuncaoF10);
        }

        void btnFuncaoF11_Click(object sender, EventArgs e)
        {
            callFuncaoFx(Entity.Login.get.PDV.FuncaoF11);
        }

        void btnFuncaoF12_Click(object sender, EventArgs e)
        {
            callFuncaoFx(Entity.Login.get.PDV.FuncaoF12);
        }

        /// <summary>
        /// Asks for the customer's document only for a sale not yet effective, and only when a CPF
        /// is required for the sale's value or the PDV requests driver and vehicle data.
        /// </summary>
        private void solicitaCPF()
        {
            if (selObject.isNotEfetivado() && (verificaCPFObrigatorio() || Entity.Login.get.PDV.Solicita_Dados_Condutor_E_Veiculo))
                this.callSolicitaCpfUI();
        }

        /// <summary>
        /// Both checks run first and may throw. When the PDV reads the pinpad automatically, a
        /// non-empty document or phone read from it sets the customer directly, with no window. An
        /// empty read, or no pinpad reading at all, falls back to the Venda_Rapida_SolicitaCPFUI
        /// window.
        /// </summary>
        public void callSolicitaCpfUI(bool showObs = false)
        {
            BLL.MovimentoBLL.validEfetivadoDb(selObject.Ide);
            selObject.isValidModoTroca();

            if (Entity.Login.get.PDV.isLeituraPinpadAutomatica())
            {
                // The two flags choose what is read: (true, false) here reads a document, and
                // (false, true) below reads a phone number.
                string dados = BLL.Tef.TefBLL.getCampoAberto(true, false);
                if (dados.isNotEmpty())
                {
                    Entity.Cli_For cliente = BLL.Cli_ForBLL.getAndSetCpfCnpj(dados, null);
                    changeCliente(cliente, false);
                }
                else
                    showWindowSolicitaCpfUI(showObs);
            }
            else if (Entity.Login.get.PDV.isLeituraPinpadAutomaticaTelefone())
            {
                string telefone = BLL.Tef.TefBLL.getCampoAberto(false, true);
                if (telefone.isNotEmpty())
                {
                    // For the phone path, the document is passed as an empty string and the phone
                    // number as the second argument.
                    Entity.Cli_For cliente = BLL.Cli_ForBLL.getAndSetCpfCnpj(string.Empty, telefone);
                    changeCliente(cliente, false);
                }
                else
                    showWindowSolicitaCpfUI(showObs);
            }
            else
                showWindowSolicitaCpfUI(showObs);
        }

        /// <summary>
        /// The customer changes only when the dialog is confirmed and returns a customer with an
        /// Ide different from the sale's current one. After a confirm, the sale is saved with
        /// callGravar(false) only when it has items.
        /// </summary>
        private void showWindowSolicitaCpfUI(bool showObs = false)
        {
            Venda_Rapida_SolicitaCPFUI ui = new Venda_Rapida_SolicitaCPFUI(this, selObject);
            ui.Owner = principal;
            if (ui.ShowDialog().Value)
            {
                if (ui.selObject != null && ui.selObject.Ide.isNotEmpty() && ui.selObject.Ide.isNotEquals(selObject.Cli_For.Ide))
                    this.changeCliente(ui.selObject, false);

                if (selObject.ProdutosOnlyEntradaSaida.isNotEmpty())
                    callGravar(false);
            }
        }
        #endregion

        /// <summary>
        /// Returns true only when a positive minimum is configured, the total reaches it, and the
        /// sale still has the default customer. For example, with a minimum of 100 and a total of
        /// 150 on the default customer it returns true. A total of 99, a minimum of 0, or any other
        /// customer returns false.
        /// </summary>
        bool verificaCPFObrigatorio()
        {
            decimal ValorMinimo = Entity.Login.get.PDV.Solicitar_CPF_APartir_De;

            return ValorMinimo > 0 && selObject.Total_Final >= ValorMinimo
                   && selObject.Cli_For.Ide.Equals(((Saida_Config)Entity.Login.get.PDV).ClientePadrao);
        }

        #region "Finalizar Pedido"

        /// <summary>
        /// Saves the sale with the PDV's VerificarEstoque setting and the list of imported
        /// movements.
        /// </summary>
        private void saveMovimento()
        {
            BLL.MovimentoBLL.saveTransaction(selObject, true, false, true, Entity.Movimento.LIBERAR_MOVIMENTO.NenhumaAcao
                , ((Saida_Config)Entity.Login.get.PDV).VerificarEstoque, true, true, listMovimentosImportados);
        }

        /// <summary>
        /// Saves only when the PDV is set to GravarManual and the database does not yet show the
        /// sale's stock as effective. The footer icons are refreshed after that save.
        /// </summary>
        void isSaveManual()
        {
            if (Entity.Login.get.PDV.GravarManual && !BLL.MovimentoBLL.isEfetivadoEstoqueDb(selObject))
            {
                saveMovimento();
                principal.setIconsFooter(selObject);
            }
        }

        /// <summary>
        /// Receives the remaining value with one payment form. The steps run in order: validate,
        /// save if manual, check quick closing, apply promotions, ask for the CPF, handle
        /// mesa/comanda, require a customer, then check the authorization password. Only after all
        /// of them does the SaidaUIRecebimento dialog open.
        /// </summary>
        private void callRecebimentoRapido(Entity.FormaPagamento forma)
        {
            try
            {
                selObject.isValidModoTroca();
                isSaveManual();
                BLL.MovimentoBLL.isValidFechamentoRapido(this.selObject, forma);


                // The method continues only when the sale, or its exchange, has entry or exit
                // items. Otherwise it returns without any message.
                if (this.selObject.ProdutosOnlyEntradaSaida.isNotEmpty() || (this.selObject.Troca != null && this.selObject.Troca.ProdutosOnlyEntradaSaida.isNotEmpty()))
                {
                    BLL.FormaPagamentoBLL.isValidForUse(forma, null);
                    // Promotions run before solicitaCPF, whose value check reads Total_Final.
                    this.callCalcPromocao();
                    this.solicitaCPF();

                    // A sale tied to a mesa or comanda is placed in conference before it is
                    // received.
                    if (selObject.Movimento_Mesa.Mesa.isMesa() || selObject.Movimento_Mesa.Mesa.isComanda())
                        this.callColocaMesaEmConferencia();

                    // selObject is passed by ref. If the form requires a customer and none is
                    // chosen, this throws and the catch block ends the receipt.
                    this.informaCliente(forma, ref selObject);

                    // Forms that need authorization ask for a password release only when that
                    // permission is mandatory. A refusal returns before any amount is computed or
                    // dialog opened.
                    if (forma.SolicitarAutorizacao && BLL.PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Entity.Tela.NaoPermiteReceberFormasComAutorizacao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                    {
                        if (!this.callLiberarPassword(Entity.Tela.NaoPermiteReceberFormasComAutorizacao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, true, true, "Permitiu recebimento forma " + forma.Descricao + " no movimento " + selObject.getSeqOrIde))
                            return;
                    }

                    decimal valorReceber;
                    // In receipt mode, a number typed in the EAN field that does not exceed the
                    // remaining value is received, made positive. Otherwise the full remaining
                    // value is used. With 80 remaining, typing 50 gives 50, typing 90 gives 80,
                    // and non-numeric text gives 80.
                    valorReceber = (selObject.ModoRecebimento && decimal.TryParse(txtEan.DisplayText, out decimal valorTxtEan) && valorTxtEan <= selObject.getValorRestanteVenda)
                    ? Entity.Extensions.getDecimalValue(txtEan).toPositiveValue() : selObject.getValorRestanteVenda;

                    verificarEntregaProgramada();

                    MibeVio.Comercial.SaidaUIs.SaidaUIRecebimento ui = new MibeVio.Comercial.SaidaUIs.SaidaUIRecebimento(this.selObject, ((Saida_Config)Entity.Login.get.PDV).VerificarEstoque, forma, MibeVio.Comercial.SaidaUIs.SaidaUIRecebimento.TIPO.RECEBIMENTO, valorReceber, this.principal);
                    ui.Owner = principal;
                    using (MibeVio.Comercial.SaidaUIs.SaidaUIRecebimento rec = ui)
                    {
                        // A sale already financially effective finishes without the dialog.
                        // Otherwise the dialog opens only when something remains to pay, and the
                        // sale finishes only if it is confirmed and the sale then shows as
                        // effective. With 0 remaining but the sale not effective, no dialog opens
                        // and the sale is not finished.
                        bool finalizado = this.selObject.isEfetivadoFinanceiro()
                            || (this.selObject.getValorRestanteVenda > 0 && rec.ShowDialog().Value && this.selObject.isEfetivadoFinanceiro());

                        if (finalizado)
                            this.runAfterFinish();
                        else
                        {
                            // When the receipt did not finish, CresceVendas discounts are
                            // reverted, then the EAN field, product list and sequence are
                            // refreshed.
                            BLL.CresceVendas.CresceVendasBLL.revertDescontosCresceVendas(this.selObject, true);

                            setTxtEan();
                            fillListProdutos();
                            fillSequencia();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // In bridge mode, the splash screen is hidden before the error message is shown.
                if (Entity.Login.get.ModoBridge) Entity.CommonVr.hideSplashScreen();
                setTxtEan();
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Requires a real customer when the payment form asks for one and the sale still has the
        /// principal screen's default customer. If callBuscaCliente returns false, it throws
        /// ExceptionFP.
        /// </summary>
        public void informaCliente(Entity.FormaPagamento forma, ref Entity.Movimento movimento)
        {
            if (forma.SolicitarCliente && movimento.Cli_For.Ide.Equals(this.principal.selClientePadrao.Ide))
            {
                if (!this.callBuscaCliente(false))
                    throw new Util.Exceptions.ExceptionFP("Selecione um cliente.");

                // The customer passed is read from this.selObject.Cli_For, which
                // callRecebimentoRapido also hands in by ref as movimento. Freight is recalculated
                // automatically only when the PDV allows it for that customer's code.
                BLL.MovimentoBLL.changeClienteMovimento(movimento, this.selObject.Cli_For, ((Saida_Config)Entity.Login.get.PDV).VerificarEstoque, Entity.Login.get.PDV.isNotGravarManual(), false, Entity.Login.get.PDV.canCalcularFreteAutomatico(this.selObject.Cli_For.Codigo), 9);
            }
        }

        #endregion "Finalizar Pedido"

        /// <summary>
        /// Releases a saved sale. One without an Ide is rejected.
        /// </summary>
        public void callLiberaVenda()
        {
            try
            {
                selObject.isValidModoTroca();

                if (selObject.Ide.isEmpty())
                    throw new Util.Exceptions.ExceptionFP("Movimento deve estar gravado para liberar.");

                // Only when the password release succeeds are the flag and the releasing user set
                // on the sale and a log entry saved. The entry carries the sale's sequence (or
                // Ide) and the branch code.
                if (this.callLiberarPassword(Entity.Tela.Liberar_Venda, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, false, false))
                {
                    selObject.Liberou_Saida = true;
                    this.selObject.Liberou_User = this.userLiberou;
                    BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Entity.Tela.Liberar_Venda.logPermitiu("Liberou Saída " + selObject.getSeqOrIde + " Filial " + selObject.Filial.Codigo.ToString()), Entity.Tela.Liberar_Venda, this.selObject.Liberou_User, this.selObject.Ide);
                } 
                
                // The footer icons refresh whether or not the release was granted.
                principal.setIconsFooter(selObject);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

    }
}
