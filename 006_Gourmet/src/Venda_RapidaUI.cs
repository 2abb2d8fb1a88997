using BLL;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Gourmet.InputView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Util;
using Util.Exceptions;
using Util.Extensions;
using MovimentoEnumerators = Entity.Enumerators.MovimentoEnumerators;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace Gourmet
{
    public partial class Venda_RapidaUI : UserControl
    {
        #region [ METODS ]

        #region [ ADICIONAIS/COMBINAÇÃO/KIT ]

        /// <summary>
        /// Inclui Adicional, Combinação ou Kit
        /// </summary>
        /// <param name="itemCombinado"></param>
        /// <param name="itemKit"></param>
        public void incluiAdicionalCombinadoOuKit(bool itemCombinado = false, bool itemKit = false)
        {
            // A kit goes through the same transaction as a combination. The flag is what tells the
            // two apart.
            if (itemCombinado || itemKit)
            {
                Movimento_ProdutoBLL.incluirCombinadoOuKitTransaction(selObject, selMesa, this.movimentoOrDesmembrado.Movimento_Mesa.Qtde_Pessoas, selMov_Prod, selectedItemUI.selMovProdutoCombinado, itemKit);
                atualizaTelaAposIncluirAdicionalKitOuCombinacao(this.selectedItemUI.selMovProdRelacionadoPai, this.selectedItemUI.selMovProdutoCombinado);
                this.selectedItemUI.srvAdicionaisLancados.ScrollToBottom();
                return;
            }

            this.selMov_Prod = Movimento_ProdutoBLL.incluirAdicionalTransaction(selObject, selMov_Prod, this.selectedItemUI.selMovProdutoAdicional);
            // With no parent item selected, the screen refocuses on the item just returned.
            // Otherwise it stays on the parent so its add-on list stays in view.
            var movParaFocar = this.selectedItemUI.selMovProdRelacionadoPai.isNull() ? this.selMov_Prod : this.selectedItemUI.selMovProdRelacionadoPai;
            atualizaTelaAposIncluirAdicionalKitOuCombinacao(movParaFocar, null);
            this.selectedItemUI.srvAdicionaisLancados.ScrollToBottom();
        }


        /// <summary>
        /// Adds an add-on to a specific repeated item rather than the selected one. The screen
        /// refresh gets no item to focus.
        /// </summary>
        public void incluiAdicionalItemRepetido(Movimento_Produto mov_prod, Movimento_Produto adicional)
        {
            try
            {
                selMov_Prod = Movimento_ProdutoBLL.incluirAdicional(selObject, mov_prod, adicional);
                atualizaTelaAposIncluirAdicionalKitOuCombinacao(null, null);
                this.selectedItemUI.srvAdicionaisLancados.ScrollToBottom();
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Validation that validates whether the selected product has additional options selected.
        /// </summary>
        /// <exception cref="ExceptionFP">Thrown when there is no combination/additional selected to remove.</exception>
        private void validHasAdicionalSelecionado()
        {
            // Guard for removeAdicionalKitOuCombinado. Without it the Tipo checks below would
            // dereference a missing add-on.
            if (this.selectedItemUI.selMovProdutoAdicional.isNull()) throw new ExceptionFP("Selecione uma combinação/adicional lançado para removê-lo");
        }

        /// <summary>
        /// Remove Adicional, Combinação ou Kit
        /// </summary>
        public void removeAdicionalKitOuCombinado()
        {
            validHasAdicionalSelecionado();
            var selProdutoAdicional = this.selectedItemUI.selMovProdutoAdicional;
            // The type string is matched against the enum descriptions. Any type that is neither
            // combination nor kit is removed as a plain add-on.
            if (selProdutoAdicional.Tipo.Equals(Movimento_Produto.TIPO.ITEM_CONBINADO.toStringDescription())) this.selMov_Prod = Movimento_ProdutoBLL.removeCombinado(selObject, selMov_Prod, selProdutoAdicional);
            else if (selProdutoAdicional.Tipo.Equals(Movimento_Produto.TIPO.ITEM_KIT.toStringDescription())) this.selMov_Prod = Movimento_ProdutoBLL.removeKit(selObject, selMov_Prod, selProdutoAdicional);
            else this.selMov_Prod = Movimento_ProdutoBLL.removeAdicional(selObject, selMov_Prod, selProdutoAdicional);
            atualizaTelaAposIncluirAdicionalKitOuCombinacao(this.selectedItemUI.selMovProdRelacionadoPai, null);
        }

        #endregion

        #region [ INFORMAÇÕES ITEM ]

        /// <summary>
        /// Quantity step of the add-on input flow. It asks for an observation next when the add-on
        /// requires one, otherwise it adds right away.
        /// </summary>
        internal void fillQtdeAdicional()
        {
            try
            {
                selectedItemUI.selMovProdutoAdicional.Qtde = principal.inputView.TecladoLogin.spinEdit.getDecimalValue();
                if (selectedItemUI.selAdicional.SolicitarObservacao) principal.callInputObsParaAdicionais();
                else incluiAdicionalCombinadoOuKit();
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Observation step. For a kit the text goes on the combined item, otherwise on the add-on,
        /// and the kit flag is passed on so the right BLL path is used.
        /// </summary>
        internal void fillObsAdicional(bool isItemKit = false)
        {
            try
            {
                if (isItemKit) selectedItemUI.selMovProdutoCombinado.Complemento = principal.inputView.txtObs.DisplayText.ToString();
                else selectedItemUI.selMovProdutoAdicional.Complemento = principal.inputView.txtObs.DisplayText.ToString();
                incluiAdicionalCombinadoOuKit(false, isItemKit);
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// First step of the add-on flow after the type is chosen. Each step opens the next input:
        /// quantity, then observation, then inclusion.
        /// </summary>
        internal void fillTipoAdicional()
        {
            try
            {
                // Restores the default theme before the next input screen or the inclusion runs.
                changeTheme(Theme.PADRAO);
                this.selectedItemUI.selMovProdutoAdicional.Adicional__Tipo = principal.inputView.tipoAdicionalSelecionado;
                if (this.selectedItemUI.selAdicional.SolicitarQtde) principal.callInputQtde(1, "Informar Qtde", "Informe a Qtde", Input_View.TIPO_INPUT.INFORMA_QTDE_ADICIONAL, this.selectedItemUI.selAdicional.ProdutoAdicional.getMaskQtde);
                else if (this.selectedItemUI.selAdicional.SolicitarObservacao) principal.callInputObsParaAdicionais();
                else incluiAdicionalCombinadoOuKit();
            }
            catch (Exception) { throw; }
        }


        #endregion

        #region [ CLASSE/SUBCLASSE/GRUPO/FAMILIA ]

        private void viewClasse()
        {
            // The classification is looked up with the deeper levels set to zero, so only the
            // class level is loaded. The methods below each fill in one more level.
            selClassMercad = Classificacao_MercadologicaBLL.get(selClasse.Codigo, 0, 0, 0, true);
            showButtomVoltarClassificacaoAutoatendimento();
            fillClasse();
            setTitleClassMercad();
        }

        private void viewSubclasse()
        {
            selClassMercad = Classificacao_MercadologicaBLL.get(selClasse.Codigo, selSubClasse.Codigo, 0, 0, true);
            showButtomVoltarClassificacaoAutoatendimento();
            fillSubclasse();
            setTitleClassMercad();
        }

        private void viewGrupo()
        {
            selClassMercad = Classificacao_MercadologicaBLL.get(selClasse.Codigo, selSubClasse.Codigo, selGrupo.Codigo, 0, true);
            showButtomVoltarClassificacaoAutoatendimento();
            fillGrupo();
            setTitleClassMercad();
        }

        private void viewFamilia()
        {
            selClassMercad = Classificacao_MercadologicaBLL.get(selClasse.Codigo, selSubClasse.Codigo, selGrupo.Codigo, selFamilia.Codigo, true);
            showButtomVoltarClassificacaoAutoatendimento();
            fillFamilia();
            setTitleClassMercad();
        }

        #endregion

        #region [ CALLS UI ]

        /// <summary>
        /// This method performs a series of actions that prepare the interface 
        /// and set up the view to display the receipt management screen.
        /// It starts by hiding all current views, ensures the receipt view is loaded,
        /// applies a specific theme, clears and updates the view, and makes it visible. 
        /// It also sets the title and back button visibility for the receipt management interface.
        /// </summary>
        private void callRecebimentoUI()
        {
            hideAllView();
            // Must run before recebUI is used. The lines after it dereference recebUI.
            verifTelaRecebimentoIsLoaded();
            recebUI.changeTheme(Theme.PADRAO);
            //Adicionando UI
            layClassMercadReceb.Children.Clear();
            layClassMercadReceb.Children.Add(recebUI);
            //Mostrando Layout
            layClassMercadReceb.Visibility = Visibility.Visible;
            //Título
            txtTitulo.Visibility = Visibility.Visible;
            txtTitulo.Text = "Recebimento";
            //Botão voltar
            btnVoltar.Visibility = Visibility.Visible;
            // In self-service mode the customer cannot cancel the order or go back to the
            // classification from the receipt screen.
            if (Login.get.Gourmet.isModoAutoatendimento())
            {
                btnCancelarPedido.Visibility = btnVoltarClassificacaoAutoatendimento.Visibility = false.toVisibility();
            }
        }

        /// <summary>
        /// This method shows the merchandise classification view: it hides all active views,
        /// places the classification view in the layout, optionally shows the classes
        /// and hides the barcode field when reading of comandas is disabled.
        /// </summary>
        private void callClassMercadUI(bool showClassMercView = false)
        {
            hideAllView();
            this.layClassMercadReceb.Children.Clear();
            this.layClassMercadReceb.Children.Add(this.classifcMercView);
            // The class list is only rebuilt when asked for. Otherwise the classification view
            // keeps what it was showing.
            if (showClassMercView) visaoClasses();
            this.layClassMercadReceb.Visibility = Visibility.Visible;
            this.txtTitulo.Visibility = Visibility.Visible;
            // Without comanda reading the barcode field has no use, so it is collapsed.
            if (Login.get.Gourmet.Habilita_Leitura_Comandas.isFalse()) classifcMercView.txtBarCode.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// True when the receipt view is currently hosted in the shared layout.
        /// </summary>
        private bool visaoRecebimento()
        {
            bool auxBool = false;
            foreach (UIElement currentControl in layClassMercadReceb.Children)
            {
                if (currentControl.GetType().Equals(typeof(RecebimentoUI)))
                {
                    auxBool = true;
                    break;
                }
            }

            return auxBool;
        }

        /// <summary>
        /// True when the classification view is currently hosted in the shared layout.
        /// </summary>
        private bool visaoClassMercad()
        {
            bool auxBool = false;
            foreach (UIElement currentControl in layClassMercadReceb.Children)
            {
                if (currentControl.GetType().Equals(typeof(ClassificacaoMercadologicaUI)))
                {
                    auxBool = true;
                    break;
                }
            }

            return auxBool;
        }

        /// <summary>
        /// Rejects an empty destination and a destination equal to either the current table or the
        /// associated one. Otherwise items would be moved onto their own source.
        /// </summary>
        private static void validMesaDestino(Movimento movOrigem, Movimento_Mesa mesaOrigem, Mesa mesaDestino)
        {
            if (mesaDestino.Ide.isEmpty()) throw new ExceptionFP("Mesa inválida");
            if (movOrigem.Movimento_Mesa.Mesa.Ide.Equals(mesaDestino.Ide) || mesaOrigem.Mesa.Ide.Equals(mesaDestino.Ide)) throw new ExceptionFP("As mesas de origem e destino são as mesmas.");
        }

        /// <summary>
        /// This method manages the validation and action processing after selecting a table in a mesa selection interface, 
        /// handling different selection modes such as moving items, merging mesas, or associating mesa.
        /// It starts by checking if the selected mesa is reserved for a client, preventing usage if so.
        /// Depending on the table selection mode (moving items, merging mesas, or associating mesa), it performs different actions:
        /// - Moving items: It either prompt for the number of customers at the destination table or directly calls the procedure to move or merge items.
        /// - Merging mesas: It directly calls the procedure to move/merge items.
        /// - Associating mesa: It calls the procedure to associate the selected mesa with a movement.
        /// This ensures that proper checks and transitions are performed when selecting and modifying mesa status.
        /// </summary>
        public void validaNumPessoasParaMoverItens_JuntarMesa(Mesa mesaSelecionada)
        {
            try
            {
                // Runs before any mode, so a table reserved for someone else cannot be the target
                // of a move, merge or association.
                Movimento_MesaBLL.validMesaReservada(mesaSelecionada, this.selObject);//Valid if mesa/reservation is for customer.
                switch (selecionaMesaUI.modoSelecao)
                {
                    case MODO_SELECAO_MESA.MOVER_ITENS:

                        // Asks for the destination headcount only when the target is a real table
                        // and either headcount is mandatory and the table has no open movement, or
                        // a cover charge is active and billed per table. Otherwise items move with
                        // headcount 0.
                        if (mesaSelecionada.Tipo.Equals((Int32)Mesa.TIPO_MESA.MESA) && ((Login.get.Gourmet.ObrigaQtde_Pessoas && !MovimentoBLL.lastMovIsOpenByMesa(mesaSelecionada)) || Login.get.Gourmet.Tipo_Cobranca_Couvert.Equals((Int32)Gourmet_Config.TIPO_COBRANCA_COUVERT.PORMESA) && !Login.get.Gourmet.Produto_Couvert_Ativo.isEmpty())) principal.callInputInformaQtdePessoasParaMoverOuJuntarItens();
                        else this.callMoverOuJuntarItens();
                        break;

                    case MODO_SELECAO_MESA.MESCLAR_MESAS:

                        // A merge carries over the current headcount instead of asking for a new
                        // one.
                        this.callMoverOuJuntarItens(this.selObject.Movimento_Mesa.Qtde_Pessoas);
                        break;

                    case MODO_SELECAO_MESA.ASSOCIAR_MESA:

                        this.callAssociarMesa(this.selObject.Movimento_Mesa, mesaSelecionada);
                        break;
                }
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// This method associates the current order/table/comanda with the given mesa.
        /// 
        /// The method begins by clearing previous results to ensure a clean state before new operations. 
        /// It then attempts the association. In case of an exception during 
        /// the association process, it closes the auxiliary screens, 
        /// and shows the error as the result.
        /// </summary>
        /// <param name="movMesaAtual">Current order/table/comanda</param>
        /// <param name="mesaParaAssociar"></param>
        private void callAssociarMesa(Movimento_Mesa movMesaAtual, Mesa mesaParaAssociar)
        {
            principal.clearResult();
            try
            {
                associarMesa(movMesaAtual, mesaParaAssociar);
            }
            catch (Exception ex)
            {
                // The last flag is true only when the movement has not been saved yet, so an
                // unsaved order is closed differently.
                callCloseTelasAuxiliares(false, selObject.Ide.Equals(Guid.Empty));
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// This method facilitates the transfer of items between mesas or the merging of mesas based on the selected mode. 
        /// It primarily works by clearing any previous results, then depending on the table selection operation mode, either 
        /// moves items or merges mesas. It also includes error handling to manage exceptions during the item movement or mesa merging process.
        /// </summary>
        /// <param name="numPessoasMesaDestino"></param>
        public void callMoverOuJuntarItens(int numPessoasMesaDestino = 0)
        {
            principal.clearResult();
            try
            {
                switch (selecionaMesaUI.modoSelecao)
                {
                    case MODO_SELECAO_MESA.MOVER_ITENS:
                        moverItens(selecionaMesaUI.mesaSelecionada.Numero, numPessoasMesaDestino);
                        break;

                    case MODO_SELECAO_MESA.MESCLAR_MESAS:
                        juntarMesas(selecionaMesaUI.mesaSelecionada.Numero);
                        break;
                }
            }
            catch (Exception ex)
            {
                callCloseTelasAuxiliares(false);
                principal.setResult(ex);
            }
        }

        #endregion

        #region [ CANCELA ITEM ]

        private void validCancelaComissaoItem()
        {
            MovimentoBLL.validMovimentoEfetivadoOuMesclado(selObject, false);
            Movimento_ProdutoBLL.validItemCancelado(selMov_Prod);
            // A commission already at zero cannot be cancelled again.
            if (selMov_Prod.Comissao.Equals(0)) throw new ExceptionFP("O item já se encontra com a comissão zerada");
        }

        public void cancelaItem(Funcionario func, Tela tela)
        {
            try
            {
                // When a cancellation reason is mandatory, the reason screen takes over and the
                // item is not cancelled here.
                if (PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoItem, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                    new InputView.MotivoCancelamentoSearchUI(principal, (int)MotivoCancelamento.TIPO_CANCELAMENTO.CANCELAMENTO_ITEM, null, null, func, tela);
                else
                {
                    MovimentoBLL.cancelaItemTransaction(selObject, selMov_Prod, func, tela, true);//Cancela o item
                    //Verifica se o item deve ser impresso após o cancelamento
                    if ((Login.get.Gourmet.ImprimeCancelAuto && selMov_Prod.Impressao_Data.isNotDefaultDate()) || (MovimentoProdutoKdsBLL.modoKdsIsAtivo() && selMov_Prod.Produto.Area_Impressao__Ide.isNotEmpty())) MovimentoBLL.imprimeItemNasAreasDeImpressaAndLancaKds(selObject, selMov_Prod, TIPO_IMPRESSAO_ITEM.CANCELAMENTO, Login.get.Gourmet.AreasImpressao);
                    //Atualiza tela de lançados
                    fillItens();
                    fillValorTotalVenda();
                    // Resets the selection so later actions cannot act on the cancelled item.
                    selMov_Prod = new Movimento_Produto();//zera o produto selecionado.
                    callCloseSelectedItem();
                }
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region [ ASSOCIAR MESA ]

        /// <summary>
        /// This method update the corresponding records in the Movimento_Mesa Table, which may encompass updating connected columns like table type and table association.
        /// </summary>
        /// <param name="movMesaAtual"></param>
        /// <param name="mesaParaAssociar"></param>
        public void associarMesa(Movimento_Mesa movMesaAtual, Mesa mesaParaAssociar)
        {
            try
            {
                //Confirma a associação da comanda atual à mesa selecionada
                if (principal.callMensagemYesNo($"Deseja realmente associar a comanda atual a mesa {mesaParaAssociar.Numero}?"))
                {
                    // A newly created order has no table yet. The current table is attached before
                    // associating, so the BLL does not create another one.
                    if (movMesaAtual.Mesa.Ide.Equals(Guid.Empty)) movMesaAtual.Mesa = selMesa; //se estiver salvando um pedido recém criado, não recria outro...
                    this.selMovMesa_Associada = Movimento_MesaBLL.associarMesa(movMesaAtual, selObject.Ide, mesaParaAssociar);
                    // The association is copied onto selObject, both the object and its id, so the
                    // screen reflects it without reloading.
                    selObject.Movimento_Mesa.Mesa_Associada = this.selMovMesa_Associada;
                    selObject.Movimento_Mesa.Mesa_Associada__Ide = selObject.Movimento_Mesa.Mesa_Associada.Ide;
                    // An unsaved movement closes the screens differently depending on whether a
                    // product is already selected.
                    if (selObject.Ide.Equals(Guid.Empty) && !selProduto.Codigo.isEmpty()) this.callCloseTelasAuxiliares(false, false, true);
                    else if (selObject.Ide.Equals(Guid.Empty)) this.callCloseTelasAuxiliares(false, true);
                    else this.callCloseTelasAuxiliares(false);
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #region [ JUNTAR MESA ]

        private void validCallJuntarMesas()
        {
            // A merge needs at least one entry or exit item to move.
            if (selObject.ProdutosOnlyEntradaSaida.Count.Equals(0)) throw new ExceptionFP("É necessário ao menos um item lançado para juntar as mesas");
        }

        /// <summary>
        /// Handles the merging of mesas (mergeable tables/rooms/areas), where items from one mesa are combined into another. 
        /// This procedure involves validating the destination mesa and ensuring the user 
        /// confirms the intention to merge, updating the statuses of the involved mesas/comandas, 
        /// and removing auxiliary elements from the touch screen that were used in the merging process.
        /// </summary>
        /// <param name="numMesa">Destinty Mesa Number to be carried</param>
        public void juntarMesas(int numMesa)
        {
            try
            {
                // A zero Codigo means no authorising employee was given, so the logged-in user is
                // used.
                var func = funcLiberacao.Codigo.Equals(0) ? Login.get.User : funcLiberacao;
                var newMesaDestino = MesaBLL.@get(numMesa, true);
                validMesaDestino(selObject, selMovMesa_Associada, newMesaDestino);
                if (principal.callMensagemYesNo($"Deseja realmente transferir todos os itens para a mesa {numMesa}?"))
                {
                    var isOrder = selObject.isPedido();
                    // An unsaved movement takes the associated table's record so the merge
                    // transaction has a source table.
                    if (selObject.Ide.isEmpty()) selObject.Movimento_Mesa = selMovMesa_Associada;
                    Movimento_MesaBLL.juntarMesasTransaction(selObject, func, newMesaDestino);
                    // When cover is not charged on orders and a cover product is set, merging an
                    // order into a table adds the cover. Per-table billing asks for the headcount,
                    // any other billing adds it directly.
                    if (isOrder && Login.get.Gourmet.NaoCobrarCouvertEmPedidos && Login.get.Gourmet.Produto_Couvert_Ativo.isNotEmpty())
                    {
                        if (Login.get.Gourmet.Tipo_Cobranca_Couvert.Equals((int)Gourmet_Config.TIPO_COBRANCA_COUVERT.PORMESA))
                            principal.callInputInformaQtdePessoas(selObject.Movimento_Mesa.Qtde_Pessoas, isOrder);
                        else MovimentoBLL.addCouvertInMovimento(selObject, selTabela);
                    }
                    selMesa = newMesaDestino;
                    this.fillMesa();
                    // Clears the authorisation so it cannot be reused by the next operation.
                    funcLiberacao = new Funcionario();
                    callCloseTelasAuxiliares(false);
                    //Se movimento foi mesclado há 2 cenários a serem tratados: caso o cliente esteja tentando juntar a comanda de um pedido noutra mesa, isso já foi realizado, 
                    //mas a tela deve ser fechada, aqui precisa ser setado um valor diferente de Empty para a comanda atual selecionada pq depende desse valor aqui, por isso usei o this.Movimento pois ele já teve os dados atualizados ou o
                    //usuário chegou nesse ponto de forma natural (aberto a mesa/comanda, incluido itens e pedido de juntar a comanda/mesa origem em outra, após recarregar itens o this.Movimento foi updated , então chamar o CallVendaRapidaUI vai dar certo
                    if ((selObject.Movimento_Mesa.Movimento_Destino__Ide.isNotEmpty() || selMovMesa_Associada.StatusMesa.Equals((Int32)Movimento_Mesa.STATUS_MESA.MESCLADA))
                        | isOrder) principal.callVendaRapidaUI(newMesaDestino);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void callJuntarMesas(Funcionario f)
        {
            try
            {
                funcLiberacao = f;
                callCloseTelasAuxiliares(false);
                callOpenSelecionarMesa(MODO_SELECAO_MESA.MESCLAR_MESAS);
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Same flow as callJuntarMesas. Comandas are merged through the table-merge mode.
        /// </summary>
        public void callJuntarComandas(Funcionario f)
        {
            try
            {
                funcLiberacao = f;
                callCloseTelasAuxiliares(false);
                callOpenSelecionarMesa(MODO_SELECAO_MESA.MESCLAR_MESAS);
            }
            catch (Exception) { throw; }
        }

        #endregion

        #region [ ASSOCIAR ENTREGADOR ]

        public void callAssociarMesa(Funcionario f)
        {
            try
            {
                funcLiberacao = f;
                // Passes true as the second flag, as for an unsaved movement, before opening the
                // selection for association.
                callCloseTelasAuxiliares(false, true);
                callOpenSelecionarMesa(MODO_SELECAO_MESA.ASSOCIAR_MESA);
            }
            catch (Exception) { throw; }
        }

        public void callInformarEntregador(MODO_SELECAO_MESA modoSelecaoMesa)
        {
            callOpenSelecionarMesa(modoSelecaoMesa);
        }

        #endregion

        #region [ MOVER ITENS ]

        /// <summary>
        /// Transfers or moves items between a source mesa and a destination mesa. It validates the move operation,
        /// ensures products are transferred, and ensures that the source mmov/mesa has remaining products if fully descomposed.
        /// It updates both the database and the UI, ultimately handling cases where operations fail by resetting the state.
        /// </summary>
        /// <param name="numMesa">Destinty Mesa Number</param>
        /// <param name="numPessoasMesaDestino"></param>
        public void moverItens(int numMesa, int numPessoasMesaDestino = 0)
        {
            principal.clearResult();
            try
            {
                var func = funcLiberacao.Codigo.Equals(0) ? Login.get.User : funcLiberacao;
                var newMesaDestino = MesaBLL.@get(numMesa, true);
                validMesaDestino(selObject, selMovMesa_Associada, newMesaDestino);
                if (principal.callMensagemYesNo($"Deseja realmente mover os itens selecionados para a {newMesaDestino.getTipoMesa} {numMesa}?"))
                {
                    // Only the lines in linhasADesmembrar move. The returned movement is used to
                    // route the moved items to the destination's KDS.
                    var movDesmembrado = Movimento_MesaBLL.moverItens(selObject, func, newMesaDestino, linhasADesmembrar, numPessoasMesaDestino);
                    funcLiberacao = new Funcionario();
                    callCloseTelasAuxiliares(false);
                    MovimentoProdutoKdsBLL.desmembrarItemToMesa(newMesaDestino, linhasADesmembrar, movDesmembrado);
                    // Clears the split selection before prices and totals are recalculated, so
                    // promotions apply to what remained.
                    cancelaDesmembramentoMesa();
                    calcPromocao(null);
                    fillItens();
                    fillValorTotalVenda();
                    RecarregarItemAposDesmembrarMesa();
                }
            }
            catch (Exception)
            {
                // Reloads the item on failure too, so the screen does not keep a half-split state.
                RecarregarItemAposDesmembrarMesa();
                throw;
            }
        }

        public void callMoverItens(Funcionario f)
        {
            try
            {
                funcLiberacao = f;
                callOpenSelecionarMesa(MODO_SELECAO_MESA.MOVER_ITENS);
            }
            catch (Exception) { throw; }
        }

        private void validCallMoverItens()
        {
            // Fails when no item has a quantity to split.
            if (selObject.ProdutosOnlyEntradaSaida.All((i) => i.qtdeDesmembrado.isZero())) throw new ExceptionFP("Informe a quantidade em ao menos um item para mover para outra mesa");
            // Fails when every item was chosen and none keeps any quantity, so the source table
            // would end up empty.
            if (lstProdutosAMover.Count.Equals(selObject.ProdutosOnlyEntradaSaida.Count) && !selObject.Produtos.Exists(i => i.Qtde > i.qtdeDesmembrado)) throw new ExceptionFP("É necessário deixar ao menos um produto na mesa de origem");
        }

        private void validCallAbaterItens()
        {
            if (this.linhasADesmembrar.Count.isLessThanEqualToZero()) throw new ExceptionFP("Informe a quantidade em ao menos um item para mover para outra mesa");
        }

        #endregion

        #region [ INFORMA FRETE ]

        internal void informaValorFretePrerecebimento(decimal valorFrete)
        {
            try
            {
                // Freight goes on the split movement when there is one. The save below still uses
                // selObject.
                var mov = movimentoOrDesmembrado;
                // A zero or negative freight skips all freight steps and goes straight to
                // receiving.
                if (valorFrete > 0)
                {
                    mov.informarFrete((int)MovimentoEnumerators.TipoFreteEnumerator.EMITENTE, valorFrete);
                    mov.setarDadosDeEntregadorPelaFilial();
                    MovimentoBLL.calcFreteItens(mov);
                    MovimentoBLL.save(selObject);
                    fillItens();
                    fillValorTotalVenda();
                }
                callReceberVenda();
            }
            catch (Exception) { throw; }
        }

        #endregion

        #region [ LAY CONFERENCIA ]

        private void callLayConferenciaDeMesa()
        {
            hideAllView();
            refreshLayMesaConferenciaText();
            layMesaEmConferencia.Visibility = Visibility.Visible;
            // With comandas associated, the load-items button is hidden.
            if (selMovMesa_Associada.HasComandasAssociadas) btnCarregarItens.Visibility = Visibility.Collapsed;
            fillBotoes(COMPORTAMENTO_BOTOES.MESA_EM_CONFERENCIA);
            changeTheme(Theme.CINZA);
            setBtnConcluirRecebimentoFocus();
        }

        private void callLayMesaCancelada()
        {
            hideAllView();
            refreshLayMesaCanceladaText();
            layMesaCancelada.Visibility = Visibility.Visible;
            fillBotoes(COMPORTAMENTO_BOTOES.SOMENTE_BOTOES_SAIR);
            changeTheme(Theme.CINZA);
        }

        private void refreshLayMesaCanceladaText()
        {
            // An order has no table record, so an empty table id means "order". Any table type
            // other than comanda or table leaves the text unchanged.
            if (selObject.Movimento_Mesa.Mesa.Ide.Equals(Guid.Empty)) txtMovCancelado.Text = $"Pedido Cancelado";
            else if (selObject.Movimento_Mesa.Mesa.Tipo.Equals((Int32)Mesa.TIPO_MESA.COMANDA)) txtMovCancelado.Text = $"Comanda Cancelada";
            else if (selObject.Movimento_Mesa.Mesa.Tipo.Equals((Int32)Mesa.TIPO_MESA.MESA)) txtMovCancelado.Text = $"Mesa Cancelada";
        }

        private void refreshLayMesaConferenciaText()
        {
            if (selObject.Movimento_Mesa.Mesa.Tipo.Equals((Int32)Mesa.TIPO_MESA.COMANDA)) txtMovConferencia.Text = $"Comanda em Conferência";
            else txtMovConferencia.Text = $"Mesa em Conferência";
        }

        #endregion

        #region [ OPÇÕES MESAS ]

        public void callOpenOpcoes()
        {
            hideAllView();
            layOutrasOpcoes.Visibility = Visibility.Visible;
            txtTituloOpcoes.Visibility = Visibility.Visible;
            fillBotoes(COMPORTAMENTO_BOTOES.SOMENTE_BOTOES_SAIR);
            // The table counts as in conference if either it or its associated table is.
            bool inConference = (selObject.Movimento_Mesa.StatusMesa.Equals((Int32)Movimento_Mesa.STATUS_MESA.EM_CONFERENCIA)) || selMovMesa_Associada.StatusMesa.Equals((Int32)Movimento_Mesa.STATUS_MESA.EM_CONFERENCIA);
            opcoesView = new VendaRapidaUIOpcoesMesaView(this, inConference);
            layOutrasOpcoes.Children.Clear();
            layOutrasOpcoes.Children.Add(opcoesView);
            setOpcoesViewFocus();
        }

        /// <summary>
        /// The focus is posted through the Dispatcher so it runs after the new view is laid out.
        /// Background priority waits until higher-priority work is done.
        /// </summary>
        public void setOpcoesViewFocus(bool runOnBackground = true)
        {
            principal.runTimer();
            var priority = runOnBackground ? DispatcherPriority.Background : DispatcherPriority.Normal;
            this.Dispatcher.BeginInvoke(priority,
                                     (Action)(() =>
                                     {
                                         opcoesView.svOpcoesMesaView.Focus();
                                     }));
        }

        public void callOpenSelecionarMesa(MODO_SELECAO_MESA modo)
        {
            hideAllView();
            laySelecionarMesa.Visibility = Visibility.Visible;
            txtTituloSelecionarMesas.Visibility = Visibility.Visible;
            // A new selection view is built on every call, so the selected mode and table always
            // start fresh.
            selecionaMesaUI = new Selecionar_MesaUI(principal.vendaRapidaView, modo);
            //Configura UI
            if (modo.Equals(MODO_SELECAO_MESA.ASSOCIAR_ENTREGADOR)) fillBotoes(COMPORTAMENTO_BOTOES.SELECIONAR_ENTREGADOR);
            else if (modo.Equals(MODO_SELECAO_MESA.ASSOCIAR_ENTREGADOR_GERENCIAMENTO) || modo.Equals(MODO_SELECAO_MESA.ASSOCIAR_ENTREGADOR_PEDIDO)) fillBotoes(COMPORTAMENTO_BOTOES.SELECIONAR_ENTREGADOR_SEM_FILTROS);
            else
            {
                // The buttons depend on whether the current table, resolved through its
                // association, has comandas associated.
                var mesaAssociadaToCurrent = Movimento_MesaBLL.returnMesaIfAssociada(selMesa);
                if (mesaAssociadaToCurrent.HasComandasAssociadas) fillBotoes(COMPORTAMENTO_BOTOES.SELECIONAR_MESA_COM_COMANDAS);
                else fillBotoes(COMPORTAMENTO_BOTOES.SELECIONAR_MESA);
            }
            laySelecionarMesa.Children.Clear();
            laySelecionarMesa.Children.Add(selecionaMesaUI);
        }

        #endregion

        #region [ VALIDATION ]

        /// <summary>
        /// Checks run in order and the first failure throws. The price check can be skipped with
        /// validaValor for items that may be free.
        /// </summary>
        private void validAddProduto(Produto produto, bool validaValor = true)
        {
            if (selObject.Movimento_Mesa.StatusMesa.Equals((Int32)Movimento_Mesa.STATUS_MESA.EM_CONFERENCIA)) throw new ExceptionFP("Não é possível inluir itens em mesas em conferência");
            if (!(selObject.Operacao.Codigo > 0)) throw new ExceptionFP("Selecione uma operação");
            if (produto.Codigo.isEmpty()) throw new ExceptionFP("Selecione um produto");
            if (selTabela.Ide.isEmpty()) throw new ExceptionFP("É necessário configurar uma tabela de preço padrão");
            decimal precoFinal = App.getDecimalTextBox(produto.getPrecoTabela(selTabela).ToString());
            if (validaValor && precoFinal <= 0) throw new ExceptionFP("Preço final do produto deve ser superior a zero");
            if (selCliente.UF.isEmpty()) throw new ExceptionFP("Cliente não possui UF, portanto não é possível determinar os impostos");
            // The quantity is read from the classification view's text box, not from the product.
            if (App.getDecimalTextBox(classifcMercView.txtQtde.DisplayText) <= 0) throw new ExceptionFP("A quantidade tem que ser maior que zero");
            if (produto.Fabricado && !ProdutoComposicaoBLL.hasAnyByProduto__Codigo(produto.Ide)) throw new ExceptionFP("Não há composição para o produto selecionado. Vá até a tela de composições e efetue o cadastro");
        }

        #endregion

        #region [ FECHAR MESA ]

        /// <summary>
        /// This method manages the removal and/or closure of a mesa that has not been effectivated, either by the staff 
        /// or a supervisor. It confirms the cancellation, clears the form upon successful cancellation, or 
        /// notifies if the method call fails.
        /// </summary>
        public void fechaMesaNaoEfetivada(Funcionario f, bool ignoraConfirmacao = true, bool validCancelamentoItem = false, Entity.Tela tela = null)
        {
            if (ignoraConfirmacao || principal.callMensagemYesNo($"Deseja realmente cancelar a {selObject.Movimento_Mesa.Mesa.getTipoMesa} {selObject.Movimento_Mesa.Mesa.Numero}?"))
            {
                if (validCancelamentoItem && PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoItem, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir)) new InputView.MotivoCancelamentoSearchUI(principal, (int)MotivoCancelamento.TIPO_CANCELAMENTO.CANCELAMENTO_MESA, null, null, null, tela);
                else
                {
                    Movimento_MesaBLL.fechaMesaNaoEfetivadaTransaction(selObject, f, Login.get.Gourmet.AreasImpressao);
                    // The form is cleared only after the close transaction succeeds.
                    clearForm(true);
                }
            }
        }

        #endregion
        #endregion
    }
}
