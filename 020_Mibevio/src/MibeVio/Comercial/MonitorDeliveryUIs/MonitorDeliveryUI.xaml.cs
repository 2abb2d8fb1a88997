/*
 * Shows delivery orders as selectable tiles and moves them through their delivery statuses:
 * confirming, preparing, dispatching with a courier, settling, cancelling and printing.
 * updatePedidosDeliveryAsync fetches the orders into listDeliverys and carries the selection flags
 * over by Ide. It refreshes the counters on the ribbon buttons, and filterList then projects that
 * list into icPedidos through the status filter and the search filters. Clicking a tile toggles
 * Movimento.SelectedForDelivery and listPedidosSelecionadosForDelivery, which each action hands to
 * the BLL; after a successful action clearSelectionAndUpdatePedidosAsync resets the selection and
 * reloads. One DispatcherTimer refreshes at the configured interval and a second checks every five
 * seconds for orders that should sound an alarm. The monitor is placed beside a principal window,
 * and several actions call methods on that window by name.
 */
using BLL;
using Entity;
using MibeVio.Comercial.SaidaUIs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Entity.Configs;
using Entity.Enumerators;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using BLL.Tef;
using Util.Exceptions;
using static Entity.Mesa;
using Util.Extensions;
using static Entity.Movimento_Delivery_Status;
using static MibeVio.Comercial.MonitorDeliveryUIs.MonitorDeliveryUI;

namespace MibeVio.Comercial.MonitorDeliveryUIs
{
    /// <summary>
    /// Interaction logic for MonitorDeliveryUI.xaml
    /// </summary>
    public partial class MonitorDeliveryUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Selects what setupWindowAsync shows: the order tiles with their ribbon pages, or the
        /// courier tiles with the courier page.
        /// </summary>
        enum TIPO_TELA { DELIVERY, ENTREGADOR }
        /// <summary>
        /// Courier panel mode; updateEntregadoresAsync passes RESUMO to MesaBLL as a true flag, and
        /// LISTAGEM as false.
        /// </summary>
        enum TIPO_TELA_ENTREGADOR { LISTAGEM, RESUMO }

        /// <summary>
        /// The marked pair is painted by select and the unmarked pair by deselect; all four are set
        /// in initializeWindow, so painting a tile before that would assign null brushes.
        /// </summary>
        private System.Windows.Media.Brush bgMarcado;
        private System.Windows.Media.Brush bgDesmarcado;
        private System.Windows.Media.Brush fgDesmarcado;
        private System.Windows.Media.Brush fgMarcado;

        /// <summary>
        /// Last fetched order list; each reload replaces it as a whole rather than editing it, and
        /// filterList, the counters, the courier settlement and the alarm check all read from it.
        /// </summary>
        public List<Movimento> listDeliverys = new List<Movimento>();
        /// <summary>
        /// Orders the user has picked; selectPedido keeps it in step with each order's
        /// SelectedForDelivery flag, and every reload rebuilds it from those flags.
        /// </summary>
        private List<Movimento> listPedidosSelecionadosForDelivery = new List<Movimento>();
        /// <summary>
        /// Loaded in initializeWindow and replaced by the configuration dialog; IntervaloSegundos
        /// is read only when configTimer builds the refresh timer.
        /// </summary>
        private Entity.Configs.MonitorDeliveryConfig config = new Entity.Configs.MonitorDeliveryConfig();
        /// <summary>
        /// Courier chosen on the courier panel; a Funcionario with an empty Ide means none is
        /// chosen.
        /// </summary>
        private Funcionario selEntregador = new Funcionario();
        /// <summary>
        /// Search filters set by the search dialog; an empty Ide or a zero code means filterList
        /// does not filter on that field.
        /// </summary>
        private Funcionario selVendedor = new Funcionario();
        private Operacao selOperacao = new Operacao();
        private int codigoSequencia = 0;
        /// <summary>
        /// Active status filter; updatePedidosDeliveryAsync also reads it to decide which query to
        /// run, so it must be set before a fetch.
        /// </summary>
        private FILTRO_UI filtroAtual = FILTRO_UI.TODOS;
        public System.Windows.Threading.DispatcherTimer timer;
        public System.Windows.Threading.DispatcherTimer timerPendentes;

        private TIPO_TELA_ENTREGADOR tipoTelaEntregador = TIPO_TELA_ENTREGADOR.LISTAGEM;
        /// <summary>
        /// Integer delivery status codes compared with Movimento.Delivery_Status; any loaded order
        /// in one of these statuses makes checkAnyPedidoPendente play the alarm.
        /// </summary>
        private List<int> statusPendentes = new List<int>() {
            DELIVERY_STATUS.ENVIADO_IFOOD.toInt(),
            DELIVERY_STATUS.SOLICITADO_CANCELAMENTO_IFOOD.toInt()
        };
        /// <summary>
        /// Window the monitor sits beside: its size and position drive placement, and methods such
        /// as fillMovimento, modoContingencia and isValidChangeStatusDelivery are invoked on it by
        /// name.
        /// </summary>
        private System.Windows.Window principal;

        /// <summary>
        /// initializeWindow runs first because it builds the XAML controls and loads config and the
        /// brushes that the later steps use. configTimer reads config.IntervaloSegundos, so it
        /// comes after that load. On any exception the window is closed and the error rethrown to
        /// the caller.
        /// </summary>
        public MonitorDeliveryUI(System.Windows.Window window)
        {
            try
            {
                this.principal = window;
                initializeWindow();
                // reloadPedidosAsync is async void, so the constructor goes on to set up the panel
                // and timers while the first fetch is still running.
                reloadPedidosAsync();
                setupWindowAsync();
                configTimer();
                configCheckPendentesTimer();
            }
            catch
            {
                this.Close();
                throw;
            }
        }

        #region [ ... SCREEN METHODS ... ]

        public void Dispose()
        {
        }
        /// <summary>
        /// Three placements. In expanded mode the principal and the monitor are centred together
        /// and the monitor goes to the principal's right. With no PDV or Gourmet configuration, and
        /// when both fit, the monitor sits to the principal's right. Otherwise it sits flush
        /// against the right screen edge. Example with a 1920 screen, a 1200-wide principal and a
        /// 400-wide monitor: expanded mode gives principal.Left = (1920 - 1600) / 2 = 160, and the
        /// monitor goes at 160 + 1200 = 1360; the fallback case gives 1920 - 400 = 1520.
        /// </summary>
        private void setWindowPosition()
        {
            System.Windows.Forms.Screen screenName = System.Windows.Forms.Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(principal).Handle);
            // On a secondary screen the width is taken as the whole virtual width.
            double screenWidth = screenName.Primary ? SystemParameters.PrimaryScreenWidth : SystemParameters.VirtualScreenWidth;
            // ActualWidth is the principal's rendered width, while the vertical centring below
            // uses its Height property.
            double windowWidth = principal.ActualWidth;
            double userWidth = this.Width;

            // Verifica se o PDV ou Gourmet estão em modo de abertura expandido
            bool isExpandedModeActive = Login.get.PDV?.Modo_AberturaPDV.Equals(Entity.Configs.Venda_Rapida_PDV_Config.MODO_ABERTURA.Expandido.toInt()) == true ||
                                        Login.get.Gourmet?.Modo_AberturaGourmet.Equals(Gourmet_Config.MODO_ABERTURA.Expandido.toInt()) == true;

            double windowLeft;

            if (isExpandedModeActive)
            {
                // Centraliza horizontalmente quando o modo de abertura expandido está ativo
                double screenLeft = (screenWidth - (windowWidth + userWidth)) / 2;
                double screenTop = ((screenName.Primary ? SystemParameters.PrimaryScreenHeight : SystemParameters.VirtualScreenHeight) - principal.Height) / 2;
                principal.Left = screenLeft;
                principal.Top = screenTop;

                // Ajusta a posição esquerda para alinhar com a janela principal
                windowLeft = principal.GetPosition().X + windowWidth;
            }
            else if (Login.get.PDV == null && Login.get.Gourmet == null && (windowWidth + userWidth) < screenWidth)
            {
              // Ajusta a posição da janela se houver espaço suficiente à direita
                windowLeft = windowWidth + principal.GetPosition().X;

                // Example: principal at X = 500 on a 1920 screen gives windowLeft 1700, and 1700 +
                // 400 overflows, so the principal moves to the left edge and the monitor lands at
                // 0 + 1200.
                if ((windowLeft + userWidth) > screenWidth)
                {
                    principal.Left = 0;
                    windowLeft = windowWidth + principal.GetPosition().X;
                }
            }
            else
            {
                windowLeft = screenWidth - userWidth;
            }
            // The monitor takes the principal's height and top edge so the two line up side by
            // side.
            this.Height = principal.ActualHeight;
            this.Left = windowLeft;
            this.Top = principal.GetPosition().Y;
        }
        /// <summary>
        /// Called when the monitor closes; only in expanded mode is the principal re-centred on its
        /// own, without room reserved for the monitor. Here a secondary screen's width is primary
        /// plus virtual width, e.g. 1920 + 3840 = 5760, so a 1200-wide principal lands at (5760 -
        /// 1200) / 2 = 2280.
        /// </summary>
        private void setWindowPrincipalToCenter()
        {
            System.Windows.Forms.Screen screenName = System.Windows.Forms.Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(principal).Handle);
            double screenWidth = screenName.Primary ? SystemParameters.PrimaryScreenWidth : SystemParameters.PrimaryScreenWidth + SystemParameters.VirtualScreenWidth;
            var windowWidth = principal.Width;

            if (Login.get.PDV?.Modo_AberturaPDV.Equals(Venda_Rapida_PDV_Config.MODO_ABERTURA.Expandido.toInt()) == true || Login.get.Gourmet?.Modo_AberturaGourmet.Equals(Gourmet_Config.MODO_ABERTURA.Expandido.toInt()) == true)
            {// Deslocar janela caso esteja em modo expandido
                double windowLeft = (screenWidth - (windowWidth)) / 2;
                double windowTop = ((screenName.Primary ? SystemParameters.PrimaryScreenHeight : SystemParameters.VirtualScreenHeight) - principal.Height) / 2;
                principal.Left = windowLeft;
                principal.Top = windowTop;
            }
        }

        /// <summary>
        /// Replaces the window used for positioning, for the by-name calls and as the owner of the
        /// ticket printer dialog.
        /// </summary>
        public void changePrincipalWindow(Window window)
        {
            principal = window;
        }
        /// <summary>
        /// Builds the controls, applies the user's DevExpress theme and positions the window before
        /// loading config and tile colours. An unparseable colour string makes BrushConverter
        /// throw, which the constructor turns into closing and rethrowing.
        /// </summary>
        private void initializeWindow()
        {
            this.InitializeComponent();
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            setWindowPosition();
            tipoTelaEntregador = TIPO_TELA_ENTREGADOR.LISTAGEM;
            // The wait indicator stays on until the first fetch's finally block hides it.
            waitIndicator.DeferedVisibility = true;
            config = BLL.Configs.MonitorDeliveryConfigBLL.get();
            bgDesmarcado = (System.Windows.Media.SolidColorBrush)(new System.Windows.Media.BrushConverter().ConvertFromString(Login.get.User.getTileBackgroundColor));
            fgDesmarcado = (System.Windows.Media.SolidColorBrush)(new System.Windows.Media.BrushConverter().ConvertFromString(Login.get.User.getTileForegroundColor));
            // Marked tiles use a fixed colour pair, while unmarked tiles follow the user's tile
            // settings.
            bgMarcado = (System.Windows.Media.SolidColorBrush)(new System.Windows.Media.BrushConverter().ConvertFromString("#1b4479"));
            fgMarcado = (System.Windows.Media.SolidColorBrush)(new System.Windows.Media.BrushConverter().ConvertFromString("#FFFFFF"));
        }
        /// <summary>
        /// Applies the status filter first, then narrows by operation, seller and sequence; all
        /// active filters must match. Example for the default view: order 5 awaiting confirmation
        /// and order 2 in preparation come out 5 then 2, because orders that need action sort first
        /// (true before false) and sequence only orders within each group. Finished and cancelled
        /// views show the highest sequence first.
        /// </summary>
        private void filterList()
        {
            IEnumerable<Movimento> listFilter;
            switch (filtroAtual)
            {
                case FILTRO_UI.EM_ANDAMENTO:
                    listFilter = listDeliverys.Where(i => i.isPreparacao());
                    break;
                case FILTRO_UI.PRONTOS:
                    listFilter = listDeliverys.Where(i => i.isProntoPraEntrega() || i.isAguardandoRetirada());
                    break;
                case FILTRO_UI.EM_ENTREGA:
                    listFilter = listDeliverys.Where(i => i.isSaiuPraEntrega());
                    break;
                case FILTRO_UI.FINALIZADOS:
                    listFilter = listDeliverys.Where(i => i.isBaixado()).OrderByDescending(i => i.Sequencia);
                    break;
                case FILTRO_UI.CANCELADOS:
                    listFilter = listDeliverys.Where(i => i.isCancelado()).OrderByDescending(i => i.Sequencia);
                    break;
                case FILTRO_UI.AGUARDANDO_CONFIRMACAO:
                    listFilter = listDeliverys.Where(i => i.isAguardandoConfirmacao());
                    break;
                case FILTRO_UI.AGUARDANDO_CANCELAMENTO:
                    listFilter = listDeliverys.Where(i => i.isAguardandoCancelamento() || i.isSolicitandoCancelamento());
                    break;
                default:
                    listFilter = listDeliverys.Where(i => BLL.Movimento_Delivery_StatusBLL.ListStatusDefault.Contains(i.Delivery_Status))
                                              .OrderByDescending(i => i.isAguardandoCancelamento() || i.isAguardandoConfirmacao() || i.isSolicitandoCancelamento())
                                              .ThenBy(i => i.Sequencia);
                    break;
            }

            if (selOperacao.Codigo.isGreaterThanZero())
                listFilter = listFilter.Where(i => i.Operacao__Codigo.Equals(selOperacao.Codigo));
            if (selVendedor.Ide.isNotEmpty())
                listFilter = listFilter.Where(i => i.Vendedor__Ide.Equals(selVendedor.Ide));
            if (codigoSequencia.isGreaterThanZero())
                listFilter = listFilter.Where(i => i.Sequencia.Equals(codigoSequencia));

            // The not-found text appears only when nothing matches and the courier panel is
            // hidden; svPedidos is always the opposite of it.
            txtDeliveryNotFound.Visibility = listFilter.Any() || svEntregadores.IsVisible ? Visibility.Collapsed : Visibility.Visible;
            svPedidos.Visibility = txtDeliveryNotFound.Visibility.Equals(Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
            // ItemsSource gets a deferred query bound to the current list object; since reloads
            // replace listDeliverys rather than mutate it, a later reload reaches the tiles only
            // through another filterList call.
            icPedidos.ItemsSource = listFilter;
        }

        /// <summary>
        /// Ignored while the courier panel is shown. Switching to a different filter drops the
        /// selection so hidden orders cannot stay selected.
        /// </summary>
        private async Task applyFilterAsync(FILTRO_UI status = FILTRO_UI.TODOS)
        {
            try
            {
                if (!svEntregadores.IsVisible)
                {
                    svPedidos.ScrollToTop();

                    if (!status.Equals(filtroAtual))
                        clearSelectedItens();

                    filtroAtual = status;
                    txtDeliveryNotFound.Visibility = Visibility.Collapsed;
                    svPedidos.Visibility = Visibility.Visible;
                    // These filters need data the local list may not hold, so they refetch; the
                    // finally block of the fetch then calls filterList. The other filters only
                    // re-project the list already loaded.
                    List<FILTRO_UI> listBuscaManual = new List<FILTRO_UI>() { FILTRO_UI.TODOS, FILTRO_UI.FINALIZADOS, FILTRO_UI.CANCELADOS, FILTRO_UI.AGUARDANDO_CONFIRMACAO, FILTRO_UI.AGUARDANDO_CANCELAMENTO };
                    if (listBuscaManual.Contains(filtroAtual))
                    {
                        waitIndicator.DeferedVisibility = true;
                        await updatePedidosDeliveryAsync();
                    }
                    else
                        filterList();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private async void biTodos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            await applyFilterAsync();
        }
        private async void biPreparacao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            await applyFilterAsync(FILTRO_UI.EM_ANDAMENTO);
        }

        private async void biProntos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            await applyFilterAsync(FILTRO_UI.PRONTOS);
        }

        private async void biEntrega_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            await applyFilterAsync(FILTRO_UI.EM_ENTREGA);
        }

        private async void biAguardandoConfirmacao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            await applyFilterAsync(FILTRO_UI.AGUARDANDO_CONFIRMACAO);
        }
        private async void biAguardandoCancelamento_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            await applyFilterAsync(FILTRO_UI.AGUARDANDO_CANCELAMENTO);
        }

        private async void biBaixados_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            await applyFilterAsync(FILTRO_UI.FINALIZADOS);
        }

        private async void biCancelados_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            await applyFilterAsync(FILTRO_UI.CANCELADOS);
        }

        /// <summary>
        /// If the principal is a SaidaUI that is closing, a new SaidaUI replaces it so the order
        /// has a live window to open in. MovimentoBLL validates the selection, and the first
        /// selected order is sent to the principal's fillMovimento through Dispatcher.Invoke at
        /// Send priority, because that call touches UI objects from the Task.Run thread. An order
        /// with an empty Ide, including the placeholder used when nothing is selected, is not sent.
        /// </summary>
        private async Task callEditPedidoAsync()
        {
            try
            {
                if (principal.Name.Equals("SaidaUi") && ((SaidaUI)principal).isWindowClosing)
                {
                    principal = new SaidaUI();
                    principal.Show();
                }

                MovimentoBLL.validEditPedido(listPedidosSelecionadosForDelivery);
                await Task.Run(() =>
                {
                    Movimento mov = listPedidosSelecionadosForDelivery.FirstOrDefault() ?? new Movimento();
                    if (mov.Ide.isNotEmpty())
                    {
                        Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new Action(() =>
                        {
                            principal.Activate();
                            principal.callWithParameter("fillMovimento", mov);
                        }));
                    }
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private async void biEditar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            await callEditPedidoAsync();
        }

        /// <summary>
        /// Disables Editar, clears the flags through MovimentoBLL on a copy of the list, empties
        /// the selection and repaints the tiles that App.listVisualChildren finds under icPedidos.
        /// </summary>
        private void clearSelectedItens()
        {
            try
            {
                biEditar.IsEnabled = false;
                MovimentoBLL.clearSelectedForDelivery(this.listDeliverys.ToList());
                this.listPedidosSelecionadosForDelivery.Clear();

                App.listVisualChildren<Tile>(icPedidos).ForEach(i =>
                {
                    var sender = i;
                    deselect(sender);
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biLimparSelecao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            clearSelectedItens();
        }

        /// <summary>
        /// Validation runs against PREPARACAO before any work starts. Inside Task.Run an empty
        /// selection throws. If any selected order's operation asks for a printer or a ticket
        /// layout, the user is prompted once, and that one choice applies to every selected order.
        /// Cancelling either prompt throws ExceptionFP, which reaches the catch through the awaited
        /// task, so nothing is printed. With no prompt, printing goes ahead with an empty printer
        /// name and a new LayoutImpressao.
        /// </summary>
        private async Task printConferenciasAsync()
        {
            try
            {
                clearStatusBar();
                DeliveryBLL.validActionsDelivery(listPedidosSelecionadosForDelivery, DELIVERY_STATUS.PREPARACAO, true);
                await Task.Run(() =>
                {
                    if (!this.listPedidosSelecionadosForDelivery.Any())
                        throw new ExceptionFP("Nenhum item encontrado.");

                    var printName = string.Empty;
                    LayoutImpressao layImpressao = new LayoutImpressao();

                    if (this.listPedidosSelecionadosForDelivery.Any(i => i.Operacao.Solicitar_Impressora || i.Operacao.Solicitar_Ticket))
                    {
                        var movImpressora = this.listPedidosSelecionadosForDelivery.FirstOrDefault(i => i.Operacao.Solicitar_Impressora) ?? new Movimento();
                        var movTicket = this.listPedidosSelecionadosForDelivery.FirstOrDefault(i => i.Operacao.Solicitar_Ticket) ?? new Movimento();

                        if (movImpressora.Operacao.Solicitar_Impressora)
                        {
                            // The dialog must be created on the UI thread, and an exception thrown
                            // inside Invoke propagates back to the background task.
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                using (var uiImp = new MibeVio.Configuracoes.ImpressaoUIs.ImpressoraUI_Search() { Owner = this })
                                {
                                    if (uiImp.ShowDialog().GetValueOrDefault())
                                        printName = uiImp.selObj;
                                    else
                                        throw new ExceptionFP("Selecione uma impressora!");
                                }
                            });
                        }

                        if (movTicket.Operacao.Solicitar_Ticket)
                        {
                            var tipoLayoutTicket = LayoutImpressao.TIPO_IMPRESSAO_TICKET.ORCAMENTO;
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                using (var uiImp = new MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs.LayoutImpressaoUISearch(tipoLayoutTicket) { Owner = this })
                                {
                                    if (uiImp.ShowDialog().GetValueOrDefault())
                                        layImpressao = uiImp.selObj;
                                    else
                                        throw new ExceptionFP("Selecione uma impressora!");
                                }
                            });
                        }
                    }
                    TicketBLL.printTicketFromList(this.listPedidosSelecionadosForDelivery, layImpressao, printName, LayoutImpressao.TIPO_IMPRESSAO_TICKET.ORCAMENTO);
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private async void biImprimirConferencia_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            await printConferenciasAsync();
        }

        /// <summary>
        /// The status becomes ACEITO in a transaction before the orders print to their production
        /// areas, so a failed transaction prints nothing and keeps the selection.
        /// </summary>
        private async Task setConfirmacaoDeliveryAsync()
        {
            try
            {
                clearStatusBar();
                // isValidChangeStatusDelivery asks the principal, passing the current selection,
                // and its answer is forwarded to the BLL.
                DeliveryBLL.setNewDeliveryStatusTransaction(this.listPedidosSelecionadosForDelivery, DELIVERY_STATUS.ACEITO, isValidChangeStatusDelivery());
                MovimentoBLL.printMovimentosAreaImpressao(this.listPedidosSelecionadosForDelivery);
                await clearSelectionAndUpdatePedidosAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private async void biConfirmar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            await setConfirmacaoDeliveryAsync();
        }

        /// <summary>
        /// Marks the selection ready for delivery in one transaction, then clears and reloads only
        /// if that succeeded.
        /// </summary>
        private async Task setPedidosToProntoParaEntregaAsync()
        {
            try
            {
                clearStatusBar();
                DeliveryBLL.setProntoPraEntregaTransaction(this.listPedidosSelecionadosForDelivery, isValidChangeStatusDelivery());
                await clearSelectionAndUpdatePedidosAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private async void biSetProntoPraEntrega_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            await setPedidosToProntoParaEntregaAsync();
        }

        /// <summary>
        /// Validates the move to EM_ENTREGA before switching panels, so invalid orders never reach
        /// the courier choice. tipoTelaEntregador is set before updateEntregadoresAsync because
        /// that call reads it. The panel opens with the options group visible and the confirm
        /// button enabled.
        /// </summary>
        private async void biSetSaiuPraEntrega_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                clearStatusBar();
                DeliveryBLL.validActionsDelivery(this.listPedidosSelecionadosForDelivery, DELIVERY_STATUS.EM_ENTREGA, isValidChangeStatusDelivery());
                this.selEntregador = new Funcionario();
                await setupWindowAsync(TIPO_TELA.ENTREGADOR);
                tipoTelaEntregador = TIPO_TELA_ENTREGADOR.LISTAGEM;
                this.biSetEntregador.IsEnabled = true;
                await updateEntregadoresAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// Assigns selEntregador to every selected order in one transaction; on success it returns
        /// to the orders panel, and on failure it stays on the courier panel with the selection
        /// kept.
        /// </summary>
        private async void confirmarEntregadorAsync()
        {
            try
            {
                clearStatusBar();
                DeliveryBLL.setEntregadorForPedidoTransaction(this.listPedidosSelecionadosForDelivery, this.selEntregador, true, isValidChangeStatusDelivery());
                await clearSelectionAndUpdatePedidosAsync();
                await setupWindowAsync(TIPO_TELA.DELIVERY);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biSetEntregador_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            confirmarEntregadorAsync();
        }

        /// <summary>
        /// Returns to the orders panel without changing the selection or the chosen courier.
        /// </summary>
        private void biCancelEntregador_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            setupWindowAsync();
        }

        private void biVoltar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            setupWindowAsync();
        }

        /// <summary>
        /// Prints one order's ticket. The splash screen is hidden while the printer dialog is shown
        /// and restored afterwards. Cancelling the dialog throws ExceptionFP, which is caught here,
        /// so nothing is printed and the splash is hidden. After the ticket, MovimentoBLL decides
        /// whether a customer credit receipt is also printed.
        /// </summary>
        public void callTicket(Movimento movimento)
        {
            try
            {
                MovimentoBLL.validPrintTicketOrDav(movimento);
                string printName = string.Empty;

                if (movimento.Operacao.Solicitar_Impressora)
                {
                    CommonVr.hideSplashScreen();
                    using (var uiImp = new Configuracoes.ImpressaoUIs.ImpressoraUI_Search() { Owner = principal })
                    {
                        if (uiImp.ShowDialog().GetValueOrDefault())
                            printName = uiImp.selObj;
                        else
                            throw new ExceptionFP("Selecione uma impressora!");
                    }
                    CommonVr.setSplashScreenState("Aguarde...");
                }

                TicketBLL.printTermica_Ticket(movimento, printName, LayoutImpressao.TIPO_IMPRESSAO_TICKET.ORCAMENTO, false, false, false);
                MovimentoBLL.checkPrintComprovanteCreditoCliente(movimento, Login.get.CaixaMov);

            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Only orders that report isEfetivado get a fiscal document; the splash text shows each
        /// order's sequence or Ide while sendDfeMovimento may open its own dialogs.
        /// </summary>
        private void movimentosToSendDfe(List<Movimento> listMovs)
        {
            foreach (var mov in listMovs.Where(i => i.isEfetivado()))
            {
                MibeVio.App.initializeSplashScreen("Efetivando entregas..." + mov.getSeqOrIde);
                sendDfeMovimento(mov);
            }
        }

        /// <summary>
        /// The Ides of orders already settled are captured before the transaction. Afterwards the
        /// drawer opens and tickets and TEF receipts print only when the returned list is longer
        /// than that snapshot, and only for orders not in it. Example: 3 selected, 1 already
        /// settled, 3 returned; 1 &lt; 3, so the drawer opens and the 2 newly settled orders print.
        /// On failure the list is not reloaded and the selection stays.
        /// </summary>
        private async Task confirmBaixaAsync()
        {
            try
            {
                clearStatusBar();
                var movsToSendDfe = new List<Movimento>();
                App.initializeSplashScreen("Efetivando entregas...");

                // The snapshot must be taken before efetivarDeliveryTransaction, which settles the
                // orders.
                var movimentosJaEfetivados = listPedidosSelecionadosForDelivery.Where(i => i.isEfetivadoFinanceiro()).Select(i => i.Ide).ToList();
                movsToSendDfe = MovimentoBLL.efetivarDeliveryTransaction(this.listPedidosSelecionadosForDelivery, config.OcultarRecebiveis, this.isValidChangeStatusDelivery());
                movimentosToSendDfe(movsToSendDfe);

                if (movimentosJaEfetivados.Count < movsToSendDfe.Count)
                {
                    BLL.WinSpool.Driver.AcionaGavetaNF();
                    foreach (var mov in movsToSendDfe.Where(i => i.isEfetivado() && !movimentosJaEfetivados.Contains(i.Ide)))
                    {
                        if (mov.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.TicketAutomatico))
                            callTicket(mov);

                        PrintTefBLL.printTEF(mov, false);
                    }
                }

                await clearSelectionAndUpdatePedidosAsync();
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.getExceptionMessage());
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }
        /// <summary>
        /// Same flow as confirmBaixaAsync but through efetivaPedidoTransaction. Both permission
        /// checks run before the snapshot or any settlement.
        /// </summary>
        private async Task confirmFinanceiroAsync()
        {
            try
            {
                clearStatusBar();
                var movsToSendDfe = new List<Movimento>();
                App.initializeSplashScreen("Efetivando financeiro....");

                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteEfetivarFinanceiroMovimento);
                PermissionValidatorBLL.valPermissaoNegativa(Tela.Nao_Permite_Recebimento);

                var jaEfetivados = listPedidosSelecionadosForDelivery
                                         .Where(i => i.isEfetivadoFinanceiro())
                                         .Select(i => i.Ide)
                                         .ToList();

                // Unlike the delivery settlement, this call passes no answer from
                // isValidChangeStatusDelivery.
                movsToSendDfe = MovimentoBLL.efetivaPedidoTransaction(listPedidosSelecionadosForDelivery, config.OcultarRecebiveis);

                movimentosToSendDfe(movsToSendDfe);

                if (jaEfetivados.Count < movsToSendDfe.Count)
                {
                    BLL.WinSpool.Driver.AcionaGavetaNF();

                    foreach (var mov in movsToSendDfe.Where(i => i.isEfetivado() && !jaEfetivados.Contains(i.Ide)))
                    {
                        if (mov.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.TicketAutomatico))
                            callTicket(mov);

                        PrintTefBLL.printTEF(mov, false);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.getExceptionMessage());
            }
            finally
            {
                // The list is reloaded in finally, so it is current even after a failed
                // settlement.
                try
                {
                    await clearSelectionAndUpdatePedidosAsync();
                }
                catch (Exception ex)
                {
                    CommonVr.hideSplashScreen();
                    MessageBox.Show(ex.getExceptionMessage());
                }
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Chooses the fiscal document model for one settled order, and NFC-e is tried first.
        /// Because &amp;&amp; binds before ||, a payment method flagged SelfSendNfce or SelfSendCfe
        /// triggers its model even when the order is not settled or the configuration says
        /// otherwise. Example: a settled order whose NFC-e situation is empty, with the PDV set to
        /// NFCe after settling, goes to NFC-e. If no rule matches, no document is sent.
        /// </summary>
        private void sendDfeMovimento(Movimento mov)
        {
            var validStatus = new List<string>() {
                                      string.Empty,
                                      Movimento_NFe.SITUACAO.Transmissao_Falha.toStringDescription()
                                  };

            // A missing Gourmet or PDV configuration counts as false through the ?. == true
            // pattern.
            var nfceConfigPrint = (Login.get.Gourmet?.ImprimeMovAuto.Equals(TipoImpressaoAutomaticaMovimento.Automatica.toInt()) == true || Login.get.PDV?.AposEfetivar.Equals(Saida_Config.APOS_EFETIVAR.Nfce.toInt()) == true);
            var cfeConfigPrint = (Login.get.Gourmet?.ImprimeMovAuto.Equals(TipoImpressaoAutomaticaMovimento.Cfe.toInt()) == true || Login.get.PDV?.AposEfetivar.Equals(Saida_Config.APOS_EFETIVAR.Cfe.toInt()) == true);


            if ((mov.Efetivado && validStatus.Contains(mov.NFCe.NFe_Situacao)) && nfceConfigPrint ||
                mov.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.SelfSendNfce))
            {
                sendDfe(mov, Movimento_NFe.MODELO.NFC_E, true);
            }
            else if (mov.Efetivado && validStatus.Contains(mov.CFe.NFe_Situacao) && cfeConfigPrint || mov.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.SelfSendCfe))
            {
                sendDfe(mov, Movimento_NFe.MODELO.CFE, true);
            }

        }

        /// <summary>
        /// Stamps the model on the order first, since the later steps go through Dados_NFe. An
        /// empty or failed situation opens the modal send dialog and continues with the order that
        /// dialog returns. Otherwise, unless automatic NFC-e printing is turned off, the document
        /// must be authorised or sent in contingency, and be an NFC-e or CF-e, before the print
        /// permission check; anything else throws to the caller. The credit receipt check runs in
        /// every case that does not throw.
        /// </summary>
        public void sendDfe(Movimento selMovimento, Movimento_NFe.MODELO modeloDfe, bool printSeq)
        {
            selMovimento.setTipo_NFe_Emissao = modeloDfe;

            var trabalharComMultiNf = Login.get.PDV?.TrabalharComMultiNf ?? false;
            var naoImprimirNfceAuto = Login.get.Gourmet?.NaoImprimirNFCeAuto == true || Login.get.PDV?.NaoImprimirNFCeAuto == true;

            if (selMovimento.Dados_NFe.NFe_Situacao.isEmpty() || selMovimento.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.Transmissao_Falha.toStringDescription()))
            {
                var uiEnviarNFe = new SaidaUI_EnviarNFe(selMovimento, true, naoImprimirNfceAuto, false, checkModoContigencia(), trabalharComMultiNf, printSeq, false, false);
                uiEnviarNFe.ShowDialog();
                selMovimento = uiEnviarNFe.selObject;
            }
            else if (!naoImprimirNfceAuto)
            {
                var validStatus = new List<string>();
                validStatus.Add(Movimento_NFe.SITUACAO.Autorizado.toStringDescription());
                validStatus.Add(Movimento_NFe.SITUACAO.Enviado_Contigencia.toStringDescription());

                if (validStatus.Contains(selMovimento.Dados_NFe.NFe_Situacao) && (selMovimento.Dados_NFe.isNfce() || selMovimento.Dados_NFe.isCfe()))
                    NFe_Print.checkPermissaoImpressaoNfceCfe(selMovimento);
                else
                    throw new Exception("Documento fiscal deve estar autorizado para impressão");
            }

            MovimentoBLL.checkPrintComprovanteCreditoCliente(selMovimento, Login.get.CaixaMov);
        }
        /// <summary>
        /// Asks the principal, by member name, whether it is in contingency mode; the answer goes
        /// to the NFe send dialog.
        /// </summary>
        private bool checkModoContigencia()
        {
            return this.principal.isValid("modoContingencia");
        }
        /// <summary>
        /// The principal receives the current selection list, so this call must happen after the
        /// selection is set.
        /// </summary>
        private bool isValidChangeStatusDelivery()
        {
            return this.principal.isValidWithParameter("isValidChangeStatusDelivery", this.listPedidosSelecionadosForDelivery);
        }

        private async void biSetBaixa_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            await confirmBaixaAsync();
        }

        /// <summary>
        /// Settles every order the chosen courier has out for delivery, taken from the last fetched
        /// list. The first isValidChangeStatusDelivery call sees the selection as it was before the
        /// reassignment; the second sees the courier's orders. No drawer, ticket or TEF printing
        /// happens here, and only the courier list is refreshed.
        /// </summary>
        private async Task confirmBaixaEntregadorAsync()
        {
            try
            {
                MesaBLL.validActionsEntregador(selEntregador, this.isValidChangeStatusDelivery());
                listPedidosSelecionadosForDelivery = listDeliverys.Where(i => i.Delivery.Entregador__Ide.Equals(selEntregador.Ide) && i.isSaiuPraEntrega()).ToList();
                MibeVio.App.initializeSplashScreen("Efetivando entregas...");

                var movsToSendDfe = MovimentoBLL.efetivarDeliveryTransaction(this.listPedidosSelecionadosForDelivery, config.OcultarRecebiveis, this.isValidChangeStatusDelivery());
                foreach (var mov in movsToSendDfe)
                {
                    sendDfeMovimento(mov);
                }

                await updateEntregadoresAsync();
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.getExceptionMessage());
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        private async void biSetBaixaEntregador_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            await confirmBaixaEntregadorAsync();
        }

        /// <summary>
        /// Validates against PREPARACAO, then opens the courier panel in summary mode with the
        /// actions group visible and the settle button hidden.
        /// </summary>
        private async void biResumoEntrega_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                clearStatusBar();
                DeliveryBLL.validActionsDelivery(this.listPedidosSelecionadosForDelivery, DELIVERY_STATUS.PREPARACAO, true);
                this.selEntregador = new Funcionario();
                await setupWindowAsync(TIPO_TELA.ENTREGADOR, false);
                tipoTelaEntregador = TIPO_TELA_ENTREGADOR.RESUMO;
                this.biSetBaixaEntregador.IsVisible = false;
                await updateEntregadoresAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// Clears the order selection before listing couriers, so updateEntregadoresAsync receives
        /// an empty list; the settle button is shown in this mode.
        /// </summary>
        private async void biListEntregador_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                this.clearSelectedItens();
                listPedidosSelecionadosForDelivery = new List<Movimento>();
                await setupWindowAsync(TIPO_TELA.ENTREGADOR, false);
                tipoTelaEntregador = TIPO_TELA_ENTREGADOR.LISTAGEM;
                this.biSetBaixaEntregador.IsVisible = true;
                await updateEntregadoresAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// The configuration is taken from the dialog whatever its result, but the orders reload
        /// only when it returns true. configTimer is not called again here, so a running refresh
        /// timer keeps its old interval.
        /// </summary>
        private void callConfigurar()
        {
            try
            {
                using (var ui = new MonitorDelivery_ConfigUI())
                {
                    ui.ShowDialog();
                    config = ui.config;

                    if (ui.DialogResult.GetValueOrDefault())
                        reloadPedidosAsync();

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biConfigurar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            callConfigurar();
        }

        private void biEncerrar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            this.Close();
        }

        private async Task updatePedidosDeliveryAsync()
        {
            try
            {
                FILTRO_QUERY filterStatus = Movimento_Delivery_Status.FILTRO_QUERY.TODOS;
                if (filtroAtual.Equals(FILTRO_UI.FINALIZADOS))
                    filterStatus = Movimento_Delivery_Status.FILTRO_QUERY.FINALIZADOS;
                else if (filtroAtual.Equals(FILTRO_UI.CANCELADOS))
                    filterStatus = Movimento_Delivery_Status.FILTRO_QUERY.CANCELADOS;

                var updatedList = await MovimentoBLL.listPedidosEmEsperaAsync(config.OcultarRecebiveis, config.ConfirmarIntegracaoAutomatico, filterStatus);
                var alreadyMarked = listDeliverys.Where(i => i.SelectedForDelivery).Select(i => i.Ide).ToList();
                updatedList.Where(i => alreadyMarked.Contains(i.Ide)).ToList().ForEach(i => i.SelectedForDelivery = true);

                listDeliverys = updatedList;
                // The selection is rebuilt from the carried-over flags, so it only ever holds
                // orders from the fresh list.
                listPedidosSelecionadosForDelivery = updatedList.Where(i => i.SelectedForDelivery).ToList() ?? new List<Movimento>();

                // The counters are recomputed from the whole fetched list, whatever filter is
                // active, using the same predicates as filterList.
                biTodos.Content = $"Todos {listDeliverys.Where(i => BLL.Movimento_Delivery_StatusBLL.ListStatusDefault.Contains(i.Delivery_Status)).Count()}";
                biPreparacao.Content = $"Preparação {listDeliverys.Where(i => i.isPreparacao()).Count()}";
                biProntos.Content = $"Prontos {listDeliverys.Where(i => i.isProntoPraEntrega() || i.isAguardandoRetirada()).Count()}";
                biEntrega.Content = $"Entrega {listDeliverys.Where(i => i.isSaiuPraEntrega()).Count()}";
            }
            catch { throw; }
            finally
            {
                waitIndicator.DeferedVisibility = false;
                filterList();
            }
        }
        #endregion

        #region [ ... PEDIDOS ... ]

        /// <summary>
        /// Toggles by the order's own flag rather than by membership in the list. Removal matches
        /// on Ide, so an equal order from another fetch is also removed. Editar is enabled only
        /// when exactly one order is selected.
        /// </summary>
        private void selectPedido(object sender)
        {
            try
            {
                var btn = (Tile)sender;
                var mov = (Movimento)btn.Content;
                var addOrRemove = !mov.SelectedForDelivery;

                if (addOrRemove)
                {
                    select(btn);
                    listPedidosSelecionadosForDelivery.Add(mov);
                }
                else
                {
                    deselect(btn);
                    listPedidosSelecionadosForDelivery.RemoveAll(i => i.Ide.Equals(mov.Ide));
                }

                mov.SelectedForDelivery = addOrRemove;
                biEditar.IsEnabled = listPedidosSelecionadosForDelivery.Count.Equals(1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void btnPedido_Click(object sender, EventArgs e)
        {
            selectPedido(sender);
        }
        #endregion

        #region [ ... ENTREGADORES ... ]

        /// <summary>
        /// Loads the courier tiles for the current selection, flagging the tile of the courier
        /// already chosen, if any, by Funcionario__Ide. The finally block shows the not-found text
        /// only when the list is empty and the orders panel is hidden, and shows svEntregadores
        /// otherwise.
        /// </summary>
        private async Task updateEntregadoresAsync()
        {
            List<Mesa> listMesaEntregador = new List<Mesa>();
            try
            {
                txtEntregadorNotFound.Visibility = Visibility.Collapsed;
                listMesaEntregador = await MesaBLL.listEntregadoresForDeliveryGourmetAsync(this.listPedidosSelecionadosForDelivery, this.tipoTelaEntregador.Equals(TIPO_TELA_ENTREGADOR.RESUMO));
                listMesaEntregador.Where(i => selEntregador.Ide.isNotEmpty() && i.Funcionario__Ide.Equals(selEntregador.Ide)).ToList().ForEach(i => i.SelectedForDelivery = true);
                icEntregadores.ItemsSource = listMesaEntregador;
            }
            catch { throw; }
            finally
            {
                waitIndicator.DeferedVisibility = false;
                txtEntregadorNotFound.Visibility = listMesaEntregador.Any() || this.svPedidos.IsVisible ? Visibility.Collapsed : Visibility.Visible;
                svEntregadores.Visibility = txtEntregadorNotFound.Visibility.Equals(Visibility.Collapsed) ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        #endregion

        #region [ ... TIMER ... ]
        /// <summary>
        /// The refresh timer is created once and only when IntervaloSegundos is positive; with zero
        /// or a negative value the list refreshes only after actions and filter changes. Example:
        /// 30 gives a TimeSpan of 30 seconds.
        /// </summary>
        public void configTimer()
        {
            if (timer == null)
            {
                if (config.IntervaloSegundos.isGreaterThanZero())
                {
                    timer = new System.Windows.Threading.DispatcherTimer();
                    timer.Interval = new TimeSpan(0, 0, config.IntervaloSegundos);
                    timer.Tick += OnTimedEvent;
                    runTimer();
                }
            }
        }
        /// <summary>
        /// The timer stops while the fetch is awaited so ticks cannot overlap. The refresh runs
        /// only while the orders panel or its not-found text is showing, which leaves the courier
        /// panel alone. Errors go to the status bar instead of a message box.
        /// </summary>
        private async void OnTimedEvent(object sender, EventArgs e)
        {
            try
            {
                timer.Stop();

                if (this.svPedidos.Visibility.Equals(Visibility.Visible) || this.txtDeliveryNotFound.Visibility.Equals(Visibility.Visible))
                    await updatePedidosDeliveryAsync();
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
            // A window closed while the refresh ran keeps its timer stopped.
            finally { if (IsVisible) runTimer(); }
        }

        /// <summary>
        /// Stop followed by Start restarts the full interval from now.
        /// </summary>
        private void runTimer()
        {
            timer.Stop();
            timer.Start();
        }

        /// <summary>
        /// The pending-order check uses a fixed five-second interval and starts at once.
        /// </summary>
        public void configCheckPendentesTimer()
        {
            if (timerPendentes == null)
            {
                timerPendentes = new System.Windows.Threading.DispatcherTimer();
                int intValor = 5;

                if (intValor > 0)
                {
                    timerPendentes.Interval = new TimeSpan(0, 0, intValor);
                    timerPendentes.Tick += OnCheckPendentesTimedEvent;
                }
                runCheckPendentesTimer();
            }
        }

        /// <summary>
        /// The finally block restarts the timer even after the catch returns, so one failed check
        /// does not stop later ones.
        /// </summary>
        private void OnCheckPendentesTimedEvent(object sender, EventArgs e)
        {
            try
            {
                timerPendentes.Stop();
                checkAnyPedidoPendente();
            }
            catch { return; }
            finally { runCheckPendentesTimer(); }
        }

        public void runCheckPendentesTimer()
        {
            timerPendentes.Stop();
            timerPendentes.Start();
        }
        #endregion

        #region [ ... SETUP WINDOW ... ]
        /// <summary>
        /// Called at the start of each action so a stale timer error in the status bar does not
        /// linger.
        /// </summary>
        private void clearStatusBar() => bStatus.Content = string.Empty;

        /// <summary>
        /// showOpcoesEntregador picks which courier group is shown: true shows the options group,
        /// false shows the actions group. The delivery view selects the main ribbon page and
        /// refilters. The courier view clears all courier tiles and the chosen courier before
        /// showing the panel. The method has no await, so it finishes before returning.
        /// </summary>
        private async Task setupWindowAsync(TIPO_TELA tipoTela = TIPO_TELA.DELIVERY, bool showOpcoesEntregador = true)
        {
            bStatus.Content = string.Empty;
            var showDelivery = tipoTela.Equals(TIPO_TELA.DELIVERY);
            rpEntregador.IsVisible = !showDelivery;
            rpPrincipal.IsVisible = rpSelecao.IsVisible = rpOutros.IsVisible = showDelivery;
            rpgAcoesEntregador.IsVisible = rpgOpcoesEntregador.IsVisible = false;

            if (showDelivery)
            {
                svPedidos.Visibility = Visibility.Visible;
                svEntregadores.Visibility = txtEntregadorNotFound.Visibility = Visibility.Collapsed;
                rcBottom.SelectedPage = rpPrincipal;
                filterList();
            }
            else
            {
                desmarcaBotoesEntregador();
                svEntregadores.Visibility = Visibility.Visible;
                svPedidos.Visibility = txtDeliveryNotFound.Visibility = Visibility.Collapsed;
                rpgOpcoesEntregador.IsVisible = showOpcoesEntregador;
                rpgAcoesEntregador.IsVisible = !showOpcoesEntregador;
            }
        }
        /// <summary>
        /// Stops both timers, releases the alarm sound and its stream, and re-centres the principal
        /// now that the monitor no longer takes screen space.
        /// </summary>
        private void DXRibbonWindow_Closed(object sender, EventArgs e)
        {
            try
            {
                if (timer != null && timer.IsEnabled)
                    timer.Stop();

                if (timerPendentes != null && timerPendentes.IsEnabled)
                    timerPendentes.Stop();

                if (alarmPlayer != null)
                {
                    alarmPlayer.Stream?.Dispose();
                    alarmPlayer.Dispose();
                    alarmPlayer = null;
                }

                setWindowPrincipalToCenter();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Hover highlights a courier tile; leaving repaints it unmarked unless it is the chosen
        /// one.
        /// </summary>
        private void btnEntregador_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var btn = (Tile)sender;
            select(btn);
        }

        private void btnEntregador_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var btn = (Tile)sender;
            var mesa = (Mesa)btn.Content;

            if (!mesa.SelectedForDelivery)
                deselect(btn);
        }

        /// <summary>
        /// Single choice: the clicked tile's previous flag is read before every tile is cleared.
        /// Clicking an unchosen courier selects it, and clicking the chosen one leaves no courier
        /// chosen.
        /// </summary>
        private void btnEntregador_Click(object sender, EventArgs e)
        {
            try
            {
                var btn = (Tile)sender;
                var mesa = (Mesa)btn.Content;
                var check = !mesa.SelectedForDelivery;
                this.desmarcaBotoesEntregador();

                if (check)
                {
                    selEntregador = ((Mesa)btn.Content).Funcionario;
                    select(btn);
                }
                else
                    selEntregador = new Funcionario();

                mesa.SelectedForDelivery = check;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Resets the flag and colours of every realised courier tile; selEntregador is reset
        /// inside the loop, so it is cleared only when at least one tile exists.
        /// </summary>
        public void desmarcaBotoesEntregador()
        {
            App.listVisualChildren<Tile>(icEntregadores).ForEach(i =>
            {
                selEntregador = new Funcionario();
                ((Mesa)i.Content).SelectedForDelivery = false;
                deselect(i);
            });
        }

        /// <summary>
        /// Clears every tile; when isChecked is false it restores the previous courier and paints
        /// that courier's tile. If no tile matches, a detached new Tile is painted, so nothing
        /// visible changes.
        /// </summary>
        public void marcaBotaoEntregador(bool isChecked)
        {
            var entregador = selEntregador;
            desmarcaBotoesEntregador();

            if (!isChecked)
            {
                selEntregador = entregador;
                var btn = App.listVisualChildren<Tile>(icEntregadores).FirstOrDefault(i => ((Mesa)i.Content).Funcionario__Ide.Equals(selEntregador.Ide)) ?? new Tile();
                select(btn);
            }
        }
        #endregion

        #region [ ... KEYS / SHORTCUTS ... ]
        /// <summary>
        /// Escape closes the monitor, and the Closed handler then stops the timers.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Escape))
                this.Close();
        }

        private void DXRibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus starts on the order list when the window loads.
            svPedidos.Focus();
        }
        #endregion

        /// <summary>
        /// Hover highlights an order tile; leaving repaints it unmarked unless the order is
        /// selected.
        /// </summary>
        private void btnPedido_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var btn = (Tile)sender;
            select(btn);
        }

        private void btnPedido_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var btn = (Tile)sender;
            var mov = (Movimento)btn.Content;
            if (!mov.SelectedForDelivery)
                deselect(btn);
        }

        /// <summary>
        /// Both the hover highlight and the selected state use these brushes, so the two look the
        /// same.
        /// </summary>
        private void select(Tile tile)
        {
            tile.Background = bgMarcado;
            tile.Foreground = fgMarcado;
        }

        /// <summary>
        /// Only the first selected order is cancelled, after validEditPedido. A cancellation reason
        /// is required when the order's isIfood check is true or the reason permission makes it
        /// mandatory. Without the Cancelar_Delivery permission a password dialog opens: the barcode
        /// variant if either configuration sets UsarSenhaBarras, otherwise the user password.
        /// Failing it returns silently, after any reason has already been saved.
        /// </summary>
        private async Task callCancelarDeliveryAsync()
        {
            try
            {
                this.clearStatusBar();
                MovimentoBLL.validEditPedido(listPedidosSelecionadosForDelivery);
                var mov = listPedidosSelecionadosForDelivery.FirstOrDefault() ?? new Movimento();

                if (mov.isIfood() || PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoMovimento))
                    callBuscarMotivoCancelamento(mov);

                if (!PermissionValidatorBLL.valPermissaoBool(Tela.Cancelar_Delivery))
                {
                    if (Login.get.Gourmet?.UsarSenhaBarras == true || Login.get.PDV?.UsarSenhaBarras == true)
                    {
                        var ui = new MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenha(Tela.Cancelar_Delivery, false);
                        ui.ShowDialog();
                        if (!ui.blnValidado) return;
                    }
                    else
                    {
                        var ui = new MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_ExigeSenhaUser(Tela.Cancelar_Delivery) { Owner = this };
                        ui.ShowDialog();
                        if (!ui.blnValidado) return;
                    }
                }

                DeliveryBLL.cancelDeliveryFromMonitorDeliveryTransaction(mov);
                await clearSelectionAndUpdatePedidosAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Cancelling the reason dialog throws, which ends the whole cancellation in the caller's
        /// catch before any password prompt or cancel transaction.
        /// </summary>
        private static void callBuscarMotivoCancelamento(Movimento movimento)
        {
            using (var ui = new MibeVio.Configuracoes.SaidasUIs.CancelarMovimentoSearch(MotivoCancelamento.TIPO_CANCELAMENTO.CANCELAMENTO_DELIVERY))
            {
                if (ui.ShowDialog().GetValueOrDefault())
                {
                    movimento.setMotivoCancelamentoMovimento(ui.selectedObject);
                    MotivoCancelamentoBLL.updateMotivoCancelamentoForMovimento(movimento);
                }
                else
                    throw new Exception("É obrigatório selecionar o motivo do cancelamento.");
            }
        }

        private async void biCancelarDelivery_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            await callCancelarDeliveryAsync();
        }

        /// <summary>
        /// Filters are copied back from the dialog however it closed, then the list reloads; the
        /// selection is kept, and filterList applies the new filters on top of the active status
        /// filter.
        /// </summary>
        private void biSuperBusca_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            using (var ui = new SuperBuscaMonitorDeliveryUI(this.selOperacao, this.selVendedor, this.codigoSequencia))
            {
                ui.ShowDialog();
                this.selVendedor = ui.selVendedor;
                this.selOperacao = ui.selOperacao;
                this.codigoSequencia = ui.codigoSequencia;
            }

            reloadPedidosAsync();
        }

        private async void biConfirmarFinanceiro_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            await confirmFinanceiroAsync();
        }

        private void deselect(Tile tile)
        {
            tile.Background = bgDesmarcado;
            tile.Foreground = fgDesmarcado;
        }

        /// <summary>
        /// The selection list is emptied first; the fetch then rebuilds it from whatever
        /// SelectedForDelivery flags remain on listDeliverys.
        /// </summary>
        private async Task clearSelectionAndUpdatePedidosAsync()
        {
            clearSelectedItens();
            await updatePedidosDeliveryAsync();
        }

        /// <summary>
        /// Reload for callers that do not await, such as the constructor, the configuration dialog
        /// and the search; any error becomes a message box instead of escaping an async void
        /// method.
        /// </summary>
        private async void reloadPedidosAsync()
        {
            try
            {
                await updatePedidosDeliveryAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Created on first alarm and reused; the Closed handler disposes it and its stream.
        /// </summary>
        private System.Media.SoundPlayer alarmPlayer;

        /// <summary>
        /// SoundPlayer.Play returns at once and plays in the background. Any failure to load or
        /// play the resource falls back to the system asterisk sound.
        /// </summary>
        private void playAlarm()
        {
            try
            {
                if (alarmPlayer == null)
                    alarmPlayer = new System.Media.SoundPlayer(MibeVio.Properties.Resources.trim);
                alarmPlayer.Play();
            }
            catch
            {
                System.Media.SystemSounds.Asterisk.Play();
            }
        }

        /// <summary>
        /// Reads the last fetched list, so with the refresh timer off the alarm keeps sounding
        /// every five seconds until an action or filter change reloads orders that have left the
        /// pending statuses.
        /// </summary>
        private void checkAnyPedidoPendente()
        {
            if (!config.DesabilitarAvisoSonoro && listDeliverys.Any(i => statusPendentes.Contains(i.Delivery_Status)))
                playAlarm();
        }
    }
}
