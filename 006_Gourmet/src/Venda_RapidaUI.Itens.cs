/*
 * Handles item-level actions on the quick-sale screen: cancelling an item, launching the first or
 * later items of a table or order, receiving the sale, cancelling commissions and putting a table
 * into conference. The methods share selObject (the current Movimento), selMov_Prod (the chosen
 * item), selProduto, and the split state desmembramentoMesaAtivo with movDesmembrado, and most of
 * them read movimentoOrDesmembrado so that a split receives only its own part. When the logged
 * user lacks a permission, principal.callInputUserAndPassword asks for another user's credentials.
 * Any data still needed is parked in fields such as permissaoTela or the *Pendente values, so that
 * a later call like lancaPrimeiroItemLiberado can finish the action. After a change the screen is
 * redrawn through fillItens and fillValorTotalVenda, and on failure fillForm reloads the movement
 * by its Ide.
 */
using BLL;
using DAL.Repositorys;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Entity;
using Gourmet.InputView;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace Gourmet {
    public partial class Venda_RapidaUI : System.Windows.Controls.UserControl {

        /// <summary>
        /// Chooses the permission screen by where the selected item sits. If the movement has only
        /// one entry/exit item, the whole table or order is closed as not effective. If it is the
        /// last item of ProdutosOnlySaidaToGourmet, or any other item, it is cancelled under that
        /// case's own permission. The table's Ide being non-empty decides between the Mesa and
        /// Pedido variants of every screen and title.
        /// </summary>
        public void callCancelamentoItem() {            
            principal.clearResult();
            try {
                principal.clearResult();
                bool isMesaAberta = !selObject.Movimento_Mesa.Mesa.Ide.Equals(Guid.Empty);
                string tituloTela = isMesaAberta ? "Cancelar Mesa" : "Cancelar Pedido";
                // The position is 1-based. With three items and the third one selected, IndexOf
                // gives 2, plus 1 is 3, which equals Count, so the last-item branch is taken.
                int indexMovCancelado = selObject.ProdutosOnlySaidaToGourmet.IndexOf(selMov_Prod) + 1;

                //Se existe apenas 1 item na mesa/comanda, cancela o mesmo
                if (selObject.ProdutosOnlyEntradaSaida.Count.Equals(1)) {
                    // Item validation runs before any permission check. The single-item case
                    // closes the table rather than removing the item.
                    BLL.MovimentoBLL.isValidCancelaItem(selObject, selMov_Prod);
                    Tela telaPermissao = isMesaAberta ? Tela.Fecha_Mesa_Nao_Efetivada_Gourmet : Tela.Fecha_Pedido_Nao_Efetivado_Gourmet;
                    // If the logged user passes, the table is closed at once. Otherwise the
                    // credential prompt carries telaPermissao so the action can continue after
                    // release.
                    if(BLL.Movimento_ProdutoBLL.isValidCancelarItem(selMov_Prod, telaPermissao, Login.get.User, true, false))
                        fechaMesaNaoEfetivada(Login.get.User, true, true, telaPermissao);
                    else
                        principal.callInputUserAndPassword(tituloTela, Input_View.TIPO_INPUT.LiberaFechamentoMesaNaoEfetivadaCancelaItem, telaPermissao);
                } else if (indexMovCancelado.Equals(selObject.ProdutosOnlySaidaToGourmet.Count)) //Se o item cancelado for o ultimo da mesa
                {
                    // Stored in the permissaoTela field rather than a local, because the
                    // reason-search screen and the credential prompt receive it and the flow
                    // continues after they close.
                    permissaoTela = isMesaAberta ? Tela.Cancelar_Ultimo_Item_Gourmet_Mesa : Tela.Cancelar_Ultimo_Item_Gourmet_Pedido;
                    if (BLL.Movimento_ProdutoBLL.isValidCancelarItem(selMov_Prod, permissaoTela, Login.get.User, true, true))
                    {
                        // When a cancellation reason is mandatory, the reason search opens and no
                        // item is cancelled here. Otherwise the item is cancelled immediately
                        // under the logged user.
                        if (BLL.PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoItem))
                            new InputView.MotivoCancelamentoSearchUI(principal, MotivoCancelamento.TIPO_CANCELAMENTO.ITEM.toInt(), null, null, null, this.permissaoTela);
                        else
                            this.cancelaItem(Login.get.User, permissaoTela);
                    }
                    else
                        principal.callInputUserAndPassword(this.permissaoTela.getCodigoNome, Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_ULTIMO_ITEM, this.permissaoTela);
                } else //Se o item cancelado for qualquer um (Diferente do ultimo)
                {                    
                    // Same flow as the last-item case, but under the any-item permission screens
                    // and the LIBERA_CANCELAMENTO_QUALQUER_ITEM prompt.
                    permissaoTela = isMesaAberta ? Tela.Cancelar_Qualquer_Item_Gourmet_Mesa : Tela.Cancelar_Qualquer_Item_Gourmet_Pedido;
                    if (BLL.Movimento_ProdutoBLL.isValidCancelarItem(selMov_Prod, permissaoTela, Login.get.User, true, true))
                    {
                        if (BLL.PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoItem))
                            new InputView.MotivoCancelamentoSearchUI(principal, MotivoCancelamento.TIPO_CANCELAMENTO.ITEM.toInt(), null, null, null, this.permissaoTela);
                        else
                            this.cancelaItem(Login.get.User, permissaoTela);
                    }
                    else
                        principal.callInputUserAndPassword(this.permissaoTela.getCodigoNome, Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_QUALQUER_ITEM, this.permissaoTela);
                }
            } catch (Exception) {
                throw;
            } finally {
                // Runs even when an exception is rethrown, so the barcode field is restored after
                // every attempt.
                setTxtBarCode();
            }            
        }

        /// <summary>
        /// The scale object is created only when a scale brand is configured (value 0 or above).
        /// Without one, balanca is not set here and verificaQtdeViaBalanca reports "Balança não
        /// configurada". Client, operation and price table come from the Gourmet defaults, while
        /// table and salespeople start as empty objects.
        /// </summary>
        private void carregaObjetosPadrao() {            
            if (Impressoras.balancaMarca >= 0)
                balanca = new BalancaBLL();
            
            selCliente = Login.get.Gourmet.ClientePadraoObj;
            selOperacao = Login.get.Gourmet.OperacaoPadraoObj;
            selTabela = Login.get.Gourmet.TabelaPadraoObj;

            selMesa = new Mesa();
            selVendedor = new Funcionario();
            selVendedor2 = new Entity.Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel();
        }

        public void desmarcaBotoesMovProd() {
            // Every item tile in icItens is repainted. Each tile's Content is cast to
            // Movimento_Produto, and combination items keep their own frmCombinacao background so
            // they stay distinguishable from plain unselected items.
            FindVisualChildren<Tile>(icItens).ForEach(
                delegate (Tile i) {
                    if (!((Movimento_Produto)i.Content).Tipo.Equals(Movimento_Produto.TIPO.COMBINACAO.toStringDescription()))
                        i.Background = frmDesmarcada;
                    else
                        i.Background = frmCombinacao;
                }
            );
        }

        /// <summary>
        /// Ends work on a split item: clears highlights, closes the selected-item panel, shows
        /// classes again, and resets selMov_Prod to an empty item before the table buttons are
        /// rebuilt.
        /// </summary>
        private void finalizaDesmembrItem() {
            desmarcaBotoesMovProd();                        
            callCloseSelectedItem();
            visaoClasses();
            selMov_Prod = new Movimento_Produto();
            fillBotoesParaMesaAberta();
        }

        private bool verificaCPFObrigatorio() {
            // Uses movimentoOrDesmembrado so that, during a split, the split's total is compared
            // with the threshold.
            Movimento movimento = movimentoOrDesmembrado;
            decimal vlrCPF = Login.get.Gourmet.Solicitar_CPF_APartir_De;
            // A threshold of zero or less turns the request off. With a threshold of 100 and a
            // total of 150, the CPF is required only while the client is still the default Gourmet
            // client.
            return vlrCPF > decimal.Zero
                && movimento.Total_Final >= vlrCPF
                && movimento.Cli_For.Ide.Equals(Login.get.Gourmet.ClientePadrao);
        }

        /// <summary>
        /// When a CPF is required, it is read from the pinpad (as CPF or as phone, depending on
        /// configuration) or typed into InformaCpfUI. In those branches receberVenda is not called
        /// from here. It runs directly only when no CPF is needed.
        /// </summary>
        private void solicitaCPF() {
            try
            {
                if (verificaCPFObrigatorio()) {
                    if (Login.get.Gourmet.isLeituraAutomaticaPinpad()) {
                        // An empty reading from the pinpad falls back to the manual CPF form.
                        string valorCampo = BLL.Tef.TefBLL.getCampoAberto(true, false);
                        if (valorCampo.isNotEmpty()) {
                            selObject.Cli_For = Cli_ForBLL.createCliForByCpfTransaction(valorCampo);
                            principal.vendaRapidaView.informaCliente(principal.vendaRapidaView.selObject.Cli_For, true, true);
                        }
                        else
                            new InformaCpfUI(principal);
                    } else if (Login.get.Gourmet.isLeituraAutomaticaPinpadTelefone()) {
                        string valorCampo = BLL.Tef.TefBLL.getCampoAberto(false, true);
                        if (valorCampo.isNotEmpty())
                        {
                            // The pinpad value is passed as the second argument, with an empty
                            // first argument, so the client is created from a phone number instead
                            // of a CPF.
                            selObject.Cli_For = Cli_ForBLL.createCliForByCpfTransaction(string.Empty, valorCampo);
                            principal.vendaRapidaView.informaCliente(principal.vendaRapidaView.selObject.Cli_For, true, true);
                        }
                        else
                            new InformaCpfUI(principal);
                    } else {
                        new InformaCpfUI(principal);
                    }
                } else {
                    receberVenda();
                }
            }
            catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Order matters. Validation comes before saving. The movement is saved before the stock
        /// check and promotion calculation. The CPF step comes last because it may start the
        /// receiving screen itself.
        /// </summary>
        public void callReceberVenda() {
            try {
                validaRecebimento();
                BLL.MovimentoBLL.save(selObject, true, false, true, Movimento.LIBERAR_MOVIMENTO.LIBERA_SAIDA, true, false, true, true, true, true, false, false);
                
                // The stock check is optional by configuration and runs against the saved
                // movement.
                if (Login.get.Gourmet.VerificarEstoqueAntesRecebimento)
                    MovimentoBLL.checkEstoque(selObject);

                this.calcPromocao(null);
                solicitaCPF();
                // In self-service mode, cancelling the order is hidden and only the button
                // returning to receiving stays visible.
                if (Login.get.Gourmet.isModoAutoatendimento()) {
                    btnCancelarPedido.Visibility = Visibility.Collapsed;
                    btnVoltarRecebimentoAutoatendimento.Visibility = Visibility.Visible;
                    btnVoltarClassificacaoAutoatendimento.Visibility = Visibility.Collapsed;
                }
            }
            catch(Exception) {
                throw;
            }
        }

        public void receberVenda() {
            try
            {
                // Invoke with Send priority runs the block synchronously on the UI thread ahead of
                // other queued work, so this can be called from outside the dispatcher thread.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, (Action)(() => {
                    // Freight is asked for only for orders (empty table Ide) that still have zero
                    // freight, and only when the configuration asks for it on receiving.
                    if (Login.get.Gourmet.SolicitaFreteAoReceber && selObject.Movimento_Mesa.Mesa.Ide.Equals(Guid.Empty) && selObject.Valor_Frete.isZero())
                        principal.callInputInformaValorFrete(selObject);

                    callRecebimentoUI();
                    // The receiving screen works on movimentoOrDesmembrado, so a split is received
                    // separately from the rest of the table.
                    recebUI.selMovimento = movimentoOrDesmembrado;
                    recebUI.atualizaForm(false);
                    fillBotoes(COMPORTAMENTO_BOTOES.RECEBIMENTO);
                    recebUI.txtValor.Focus();
                }));
            }
            catch (Exception) {
                throw;
            }
        }

        private void setBtnConcluirRecebimentoFocus(bool runOnBackground = true) {
            principal.runTimer();
            // SystemIdle delays the focus change until the dispatcher has nothing else to do,
            // after pending layout. Normal priority is used when the caller passes false.
            System.Windows.Threading.DispatcherPriority priority = runOnBackground ? System.Windows.Threading.DispatcherPriority.SystemIdle : System.Windows.Threading.DispatcherPriority.Normal;
            this.Dispatcher.BeginInvoke(priority, (Action)(() => {
                // Compares with the literal conference titles. While the table or tab is in
                // conference, focus goes to Receive; otherwise it goes to Complete Receiving.
                if(txtMovConferencia.Text.Equals("Mesa em Conferência") || txtMovConferencia.Text.Equals("Comanda em Conferência"))
                    btnReceber.Focus();
                else
                    btnConcluirRecebimento.Focus();
            }));
        }

        /// <summary>
        /// Discards the split: a new empty movement, no selected lines, all split totals set to
        /// zero and the flag cleared. Highlights and client display are then refreshed from the
        /// main movement.
        /// </summary>
        private void cancelaDesmembramentoMesa()
        {
            movDesmembrado = new Movimento();
            linhasADesmembrar = new List<Guid>();
            totProdMovDesmembrado = 0;
            totalMovDesmembrado = 0;
            totDescontosMovDesmembrado = 0;
            totComissaoMovDesmembrado = 0;
            desmembramentoMesaAtivo = false;
            desmarcaBotoesMovProd();
            fillCliente();
        }

        private void validaRecebimento() {
            // Launch-only terminals cannot receive, unless running as the web service.
            if (!Login.get.isWebService && Login.get.Gourmet.isGourmetLancamento())
                throw new ExceptionFP("Não é possivel efetuar recebimento em terminais de lançamento");

            if (selObject.Produtos.isEmpty())
                throw new ExceptionFP("Não existem produtos adicionados");

            // The cash register must be open and the movement valid for closing. Both checks come
            // after the cheaper local checks.
            Financeiro_Caixa_MovBLL.validCaixaAberto();
            BLL.MovimentoBLL.isValidFechamento(selObject);
        }

        public void callTelaTotaisMovimento() {
            try {
                Venda_RapidaUI_Totais telaTotal = new Venda_RapidaUI_Totais(selObject) {
                    Owner = principal
                };

                // The refresh timer is stopped while the modal dialog is open. It is restarted in
                // finally through principal.runTimer, even when the dialog fails.
                if (timer != null && timer.IsEnabled)
                    timer.Stop();

                telaTotal.ShowDialog();
            } catch (Exception err) {
                // Errors are shown on the main window instead of being rethrown.
                principal.setResult(err);
            } finally {
                principal.runTimer();
            }
        }

        public void callTelaTotaisMovimentoProduto() {
            try {
                // Same as the movement totals dialog, but for the selected item and without an
                // Owner window.
                Venda_RapidaUI_Totais totais = new Venda_RapidaUI_Totais(selMov_Prod);

                if (timer != null && timer.IsEnabled)
                    timer.Stop();

                totais.ShowDialog();
            } catch (Exception err) {
                principal.setResult(err);
            }
            finally {
                principal.runTimer();
            }
        }

        public void validMovimentoEfetivadoOuMesclado() {
            try {
                // Checks the split movement while a split is active, otherwise the main one.
                Movimento movimento = movimentoOrDesmembrado;
                BLL.MovimentoBLL.validMovimentoEfetivadoOuMesclado(movimento, false);
            } catch (Exception) {
                throw;
            }
        }      
        
        public void callCancelaComissaoItem() {
            try {
                // Unlike the movement version below, exceptions here propagate to the caller
                // instead of being shown.
                validCancelaComissaoItem(); 

                // A user holding the CancelarComissao access only confirms with their own
                // password. Anyone else must supply the credentials of a user who may release it.
                if (BLL.PermissionValidatorBLL.valPermissaoBool(Tela.CancelarComissao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Login.get.User))
                    principal.callInputPassword("Cancelar comissão de item", Login.get.copyUser, Input_View.TIPO_INPUT.CANCELAMENTO_COMISSAO_ITEM);
                else
                    principal.callInputUserAndPassword("Cancelar comissão de item", Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_COMISSAO_ITEM, Tela.CancelarComissao);
            } catch (Exception) {
                throw;
            }
        }

        public void callCancelaComissaoMovimento() {
            try {
                // Only movements that are not effective or merged can have their commission
                // cancelled. A failure here is shown on the main window.
                this.validMovimentoEfetivadoOuMesclado();

                if (BLL.PermissionValidatorBLL.valPermissaoBool(Tela.CancelarComissao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Login.get.User))
                    principal.callInputPassword("Cancelar comissão da venda", Login.get.copyUser, Input_View.TIPO_INPUT.CANCELAMENTO_COMISSAO_MOVIMENTO);
                else
                    principal.callInputUserAndPassword("Cancelar comissão de venda", Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_COMISSAO_MOVIMENTO, Tela.CancelarComissao);
            } catch (Exception err) {
                this.principal.setResult(err);
            }
        }

        public void callLiberarVenda() {
            try
            {
                // Releasing a sale always asks for the credentials of a user with the
                // Liberar_Venda screen.
                principal.callInputUserAndPassword("Liberar venda", Input_View.TIPO_INPUT.LiberarVenda, Tela.Liberar_Venda);
            }
            catch (Exception err)
            {
                this.principal.setResult(err);
            }
        }

        public void setFuncionarioLiberacao(Funcionario userLiberacao)
        {
            try
            {
                BLL.MovimentoBLL.setFuncionarioLiberacao(selObject, userLiberacao);
                // Footer icons are refreshed so the release is shown right away.
                this.principal.setIconsFooter(selObject);
            }
            catch (Exception err)
            {
                this.principal.setResult(err);
            }
        }
        
        public void cancelaComissaoItem(Funcionario funcionario) {
            try {
                // After the transaction, totals are recalculated. verifTelaRecebimentoIsLoaded is
                // called before recebUI.atualizaValores so that the receiving screen exists when
                // it is updated.
                BLL.MovimentoBLL.cancelarComissaoProdutoTransaction(selObject, selMov_Prod, funcionario);
                fillValorTotalVenda();
                verifTelaRecebimentoIsLoaded();
                recebUI.atualizaValores();
                selectedItemUI.fillCabecalho();
            } catch (Exception err) {                
                // Se ocorrer qqer erro, atualiza o Form para caso a venda tenha ficado com algum item inconsistente em tela
                fillForm(selObject.Ide);
                throw err;
            }
        }

        public void cancelaComissaoMovimento(Funcionario f) {
            try
            {
                // Without a split, the commission of the whole movement is cancelled in a
                // transaction. During a split, only movDesmembrado is affected and its commission
                // total is zeroed.
                if(!desmembramentoMesaAtivo)
                    BLL.MovimentoBLL.cancelarComissaoTransaction(selObject, f);
                else {
                    BLL.MovimentoBLL.cancelarComissoes(movDesmembrado);
                    totComissaoMovDesmembrado = 0;
                    // The split path writes its own log entry, with the sequence number of the
                    // main movement and the table movement's Ide.
                    LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.CancelarComissao.logPermitiu("Cancelou comissão de movimento desmembrado: Filial" + Login.get.Filial.Codigo + " Sequência " + selObject.Ide.ToString()), Tela.CancelarComissao, f, selObject.Movimento_Mesa.Ide);
                }
                fillValorTotalVenda();
                verifTelaRecebimentoIsLoaded();
                recebUI.atualizaValores();
            } catch (Exception) {                
                // Se ocorrer qqer erro, atualiza o Form para caso a venda tenha ficado com algum item inconsistente em tela
                fillForm(selObject.Ide);
                throw;
            }
        }

        /// <summary>
        /// Returns from a split to the main movement. The split is discarded first so that
        /// fillItens and the totals show the main movement again.
        /// </summary>
        public void callReturnMovPrincipal() {
            cancelaDesmembramentoMesa();
            callClassMercadUI(false);
            fillItens();
            fillValorTotalVenda();
            // Payments are reset to zero in the display format "0,00".
            txtPagamentos.Text = "0,00";
            fillBotoesParaMesaAberta();
            // Back is hidden when the classification grid shows the top-level class list. A null
            // ItemsSource leaves the button as it is.
            if (classifcMercView.icClass_Mercad.ItemsSource?.Equals(lstClasse) ?? false)
                btnVoltar.Visibility = Visibility.Collapsed;
            txtTitulo.Text = "Classificação Mercadológica";
        }

        public void fillQtdePessoasNaMesa(bool origemPedido = false) {
            bool efetivaFechamento = false;
            try {                
                // The people count typed in the login keypad goes to the split movement while a
                // split is active, otherwise to the main movement.
                this.movimentoOrDesmembrado.Movimento_Mesa.Qtde_Pessoas = principal.inputView.TecladoLogin.spinEdit.getIntValue();

                // A movement with no Ide does not exist yet, so the first item is launched now
                // using the quantity saved before the people prompt.
                if (Util.Extensions.GuidExtension.isEmpty(selObject.Ide))
                    lancaPrimeiroItem(qtdeItemLancadoBackup);
                else if (isComandaAbertaSemItens)
                    lancaPrimeiroItemComandaAberta(qtdeItemLancadoBackup); 
                else if (desmembramentoMesaAtivo)
                    movDesmembrado.Movimento_Mesa.Qtde_Pessoas = qtdePessoasNaMesa;
                else {                        
                    // An existing movement persists the new count. The couvert is added only for
                    // calls coming from an order, when both the NaoCobrarCouvertEmPedidos flag and
                    // a couvert product are set.
                    Movimento_MesaBLL.alteraQtdePessoasNaMesaTransaction(selObject, principal.inputView.TecladoLogin.spinEdit.getIntValue());
                    if(origemPedido && Login.get.Gourmet.NaoCobrarCouvertEmPedidos && Login.get.Gourmet.Produto_Couvert_Ativo.isNotEmpty())
                        MovimentoBLL.addCouvertInMovimento(selObject, selTabela);
                    fillItens();
                    fillValorTotalVenda();                        
                    efetivaFechamento = true;
                }
            } catch (Exception err) {
                // Errors are shown rather than thrown, and efetivaFechamento then stays false.
                this.principal.setResult(err);
            }

            // Conference follows only when a caller set efetuarFechamento, and only if the count
            // was saved or a split is active.
            if (efetuarFechamento && (efetivaFechamento || desmembramentoMesaAtivo))
            {
                try
                {
                    callColocaMesaEmConferencia();                        
                } catch (Exception) {
                    throw;
                }
            }

            // The flag is cleared after every call, so a later people prompt does not put the
            // table in conference by itself.
            efetuarFechamento = false;            
        }

        private bool verificaQtdeViaBalanca() {
            // Only products that are both exported to the scale and fractional are weighed. Others
            // return false and keep the typed quantity.
            if (selProduto.Exportar_Balanca && selProduto.Fracionado)
            {
                try
                {
                    if (balanca == null)
                        throw new ExceptionFP("Balança não configurada");

                    // The scale reading becomes the quantity, with the product's quantity mask.
                    classifcMercView.txtQtde.EditValue = balanca.Read();
                    classifcMercView.txtQtde.MaskType = MaskType.Numeric;
                    classifcMercView.txtQtde.Mask = selProduto.getMaskQtde;
                    return true;
                }
                catch (Exception err)
                {
                    // On failure the quantity goes back to 1 with an integer mask of up to five
                    // digits. The error is shown and then rethrown, so the launch stops.
                    classifcMercView.txtQtde.EditValue = 1; 
                    classifcMercView.txtQtde.Mask = "[0-9]{0,5}";
                    this.principal.setResult(err);
                    throw;
                }
            }
            return false;
        }

        public bool openTelaItemSelecionado(Movimento_Produto movimentoProduto) {
            // && binds tighter than ||, so the panel opens when auto-selection is on and the item
            // has extras, or when selProduto is combined or uses a kit. Combined and kit products
            // open it regardless of the auto-selection setting.
            return Login.get.Gourmet.SelecionaItemAuto && AdicionalBLL.hasAnyAdicional(movimentoProduto.Produto) ||
                (selProduto.Combinado || selProduto.UtilizaKit);
        }

        public void callExibirTelaDeSelecaoDoItem(Movimento_Produto movProd, bool keepOldMovProd = false) {
            Movimento_Produto movAnt = new Movimento_Produto();
            // With keepOldMovProd, the previously selected item is kept. If it has an Ide, that
            // item is shown and highlighted instead of movProd.
            if (keepOldMovProd)
                movAnt = selMov_Prod;
            // The item is looked up in the movement by Ide. If it is not found, the passed object
            // itself is used.
            selMov_Prod = selObject.Produtos.Where(i => i.Ide.Equals(movProd.Ide)).FirstOrDefault();
            if(selMov_Prod == null)
                selMov_Prod = movProd;

            hideAllView();
            if (movAnt.Ide.isEmpty()) {
                this.showSelectedItem(null);
                marcaItemComoSelecionado(movProd);
            }
            else {
                this.showSelectedItem(movAnt);
                marcaItemComoSelecionado(movAnt);
            }

            principal.showLayoutTelas();
        }

        private void selecionaItemAutomaticamente(Movimento_Produto movProd, bool keepOldMovProd = false) {
            // The complement screen takes precedence over the selected-item panel when it is
            // enabled and the product requires a complement. A new selected-item view is built for
            // it.
            if (Login.get.Gourmet.SolicitarTelaComplemento && movProd.Produto.Complemento) {
                selMov_Prod = selObject.Produtos.FirstOrDefault(i => i.Ide.Equals(movProd.Ide)) ?? new Movimento_Produto();
                selectedItemUI = new Venda_RapidaUI_SelectedItem(this);
                new InputView.ComplementoItemUI(selectedItemUI.vendaRapidaUi.principal);
            } else if (this.openTelaItemSelecionado(movProd))
                this.callExibirTelaDeSelecaoDoItem(movProd, keepOldMovProd);
        }

        public void marcaItemComoSelecionado(Movimento_Produto movProd) {
            // Runs at Background priority so the highlight is applied after pending rendering of
            // the item tiles. All tiles are reset first, then the tile whose item Ide matches is
            // marked.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, (Action)(() =>
            {
                this.desmarcaBotoesMovProd();

                foreach (Tile b in FindVisualChildren<Tile>(icItens))
                {
                    if (((Movimento_Produto)b.Content).Ide.Equals(movProd.Ide))
                    {
                        b.Background = frmMarcada;
                    }
                }
            }));          
        }

        private void lancaPrimeiroItem(decimal qtd_informada = 0, decimal valorEtiqueta = 0) {
            // When opening a table is restricted, the quantity and label value are parked in the
            // pending fields and credentials are requested. lancaPrimeiroItemLiberado later
            // launches the item with those values.
            if (!BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.Nao_Permite_Abrir_Mesa)) {
                qtdInformadaLancaPrimeiroItemPendente = qtd_informada;
                valorEtiquetaLancaPrimeiroItemPendente = valorEtiqueta;
                principal.apelidoComandaOrigem = null;
                principal.callInputUserAndPassword("Abrir Mesa", Input_View.TIPO_INPUT.LiberaLancaPrimeiroItem, Tela.Nao_Permite_Abrir_Mesa, isPermissaoNegativa: true);
            } else
                executaLancaPrimeiroItem(qtd_informada, valorEtiqueta);
        }

        private void executaLancaPrimeiroItem(decimal qtd_informada, decimal valorEtiqueta) {
            Movimento_Produto movProd = new Movimento_Produto();
            try {
                // The transaction creates the movement and returns it, replacing selObject. If it
                // throws, selObject keeps its previous value.
                selObject = Movimento_MesaBLL.lancaPrimeiroItemTransaction(selMesa, selProduto, selVendedor, selCliente, selOperacao, selTabela, qtd_informada, this.movimentoOrDesmembrado.Movimento_Mesa.Qtde_Pessoas, selMovMesa_Associada, classifcMercView.txtQtde.getDecimalValue(), selObject.PessoaContato, !Login.get.Gourmet.ProdSemEstoque, valorEtiqueta, selVendedor2: selVendedor2);
                // The last entry/exit item is taken as the one just launched.
                movProd = selObject.ProdutosOnlyEntradaSaida.LastOrDefault();
                callMesaAberta();
                atualizaTelaAposLancarItem(movProd);
            }
            catch (Exception) {
                // The form is reloaded only when a movement already exists, so the screen matches
                // what was saved.
                if (!selObject.Ide.Equals(Guid.Empty))
                    fillForm(selObject.Ide);

                throw;
            }
        }

        public void lancaPrimeiroItemLiberado() {
            try {
                executaLancaPrimeiroItem(qtdInformadaLancaPrimeiroItemPendente, valorEtiquetaLancaPrimeiroItemPendente);
            } catch (Exception err) {
                // Only the exception's message is shown.
                this.principal.setResult(err.getExceptionMessage());
            }
        }

        private void lancaPrimeiroItemComandaAberta(decimal qtd_informada = 0, decimal valorEtiqueta = 0) {
            Movimento_Produto movProd = new Movimento_Produto();
            try {
                // Used when a tab is already open but has no items. The returned movement replaces
                // selObject, as when opening a table.
                selObject = Movimento_MesaBLL.lancaPrimeiroItemComandaAbertaTransaction(selObject, selProduto, selVendedor, selTabela, qtd_informada, classifcMercView.txtQtde.getDecimalValue(), this.movimentoOrDesmembrado.Movimento_Mesa.Qtde_Pessoas, valorEtiqueta, vendedor2: selVendedor2);
                movProd = selObject.ProdutosOnlyEntradaSaida.LastOrDefault();
                callMesaAberta();
                atualizaTelaAposLancarItem(movProd);
            }
            catch (Exception) {
                if(selObject.Ide.isNotEmpty())
                    fillForm(selObject.Ide);
                
                throw;
            }
        }

        private void lancaDemaisItens(decimal qtd_informada, decimal valorEtiqueta = 0) {
            Movimento_Produto movProd = new Movimento_Produto();
            try {             
                // The transaction returns the new item, and selObject is not replaced here.
                movProd = Movimento_MesaBLL.lancaDemaisItens(selObject, selProduto, selVendedor, selTabela, qtd_informada, classifcMercView.txtQtde.getDecimalValue(), valorEtiqueta, vendedor2: selVendedor2);
                atualizaTelaAposLancarItem(movProd);
            } catch (Exception) {
                if (selObject.Ide.isNotEmpty())
                    fillForm(selObject.Ide);
                
                throw;
            }
        }

        private void atualizaTelaAposLancarItem(Movimento_Produto movProd) {
            // Any split is discarded before redrawing, so the new item shows in the main movement.
            cancelaDesmembramentoMesa();
            fillBotoesParaMesaAberta();
            fillItens();
            fillValorTotalVenda();
            checkReservaMesa();
            principal.qtdeProduto = 0;
            // The quantity resets to 1 with an integer mask of up to five digits, undoing any
            // scale mask set by verificaQtdeViaBalanca.
            classifcMercView.txtQtde.EditValue = "1";
            classifcMercView.txtQtde.MaskType = MaskType.RegEx;
            classifcMercView.txtQtde.Mask = "[0-9]{0,5}";
            // Scrolls to the bottom so the new item is visible before it may be auto-selected.
            srvItens.ScrollToBottom();
            selecionaItemAutomaticamente(movProd);
            principal.setIconsFooter(selObject);
        }

        public void setaMesaEmConferencia(Funcionario func, bool conferencia) {
            bool sucesso = false;
            try {
                // Promotions are recalculated before the conference and before any printing.
                this.calcPromocao(null);
                
                // A split does not go into conference. It is optionally printed and then sent
                // straight to receiving, and the return skips the conference transaction.
                if(desmembramentoMesaAtivo) {
                    Movimento m = movimentoOrDesmembrado;
                    // A split with zero people is counted as one.
                    if (m.Movimento_Mesa.Qtde_Pessoas.Equals(0))
                        m.Movimento_Mesa.Qtde_Pessoas = 1;

                    try {
                        if (Login.get.Gourmet.ImprimeConferenciaAuto) {
                            string nomeImpressora = String.Empty;
                            if (m.Operacao.Solicitar_Impressora) {
                                using (var frmSearch = new MibeVio.Configuracoes.ImpressaoUIs.ImpressoraUI_Search() { Owner = principal }) {
                                    // Closing the printer or ticket dialog without choosing
                                    // throws, and the error is shown by the catch below.
                                    if (frmSearch.ShowDialog().Value) {
                                        nomeImpressora = frmSearch.selObj;
                                    }
                                    else {
                                        throw new ExceptionFP("Selecione uma impressora!");
                                    }
                                }
                            }
                            if (m.Operacao.Solicitar_Ticket) {
                                using (var frmSearch = new MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs.LayoutImpressaoUISearch(LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET) { Owner = principal }) {
                                    if (frmSearch.ShowDialog().Value) {
                                        m.Operacao.Layout_Ticket = frmSearch.selObj;
                                    }
                                    else {
                                        throw new ExceptionFP("Selecione uma impressora!");
                                    }
                                }
                            }
                            TicketBLL.printTermica_Ticket(m, nomeImpressora);
                        }
                    } catch (Exception ex) {
                        principal.setResult(ex);
                    }
                    finally {
                        // Receiving starts even when printing failed or was cancelled.
                        this.callReceberVenda();
                    }                    
                    return;
                }

                // The movement is treated as a tab when it has no associated table.
                bool isComanda = selObject.Movimento_Mesa.Mesa_Associada__Ide.isEmpty();
                Movimento_MesaBLL.setaMesaEmConferenciaTansaction(selObject.Movimento_Mesa, func, conferencia, isComanda);
                sucesso = true;
            } catch (Exception err) {
                // On failure during a split, the auxiliary screens are closed and the split flag
                // is cleared before rethrowing.
                if(desmembramentoMesaAtivo) {
                    callCloseTelasAuxiliares(showClassMercView: false);
                    desmembramentoMesaAtivo = false;
                }
                throw err;
            } 

            // Reached with sucesso true, because any failure above has already thrown. The else
            // branch therefore runs when conferencia is false, leaving conference: receiving is
            // unloaded and the auxiliary screens are closed.
            if (conferencia && sucesso) {
                try {
                    this.callLayConferenciaDeMesa();

                    if (Login.get.Gourmet.ImprimeConferenciaAuto) {
                        string nomeImpressora = String.Empty;
                        // Same printer and ticket selection as the split path. Here a cancelled
                        // dialog propagates to the caller instead of being shown.
                        if (selObject.Operacao.Solicitar_Impressora) {
                            using (var frmSearch = new MibeVio.Configuracoes.ImpressaoUIs.ImpressoraUI_Search() { Owner = principal }) {
                                if (frmSearch.ShowDialog().Value) {
                                    nomeImpressora = frmSearch.selObj;
                                }
                                else {
                                    throw new ExceptionFP("Selecione uma impressora!");
                                }
                            }
                        }
                        if (selObject.Operacao.Solicitar_Ticket) {
                            using (var frmSearch = new MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs.LayoutImpressaoUISearch(LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET) { Owner = principal }) {
                                if (frmSearch.ShowDialog().Value) {
                                    selObject.Operacao.Layout_Ticket = frmSearch.selObj;
                                }
                                else {
                                    throw new ExceptionFP("Selecione uma impressora!");
                                }
                            }
                        }

                        TicketBLL.printTermica_Ticket(selObject, nomeImpressora);
                    }
                } catch (Exception) {
                    throw;
                }
            } else {
                if (recebUI != null)
                    unloadRecebimento();                    
                callCloseTelasAuxiliares(showClassMercView:false);
            }
        }
    }
}
