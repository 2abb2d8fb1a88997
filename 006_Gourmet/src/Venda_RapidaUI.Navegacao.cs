/*
 * Drives the navigation and table-closing flows of the quick-sale screen. These flows put a table,
 * or a table and its associated comandas, into or out of conferência. They move through the
 * mercadológica classification levels, leave the sale for login, start or search, confirm
 * deliveries, and start a table split. The methods share the partial class's state: `selObject`,
 * `selMovMesa_Associada`, `desmembramentoMesaAtivo`, `listComandas` and the classification lists
 * and selections. Most guarded actions check the current user's permission and run with
 * `Login.get.User`; otherwise they open `principal.callInputUserAndPassword` with a `TIPO_INPUT`
 * tag that tells the prompt which action to resume. Click handlers send exceptions to
 * `principal.setResult`.
 */
using BLL;
using ConstantManager;
using Entity;
using Entity.Enumerators;
using MibeVio.Configuracoes.ImpressaoUIs;
using MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs;
using MibeVio.Financeiro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Util.Exceptions;
using Util.Extensions;
using EstoqueEnumerators = Entity.Enumerators.EstoqueEnumerators;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace Gourmet
{
    /// <summary>
    /// Lógica interna para Venda_RapidaUI.xaml
    /// </summary>
    public partial class Venda_RapidaUI : UserControl
    {
        /// <summary>
        /// Starts closing the table. `validFecharMesa` throws when the movement cannot be closed,
        /// which stops everything after it. The people-count prompt is skipped when the
        /// configuration disables it, or when a split is active and the split movement has at most
        /// one person. Otherwise the count is asked, prefilled from the split movement or the main
        /// one. Example: split active with `Qtde_Pessoas` 1 goes straight to conferência; with 4
        /// the input opens showing 4. Without a split, the ternary yields false and only the
        /// configuration flag decides.
        /// </summary>
        public void callFechamentoMesa()
        {
            try
            {
                MovimentoBLL.validFecharMesa(selObject);

                if (Login.get.Gourmet.Nao_Solicitar_Qtde_Pessoas || ((desmembramentoMesaAtivo) ? movDesmembrado.Movimento_Mesa.Qtde_Pessoas <= 1 : false))
                    callColocaMesaEmConferencia();
                else
                    principal.callInputInformaQtdePessoasParaRecebimento((decimal)((desmembramentoMesaAtivo) ? movDesmembrado.Movimento_Mesa.Qtde_Pessoas : selObject.Movimento_Mesa.Qtde_Pessoas));
                
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Validates that comandas are associated before the permission check, so an empty
        /// association fails without showing a password prompt. An authorised user closes the table
        /// and its comandas directly. Otherwise the prompt is tagged
        /// `LIBERA_MESA_ASSOCIADA_EM_CONFERENCIA` so the close can resume after another user
        /// authorises it.
        /// </summary>
        private void callFechamentoMesaComAssociacao()
        {
            try
            {
                validConferenciaMesaComAssociacao();
                if (PermissionValidatorBLL.valPermissaoBool(Tela.Fechar_Mesa, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
                    setaMesaAndComandasEmConferencia(Login.get.User, true);
                else
                    principal.callInputUserAndPassword(
                    "Fechar mesa associada",
                    Input_View.TIPO_INPUT.LIBERA_MESA_ASSOCIADA_EM_CONFERENCIA,
                    Tela.Fechar_Mesa,
                    PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                    false);
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Guard shared by the close and cancel flows for associated tables: throws `ExceptionFP`
        /// when no comanda is linked to the movement of `selMovMesa_Associada`.
        /// </summary>
        public void validConferenciaMesaComAssociacao()
        {
            if (!Movimento_MesaBLL.checkAnyComandaAssociada(selMovMesa_Associada.Ide))
                throw new ExceptionFP("Não foram encontradas comandas associadas");
        }
        /// <summary>
        /// Persists the conferência state (`conferencia` true) or its cancellation (false) for the
        /// associated table and its comandas, then reloads the comanda list. When entering
        /// conferência and `ImprimeConferenciaAuto` is false, a conference ticket is printed for
        /// each comanda. Both directions finish by rebuilding the auxiliary screens and the item
        /// list from the new state.
        /// </summary>
        public void setaMesaAndComandasEmConferencia(Funcionario func, bool conferencia)
        {
            try
            {
                // `successSave` becomes true only after the BLL save returns; a failing save is
                // rethrown before the list reload or any printing runs.
                var successSave = false;
                try
                {
                    Movimento_MesaBLL.setaMesaAndComandasEmConferencia(this.selMovMesa_Associada, func, conferencia);
                    successSave = true;
                }
                catch { throw; }
                // Reloaded after the save, in both directions, so the printing loop and the screen
                // refresh work on the persisted comandas.
                this.listComandas = MovimentoBLL.listMovimentosWithComandas(selMovMesa_Associada);
                if (conferencia && successSave)
                {
                    if (!Login.get.Gourmet.ImprimeConferenciaAuto)
                    {
                        foreach (Movimento movimentoComanda in listComandas)
                        {
                            // Each comanda is fetched again with `MovimentoBLL.get` so its
                            // `Operacao` flags and layout are loaded before printing.
                            var movComanda = MovimentoBLL.get(movimentoComanda.Ide, 0);

                            // Reset for each comanda; it stays empty when the operation does not
                            // ask for a printer, and that empty value is what reaches the print
                            // call.
                            string selObj = string.Empty;
                            // Modal printer choice owned by the host window. Cancelling throws
                            // `ExceptionFP`, which stops the loop: comandas earlier in the list
                            // are already printed, and the conferência state stays saved.
                            if (movComanda.Operacao.Solicitar_Impressora)
                            {
                                var impressoraUI_Search = new ImpressoraUI_Search();
                                impressoraUI_Search.Owner = this.principal;
                                using (ImpressoraUI_Search impressoraUI_Search_ = impressoraUI_Search)
                                {
                                    if (impressoraUI_Search_.ShowDialog().Value)
                                        selObj = impressoraUI_Search_.selObj;
                                    else
                                        throw new ExceptionFP("Selecione uma impressora!");
                                }
                            }

                            // The chosen layout is written into the reloaded comanda's `Operacao`
                            // and used for this print. Cancelling throws and aborts the remaining
                            // comandas, as with the printer dialog.
                            if (movComanda.Operacao.Solicitar_Ticket)
                            {
                                var layoutImpressaoUISearch = new LayoutImpressaoUISearch(LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET_CONFERENCIA);
                                layoutImpressaoUISearch.Owner = this.principal;
                                using (LayoutImpressaoUISearch layoutImpressaoUISearch_ = layoutImpressaoUISearch)
                                {
                                    if (layoutImpressaoUISearch_.ShowDialog().Value)
                                        movComanda.Operacao.Layout_Ticket = layoutImpressaoUISearch_.selObj;
                                    else
                                        throw new ExceptionFP("Selecione uma impressora!");
                                }
                            }

                            // Prints the conference ticket for this comanda with the chosen
                            // printer, or the empty string, and the `TICKET_CONFERENCIA` type.
                            TicketBLL.printTermica_Ticket(movComanda, selObj, LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET_CONFERENCIA, false, false, false, false);
                        }
                    }
                }
                // Runs after printing, so the panel that `callCloseTelasAuxiliares` picks reflects
                // the new table status, and the item list is refilled afterwards.
                this.callCloseTelasAuxiliares();
                this.fillItens();
            }
            catch { throw; }
        }

        /// <summary>
        /// Puts a single table into conferência. This is reached from `callFechamentoMesa` when the
        /// people count is not requested. Without permission, the prompt tag
        /// `LIBERA_MESA_EM_CONFERENCIA` resumes the action after authorisation.
        /// </summary>
        private void callColocaMesaEmConferencia()
        {
            if (PermissionValidatorBLL.valPermissaoBool(Tela.Fechar_Mesa, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
                setaMesaEmConferencia(Login.get.User, true);
            else
                principal.callInputUserAndPassword("Fechar mesa", 
                  Input_View.TIPO_INPUT.LIBERA_MESA_EM_CONFERENCIA,
                    Tela.Fechar_Mesa,
                    PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                    false);    
        }

        /// <summary>
        /// Reverses conferência for a single table. It checks the separate `Cancelar_Fechar_Mesa`
        /// permission, so a user allowed to close a table may still need authorisation to reopen
        /// it.
        /// </summary>
        public void callCancelaConferenciaDeMesa()
        {
            if (PermissionValidatorBLL.valPermissaoBool(Tela.Cancelar_Fechar_Mesa, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
                setaMesaEmConferencia(Login.get.User, false);
            else
                principal.callInputUserAndPassword("Cancelar conferência de mesa",
                   Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_CONFERENCIA_MESA,
                   Tela.Cancelar_Fechar_Mesa,
                   PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                   false);

            // Runs in both branches, including while the password prompt is still open.
            setTxtBarCode(false, true, true, false, true);
        }

        /// <summary>
        /// Result bar cleared first so a stale message does not remain if validation fails. The
        /// associated-comanda check runs before the permission check, as in the close flow.
        /// </summary>
        public void callCancelaConferenciaDeMesaComAssociacao()
        {
            this.principal.clearResult();
            try
            {
                validConferenciaMesaComAssociacao();
                if (PermissionValidatorBLL.valPermissaoBool(Tela.Cancelar_Fechar_Mesa, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
                    setaMesaAndComandasEmConferencia(Login.get.User, false);
                else
                    principal.callInputUserAndPassword( "Cancelar fechamento de mesa associada", Input_View.TIPO_INPUT.LIBERA_CANCELAMENTO_CONFERENCIA_MESA_ASSOCIADA, Tela.Cancelar_Fechar_Mesa, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, false);
                // Reached only when no exception was thrown; on failure the barcode field is not
                // reset here.
                setTxtBarCode(false, true, true, false, true);
            }
            catch { throw; }
        }

        /// <summary>
        /// Splits the selected item through the BLL and replaces `selObject` with the returned
        /// movement. The item list, then the total, then the split finalisation are refreshed, all
        /// from that new object. An exception leaves `selObject` unchanged, because the assignment
        /// never happens.
        /// </summary>
        public void desmembraItem()
        {
            principal.clearResult();
            try
            {
                this.selObject = Movimento_ProdutoBLL.desmembraItem(selObject, selMov_Prod);
                this.fillItens();
                fillValorTotalVenda();
                finalizaDesmembrItem();
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Finds the current classification level by comparing the tile source with each level's
        /// list, then titles the screen. At the top level the fixed text is used; otherwise the
        /// upper-cased name of the parent selection is used. Example: groups are shown, so the
        /// title is the selected subclass name. When `ItemsSource` is null, every test yields false
        /// and the last branch uses `selFamilia`.
        /// </summary>
        private void setTitleClassMercad()
        {
            if (classifcMercView.icClass_Mercad.ItemsSource?.Equals(lstClasse) ?? false)
                txtTitulo.Text = "Classificação Mercadológica";
            else if (classifcMercView.icClass_Mercad.ItemsSource?.Equals(lstSubclasse) ?? false)
                txtTitulo.Text = selClasse.Nome.ToUpper();
            else if (classifcMercView.icClass_Mercad.ItemsSource?.Equals(lstGrupo) ?? false)
                txtTitulo.Text = selSubClasse.Nome.ToUpper();
            else if (classifcMercView.icClass_Mercad.ItemsSource?.Equals(lstFamilia) ?? false)
                txtTitulo.Text = selGrupo.Nome.ToUpper();
            else
                txtTitulo.Text = selFamilia.Nome.ToUpper();
        }

        /// <summary>
        /// The back button is hidden only at the top (class) level; any other source, including
        /// null, shows it.
        /// </summary>
        private void setBtnVoltarVisibility()
        {
            if (classifcMercView.icClass_Mercad.ItemsSource?.Equals(lstClasse) ?? false)
                btnVoltar.Visibility = Visibility.Collapsed;
            else
                btnVoltar.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Limits the action buttons to the exit set and shows a new selected-item control, passing
        /// on the optional combined or kit item. Clearing the layout's children first keeps only
        /// one instance on screen.
        /// </summary>
        public void showSelectedItem(Movimento_Produto mpCombinadoOuKitRelacionado = null)
        {
            fillBotoes(COMPORTAMENTO_BOTOES.SOMENTE_BOTOES_SAIR);

            laySelectedItem.Visibility = Visibility.Visible;
            txtTituloSelectedItem.Visibility = Visibility.Visible;
            this.selectedItemUI = new Venda_RapidaUI_SelectedItem(this, mpCombinadoOuKitRelacionado);
            laySelectedItem.Children.Clear();
            laySelectedItem.Children.Add(selectedItemUI);
        }

        /// <summary>
        /// Closes every view, restores the classification layout and buttons, and resets the
        /// barcode field.
        /// </summary>
        public void callCloseSelectedItem()
        {
            this.hideAllView();
            this.hideSelectedItem();
            this.setTxtBarCode(false, true, true, false, true);
        }

        /// <summary>
        /// Undoes `showSelectedItem`: restores open-table buttons and theme, hides the control when
        /// one exists, shows the classification panel and title, and unmarks item buttons.
        /// </summary>
        public void hideSelectedItem()
        {
            principal.clearResult();
            fillBotoesParaMesaAberta();
            changeTheme(Theme.theme5);
            if(selectedItemUI != null) selectedItemUI.Visibility = Visibility.Collapsed;
            layClassMercadReceb.Visibility = Visibility.Visible;
            txtTitulo.Visibility = Visibility.Visible;
            desmarcaBotoesMovProd();
        }

        /// <summary>
        /// Chooses the main panel after an auxiliary screen closes. Conferência wins when either
        /// the sale's table or the associated table is `EM_CONFERENCIA`. Next comes the receiving
        /// view, then the associated-comandas view, then the classification view. The associated
        /// view applies only when no movement is saved yet, the table is not itself associated to
        /// another, comandas exist, and no product is being added.
        /// </summary>
        public void callCloseTelasAuxiliares(bool showClassMercView = false, bool fillButtonsSemItens = false, bool addProduto = false)
        {
            try
            {
                this.hideAllView();
                principal.clearResult();
                if (selObject.Movimento_Mesa.StatusMesa.Equals(Entity.Movimento_Mesa.STATUS_MESA.EM_CONFERENCIA.toInt()) || selMovMesa_Associada.StatusMesa.Equals(Entity.Movimento_Mesa.STATUS_MESA.EM_CONFERENCIA.toInt()))
                    callLayConferenciaDeMesa();
                else if(visaoRecebimento())
                {
                    this.callRecebimentoUI();
                    // `isEfetivadoDb` checks the saved state of the split-aware movement. Either a
                    // saved confirmation or a closed table gives the confirmed-movement buttons
                    // instead of the receiving buttons.
                    if (MovimentoBLL.isEfetivadoDb(movimentoOrDesmembrado.Ide) || movimentoOrDesmembrado.Movimento_Mesa.StatusMesa.Equals(Entity.Movimento_Mesa.STATUS_MESA.FECHADO.toInt()))
                        this.fillBotoes(COMPORTAMENTO_BOTOES.MOVIMENTO_EFETIVADO);
                    else
                        this.fillBotoes(COMPORTAMENTO_BOTOES.RECEBIMENTO);
                }
                else if (!addProduto && selObject.Ide.Equals(Guid.Empty) && selObject.Movimento_Mesa.Mesa_Associada__Ide.Equals(Guid.Empty) && selMovMesa_Associada.HasComandasAssociadas)
                    callLayMesaAssociada();
                else
                {
                    this.callClassMercadUI(showClassMercView);
                    if(fillButtonsSemItens) fillBotoes(COMPORTAMENTO_BOTOES.MESA_SEM_ITENS);
                    else fillBotoesParaMesaAberta();
                }

                // Recomputes the total while a split is active, so it matches the panel just
                // chosen.
                if (desmembramentoMesaAtivo) fillValorTotalVenda();
                // When adding a product, `selProduto` is added and the theme is left as the add
                // flow sets it; otherwise the default theme is restored.
                if (addProduto) callAddItem(selProduto);
                else changeTheme(Theme.theme5);
            }
            catch { throw; }
            finally
            {
                // In `finally`, so the barcode field is reset even when the chosen flow throws.
                setTxtBarCode(false, true, true, false, true);
            }
        }

        /// <summary>
        /// `finally` makes sure the login screen opens even when closing the sale throws; the
        /// exception still propagates afterwards.
        /// </summary>
        public void callLoginScreen()
        {
            try
            {
                this.callClose();
            }
            catch { throw; }
            finally
            {
                principal.callLogin();
            }
        }

        /// <summary>
        /// When the order still needs an observation, the observation input opens with the
        /// `INFORMA_OBS_PEDIDO_AO_FECHAR` tag instead of leaving; otherwise the sale closes and
        /// login opens.
        /// </summary>
        public void callLogin()
        {
            if (this.selObject.gourmetCheckObsPedido())
                this.principal.callInputObsParaPedido(selObject, Input_View.TIPO_INPUT.INFORMA_OBS_PEDIDO_AO_FECHAR);
            else
                this.callLoginScreen();
        }

        /// <summary>
        /// Hides views, clears the result and resets footer icons with a blank movement. The
        /// print-on-exit check runs only for table sales, detected by a non-empty table `Ide`.
        /// </summary>
        private void callClose()
        {
            this.hideAllView();
            principal.clearResult();
            principal.setIconsFooter(new Entity.Movimento());

            if(Util.Extensions.GuidExtension.isNotEmpty(selObject.Movimento_Mesa.Mesa.Ide))
                MovimentoBLL.verificaNecessidadeDeImpressaoAoSairDaMesa(selObject);
        }

        /// <summary>
        /// For a saved counter order (no table, movement `Ide` set), a new order needs the movement
        /// to be confirmed or the `Fecha_Pedido_Nao_Efetivado_Gourmet` permission, else a password
        /// prompt. Table sales and unsaved orders start a new order at once, and table sales run
        /// the print-on-exit check first.
        /// </summary>
        private void callNovoPedido()
        {
            if(Util.Extensions.GuidExtension.isEmpty(selObject.Movimento_Mesa.Mesa.Ide) && Util.Extensions.GuidExtension.isNotEmpty(selObject.Ide))
            {
                if(selObject.Efetivado || PermissionValidatorBLL.valPermissaoBool(Tela.Fecha_Pedido_Nao_Efetivado_Gourmet, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
                    principal.callNewPedido(selObject);
                else
                principal.callInputUserAndPassword("Limpar Pedido",
                Input_View.TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO,
                Tela.Fecha_Pedido_Nao_Efetivado_Gourmet,
                PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                false);
            }
            else
            {
                if(Util.Extensions.GuidExtension.isNotEmpty(selObject.Movimento_Mesa.Mesa.Ide))
                    MovimentoBLL.verificaNecessidadeDeImpressaoAoSairDaMesa(selObject);
                principal.callNewPedido(selObject);
            }
        }

        /// <summary>
        /// The kit guard runs first: when it returns true, leaving is cancelled. Otherwise this
        /// follows the same counter-order rule as `callNovoPedido`, but leads to `callLogin`, with
        /// its own prompt tag.
        /// </summary>
        public void callSair()
        {
            if(principal.beforeCloseItemValidQuantidadeMinimaAdicionaisParaLancarKit())
                return;
            
            if(Util.Extensions.GuidExtension.isEmpty(selObject.Movimento_Mesa.Mesa.Ide) && Util.Extensions.GuidExtension.isNotEmpty(selObject.Ide))
            {
                if(selObject.Efetivado || PermissionValidatorBLL.valPermissaoBool(Tela.Fecha_Pedido_Nao_Efetivado_Gourmet, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
                    callLogin();
                else
                principal.callInputUserAndPassword("Limpar Pedido",
                Input_View.TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_INICIO,
                Tela.Fecha_Pedido_Nao_Efetivado_Gourmet,
                PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                false);
            }
            else
                callLogin();
        }

        /// <summary>
        /// Closes the sale and then picks where to go: the delivery manager when the screen was
        /// opened from it, else waiter selection when configured, else the table search.
        /// </summary>
        public void callVoltarPLancamento()
        {
            this.callClose();
            if(this.retornaTelaDelivery)
                principal.callDeliveryManagementUI(false);
            else if (Login.get.Gourmet.SolicitaGarcom)
                principal.callSelecaoGarcom();
            else
                principal.callMesaSearch(1);
        }

        /// <summary>
        /// Same observation check as `callLogin`, but the input tag returns to the start screen
        /// instead of the login.
        /// </summary>
        public void closeAndRetornaInicio()
        {
            if (this.selObject.gourmetCheckObsPedido())
                this.principal.callInputObsParaPedido(selObject, Input_View.TIPO_INPUT.INFORMA_OBS_PEDIDO_AO_RETORNAR_INICIO);
            else
                this.callVoltarPLancamento();
        }

        /// <summary>
        /// Same kit guard and counter-order rule as `callSair`, leading to `closeAndRetornaInicio`
        /// and using the `LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_LANCAMENTO` tag.
        /// </summary>
        public void callInicio()
        {
            if (principal.beforeCloseItemValidQuantidadeMinimaAdicionaisParaLancarKit())
                return;

            if (Util.Extensions.GuidExtension.isEmpty(selObject.Movimento_Mesa.Mesa.Ide) && Util.Extensions.GuidExtension.isNotEmpty(selObject.Ide))
            {
                if (selObject.Efetivado || PermissionValidatorBLL.valPermissaoBool(Tela.Fecha_Pedido_Nao_Efetivado_Gourmet, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
                    closeAndRetornaInicio();
                else
                    principal.callInputUserAndPassword("Limpar Pedido",
                    Input_View.TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_VOLTAR_P_LANCAMENTO,
                    Tela.Fecha_Pedido_Nao_Efetivado_Gourmet,
                    PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                    false);
            }
            else
                this.closeAndRetornaInicio();
        }

        /// <summary>
        /// Same counter-order rule, written with `Guid.Empty` comparisons: leaving an unconfirmed
        /// counter order to search sales needs the permission or authorisation.
        /// </summary>
        private void callBuscarVendas()
        {
            if (selObject.Movimento_Mesa.Mesa.Ide.Equals(Guid.Empty) && !selObject.Ide.Equals(Guid.Empty))
            {
                if (selObject.Efetivado || PermissionValidatorBLL.valPermissaoBool(Tela.Fecha_Pedido_Nao_Efetivado_Gourmet, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
                    principal.callOpenBuscarVendas(this.selObject);
                else
                    principal.callInputUserAndPassword("Limpar Pedido",
                    Input_View.TIPO_INPUT.LIBERA_LIMPAR_TELA_PEDIDO_AO_BUSCAR_VENDA,
                    Tela.Fecha_Pedido_Nao_Efetivado_Gourmet,
                    PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                    false);
            }
            else
                principal.callOpenBuscarVendas(this.selObject);
        }

        /// <summary>
        /// Errors from the search flow appear in the result bar instead of escaping the click.
        /// </summary>
        private void btnBuscarVendas_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                this.callBuscarVendas();
            }
            catch (Exception ex)
            {
                this.principal.setResult(ex);
            }
        }

        /// <summary>
        /// Confirms a delivery through the loaded receiving screen. With stock deducted at creation
        /// of the outgoing movement, the receipts are concluded directly. With deduction on the
        /// courier's departure, delivery sales adjust stock first, then the movement is finalised.
        /// Any other mode only finalises. Footer icons refresh in `finally`, even on error.
        /// </summary>
        private void callConfirmarDelivery()
        {
            try
            {
                verifTelaRecebimentoIsLoaded();

                if (Login.get.Gourmet.TipoBaixaEstoqueDelivery.Equals(EstoqueEnumerators.TipoBaixaEstoqueDelivery.NA_CRIACAO_DA_SAIDA.toInt()))
                    recebUI.concluirRecebimentos();
                else
                {
                    if (selObject.isDelivery() && Login.get.Gourmet.TipoBaixaEstoqueDelivery.Equals(EstoqueEnumerators.TipoBaixaEstoqueDelivery.NA_SAIDA_DO_ENTREGADOR.toInt()))
                        MovimentoBLL.inventoryAdjustmentProdutos(selObject, Login.get.Gourmet.VerificarEstoque, true, true, false, false);
                    recebUI.callFinalizacaoMovimento();
                }
            }
            catch (Exception ex)
            {
                this.principal.setResult(ex);
            }
            finally
            {
                principal.setIconsFooter(this.selObject);
            }
        }

        /// <summary>
        /// Unlike the other handlers, this has no try block, because `callConfirmarDelivery`
        /// already reports its errors.
        /// </summary>
        private void btnConfirmarDelivery_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.callConfirmarDelivery();
        }

        /// <summary>
        /// Handles a classification tile. The wrapper comes from the tile's `Content`. Class,
        /// subclass and group tiles store the selection and open the next level. Family tiles also
        /// set the title here. Product and existing-item tiles reload the product by `Ide` and add
        /// it. The self-service back button stays visible only while the classification view is
        /// open and the tile was not an existing item.
        /// </summary>
        public void btnClass_Mercad_Click(object sender, EventArgs e)
        {
            try
            {
                this.principal.clearResult();
                // The cast throws when the sender is not a `Tile` or its content is not a
                // `Classificacao_MercadologicaWrapper`; the catch below reports that in the result
                // bar.
                var clMerc = (Classificacao_MercadologicaWrapper)((DevExpress.Xpf.LayoutControl.Tile)sender).Content;
                this.principal.runTimer();
                if (clMerc.Tipo == Classificacao_Mercadologica.TIPO.CLASSE)
                {
                    this.selClasse = clMerc.Classe;
                    this.showButtomVoltarClassificacaoAutoatendimento();
                    this.viewClasse();
                }
                else if (clMerc.Tipo == Classificacao_Mercadologica.TIPO.SUBCLASSE)
                {
                    this.selSubClasse = clMerc.Subclasse;
                    this.showButtomVoltarClassificacaoAutoatendimento();
                    this.viewSubclasse();
                }
                else if (clMerc.Tipo == Classificacao_Mercadologica.TIPO.GRUPO)
                {
                    this.selGrupo = clMerc.Grupo;
                    this.showButtomVoltarClassificacaoAutoatendimento();
                    this.viewGrupo();
                }
                else if (clMerc.Tipo == Classificacao_Mercadologica.TIPO.FAMILIA)
                {
                    selFamilia = clMerc.Familia;
                    this.showButtomVoltarClassificacaoAutoatendimento();
                    viewFamilia();
                    setTitleClassMercad();
                }
                else if (clMerc.Tipo == Classificacao_Mercadologica.TIPO.PRODUTO ||
                         clMerc.Tipo == Classificacao_Mercadologica.TIPO.MOVIMENTO_PRODUTO)
                {
                    this.selProduto = ProdutoBLL.getOnlyProduto(clMerc.Produto.Ide);
                    this.callAddItem(this.selProduto);

                    if (classifcMercView.IsVisible && !clMerc.Tipo.Equals(Classificacao_Mercadologica.TIPO.MOVIMENTO_PRODUTO))
                        showButtomVoltarClassificacaoAutoatendimento();
                    else
                        hideButtomVoltarClassificacaoAutoatendimento();
                }

                // Resets the barcode field after any tile. Its third argument is false here, as in
                // the other classification and split flows.
                setTxtBarCode(false, true, false, false, true);
            }
            catch (Exception ex)
            {
                this.principal.setResult(ex);
            }
        }

        /// <summary>
        /// Shows the cancel-order button again only when the order total is above zero, so an empty
        /// order shows neither button.
        /// </summary>
        private void hideButtomVoltarClassificacaoAutoatendimento()
        {
            btnVoltarClassificacaoAutoatendimento.Visibility = Visibility.Collapsed;
            if (this.selObject.Total_Final.isGreaterThanZero())
                btnCancelarPedido.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The back and cancel buttons are toggled as a pair; this always hides cancel.
        /// </summary>
        private void showButtomVoltarClassificacaoAutoatendimento()
        {
            btnVoltarClassificacaoAutoatendimento.Visibility = Visibility.Visible;
            btnCancelarPedido.Visibility = Visibility.Collapsed;
        }

        private void btnInicio_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                callInicio();
            }
            catch (Exception ex)
            {
                this.principal.setResult(ex);
            }


        }

        private void btnSair_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                this.callSair();
            }
            catch (Exception ex)
            {
                this.principal.setResult(ex);
            }
        }

        /// <summary>
        /// Scrolls the list currently shown: sale items when there are any, else the associated
        /// comandas, else the orders list. `btnItensDown_Click` applies the same rule, so both
        /// buttons always move the same list.
        /// </summary>
        private void btnItensUp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (selObject.ProdutosOnlySaidaToGourmet.Any())
                srvItens.scrollUp(rangeScroll);
            else if (selMovMesa_Associada.HasComandasAssociadas)
                srvComandas.scrollUp(rangeScroll);
            else
                srvPedidos.scrollUp(rangeScroll);

        }

        private void btnItensDown_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (selObject.ProdutosOnlySaidaToGourmet.Any())
                srvItens.scrollDown(rangeScroll);
            else if (selMovMesa_Associada.HasComandasAssociadas)
                srvComandas.scrollDown(rangeScroll);
            else
                srvPedidos.scrollDown(rangeScroll);
        }

        /// <summary>
        /// When the negative-permission check passes, the product search input opens and runs the
        /// filter at once. Otherwise a password prompt opens with its last argument set to true.
        /// Only `ExceptionFP` is caught and shown as a message; any other exception reaches the
        /// caller.
        /// </summary>
        public void callSearchProd(string filtroBuscaProduto)
        {
            try
            {
                if (PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteConsultaProdutos, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
                {
                    this.principal.callInputSearchProduto();
                    this.principal.inputView.searchProduto(filtroBuscaProduto);
                }
                else
                    this.principal.callInputUserAndPassword("Consultar produtos",
                    Input_View.TIPO_INPUT.BuscaProduto,
                    Tela.NaoPermiteConsultaProdutos,
                    PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                    true);
            }
            catch (ExceptionFP ex)
            {
                this.principal.setResult(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Seeds the product search with the text typed in the barcode field.
        /// </summary>
        private void btnSearchProd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.callSearchProd(classifcMercView.getTxtBarcodeValue());
        }

        private void btnJuntarMesa_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.validAndCallJuntarMesa();
        }

        /// <summary>
        /// The table and the movement are validated before any permission check. `funcLiberacao` is
        /// reset on each attempt. A table sale checks `Juntar_Mesas` and a counter sale checks
        /// `MoverBalcaoParaMesa`. Both prompts use the same `LIBERA_JUNTAR_MESAS` tag.
        /// </summary>
        public void validAndCallJuntarMesa()
        {
            try
            {
                MesaBLL.validMesaForJuntarMesaComandas(selMesa);
                this.validMovimentoEfetivadoOuMesclado();

                funcLiberacao = new Funcionario();
                if (Util.Extensions.GuidExtension.isNotEmpty(selObject.Movimento_Mesa.Mesa.Ide))
                {
                    if (PermissionValidatorBLL.valPermissaoBool(Tela.Juntar_Mesas, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
                        callJuntarMesas(Login.get.User);
                    else
                        principal.callInputUserAndPassword(
                        "Juntar mesas",
                        Input_View.TIPO_INPUT.LIBERA_JUNTAR_MESAS,
                        Tela.Juntar_Mesas,
                        PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                        false);
                }
                else
                {
                    if (PermissionValidatorBLL.valPermissaoBool(Tela.MoverBalcaoParaMesa, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User))
                        callJuntarMesas(Login.get.User);
                    else
                        principal.callInputUserAndPassword(
                        "Mover pedidos balcão para mesa",
                        Input_View.TIPO_INPUT.LIBERA_JUNTAR_MESAS,
                        Tela.MoverBalcaoParaMesa,
                        PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                        false);
                }
            }
            catch (Exception ex)
            {
                this.principal.setResult(ex);
            }
        }

        /// <summary>
        /// Errors from the permission check or customer validation appear in the result bar.
        /// </summary>
        private void btnClienteSearch_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                this.callClienteSearch();
            }
            catch (Exception ex)
            {
                this.principal.setResult(ex);
            }
        }

        /// <summary>
        /// Permission is checked first, with a null user argument. The local list is named
        /// `principal`, so `principal.Contains` tests that list while `this.principal` is the host
        /// window. The BLL learns whether the screen is in waiting-orders, delivery-in-progress or
        /// courier mode. The kit guard can still cancel after the permission check.
        /// </summary>
        private void callClienteSearch()
        {
            PermissionValidatorBLL.valPermissao(Tela.ClienteFornecedor, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, null);
            List<COMPORTAMENTO_TELA> principal = new List<COMPORTAMENTO_TELA>
                        {
                            COMPORTAMENTO_TELA.PEDIDOS_EM_ESPERA,
                            COMPORTAMENTO_TELA.DELIVERYS_EM_ANDAMENTO,
                            COMPORTAMENTO_TELA.ENTREGADOR,
                        };
            if (this.principal.beforeCloseItemValidQuantidadeMinimaAdicionaisParaLancarKit())
                return;

            Cli_ForBLL.validTrocaClienteGourmet(selObject, selMesa, principal.Contains(comportamentoTela));
            this.principal.callInputSearchCliente(selObject);
        }

        /// <summary>
        /// Goes back one step, depending on what is shown. In classification, it moves up a level:
        /// subclasses to classes, groups to the class view, families to the subclass view, products
        /// to the group view. In open-delivery management, the selected order decides. A
        /// waiting-orders screen reopens the quick sale. Otherwise the split is cancelled when
        /// active and the open-table layout returns. Self-service mode then fixes its own buttons.
        /// </summary>
        private void callVoltar()
        {
            this.principal.clearResult();
            if (layClassMercadReceb.IsVisible && visaoClassMercad())
            {
                if (classifcMercView.icClass_Mercad.ItemsSource?.Equals(lstSubclasse) ?? false)
                    this.visaoClasses();
                else if (classifcMercView.icClass_Mercad.ItemsSource?.Equals(lstGrupo) ?? false)
                    this.viewClasse();
                else if (classifcMercView.icClass_Mercad.ItemsSource?.Equals(lstFamilia) ?? false)
                    this.viewSubclasse();
                else
                    this.viewGrupo();
            }
            else if (deliveryPedidos != null && deliveryPedidos.tipoTela.Equals(Entity.Delivery.TIPO_GERENCIAR.EM_ABERTO))
            {
                // With exactly one selected delivery order: an unsaved movement opens a new quick
                // sale, an unconfirmed one opens classification, and a confirmed one opens
                // receiving. With any other count, the choice depends only on whether the sale is
                // a delivery.
                if (listPedidosSelecionadosForDelivery.Count.Equals(1))
                {
                    if(Util.Extensions.GuidExtension.isEmpty(selObject.Ide))
                        principal.callVendaRapidaUI(false);
                    else if (selObject.isNotEfetivado())
                        this.callClassMercadUI(false);
                    else
                        this.callRecebimentoUI();
                }
                else if (selObject.isNotDelivery())
                    this.callClassMercadUI(false);
                else
                    principal.callVendaRapidaUI(false);

                // Buttons follow the movement: confirmed and saved gives `MOVIMENTO_EFETIVADO`,
                // saved only gives `MESA_COM_ITENS`, and unsaved keeps `MESA_SEM_ITENS`.
                var btnComportamento = COMPORTAMENTO_BOTOES.MESA_SEM_ITENS;
                if (Util.Extensions.GuidExtension.isNotEmpty(selObject.Ide) && selObject.isEfetivado())
                    btnComportamento = COMPORTAMENTO_BOTOES.MOVIMENTO_EFETIVADO;
                else if(Util.Extensions.GuidExtension.isNotEmpty(selObject.Ide))
                    btnComportamento = COMPORTAMENTO_BOTOES.MESA_COM_ITENS;

                this.fillBotoes(btnComportamento);
            }
            else if(comportamentoTela.Equals(COMPORTAMENTO_TELA.PEDIDOS_EM_ESPERA))
                principal.callVendaRapidaUI(false);
            else
            {
                // Leaving while a split is active cancels it and recomputes the total before the
                // layout is rebuilt.
                if (desmembramentoMesaAtivo)
                {
                    this.cancelaDesmembramentoMesa();
                    fillValorTotalVenda();
                }

                this.fillBotoesParaMesaAberta();
                this.selectLayoutToShow();
                setTxtBarCode(false, true, false, false, true);
                if (classifcMercView.icClass_Mercad.ItemsSource?.Equals(lstClasse) ?? false)
                    btnVoltar.Visibility = Visibility.Collapsed;
                txtTitulo.Text = "Classificação Mercadológica";
            }

            // In self-service mode, the top classification level offers cancelling the order;
            // deeper levels offer the back button instead.
            if(Login.get.Gourmet.isModoAutoatendimento())
            {
                btnVoltarRecebimentoAutoatendimento.Visibility = Visibility.Collapsed;
                if (( classifcMercView.icClass_Mercad.ItemsSource?.Equals(lstClasse) ?? false) )
                    btnCancelarPedido.Visibility = Visibility.Visible;
                else
                    btnVoltarClassificacaoAutoatendimento.Visibility = Visibility.Visible;
            }
        }

        private void btnVoltar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            callVoltar();
        }

        /// <summary>
        /// Increments only while the value is below 99999, so 99998 becomes 99999 and 99999 stays.
        /// Text that `Convert.ToDecimal` cannot parse throws a `FormatException`, and this handler
        /// does not catch it.
        /// </summary>
        public void btnAddQtd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var newValue = Convert.ToDecimal(classifcMercView.txtQtde.DisplayText);
            if (newValue < 99999M)
                classifcMercView.txtQtde.EditValue = (newValue + 1M).ToString();

        }

        /// <summary>
        /// Decrements only while the value is above 1: 2 becomes 1, and 1 stays.
        /// </summary>
        public void btnRemQtd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var newValue = Convert.ToDecimal(classifcMercView.txtQtde.DisplayText);
            if (newValue > 1)
                classifcMercView.txtQtde.EditValue = (newValue - 1M).ToString();
        }

        private void btnReceber_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                this.callReceber();
            }
            catch (Exception ex)
            {
                this.principal.setResult(ex);
            }
        }

        /// <summary>
        /// Validates the split-aware movement, so during a split only the split part is checked
        /// before receiving starts.
        /// </summary>
        public void callReceber()
        {
            MovimentoBLL.validMovimentoEfetivadoOuMesclado(movimentoOrDesmembrado, true);
            this.callReceberVenda();
        }

        /// <summary>
        /// Starts splitting the table after validation. Every item is flagged for splitting with a
        /// split quantity of zero, so the user picks quantities from nothing. Promotions are
        /// recalculated, and the selected item is replaced by an empty one so no earlier selection
        /// carries over. Then the flag, total and buttons are set, and a prompt asks the user to
        /// pick items. The barcode reset runs in `finally`, even on failure.
        /// </summary>
        private void btnDesmembraMesa_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                this.validPreDesmembraMesa();

                foreach (var mp in lstMovProd)
                {
                    mp.isDesmembrarMesa = true;
                    mp.qtdeDesmembrado = 0;
                }
                
                this.calcPromocao();
                this.principal.clearResult();
                this.desmarcaBotoesMovProd();
                this.selMov_Prod = new Movimento_Produto();
                this.desmembramentoMesaAtivo = true;
                fillValorTotalVenda();
                this.fillBotoes(COMPORTAMENTO_BOTOES.DESMEMBRAMENTO_MESA);
                ((DevExpress.Xpf.Bars.BarItem)this.principal.bResult).Content = "Selecione o(s) item(ns) para o desmembramento";
            }
            catch (Exception ex)
            {
                this.principal.setResult(ex);
            }
            finally
            {
                setTxtBarCode(false, true, false, false, true);
            }
        }
    }
}
