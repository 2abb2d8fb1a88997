/*
 * Sales screen control that opens an order, a table, or an existing movement by id, and switches
 * panels, headers and self-service buttons around the movement being edited. Every constructor
 * calls iniciar first, which creates the controls, stores principal, applies the theme and loads
 * defaults, and then calls one configInicial overload. That overload sets comportamentoTela,
 * selObject and visibility, and ends with setModoAtual followed by configAutoatendimento.
 * selObject and movDesmembrado hold the movement being worked on, and desmembramentoMesaAtivo
 * chooses which one movimentoOrDesmembrado returns or replaces.
 */
using BLL;
using ConstantManager;
using DAL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using MibeVio;
using MibeVio.Comercial;
using Entity;
using Entity.Configs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Threading;
using Util;
using Util.Extensions;
using WpfKb;
using Entity.Models.View.FuncionarioViewModels;
using System.Windows.Documents.DocumentStructures;
using Util.Exceptions;
using System.Windows.Media.Media3D;

namespace Gourmet
{
    /// <summary>
    /// Interaction logic for Venda_RapidaUI.xaml
    /// </summary>
    public partial class Venda_RapidaUI : UserControl
	{
		/// <summary>
		/// Assigned in iniciar before changeTheme runs, because changeTheme forwards the theme to
		/// this object.
		/// </summary>
		public Principal principal;

		/// <summary>
		/// Movement currently shown; replaced by fillMovimento and by the movement-id
		/// configInicial, and read by configAutoatendimento for totals and the remaining value.
		/// </summary>
		public Movimento selObject = new Movimento();

		/// <summary>
		/// Target of movimentoOrDesmembrado instead of selObject while desmembramentoMesaAtivo is
		/// true.
		/// </summary>
		public Movimento movDesmembrado = new Movimento();
		public Movimento pedidoDelivery = new Movimento();

		public List<Classificacao_Mercadologica> lstClass_Mercad = new List<Classificacao_Mercadologica>();

		private Classificacao_Mercadologica selClassMercad = new Classificacao_Mercadologica();

		private List<Classificacao_MercadologicaWrapper> lstClasse = new List<Classificacao_MercadologicaWrapper>();

		private List<ProdutoWrapper> lstProdutos = new List<ProdutoWrapper>();

		private List<Classificacao_MercadologicaWrapper> lstSubclasse = new List<Classificacao_MercadologicaWrapper>();

		private List<Classificacao_MercadologicaWrapper> lstGrupo = new List<Classificacao_MercadologicaWrapper>();

		private List<Classificacao_MercadologicaWrapper> lstFamilia = new List<Classificacao_MercadologicaWrapper>();

		private List<Movimento_Produto> lstMovProd = new List<Movimento_Produto>();

		private List<Movimento_Produto> lstProdutosAMover = new List<Movimento_Produto>();

		public RecebimentoUI recebUI;

		public ClassificacaoMercadologicaUI classifcMercView;

		public Historico_Pedidos_ClienteUI historicoPedidosCliente;

		public Selecionar_MesaUI selecionaMesaUI;

		public VendaRapidaUIOpcoesMesaView opcoesView;

		public Venda_RapidaUI_SelectedItem selectedItemUI;

		public PedidosAndDeliverysUI deliveryPedidos;

		public List<Movimento> listPedidosSelecionadosForDelivery = new List<Movimento>();

		private Classe selClasse = new Classe();

		private Subclasse selSubClasse = new Subclasse();

		private Grupo selGrupo = new Grupo();

		private Familia selFamilia = new Familia();

		public Mesa selMesa = new Mesa();

		public Produto selProduto = new Produto();

		public Cli_For selCliente = new Cli_For();

		public Operacao selOperacao = new Operacao();

		public TabelaPreco selTabela = new TabelaPreco();

		public Funcionario funcLiberacao = new Funcionario();

		public Funcionario selVendedor = new Funcionario();

		public FuncionarioForComissaoViewModel selVendedor2 = new FuncionarioForComissaoViewModel();

		public Movimento_Mesa selMovMesa_Associada = new Movimento_Mesa();

		private List<Movimento> listComandas = new List<Movimento>();

		public List<Movimento> listPedidos = new List<Movimento>();

		public List<Movimento> movimentosDesefetivacao = new List<Movimento>();

		private decimal qtdeItemLancadoBackup;

		private bool callRecebimentoComandaVaziaPendente;

		private decimal qtdInformadaLancaPrimeiroItemPendente;
		private decimal valorEtiquetaLancaPrimeiroItemPendente;
		/// <summary>
		/// Decides whether movimentoOrDesmembrado reads and writes movDesmembrado or selObject.
		/// </summary>
		public bool desmembramentoMesaAtivo;

		public Movimento_Produto selMov_Prod = new Movimento_Produto();

		public List<Guid> linhasADesmembrar = new List<Guid>();

		public Entity.Tela permissaoTela;

		public int qtdePessoasNaMesa = 1;

		public bool focarQtd;

		private double rangeScroll = 120.0;

		private bool buttonResized;

		/// <summary>
		/// Brushes are built in iniciar from fixed hex strings through BrushConverter.
		/// </summary>
		private System.Windows.Media.Brush frmMarcada;

		private System.Windows.Media.Brush frmDesmarcada;

		private System.Windows.Media.Brush frmCombinacao;

		private decimal totalMovDesmembrado;

		private decimal totProdMovDesmembrado;

		private decimal totDescontosMovDesmembrado;

		private decimal totComissaoMovDesmembrado;

		/// <summary>
		/// Reset to false by each configInicial overload that opens an order, table or movement.
		/// </summary>
		public bool efetuarFechamento = false;

		public BalancaBLL balanca;

		public COMPORTAMENTO_TELA comportamentoTela;

		public ORIGEM_CANCELAMENTO_NFCE origem;

		public bool retornaTelaDelivery;

		private List<Movimento> listDeliverys = new List<Movimento>();

		private Movimento_Delivery_Status.FILTRO_UI filtroAtual = Movimento_Delivery_Status.FILTRO_UI.TODOS;

		public DELIVERY_CHANGE_STATUS statusChange = DELIVERY_CHANGE_STATUS.NONE;

		public DispatcherTimer timer;

		/// <summary>
		/// comportamento is stored before configInicial because that overload branches on it; the
		/// delivery management layout opens only when callDeliveryIfModoFull is true and the stored
		/// delivery setting equals FULL as an int.
		/// </summary>
		public Venda_RapidaUI(Principal principal, COMPORTAMENTO_TELA comportamento = COMPORTAMENTO_TELA.PEDIDO, bool callDeliveryIfModoFull = false)
		{
			comportamentoTela = comportamento;
			iniciar(principal);
			configInicial();
			if (callDeliveryIfModoFull && Login.get.Gourmet.ComportamentoGerenciarDelivery.Equals(Gourmet_Config.COMPORTAMENTO_GERENCIAR_DELIVERY.FULL.toInt()))
			{
				callLayGerenciarDelivery(Entity.Delivery.TIPO_GERENCIAR.DELIVERY, new Funcionario());
			}
		}

		/// <summary>
		/// comportamentoTela is left at its default here until configInicial(mesa) sets it to MESA.
		/// </summary>
		public Venda_RapidaUI(Principal principal, Mesa mesa)
		{
			iniciar(principal);
			configInicial(mesa);
		}

		/// <summary>
		/// comportamentoTela is not passed in; configInicial derives it from the loaded movement.
		/// </summary>
		public Venda_RapidaUI(Principal principal, Guid ideMovimento, bool retornaParaDelivery, bool openRecebimento)
		{
			iniciar(principal);
			configInicial(ideMovimento, retornaParaDelivery, openRecebimento);
		}

		/// <summary>
		/// Same path as the first constructor with PEDIDO and without the delivery check.
		/// </summary>
		public Venda_RapidaUI(Principal principal)
		{
			comportamentoTela = COMPORTAMENTO_TELA.PEDIDO;
			iniciar(principal);
			configInicial();
		}

		/// <summary>
		/// Shared setup that every constructor runs before configInicial.
		/// </summary>
		private void iniciar(Principal principal)
		{
			// Must come first, since the lines below use named controls such as icItens and
			// lblPartnerNome.
			InitializeComponent();
			App.valCurrentUserActive();
			// handledEventsToo makes btnMov_Prod_Click run even when an element inside the item
			// list has already marked the mouse-up event as handled.
			icItens.AddHandler(UIElement.MouseLeftButtonUpEvent, new RoutedEventHandler(btnMov_Prod_Click), handledEventsToo: true);
			principal.clearResult();
			// Set before changeTheme, which calls principal.changeTheme through this field.
			this.principal = principal;
			principal.configHeaderViews(lblPartnerTelefone, lblPartnerNome);
			changeTheme(Entity.Enumerators.Theme.DARK_THEME);
			frmDesmarcada = (SolidColorBrush)new BrushConverter().ConvertFromString("#FFFEE529");
			frmMarcada = (SolidColorBrush)new BrushConverter().ConvertFromString("#008542");
			frmCombinacao = (SolidColorBrush)new BrushConverter().ConvertFromString("#fdc82f");
			carregaObjetosPadrao();
			// The timer is configured only when clearing is allowed and the interval is non-zero.
			if (Login.get.Gourmet.Permite_Limpar_Pedido && Login.get.Gourmet.Intervalo_Em_Minutos_Para_Limpar.isNotZero())
			{
				principal.configTimer();
			}
			setColorForSangria();
		}

		public void configInicial(Mesa mesa)
		{
			try
			{
				carregaObjetosPadrao();
				// The load-items button is visible only when ModoCarregamentoItem equals 2.
				btnCarregarItens.Visibility = ((!Login.get.Gourmet.ModoCarregamentoItem.Equals(2)) ? Visibility.Collapsed : Visibility.Visible);
				comportamentoTela = COMPORTAMENTO_TELA.MESA;
				selMesa = mesa;
				carregaTela(selMesa);
				// The classes view is shown only when selMovMesa_Associada has no associated
				// comandas.
				if (!selMovMesa_Associada.HasComandasAssociadas)
				{
					visaoClasses();
				}
				selectLayoutToShow();
				efetuarFechamento = false;
				layNumeroMesa.Visibility = Visibility.Visible;
				// The current mode is set before configAutoatendimento, which reads
				// isModoAutoatendimento.
				Login.get.Gourmet.setModoAtual();
				configAutoatendimento(Login.get.Gourmet.isModoAutoatendimento());
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Routes reads and writes by desmembramentoMesaAtivo; with the flag true, assigning here
		/// replaces movDesmembrado and leaves selObject untouched.
		/// </summary>
		public Movimento movimentoOrDesmembrado
		{
			get
			{
				if (!desmembramentoMesaAtivo)
				{
					return selObject;
				}
				return movDesmembrado;
			}
			set
			{
				if (desmembramentoMesaAtivo)
				{
					movDesmembrado = value;
				}
				else
				{
					selObject = value;
				}
			}
		}

		/// <summary>
		/// Collapses all three groups, then shows either the default item group or the
		/// multi-selection group together with the change group.
		/// </summary>
		public void toggleLayForTipoSelecao(bool isSelecaoMultipla)
		{
			lgItensDefault.Visibility = (lgSelecaoMultipla.Visibility = (lgTroco.Visibility = Visibility.Collapsed));
			if (!isSelecaoMultipla)
			{
				lgItensDefault.Visibility = Visibility.Visible;
			}
			else
			{
				lgTroco.Visibility = (lgSelecaoMultipla.Visibility = Visibility.Visible);
			}
			// Example: single selection with no selected deliveries clears the screen with an
			// empty movement, while single selection with two selected keeps the current movement.
			if (isSelecaoMultipla || listPedidosSelecionadosForDelivery.Count.isZero())
			{
				fillMovimento(new Movimento());
			}
			// listPedidos becomes the same list instance, so later additions to either list show
			// in both.
			listPedidos = listPedidosSelecionadosForDelivery;
			fillValorTotalVenda();
		}

		/// <summary>
		/// Hides every header first, so a value outside the three handled ones leaves all headers
		/// collapsed.
		/// </summary>
		private void setupHeader(TIPO_HEADER tipoHeader)
		{
			hideAllHeaders();
			if (tipoHeader.Equals(TIPO_HEADER.COMANDAS))
			{
				srvComandas.Visibility = (headerComandas.Visibility = Visibility.Visible);
			}
			else if (tipoHeader.Equals(TIPO_HEADER.ITENS))
			{
				srvItens.Visibility = (headerItens.Visibility = Visibility.Visible);
			}
			else if (tipoHeader.Equals(TIPO_HEADER.PEDIDOS))
			{
				srvPedidos.Visibility = (headerPedidos.Visibility = Visibility.Visible);
			}
		}

		private void hideAllHeaders()
		{
			srvItens.Visibility = (headerItens.Visibility = (srvComandas.Visibility = (headerComandas.Visibility = (srvPedidos.Visibility = (headerPedidos.Visibility = Visibility.Collapsed)))));
		}

		public void configInicial()
		{
			try
			{
				btnCarregarItens.Visibility = Visibility.Collapsed;
				selMesa = new Mesa();
				classifcMercView = new ClassificacaoMercadologicaUI(this);
				List<COMPORTAMENTO_TELA> list = new List<COMPORTAMENTO_TELA>
				{
					COMPORTAMENTO_TELA.PEDIDOS_EM_ESPERA,
					COMPORTAMENTO_TELA.DELIVERYS_EM_ANDAMENTO
				};
				// Only PEDIDO, PEDIDOS_EM_ESPERA and DELIVERYS_EM_ANDAMENTO are handled; for
				// example, MESA passed to the first constructor reaches the ExceptionFP below.
				if (comportamentoTela.Equals(COMPORTAMENTO_TELA.PEDIDO))
				{
					callMesaFechada();
					callClassMercadUI(showClassMercView: false);
					visaoClasses();
					efetuarFechamento = false;
					icItens.ItemsSource = null;
				}
				else if (comportamentoTela.Equals(COMPORTAMENTO_TELA.PEDIDOS_EM_ESPERA))
				{
					callLayPedidosEmEspera();
				}
				else
				{
					if (!comportamentoTela.Equals(COMPORTAMENTO_TELA.DELIVERYS_EM_ANDAMENTO))
					{
						throw new ExceptionFP("Não foi possível identificar o comportamento da tela.");
					}
					callLayDeliveryEmAndamento();
				}
				fillValorTotalVenda();
				fillCabecalho();
				layNumeroMesa.Visibility = Visibility.Collapsed;
				// The barcode field is cleared and focus is not placed on quantity.
				setTxtBarCode(focarQtd: false, clearField: true);
				Login.get.Gourmet.setModoAtual();
				configAutoatendimento(Login.get.Gourmet.isModoAutoatendimento());
			}
			catch
			{
				throw;
			}
		}

		public void hideVoltarItensAutoatendimento()
		{
			btnVoltarRecebimentoAutoatendimento.Visibility = Visibility.Collapsed;
		}

		public void showButtonEfetuarPagamentoForAutoatendimento()
		{
			// List.Equals compares references, so flag is true only while the classification view
			// shows the lstClasse instance itself; a null ItemsSource gives false.
			bool flag = classifcMercView.icClass_Mercad.ItemsSource?.Equals(lstClasse) ?? false;
			bool visible = selObject.ProdutosOnlyEntradaSaida.isNotEmpty();
			// Cancel appears only at the class level with products and outside the receiving view,
			// and receiving is hidden whenever the selected-item panel is visible.
			btnCancelarPedido.Visibility = (flag && visible && !visaoRecebimento()).toVisibility();
			btnVoltarClassificacaoAutoatendimento.Visibility = (!flag && !visaoRecebimento()).toVisibility();
			btnRecebimentoAutoatendimento.Visibility = visible.toVisibility();
			btnFecharSelectedItem.Visibility = (selectedItemUI == null) ? Visibility.Collapsed : selectedItemUI.Visibility.isVisible().toVisibility();
			if (btnFecharSelectedItem.Visibility.isVisible())
			{
				btnRecebimentoAutoatendimento.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// forceEnable is passed to setModoAutoatendimento, and every visibility below reads the
		/// mode it leaves.
		/// </summary>
		public void configAutoatendimento(bool forceEnable = false)
		{
			Login.get.Gourmet.setModoAutoatendimento(forceEnable);
			lycBarraInferiorAutoatendimento.Visibility = (lycBarraSuperiorAutoatendimento.Visibility = Login.get.Gourmet.isModoAutoatendimento().toVisibility());
			showCarrinhoVazioAutoatendimento();
			lycBarraInferiorGourmet.Visibility = Login.get.Gourmet.isModoGourmet().toVisibility();
			btnAtivarAutoatendimento.Visibility = Login.get.Gourmet.isModoAutoatendimento().toVisibility();
			// Example: Total_Final 50 with 20 remaining shows receiving and cancel; with 0
			// remaining it shows new order instead; Total_Final 0 shows only the empty-cart
			// button.
			btnCarrinhoVazio.Visibility = (Login.get.Gourmet.isModoAutoatendimento() && selObject.Total_Final.isZero()).toVisibility();
			btnRecebimentoAutoatendimento.Visibility = (Login.get.Gourmet.isModoAutoatendimento() && selObject.Total_Final.isNotZero() && selObject.getValorRestanteVenda.isGreaterThanZero()).toVisibility();
			btnNovoPedidoAutoatendimento.Visibility = (Login.get.Gourmet.isModoAutoatendimento() && selObject.Total_Final.isNotZero() && selObject.getValorRestanteVenda.isLessThanEqualToZero()).toVisibility();
			btnCancelarPedido.Visibility = (Login.get.Gourmet.isModoAutoatendimento() && selObject.Total_Final.isNotZero() && selObject.getValorRestanteVenda.isGreaterThanZero()).toVisibility();
			selectedItemUI?.showButtonsParaAutoatendimento();
		}

		public void configInicial(Guid ideMovimento, bool retornaParaDelivery, bool openRecebimento)
		{
			try
			{
				efetuarFechamento = false;
				retornaTelaDelivery = retornaParaDelivery;
				// true when ModoCarregamentoItem is not 2, and it is passed to the loader; the
				// same condition collapses btnCarregarItens.
				bool temp = !Login.get.Gourmet.ModoCarregamentoItem.Equals(2);
				selObject = MovimentoBLL.getMovimentoLightToGourmet(ideMovimento, temp);
				btnCarregarItens.Visibility = ((!Login.get.Gourmet.ModoCarregamentoItem.Equals(2)) ? Visibility.Collapsed : Visibility.Visible);
				// An empty Ide on the returned movement is treated as not found.
				if (selObject.Ide.Equals(Guid.Empty))
				{
					throw new ExceptionFP("Movimento não encontrado");
				}
				// MESA when the movement's table has a non-empty Ide, otherwise PEDIDO.
				comportamentoTela = ((!selObject.Movimento_Mesa.Mesa.Ide.Equals(Guid.Empty)) ? COMPORTAMENTO_TELA.MESA : COMPORTAMENTO_TELA.PEDIDO);
				// Orders without a table and with zero people get one person.
				if (comportamentoTela.Equals(COMPORTAMENTO_TELA.PEDIDO) && selObject.Movimento_Mesa.Qtde_Pessoas.isZero())
				{
					selObject.Movimento_Mesa.Qtde_Pessoas = 1;
				}
				classifcMercView = new ClassificacaoMercadologicaUI(this);
				visaoClasses();
				callMesaAberta();
				fillItens();
				fillCabecalho();
				fillVendedor();
				fillValorTotalVenda();
				checkReservaMesa();
				// Receiving opens when requested, already effected in the database, or merged, but
				// only if the operation is Financeiro; openRecebimento true with a non-financial
				// operation still goes to selectLayoutToShow.
				if ((openRecebimento || MovimentoBLL.isEfetivadoDb(selObject.Ide) || MovimentoBLL.isMesclado(selObject.Ide)) && selObject.Operacao.Financeiro)
				{
					callMesaEfetivada();
				}
				else
				{
					selectLayoutToShow();
				}
				// Movements without a table hide the table number.
				if (selObject.Movimento_Mesa.Mesa.Ide.Equals(Guid.Empty))
				{
					layNumeroMesa.Visibility = Visibility.Collapsed;
				}
				setTxtBarCode(focarQtd: false, clearField: true);
				Login.get.Gourmet.setModoAtual();
				configAutoatendimento(Login.get.Gourmet.isModoAutoatendimento());
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Replaces selObject and refreshes items, header, totals and footer icons from it; the
		/// courier button is visible only for delivery movements.
		/// </summary>
		public void fillMovimento(Movimento mov)
		{
			try
			{
				selObject = mov;
				btnCarregarItens.Visibility = Visibility.Collapsed;
				btnBuscarEntregador.Visibility = (mov.isDelivery() ? Visibility.Visible : Visibility.Collapsed);
				fillItens();
				fillCabecalho();
				fillValorTotalVenda();
				principal.setIconsFooter(selObject);
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Opens receiving first, then switches the buttons to the effected state.
		/// </summary>
		private void callMesaEfetivada()
		{
			callRecebimentoUI();
			fillBotoes(COMPORTAMENTO_BOTOES.MOVIMENTO_EFETIVADO);
		}

		/// <summary>
		/// Rebuilds the merged dictionaries with the default styles first and the theme file
		/// second, so theme keys override default keys with the same name, then forwards the theme
		/// to principal.
		/// </summary>
		public void changeTheme(Entity.Enumerators.Theme theme)
		{
			System.Windows.ResourceDictionary item = new System.Windows.ResourceDictionary
			{
				Source = new Uri("pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml", UriKind.RelativeOrAbsolute)
			};
			string uriString = "pack://application:,,,/Gourmet;component/Resources/styles/" + CommonVr.getThemeFileName(theme);
			System.Windows.ResourceDictionary item2 = new System.Windows.ResourceDictionary
			{
				Source = new Uri(uriString, UriKind.RelativeOrAbsolute)
			};
			base.Resources.MergedDictionaries.Clear();
			base.Resources.MergedDictionaries.Add(item);
			base.Resources.MergedDictionaries.Add(item2);
			principal.changeTheme(theme);
		}
	}
}
