/*
 * Builds the quick-sale screen's state from a table, an order id or a blank reset, and sets the
 * header, item list, totals and button visibility to match. The entry points carregaTela, fillForm
 * and clearForm share one fixed order: set selObject, then selMesa, selCliente and the sellers
 * (through callMesaAberta or callMesaFechada), then run the fillers that read those fields.
 * Delivery views keep two lists. listDeliverys holds the last server fetch, and listPedidos is the
 * filtered view of it. applyFilter decides whether a filter change needs a new fetch or only a
 * local re-filter. The remaining methods save order observations, choose a layout, and collapse
 * the buttons.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Collections.Concurrent;
using System.Windows.Media.Animation;
using Util.Extensions;
using Util.Exceptions;

namespace Gourmet
{
    public partial class Venda_RapidaUI : UserControl
    {
        private void carregaTela(Entity.Mesa mesa)
        {
            // Reset to an empty instance so that the checks below and selectLayoutToShow never see
            // the association left from a previously loaded table.
            selMovMesa_Associada = new Entity.Movimento_Mesa();

            // The flag handed on says whether the items are loaded with the order: in every mode
            // but the manual one (CARREGAR_SE_ESTIVER_ABERTA), whose load button loads them.
            bool naoCarregaProds = Entity.Login.get.Gourmet.ModoCarregamentoItem != Entity.Configs.Gourmet_Config.MODO_CARREGAR_ITENS.CARREGAR_SE_ESTIVER_ABERTA.toInt();
            // selObject comes back with an empty Ide when the table has no open order, and the
            // branch below tests for exactly that.
            selObject = BLL.MovimentoBLL.getLastByMesaOnlyIfOpen(mesa, naoCarregaProds);

            // With no open order on a real table, the table may still be associated with comandas.
            // Otherwise the order's associated-table reference is either resolved or replaced by
            // an empty Movimento_Mesa, so later reads always find an object.
            if (selObject.Ide.isEmpty() && mesa.isMesa())
            {
                selMovMesa_Associada = BLL.Movimento_MesaBLL.returnMesaIfAssociada(mesa);
                if (!selMovMesa_Associada.Ide.Equals(Guid.Empty))
                    listComandas = selMovMesa_Associada.ListaComandasAssocidas;
            }
            else if (selObject.Movimento_Mesa.Mesa_Associada__Ide.isNotEmpty())
                selObject.Movimento_Mesa.Mesa_Associada = BLL.Movimento_MesaBLL.get(selObject.Movimento_Mesa.Mesa_Associada__Ide);
            else
                selObject.Movimento_Mesa.Mesa_Associada = new Entity.Movimento_Mesa();


            // The classification view is recreated for each table load.
            classifcMercView = new ClassificacaoMercadologicaUI(this);

            // The header is chosen in priority order: an open order wins, then associated comandas
            // without an order, then the closed state, which also clears selObject.
            if (selObject.Movimento_Mesa.getMov_Mesa_Nao_Fechada)
                callMesaAberta();
            else if (selMovMesa_Associada.Ide.isNotEmpty() && selMovMesa_Associada.HasComandasAssociadas) //Não tem movimento, mas tem comandas associadas
                setupHeader(TIPO_HEADER.COMANDAS);
            else
                callMesaFechada();

            // These fillers must run after the branch above, because they read selObject, selMesa,
            // selCliente and selVendedor as just set there.
            fillItens();

            fillCabecalho();

            fillValorTotalVenda();

            // The reservation check depends on selObject.Ide. It is empty after callMesaFechada,
            // which is what enables the reserve or release buttons.
            checkReservaMesa();

            checkConfirmaChamadaGarcom();

            // Any exception from the permission check hides the receive button. The finally block
            // makes the barcode field setup run last in every case.
            try
            {
                try { BLL.PermissionValidatorBLL.valPermissaoNegativa(Entity.Tela.Nao_Permite_Recebimento); }
                catch (Exception) { btnReceber.Visibility = Visibility.Collapsed; }
            }
            finally
            {
                setTxtBarCode(false, true, true, false, true);
            }

        }

        /// <summary>
        /// The confirm-waiter-call button shows only while the table carries a waiter notification
        /// date.
        /// </summary>
        public void checkConfirmaChamadaGarcom()
        {
            btnConfirmarChamadaGarcom.Visibility = selMesa.GarcomNotificacaoData.isNotDefaultDate() ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Branches are tested in order, so a table opened without products hides both reservation
        /// buttons even if it has a reservation date. For example, a closed table with a default
        /// ReservaData shows Reserve, and one with a set date shows Release.
        /// </summary>
        public void checkReservaMesa()
        {
            if (selMesa.Ide.isNotEmpty() && (selMesa.AbertaSemProduto || isComandaAbertaSemItens))
            { //mesa ou comanda aberta mas sem itens
                btnReservarMesa.Visibility = btnLiberarReservaMesa.Visibility = Visibility.Collapsed;
                btnFecharComandaSemProduto.Visibility = Visibility.Visible;
            }
            else if (selObject.Ide.isEmpty() && selMesa.Ide.isNotEmpty() && selMesa.ReservaData.isDefaultDate())
            {//mesa fechada sem reserva a saber
                btnReservarMesa.Visibility = Visibility.Visible;
                btnLiberarReservaMesa.Visibility = Visibility.Collapsed;
            }
            else if (selObject.Ide.isEmpty() && selMesa.ReservaData.isNotDefaultDate())
            {  //mesa fechada com reserva a saber
                btnReservarMesa.Visibility = Visibility.Collapsed;
                btnLiberarReservaMesa.Visibility = Visibility.Visible;
            }
            else
                btnReservarMesa.Visibility = btnLiberarReservaMesa.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// fillForm loads a known order by id and skips the association lookup and reservation
        /// checks that carregaTela performs.
        /// </summary>
        private void fillForm(Guid ideMovimento)
        {
            selObject = BLL.MovimentoBLL.get(ideMovimento);

            classifcMercView = new ClassificacaoMercadologicaUI(this);

            // The same open-or-closed choice as carregaTela, without the comandas header case.
            if (selObject.Movimento_Mesa.getMov_Mesa_Nao_Fechada)
                callMesaAberta();
            else
                callMesaFechada();

            fillItens();

            fillCabecalho();

            fillValorTotalVenda();

            classifcMercView = new ClassificacaoMercadologicaUI(this);

            // The permission check below hides the receive button when it throws, as in
            // carregaTela.
            setColorForSangria();

            try { BLL.PermissionValidatorBLL.valPermissaoNegativa(Entity.Tela.Nao_Permite_Recebimento); }
            catch (Exception) { btnReceber.Visibility = Visibility.Collapsed; }
        }

        /// <summary>
        /// clearForm restores the login defaults for sellers and client before callMesaFechada
        /// empties selObject. The fillers then show those defaults.
        /// </summary>
        public void clearForm(bool showClassMercView = false)
        {
            App.valCurrentUserActive(); //throw error caso o Login_vendedor esteja inativo e o usuario tiver saindo da tela inicial.
            selVendedor = Entity.Login.get.Garcom;
            selVendedor2 = Entity.Login.get.Vendedor2;

            selCliente = Entity.Login.get.Gourmet.ClientePadraoObj;
            callCloseTelasAuxiliares(showClassMercView);

            callMesaFechada();

            fillItens();
            fillCabecalho();
            fillValorTotalVenda();
            checkReservaMesa();
            checkConfirmaChamadaGarcom();

            setColorForSangria();
        }

        /// <summary>
        /// The layout is chosen in priority order. Conference status on either the order or the
        /// associated table comes first, then a cancelled order, then associated comandas, then an
        /// active delivery list (in its courier mode), and finally the classification view.
        /// </summary>
        public void selectLayoutToShow()
        {
            if (selObject.Movimento_Mesa.StatusMesa.Equals(Entity.Movimento_Mesa.STATUS_MESA.CONFERENCIA.toInt())
                    || selMovMesa_Associada.StatusMesa.Equals(Entity.Movimento_Mesa.STATUS_MESA.CONFERENCIA.toInt()))
                callLayConferenciaDeMesa();
            else if (selObject.Movimento_Mesa.StatusMesa == Entity.Movimento_Mesa.STATUS_MESA.CANCELADA.toInt())
                callLayMesaCancelada();
            else if (selMovMesa_Associada.HasComandasAssociadas)
                callLayMesaAssociada();
            else if (deliveryPedidos != null)
            {
                if (selecionaMesaUI.modoSelecao.Equals(MODO_SELECAO_MESA.ASSOCIAR_ENTREGADOR_GERENCIAMENTO))
                    callInformarEntregador(MODO_SELECAO_MESA.ASSOCIAR_ENTREGADOR_GERENCIAMENTO);
                else
                    callInformarEntregador(MODO_SELECAO_MESA.ASSOCIAR_ENTREGADOR);
            }
            else
                callClassMercadUI();
        }

        #region INTERNAL_METHODS
        /// <summary>
        /// callMesaAberta copies the open order's table and client into the screen fields. The
        /// sellers are refreshed only for PEDIDO-type tables or when orders without a seller are
        /// allowed.
        /// </summary>
        private void callMesaAberta()
        {
            selMesa = selObject.Movimento_Mesa.Mesa;
            selCliente = selObject.Cli_For;
            if (selMesa.Tipo.Equals(Entity.Mesa.TIPO_MESA.PEDIDO.toInt())
                    || !Entity.Login.get.Gourmet.Nao_Permite_Pedido_Sem_Vendedor)
            {
                // If the login has no waiter, or a seller is already selected, the order's own
                // seller is used. Otherwise the logged-in waiter is used. For example, a waiter
                // login with an empty selVendedor gets the waiter.
                selVendedor = Entity.Login.get.Garcom.Ide.isEmpty() || selVendedor.Ide.isNotEmpty() ? selObject.Vendedor : Entity.Login.get.Garcom;
                selVendedor2 = BLL.FuncionarioBLL.getVendedorForComissao(selVendedor.Vendedor2Preferencial__Ide);
            }

            principal.setIconsFooter(selObject);

            // The number of people is read from movimentoOrDesmembrado rather than selObject.
            qtdePessoasNaMesa = movimentoOrDesmembrado.Movimento_Mesa.Qtde_Pessoas;
            fillBotoesParaMesaAberta();
        }

        /// <summary>
        /// callMesaFechada replaces selObject with an empty Movimento, so every later Ide check
        /// treats the screen as having no order.
        /// </summary>
        private void callMesaFechada()
        {
            selObject = new Entity.Movimento();

            fillBotoes(COMPORTAMENTO_BOTOES.MESA_SEM_ITENS);
            btnCarregarItens.Visibility = Visibility.Collapsed;

            principal.setIconsFooter(new Entity.Movimento());
        }

        private void callLayMesaAssociada()
        {
            hideAllView();
            selObject = new Entity.Movimento();

            fillBotoes(COMPORTAMENTO_BOTOES.MESA_ASSOCIADA);
            layMesaAssociada.Visibility = Visibility.Visible;
            btnCarregarItens.Visibility = Visibility.Collapsed;
            principal.setIconsFooter(new Entity.Movimento());
        }

        private void callLayPedidosEmEspera()
        {
            hideAllView();
            fillBotoes(COMPORTAMENTO_BOTOES.PEDIDOS_EM_ESPERA);
            setupHeader(TIPO_HEADER.PEDIDOS);
            layPedidosEmEspera.Visibility = Visibility.Visible;

            btnCarregarItens.Visibility = Visibility.Collapsed;

            selObject = new Entity.Movimento();
            selCliente = new Entity.Cli_For();
            principal.setIconsFooter(selObject);

            icPedidos.ItemsSource = listPedidos = BLL.MovimentoBLL.listPedidosEmEspera(Entity.Movimento_Delivery_Status.FILTRO_QUERY.TODOS_PEDIDOS);
        }

        /// <summary>
        /// updatePedidosDelivery is async void and is not awaited. The courier setup, header and
        /// footer below therefore run before the refreshed list arrives.
        /// </summary>
        private void callLayDeliveryEmAndamento()
        {
            setupHeader(TIPO_HEADER.DELIVERYS);

            btnCarregarItens.Visibility = Visibility.Collapsed;
            updatePedidosDelivery();

            callInformarEntregador(MODO_SELECAO_MESA.ASSOCIAR_ENTREGADOR);

            selObject = new Entity.Movimento();
            selCliente = new Entity.Cli_For();
            fillCabecalho();
            principal.setIconsFooter(selObject);
        }

        /// <summary>
        /// The UI filter maps to a server query: PEDIDOS_SALVOS fetches SALVOS, PEDIDOS_CANCELADOS
        /// fetches CANCELADO, and every other filter fetches PENDENTE.
        /// </summary>
        private async void updatePedidosDelivery()
        {
            Entity.Movimento_Delivery_Status.FILTRO_QUERY filterStatus = Entity.Movimento_Delivery_Status.FILTRO_QUERY.PENDENTE;

            if (filtroAtual.Equals(Entity.Movimento_Delivery_Status.FILTRO_UI.PEDIDOS_SALVOS))
                filterStatus = Entity.Movimento_Delivery_Status.FILTRO_QUERY.SALVOS;
            else if (filtroAtual.Equals(Entity.Movimento_Delivery_Status.FILTRO_UI.PEDIDOS_CANCELADOS))
                filterStatus = Entity.Movimento_Delivery_Status.FILTRO_QUERY.CANCELADO;

            var updatedList = new List<Entity.Movimento>(await BLL.MovimentoBLL.listPedidosEmEsperaAsync(false, false, filterStatus));
            // Ids ticked for delivery in the current view are collected before the list is
            // replaced. They are then re-applied to the freshly fetched objects, so a refresh
            // keeps the user's selection.
            List<Guid> alreadyMarked = listPedidos.Where(i => i.SelectedForDelivery).Select(i => i.Ide).ToList();
            updatedList.Where(i => alreadyMarked.Contains(i.Ide)).ToList().ForEach(i => i.SelectedForDelivery = true);

            listDeliverys = updatedList;
            filterList();
        }

        /// <summary>
        /// filterList rebuilds listPedidos from listDeliverys without calling the server, then
        /// recomputes the total for the new view.
        /// </summary>
        private void filterList()
        {
            switch (filtroAtual)
            {
                case Entity.Movimento_Delivery_Status.FILTRO_UI.EM_PREPARO:
                    listPedidos = listDeliverys.Where(i => i.Delivery_Status.Equals(Entity.Movimento_Delivery_Status.DELIVERY_STATUS.EM_PREPARO.toInt())).ToList();
                    break;
                case Entity.Movimento_Delivery_Status.FILTRO_UI.PRONTO_PARA_ENTREGA:
                    listPedidos = listDeliverys.Where(i => i.Delivery_Status.Equals(Entity.Movimento_Delivery_Status.DELIVERY_STATUS.PRONTO_PARA_ENTREGA.toInt())).ToList();
                    break;
                case Entity.Movimento_Delivery_Status.FILTRO_UI.SAIUU_PARA_ENTREGA:
                    listPedidos = listDeliverys.Where(i => i.Delivery_Status.Equals(Entity.Movimento_Delivery_Status.DELIVERY_STATUS.SAIUU_PARA_ENTREGA.toInt())).ToList();
                    break;
                case Entity.Movimento_Delivery_Status.FILTRO_UI.PEDIDOS_SALVOS:
                    // Saved and cancelled orders are listed newest first: the one with the highest
                    // Sequencia comes on top.
                    listPedidos = listDeliverys.Where(i => i.Delivery_Status.Equals(Entity.Movimento_Delivery_Status.DELIVERY_STATUS.SALVO.toInt())).OrderByDescending(i => i.Sequencia).ToList();
                    break;
                case Entity.Movimento_Delivery_Status.FILTRO_UI.PEDIDOS_CANCELADOS:
                    listPedidos = listDeliverys.Where(i => i.Delivery_Status.Equals(Entity.Movimento_Delivery_Status.DELIVERY_STATUS.CANCELADO.toInt())).OrderByDescending(i => i.Sequencia).ToList();
                    break;
                case Entity.Movimento_Delivery_Status.FILTRO_UI.TODOS:
                default:
                    // Only statuses in the default list are kept. OrderByDescending on a bool puts
                    // true first, so orders awaiting cancellation or confirmation, or requesting
                    // cancellation, lead, and the rest follow in ascending Sequencia.
                    listPedidos = listDeliverys.Where(i => BLL.Movimento_Delivery_StatusBLL.ListStatusDefault.Contains(i.Delivery_Status))
                        .OrderByDescending(i => i.isAguardandoCancelamento() || i.isAguardandoConfirmacao() || i.isSolicitandoCancelamento()).ThenBy(i => i.Sequencia).ToList();
                    break;
            }

            fillValorTotalVenda();
        }

        /// <summary>
        /// applyFilter stores the filter first, because both updatePedidosDelivery and filterList
        /// read filtroAtual.
        /// </summary>
        private void applyFilter(Entity.Movimento_Delivery_Status.FILTRO_UI status = Entity.Movimento_Delivery_Status.FILTRO_UI.TODOS)
        {
            filtroAtual = status;

            var statusUpdateList = new List<Entity.Movimento_Delivery_Status.FILTRO_UI>()
                { Entity.Movimento_Delivery_Status.FILTRO_UI.TODOS, Entity.Movimento_Delivery_Status.FILTRO_UI.PEDIDOS_SALVOS, Entity.Movimento_Delivery_Status.FILTRO_UI.PEDIDOS_CANCELADOS };

            if (statusUpdateList.Contains(filtroAtual))
                updatePedidosDelivery();
            else
                filterList();
        }
        #endregion

        #region FILLERS/ CLASSES_INICIO

        /// <summary>
        /// fillCliente may replace selVendedor with the client's mandatory seller and refresh the
        /// seller text itself. fillVendedor then runs once more here.
        /// </summary>
        private void fillCabecalho()
        {
            fillCliente();
            fillMesa();
            fillVendedor();
        }

        /// <summary>
        /// The displayed name and CNPJ come from movimentoOrDesmembrado when it has an Ide. The
        /// price table, mandatory seller and history button, however, are always derived from
        /// selCliente.
        /// </summary>
        public void fillCliente()
        {
            if (!movimentoOrDesmembrado.Ide.Equals(Guid.Empty))
            {
                txtCliente.Text = movimentoOrDesmembrado.Cli_For.Nome.ToUpper();
                txtCPF_CNPJ.Text = movimentoOrDesmembrado.Cli_For.CNPJ;
            }
            else
            {
                txtCliente.Text = selCliente.Nome.ToUpper();
                txtCPF_CNPJ.Text = selCliente.CNPJ;
            }

            // The client's mandatory price table wins. Without one, the configured default table
            // is used.
            if (!selCliente.Tabela_Obrigatoria.Ide.Equals(Guid.Empty))
                selTabela = selCliente.Tabela_Obrigatoria;
            else
                selTabela = Entity.Login.get.Gourmet.TabelaPadraoObj;

            if (selCliente.Vendedor_Obrigatorio.Ide.isNotEmpty())
            {
                selVendedor = selCliente.Vendedor_Obrigatorio;
                selVendedor2 = BLL.FuncionarioBLL.getVendedorForComissao(selVendedor.Vendedor2Preferencial__Ide);
                fillVendedor();
            }

            // The history button shows only outside the delivery layout, and only for a loaded
            // client that is not the configured default client.
            if (!layDeliveryPedidos.IsVisible && selCliente.Ide.isNotEmpty() && !Entity.Login.get.Gourmet.ClientePadrao.Equals(selCliente.Ide))
                btnHistoricoPedidoCliente.Visibility = Visibility.Visible;
            else
                btnHistoricoPedidoCliente.Visibility = Visibility.Collapsed;

            fillLabelCreditoCliente();
        }

        /// <summary>
        /// The credit label is collapsed first, so it stays hidden unless every condition passes
        /// and the server total is above zero. The client read here is selObject.Cli_For, not
        /// selCliente.
        /// </summary>
        private void fillLabelCreditoCliente()
        {
            lgCreditoCliente.Visibility = Visibility.Collapsed;

            if (Entity.Login.get.Gourmet.PermiteCredito && selObject.Cli_For.Ide.isNotEmpty() && !selObject.Cli_For.Ide.Equals(Entity.Login.get.Gourmet.ClientePadrao) && !selObject.Cli_For.Codigo.Equals(1))
            {
                decimal valTotalCredito = BLL.Financeiro_ContaBLL.tryGetTotalCreditoServer(selObject.Cli_For);
                if (valTotalCredito.isGreaterThanZero())
                {
                    lgCreditoCliente.Visibility = Visibility.Visible;
                    txtCreditoCliente.Text = valTotalCredito.toCurrencyString();
                }
            }
        }

        /// <summary>
        /// When a seller is mandatory and the table is not PEDIDO type, a seller with Codigo zero
        /// shows a placeholder prompt. In every other case a zero seller falls back to the
        /// logged-in waiter.
        /// </summary>
        private void fillVendedor()
        {
            if (Entity.Login.get.Gourmet.Nao_Permite_Pedido_Sem_Vendedor && !selMesa.Tipo.Equals(Entity.Mesa.TIPO_MESA.PEDIDO.toInt()))
                txtVendedor.Text = selVendedor.Codigo.isZero() ? "Insira um vendedor" : selVendedor.Nome.ToUpper();
            else
            {
                if (selVendedor.Codigo.isZero())
                    selVendedor = Entity.Login.get.Garcom;

                txtVendedor.Text = selVendedor.Nome.ToUpper();

                if (selVendedor.Vendedor2Preferencial__Ide.isNotEmpty())
                {
                    selVendedor2 = BLL.FuncionarioBLL.getVendedorForComissao(selVendedor.Vendedor2Preferencial__Ide);
                    // With a preferred second seller, the text becomes the first seller's
                    // uppercased name, then " / ", then the second seller's Apelido.
                    txtVendedor.Text += " / " + selVendedor2.Apelido;
                }
            }
        }

        /// <summary>
        /// Without a table Ide, the type and number fields keep their previous text.
        /// </summary>
        private void fillMesa()
        {
            if (selMesa.Ide.isNotEmpty())
            {
                txtTipoMesa.Text = ((Entity.Mesa.TIPO_MESA)selMesa.Tipo).toStringDescription().ToUpper();
                txtNumMesa.Text = selMesa.Numero.ToString();
            }
        }

        /// <summary>
        /// Items are ordered by Linha and then by Data_Lancamento. An empty listComandas leaves
        /// icComandas bound to whatever source it already had.
        /// </summary>
        public void fillItens()
        {
            lstMovProd = selObject.ProdutosOnlySaidaToGourmet.OrderBy(i => i.Linha).ThenBy(i => i.Data_Lancamento).ToList();
            icItens.ItemsSource = lstMovProd;

            if (listComandas.Any())
                icComandas.ItemsSource = listComandas.OrderBy(i => i.Movimento_Mesa.Mesa.Numero).ToList();
        }

        #endregion

        #region INTERACTION_WITH_OTHER_SCREENS

        /// <summary>
        /// saveObservacaoMov copies the observation typed in the input view into selObject and
        /// persists the order.
        /// </summary>
        private void saveObservacaoMov()
        {
            selObject.Observacao = principal.inputView.txtObs.DisplayText.ToString();
            BLL.MovimentoBLL.saveOnlyMovimentoWithGenSeq(selObject);
        }

        internal void fillObsMovimento()
        {
            try
            {
                saveObservacaoMov();
                changeTheme(Entity.Enumerators.Theme.NORMAL);
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// The observation is saved and the print check runs before navigating. An unknown input
        /// type therefore throws ExceptionFP after the save, and the theme is left unchanged.
        /// </summary>
        internal void saveObsPedidoAndSelectComportamento(Input_View.TIPO_INPUT tipoInput)
        {
            try
            {
                saveObservacaoMov();
                BLL.MovimentoBLL.verificaNecessidadeDeImpressaoAoSairDaMesa(selObject);

                if (tipoInput.Equals(Input_View.TIPO_INPUT.INFORMA_OBS_PEDIDO_EM_ESPERA))
                    principal.callVendaRapidaUI(COMPORTAMENTO_TELA.PEDIDOS_EM_ESPERA);
                else if (tipoInput.Equals(Input_View.TIPO_INPUT.INFORMA_OBS_PEDIDO))
                    principal.callOpenNewPedido();
                else if (tipoInput.Equals(Input_View.TIPO_INPUT.INFORMA_OBS_PEDIDO_AO_FECHAR))
                    callLoginScreen();
                else if (tipoInput.Equals(Input_View.TIPO_INPUT.INFORMA_OBS_PEDIDO_AO_RETORNAR_INICIO))
                    callVoltarPLancamento();
                else if (tipoInput.Equals(Input_View.TIPO_INPUT.INFORMA_OBS_PEDIDO_AO_BUSCAR_VENDA))
                    principal.mesaView.callBuscarVendas();
                else
                    throw new ExceptionFP("Não foi possível selecionar um comportamento.");

                changeTheme(Entity.Enumerators.Theme.NORMAL);
            }
            catch (Exception) { throw; }
        }

        #endregion INTERACTION_WITH_OTHER_SCREENS

        /// <summary>
        /// The chained assignment collapses every listed button. Views that call this must re-show
        /// their own buttons afterwards.
        /// </summary>
        private void hideAllButtons()
        {
            btnOpcoes.Visibility = btnFecharMesa.Visibility = btnReceber.Visibility = btnSearchProd.Visibility 
                = btnDesmembraMesa.Visibility = btnConfDesmembrMesa.Visibility = btnCancDesmembrMesa.Visibility
                = btnMoverParaMesa.Visibility = btnCancelarTodosRecebimentos.Visibility = btnConcluirRecebimento.Visibility
                = btnConfirmarDelivery.Visibility = btnVoltar.Visibility = btnInicio.Visibility = btnSair.Visibility = btnDelivery.Visibility = btnBuscarEntregador.Visibility = btnBuscarVendas.Visibility 
                = btnNovoPedido.Visibility = btnSelecionarComandas.Visibility = btnImportFromHistorico.Visibility = btnCancelImportFromHistorico.Visibility 
                = btnHistoricoPedidoCliente.Visibility = btnReservarMesa.Visibility = btnConfirmarChamadaGarcom.Visibility
                = btnLiberarReservaMesa.Visibility = btnPedidosEmEspera.Visibility = btnEmitirNfce.Visibility = btnEmitirCfe.Visibility = btnSelecionarEntregador.Visibility = btnPedidosDoEntregador.Visibility
                = btnConfirmarEntregador.Visibility = btnImprimirConferenciaDelivery.Visibility = btnMonitorDelivery.Visibility = btnEditarPedidoDelivery.Visibility
                = btnSendToProntoParaEntrega.Visibility = btnSendToSaiuParaEntrega.Visibility = btnSendToBaixa.Visibility = btnConfirmarSendToStatus.Visibility = btnCancelarSendToStatus.Visibility = btnImprimirConferenciaMesa.Visibility = btnJuntarMesa.Visibility = btnFecharComandaSemProduto.Visibility = Visibility.Collapsed; 
        }
    }
}
