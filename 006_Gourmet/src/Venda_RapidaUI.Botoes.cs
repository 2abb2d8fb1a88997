/*
 * Keeps the quick-sale screen's buttons, totals and product browser in step with what is selected.
 * fillBotoes first hides every button, then shows a set chosen by a COMPORTAMENTO_BOTOES value,
 * refined by the screen mode in comportamentoTela, the delivery setting, the selected client and
 * the selected object. fillBotoesParaMesaAberta chooses that value from the state of the open
 * table or ticket. fillValorTotalVenda totals the associated table's tickets, the selected orders,
 * or the single or split movement, and writes the results to the summary boxes. A chain of fill
 * methods walks the merchandise classification from class down to product, each one replacing the
 * items of the same view.
 */
using BLL;
using ConstantManager;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Util;
using Util.Extensions;

namespace Gourmet {
	/// <summary>
	/// Interaction logic for Venda_RapidaUI.xaml
	/// </summary>
	public partial class Venda_RapidaUI : UserControl {

		/// <summary>
		/// Because hideAllButtons runs first, each case lists only the buttons to show, and
		/// anything not set Visible stays hidden. The two checks after the switch run for every
		/// behaviour value.
		/// </summary>
		public void fillBotoes(COMPORTAMENTO_BOTOES comportamento) {
			hideAllButtons();

			List<int> tipos = new List<int>() { (int)Mesa.TIPO_MESA.MESA, (int)Mesa.TIPO_MESA.PEDIDO };
			Login log = Login.get;

			switch (comportamento) {

				case COMPORTAMENTO_BOTOES.SOMENTE_BOTOES_SAIR:
					btnInicio.Visibility = btnSair.Visibility = Visibility.Visible;
					break;
				case COMPORTAMENTO_BOTOES.SELECIONAR_MESA:
					btnInicio.Visibility = btnSair.Visibility = btnSelecionarComandas.Visibility = Visibility.Visible;
					break;
				// These two cases show the same buttons. They differ only in the check after the
				// switch, which also shows btnBuscarEntregador unconditionally for
				// SELECIONAR_ENTREGADOR.
				case COMPORTAMENTO_BOTOES.SELECIONAR_ENTREGADOR:
					btnInicio.Visibility = btnConfirmarEntregador.Visibility = btnPedidosDoEntregador.Visibility = btnSair.Visibility = Visibility.Visible;
					break;
				case COMPORTAMENTO_BOTOES.SELECIONAR_ENTREGADOR_SEM_FILTROS:
					btnInicio.Visibility = btnConfirmarEntregador.Visibility = btnPedidosDoEntregador.Visibility = btnSair.Visibility = Visibility.Visible;
					break;
				case COMPORTAMENTO_BOTOES.MESA_SEM_ITENS:
					btnSearchProd.Visibility = btnInicio.Visibility = btnSair.Visibility = Visibility.Visible;

					// In order mode, an empty order also offers sales search and waiting orders,
					// plus the delivery monitor when delivery is active.
					if (comportamentoTela.Equals(COMPORTAMENTO_TELA.PEDIDO)) {
						btnBuscarVendas.Visibility = btnPedidosEmEspera.Visibility = Visibility.Visible;
						if (log.Gourmet.Delivery_Ativo) btnMonitorDelivery.Visibility = Visibility.Visible;
					}

					// The client history button appears only when the selected client is not the
					// configured default client.
					if (!log.Gourmet.ClientePadrao.Equals(selCliente.Ide)) btnHistoricoPedidoCliente.Visibility = Visibility.Visible;

					break;

				// In table mode, close, split and join are offered. In order mode, receive is
				// offered, and the Delivery button only for a non-delivery object while no split
				// is in progress.
				case COMPORTAMENTO_BOTOES.MESA_COM_ITENS:

					if (comportamentoTela.Equals(COMPORTAMENTO_TELA.MESA)) {
						btnFecharMesa.Visibility = Visibility.Visible;

						btnDesmembraMesa.Visibility = Visibility.Visible;
						btnJuntarMesa.Visibility = Visibility.Visible;
					} else if (comportamentoTela.Equals(COMPORTAMENTO_TELA.PEDIDO)) {
						btnReceber.Visibility = btnBuscarVendas.Visibility = btnPedidosEmEspera.Visibility = Visibility.Visible;
						if (log.Gourmet.Delivery_Ativo) {
							btnMonitorDelivery.Visibility = Visibility.Visible;
							if (selObject.isNotDelivery() && !desmembramentoMesaAtivo) {
								btnDelivery.Visibility = Visibility.Visible;
							}
						}
					}

					if (!log.Gourmet.ClientePadrao.Equals(selCliente.Ide)) btnHistoricoPedidoCliente.Visibility = Visibility.Visible;
					if (selObject.isDelivery()) btnSelecionarEntregador.Visibility = Visibility.Visible;
					// Here setBtnVoltarVisibility decides whether Back shows. The _BTN_VOLTAR
					// variant below forces it instead.
					setBtnVoltarVisibility();
					btnImprimirConferenciaMesa.Visibility = Visibility.Visible;
					btnOpcoes.Visibility = Visibility.Visible;
					btnSearchProd.Visibility = Visibility.Visible;
					btnInicio.Visibility = Visibility.Visible;
					btnSair.Visibility = Visibility.Visible;
					break;

				// Unlike MESA_COM_ITENS, Back is always shown, and there is no waiting-orders,
				// conference-print or select-delivery-person button.
				case COMPORTAMENTO_BOTOES.MESA_COM_ITENS_BTN_VOLTAR:
					if (comportamentoTela.Equals(COMPORTAMENTO_TELA.MESA)) {
						btnFecharMesa.Visibility = Visibility.Visible;
						btnDesmembraMesa.Visibility = Visibility.Visible;
						btnJuntarMesa.Visibility = Visibility.Visible;
					} else if (comportamentoTela.Equals(COMPORTAMENTO_TELA.PEDIDO)) {
						btnReceber.Visibility = btnBuscarVendas.Visibility = Visibility.Visible;
						if (log.Gourmet.Delivery_Ativo) {
							btnMonitorDelivery.Visibility = Visibility.Visible;
							if (selObject.isNotDelivery() && !desmembramentoMesaAtivo) {
								btnDelivery.Visibility = Visibility.Visible;
							}
						}
					}
					if (!log.Gourmet.ClientePadrao.Equals(selCliente.Ide)) btnHistoricoPedidoCliente.Visibility = Visibility.Visible;

					btnVoltar.Visibility = Visibility.Visible;
					btnOpcoes.Visibility = Visibility.Visible;
					btnSearchProd.Visibility = Visibility.Visible;
					btnInicio.Visibility = Visibility.Visible;
					btnSair.Visibility = Visibility.Visible;
					break;

				case COMPORTAMENTO_BOTOES.MESA_EM_CONFERENCIA:
					btnOpcoes.Visibility = Visibility.Visible;
					// Receive is offered only when a real object is selected, meaning its Ide is
					// not Guid.Empty. Focusable is set either way.
					if (!selObject.Ide.Equals(Guid.Empty)) btnReceber.Visibility = Visibility.Visible;
					btnInicio.Visibility = Visibility.Visible;
					btnSair.Visibility = Visibility.Visible;
					btnReceber.Focusable = true;
					break;

				case COMPORTAMENTO_BOTOES.RECEBIMENTO:
					btnOpcoes.Visibility =
						btnEmitirNfce.Visibility =
						btnEmitirCfe.Visibility =
						btnCancelarTodosRecebimentos.Visibility =
						btnVoltar.Visibility =
						btnInicio.Visibility =
						btnSair.Visibility = Visibility.Visible;

					// The delivery buttons depend on movimentoOrDesmembrado being an order with no
					// split in progress. A delivery object gets select-delivery-person instead of
					// the Delivery button.
					if (Login.get.Gourmet.Delivery_Ativo) {
						btnMonitorDelivery.Visibility = Visibility.Visible;
						if (movimentoOrDesmembrado.isPedido() && !desmembramentoMesaAtivo) {
							if (selObject.isNotDelivery()) btnDelivery.Visibility = Visibility.Visible;
							else btnSelecionarEntregador.Visibility = Visibility.Visible;
						}
					}
					// verifTelaRecebimentoIsLoaded is called before recebUI.verificaSaldo, which
					// reads recebUI.
					verifTelaRecebimentoIsLoaded();
					recebUI.verificaSaldo(movimentoOrDesmembrado);
					break;

				// Split mode shows only its three buttons, not even Inicio or Sair, apart from the
				// checks after the switch.
				case COMPORTAMENTO_BOTOES.DESMEMBRAMENTO_MESA:
					btnConfDesmembrMesa.Visibility = Visibility.Visible;
					btnCancDesmembrMesa.Visibility = Visibility.Visible;
					btnMoverParaMesa.Visibility = Visibility.Visible;
					break;

				case COMPORTAMENTO_BOTOES.MOVIMENTO_EFETIVADO:
					btnInicio.Visibility =
						btnSair.Visibility =
					btnOpcoes.Visibility =
					btnEmitirNfce.Visibility =
					btnEmitirCfe.Visibility =
					btnMonitorDelivery.Visibility = Visibility.Visible;
					break;

				case COMPORTAMENTO_BOTOES.MESA_ASSOCIADA:
					btnInicio.Visibility =
					btnFecharMesa.Visibility =
					btnSair.Visibility =
					btnOpcoes.Visibility =
					btnJuntarMesa.Visibility =	Visibility.Visible;
					break;
				case COMPORTAMENTO_BOTOES.HISTORICO_PEDIDOS_CLIENTE:
					btnInicio.Visibility =
						btnSair.Visibility =
						btnImportFromHistorico.Visibility =
						btnCancelImportFromHistorico.Visibility = Visibility.Visible;
					break;

				case COMPORTAMENTO_BOTOES.PEDIDOS_EM_ESPERA:
					btnInicio.Visibility =
					btnVoltar.Visibility =
					btnSair.Visibility =
					btnPedidosEmEspera.Visibility = Visibility.Visible;
					break;
				case COMPORTAMENTO_BOTOES.LISTA_PEDIDOS_DO_ENTREGADOR:
					btnVoltar.Visibility =
						btnInicio.Visibility =
						btnSair.Visibility = Visibility.Visible;

					break;
				case COMPORTAMENTO_BOTOES.LISTA_ITENS_DO_DELIVERY:
					btnEditarPedidoDelivery.Visibility =
						btnVoltar.Visibility =
						btnInicio.Visibility =
						btnSair.Visibility = Visibility.Visible;
					break;

				case COMPORTAMENTO_BOTOES.GERENCIAR_DELIVERY:
					btnMonitorDelivery.Visibility = 
					btnImprimirConferenciaDelivery.Visibility =
						btnSendToProntoParaEntrega.Visibility =
						btnSendToSaiuParaEntrega.Visibility =
						btnSendToBaixa.Visibility =
						btnVoltar.Visibility =						
						btnInicio.Visibility =						
						btnSair.Visibility = Visibility.Visible;
					break;

				case COMPORTAMENTO_BOTOES.CHANGE_STATUS_DELIVERY:
					btnCancelarSendToStatus.Visibility =
					btnConfirmarSendToStatus.Visibility =
					btnVoltar.Visibility =
					btnInicio.Visibility =
					btnSair.Visibility = Visibility.Visible;

					break;

				case COMPORTAMENTO_BOTOES.SELECIONAR_MESA_COM_COMANDAS:
					btnInicio.Visibility = btnSair.Visibility = Visibility.Visible;
					break;
			}

			// Runs after every case, including split mode. The button appears if the object is a
			// delivery, a delivery order is loaded (pedidoDelivery.Ide not empty), or the
			// behaviour is SELECIONAR_ENTREGADOR.
			if ((selObject.isDelivery() || pedidoDelivery.Ide.isNotEmpty()) || comportamento.Equals(COMPORTAMENTO_BOTOES.SELECIONAR_ENTREGADOR))
				btnBuscarEntregador.Visibility = Visibility.Visible;

			// New order is offered when the setting allows clearing orders, except in the
			// waiting-orders view.
			if (Login.get.Gourmet.Permite_Limpar_Pedido && !comportamento.Equals(COMPORTAMENTO_BOTOES.PEDIDOS_EM_ESPERA))
				btnNovoPedido.Visibility = Visibility.Visible;
		}

        /// <summary>
        /// True for an open, not closed, ticket-type table whose product list
        /// (ProdutosOnlyEntradaSaida) is empty.
        /// </summary>
        private bool isComandaAbertaSemItens => selObject.Movimento_Mesa.getMov_Mesa_Nao_Fechada 
                                                && selObject.Movimento_Mesa.Mesa.isComanda()
                                                && !selObject.ProdutosOnlyEntradaSaida.Any();

        /// <summary>
        /// The order of checks matters. An empty open ticket gets MESA_SEM_ITENS even when its
        /// status is conference. Conference status then splits on visaoRecebimento, then efetivado
        /// is checked, and anything else counts as a table with items.
        /// </summary>
        private void fillBotoesParaMesaAberta() {
			if (isComandaAbertaSemItens) {
                fillBotoes(COMPORTAMENTO_BOTOES.MESA_SEM_ITENS);
            } else if (selObject.Movimento_Mesa.StatusMesa.Equals((int) Movimento_Mesa.STATUS_MESA.CONFERENCIA)) {
                if (visaoRecebimento()) {
					fillBotoes(COMPORTAMENTO_BOTOES.RECEBIMENTO);
				} else {
					fillBotoes(COMPORTAMENTO_BOTOES.MESA_EM_CONFERENCIA);
				}
			} else if (selObject.isEfetivado()) {
				fillBotoes(COMPORTAMENTO_BOTOES.MOVIMENTO_EFETIVADO);
			} else
				fillBotoes(COMPORTAMENTO_BOTOES.MESA_COM_ITENS);
		}

		/// <summary>
		/// The first matching source wins: the associated table's tickets, then the selected
		/// orders, then the current movement. Change is computed only for selected orders and stays
		/// 0 otherwise.
		/// </summary>
		public void fillValorTotalVenda() {

			Decimal totalProdutos = 0;
			Decimal descontosItens = 0;
			Decimal acrescimosItens = 0;
			Decimal valorFinal = 0;
			Decimal valorFrete = 0;
			Decimal pagamentos = 0;
			Decimal troco = 0;

			// Applies only when an associated movement exists and the selected table is of type
			// MESA. Each total is summed over listComandas.
			if (selMovMesa_Associada.Ide.isNotEmpty() && selMesa.Tipo.Equals((int)Mesa.TIPO_MESA.MESA)) {
				//Soma de todas as comandas dentro da mesa
				totalProdutos = listComandas.Sum(i => i.getTotalProdutoMenosComissao);
				descontosItens = listComandas.Sum(i => i.getTotalDescontoAndPromocao);
				acrescimosItens = listComandas.Sum(i => i.getTotalAcrescimos);
				valorFinal = listComandas.Sum(i => i.Total_Final);
				valorFrete = listComandas.Sum(i => i.Valor_Frete);
				pagamentos = listComandas.Sum(i => i.Recebido_Total);
			} else if (listPedidos.Any()) {
				//Soma de todos os pedidos selecionados
				totalProdutos = listPedidos.Sum(i => i.getTotalProdutoMenosComissao);
				descontosItens = listPedidos.Sum(i => i.getTotalDescontoAndPromocao);
				acrescimosItens = listPedidos.Sum(i => i.getTotalAcrescimos);
				valorFinal = listPedidos.Sum(i => i.Total_Final);
				valorFrete = listPedidos.Sum(i => i.Valor_Frete);
				pagamentos = listPedidos.Sum(i => i.Recebido_Total);
				// Change sums getValorRestanteVenda only over orders that have received something.
				// For example, remaining values of -3.50 on a paid order and 20.00 on an unpaid
				// one give troco -3.50, shown as 3.50 through Math.Abs.
				troco = listPedidos.Sum(i =>
					i.Recebido_Total.isNotZero()
						? i.getValorRestanteVenda
						: 0
				);
			} else {
				if (!desmembramentoMesaAtivo) {
					// calcTotais runs before the totals are read, so they reflect the current
					// items.
					selObject.calcTotais();

					totalProdutos = selObject.getTotalProdutoMenosComissao;
					descontosItens = selObject.getTotalDescontoAndPromocao;
					acrescimosItens = selObject.getTotalAcrescimos;
					valorFinal = selObject.Total_Final;
					valorFrete = selObject.Valor_Frete;
					pagamentos = selObject.Recebido_Total;
				} else {
					// During a split, products and discounts come from the tot*MovDesmembrado
					// fields, and the additions box shows totComissaoMovDesmembrado. The final
					// value falls back to totalMovDesmembrado when movDesmembrado.Total_Final is
					// zero.
					movDesmembrado.calcTotais();

					totalProdutos = totProdMovDesmembrado;
					descontosItens = totDescontosMovDesmembrado;
					acrescimosItens = totComissaoMovDesmembrado;
					valorFinal = (movDesmembrado.Total_Final.isZero()) ? totalMovDesmembrado : movDesmembrado.Total_Final;
					valorFrete = movDesmembrado.Valor_Frete;
					pagamentos = movDesmembrado.Recebido_Total;
				}
			}

			// "n2" gives two decimals with group separators in the current culture.
			txtTotalProdutos.Text = totalProdutos.ToString("n2");
			txtDescontos.Text = descontosItens.ToString("n2");
			txtAcrescimos.Text = acrescimosItens.ToString("n2");
			txtValorTotal.Text = valorFinal.ToString("n2");
			txtTxEntrega.Text = valorFrete.ToString("n2");
			txtPagamentos.Text = pagamentos.ToString("n2");
			txtTroco.Text = Math.Abs(troco).ToString("n2");
		}

		/// <summary>
		/// Top level of the classification browser, using the configured sectors, ordering and
		/// default price table. Every level reloads the same icClass_Mercad and collapses its
		/// scroller when the list is empty.
		/// </summary>
		private void carregaClasses() {
			lstClasse = Classificacao_MercadologicaBLL.listByClasse(Login.get.Gourmet.Setores, Login.get.Gourmet.GetOrdem, Login.get.Gourmet.TabelaPadraoObj.Ide);
			classifcMercView.icClass_Mercad.ItemsSource = lstClasse;
			classifcMercView.srvClassMercad.Visibility = lstClasse.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
		}

		private void fillClasse() {
			// Lists the subclasses under the selected class, filtered by selClassMercad, and shows
			// Back so the user can climb up again.
			lstSubclasse = Classificacao_MercadologicaBLL.listBySubClasse(selClasse.Codigo, selClassMercad.Ide, false);
			classifcMercView.icClass_Mercad.ItemsSource = lstSubclasse;
			classifcMercView.srvClassMercad.Visibility = lstSubclasse.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
			btnVoltar.Visibility = Visibility.Visible;
		}

		private void fillSubclasse() {
			// Relies on selClasse and selSubClasse being set by the earlier levels.
			lstGrupo = Classificacao_MercadologicaBLL.listByGrupo(selClasse.Codigo, selSubClasse.Codigo, selClassMercad.Ide, false);
			classifcMercView.icClass_Mercad.ItemsSource = lstGrupo;
			classifcMercView.srvClassMercad.Visibility = lstGrupo.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
		}

		private void fillGrupo() {
			// Needs selClasse, selSubClasse and selGrupo all chosen on the earlier levels.
			lstFamilia = Classificacao_MercadologicaBLL.listByFamilia(selClasse.Codigo, selSubClasse.Codigo, selGrupo.Codigo, selClassMercad.Ide, false);
			classifcMercView.icClass_Mercad.ItemsSource = lstFamilia;
			classifcMercView.srvClassMercad.Visibility = lstFamilia.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
		}

		private void fillFamilia() {
			// Last level lists products for selClassMercad, passing the default price table's Ide.
			var lst = Classificacao_MercadologicaBLL.listByProduto(selClassMercad.Ide, Login.get.Gourmet.TabelaPadraoObj.Ide, false);
			classifcMercView.icClass_Mercad.ItemsSource = lst;
			classifcMercView.srvClassMercad.Visibility = lst.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// Resets the browser to its top level with Back hidden. Any exception is handed to
		/// principal.setResult instead of propagating.
		/// </summary>
		private void visaoClasses() {
			try {

                showButtonEfetuarPagamentoForAutoatendimento();
				hideButtomVoltarClassificacaoAutoatendimento();

				carregaClasses();
				txtTitulo.Text = "Classificação Mercadológica";
				btnVoltar.Visibility = Visibility.Collapsed;

			} catch (Exception ex) {
				principal.setResult(ex);
			}
		}

		/// <summary>
		/// Refreshes the item panel after an add-on, kit or combination is added, and resets
		/// selMovProdutoAdicional to a new empty item. It then re-fills the items and picks the
		/// selection. A non-combined child given alone reselects selMov_Prod. A combined child is
		/// selected automatically. A given parent is marked. Otherwise selMov_Prod is marked.
		/// </summary>
		private void atualizaTelaAposIncluirAdicionalKitOuCombinacao(Movimento_Produto mpPai = null, Movimento_Produto mpFilho = null) {
            selectedItemUI.fillCabecalho();
			selectedItemUI.fillListAdicionais();
			selectedItemUI.selMovProdutoAdicional = new Movimento_Produto();
			fillItens();

			if (mpPai == null && mpFilho != null && ! mpFilho.Produto.Combinado)
				marcaItemComoSelecionado(selMov_Prod);

            else if (mpFilho != null && mpFilho.Produto.Combinado)
	            selecionaItemAutomaticamente(mpFilho, true);

			else if (mpPai != null)
				marcaItemComoSelecionado(mpPai);

			else 
				marcaItemComoSelecionado(selMov_Prod);

			// Totals are recomputed last, after the item list has been rebuilt.
			fillValorTotalVenda();

        }
    }
}
