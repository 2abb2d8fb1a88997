using BLL;
using BLL.Ifood;
using BLL.Tef;
using ConstantManager;
using DevExpress.Utils;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Ribbon;
using MibeVio.Comercial;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Configuracoes.ImpressaoUIs;
using MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs;
using MibeVio.Configuracoes.SaidasUIs;
using DevExpress.Mvvm;
using DevExpress.Xpf.LayoutControl;
using Entity;
using Entity.Configs;
using Entity.Models.View.GoogleApiViewModels;
using Entity.Models.View.IfoodViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Util.Exceptions;
using Util.Extensions;
using TipoPermissionEnumerator = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator;

namespace MibeVio.Estoque.TransporteUIs.MonitorDeliveryUIs
{
    public partial class MonitorDeliveryUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Which screen setupWindowAsync builds: DELIVERY shows the order tiles and the main ribbon
        /// pages, ENTREGADOR shows the courier and batch tiles with the courier ribbon page.
        /// </summary>
        enum TIPO_TELA
        {
            DELIVERY,
            ENTREGADOR,
        }

        /// <summary>
        /// Mode of the courier screen; updateEntregadoresAsync passes whether it equals RESUMO as a
        /// flag to MesaBLL.listEntregadoresForDeliveryGourmetAsync.
        /// </summary>
        enum TIPO_TELA_ENTREGADOR
        {
            LISTAGEM,
            RESUMO
        }

        #region configuracao das cores dos botoes
        /// <summary>
        /// Tile colours used by select and deselect. The marked pair is fixed and the unmarked pair
        /// comes from the user's tile settings; all four are null until initializeWindow assigns
        /// them.
        /// </summary>
        private Brush bgMarcado;
        private Brush bgDesmarcado;
        private Brush fgDesmarcado;
        private Brush fgMarcado;
        #endregion


        /// <summary>
        /// The last list returned by updatePedidosDeliveryAsync, replaced as a whole on every
        /// reload. filterList, the button counters, the pending-alarm check and the
        /// courier-cancellation checks all read it.
        /// </summary>
        public List<Movimento> listDeliverys = new List<Movimento>();
        /// <summary>
        /// Orders currently chosen by the user. selectPedido adds and removes entries, and each
        /// reload rebuilds the list from the SelectedForDelivery flags. confirmBaixaEntregadorAsync
        /// overwrites it with one courier's orders.
        /// </summary>
        private List<Movimento> listPedidosSelecionadosForDelivery { get; set; } = new List<Movimento>();
        /// <summary>
        /// Periodic reload timer; it stays null when config.IntervaloSegundos is not greater than
        /// zero, because configTimer then never creates it.
        /// </summary>
        public DispatcherTimer timer;
        /// <summary>
        /// Five-second timer that drives the pending-order alarm; it is created once and restarted
        /// after every tick.
        /// </summary>
        public DispatcherTimer timerPendentes;
        /// <summary>
        /// Monitor settings loaded in initializeWindow and replaced by whatever the configuration
        /// dialog returns.
        /// </summary>
        private MonitorDeliveryConfig config { get; set; } = new MonitorDeliveryConfig();
        /// <summary>
        /// Courier picked on the courier screen. A new Funcionario with an empty Ide means none is
        /// picked, and the confirm and batch actions test exactly that.
        /// </summary>
        private Funcionario selEntregador { get; set; } = new Funcionario();
        /// <summary>
        /// Search criteria returned by the SuperBusca dialog. filterList applies each one only when
        /// it is set: an Ide that is not empty, a Codigo or sequence greater than zero.
        /// </summary>
        private Funcionario selVendedor { get; set; } = new Funcionario();
        private Operacao selOperacao { get; set; } = new Operacao();
        private int codigoSequencia { get; set; } = 0;
        /// <summary>
        /// Batches picked on the courier screen through btnDelivery_Click; several can be picked at
        /// once, unlike couriers.
        /// </summary>
        private List<Delivery> listLotesSelecionadosForDelivery { get; set; } = new List<Delivery>();
        /// <summary>
        /// Owner window. It is used to position this window and, by string member name, to ask it
        /// for contingency mode, status-change validity and to load an order for editing.
        /// </summary>
        Window principal { get; set; }
        /// <summary>
        /// Active filter; applyFilterAsync sets it and filterList and updatePedidosDeliveryAsync
        /// read it.
        /// </summary>
        Movimento_Delivery_Status.FILTRO_UI filtroAtual { get; set; } = Movimento_Delivery_Status.FILTRO_UI.TODOS;
        /// <summary>
        /// Set before each call to updateEntregadoresAsync, which reads it to request the summary
        /// or the listing of couriers.
        /// </summary>
        TIPO_TELA_ENTREGADOR tipoTelaEntregador { get; set; } = TIPO_TELA_ENTREGADOR.LISTAGEM;
        /// <summary>
        /// Bridge configuration entries loaded once by getConfigIfood in the constructor.
        /// </summary>
        public List<BridgeConfigIFood> configIfood;
        /// <summary>
        /// Delivery statuses whose presence in listDeliverys makes checkAnyPedidoPendente sound the
        /// alarm.
        /// </summary>
        List<int> statusPendentes { get; set; } = new List<int>
        {
            Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_CONFIRMACAO.toInt(),
            Movimento_Delivery_Status.DELIVERY_STATUS.SOLICITANDO_CANCELAMENTO.toInt()
        };


        /// <summary>
        /// The order of steps matters: initializeWindow must come first because it builds the
        /// controls, loads config and sets the brushes that everything after it uses.
        /// reloadPedidosAsync is not awaited, so the window finishes building before the first list
        /// arrives; setupWindowAsync contains no await and completes inline. configTimer reads
        /// config.IntervaloSegundos, which is why it follows initializeWindow.
        /// </summary>
        public MonitorDeliveryUI(Window window)
        {
            try
            {
                principal = window;
                initializeWindow();
                getConfigIfood();
                reloadPedidosAsync();
                setupWindowAsync(TIPO_TELA.DELIVERY);
                configTimer();
                configCheckPendentesTimer();
            }
            catch
            {
                // Closes the half-built window before rethrowing, so a failed construction leaves
                // no open window behind.
                Close();
                throw;
            }
        }

        public void Dispose() { }

        /// <summary>
        /// Builds the controls and applies the user's theme, position, initial courier mode, wait
        /// indicator, config and tile colours.
        /// </summary>
        private void initializeWindow()
        {
            InitializeComponent();
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            // setWindowPosition reads this window's Width, so it must run after
            // InitializeComponent has applied the XAML size.
            setWindowPosition();
            tipoTelaEntregador = TIPO_TELA_ENTREGADOR.LISTAGEM;
            // The wait indicator stays on until the first updatePedidosDeliveryAsync turns it off
            // in its finally block.
            waitIndicator.DeferedVisibility = true;
            config = BLL.Configs.MonitorDeliveryConfigBLL.get();

            bgDesmarcado = (SolidColorBrush)new BrushConverter().ConvertFromString(Login.get.User.getTileBackgroundColor);
            fgDesmarcado = (SolidColorBrush)new BrushConverter().ConvertFromString(Login.get.User.getTileForegroundColor);
            bgMarcado = (SolidColorBrush)new BrushConverter().ConvertFromString("#1b4479");
            fgMarcado = (SolidColorBrush)new BrushConverter().ConvertFromString("#FFFFFF");

            // When isMibevio is true the kitchen reprint button is hidden;
            // biImprimirItensMesa_ItemClick also passes an empty area list in that case.
            if (Login.get.isMibevio())
                biImprimirItensMesa.IsVisible = false;
        }

        /// <summary>
        /// Places this window next to the owner window, with the owner's height and top. When
        /// hasCustomerPosition is true, both windows are centred as a pair: with screen 1920, owner
        /// 1200 and this 600, the owner's Left becomes (1920-1800)/2 = 60 and this window opens at
        /// the owner's X plus 1200. With no PDV and no Gourmet, and the pair narrower than the
        /// screen, this window opens just right of the owner. In every other case it is flush with
        /// the right edge: 1920-600 = 1320.
        /// </summary>
        private void setWindowPosition()
        {
            var screen = System.Windows.Forms.Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(principal).Handle);
            // For a secondary monitor the width is taken as the virtual width, and positions are
            // measured from the primary's left edge.
            double screenWidth = screen.Primary ? SystemParameters.PrimaryScreenWidth : SystemParameters.VirtualScreenWidth;
            double mainWindowWidth = principal.ActualWidth;
            double newWindowWidth = Width;
            // True when the PDV opens in TELA_EM_BRANCO mode; otherwise it depends on the Gourmet
            // opening in LISTA_MESAS mode. A PDV match decides without looking at Gourmet.
            bool hasCustomerPosition;
            if (Login.get.PDV != null && Login.get.PDV.Modo_AberturaPDV.Equals(Venda_Rapida_PDV_Config.MODO_ABERTURA.TELA_EM_BRANCO.toInt()))
                hasCustomerPosition = true;
            else
                hasCustomerPosition = Login.get.Gourmet != null && Login.get.Gourmet.Modo_AberturaGourmet.Equals(Gourmet_Config.MODO_ABERTURA.LISTA_MESAS.toInt());

            double locationFromLeft;

            // Janela aberta em uma tela criada pelo front
            if (hasCustomerPosition)
            {
                var locationFromLeftToUse = ((screenWidth - (mainWindowWidth + newWindowWidth)) / 2);
                var locationFromTopToUse = ((screen.Primary ? SystemParameters.PrimaryScreenHeight : SystemParameters.VirtualScreenHeight) - principal.Height) / 2;

                //define as configurações de tamanho e localização do pdv
                principal.Left = locationFromLeftToUse;
                principal.Top = locationFromTopToUse;

                locationFromLeft = principal.GetPosition().X + mainWindowWidth;
            }
            else if (Login.get.PDV == null && Login.get.Gourmet == null && mainWindowWidth + newWindowWidth < screenWidth)// Usuario sem a tela pdv verifica se consegue abrir o PDV a direita da janela
            {
                locationFromLeft = mainWindowWidth + principal.GetPosition().X;
                // Example: owner at X 900, width 800, this 600, screen 1920: 1700+600 = 2300
                // overflows, so the owner moves to Left 0 and this window opens at 800.
                if (locationFromLeft + newWindowWidth > screenWidth)
                {
                    principal.Left = 0;
                    locationFromLeft = mainWindowWidth + principal.GetPosition().X;
                }
            }
            else // abre o PDV no canto da direita
                locationFromLeft = screenWidth - newWindowWidth;

            // Height and Top are copied from the owner in all three branches, so the two windows
            // line up vertically.
            Height = principal.ActualHeight;
            Left = locationFromLeft;
            Top = principal.GetPosition().Y;
        }

        /// <summary>
        /// Runs when this window closes and re-centres the owner alone, under the same
        /// hasCustomerPosition test as setWindowPosition. Otherwise the owner stays where
        /// setWindowPosition left it, including a Left moved to 0.
        /// </summary>
        private void setWindowPrincipalToCenter()
        {
            var screen = System.Windows.Forms.Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(principal).Handle);
            double screenWidth = screen.Primary ? SystemParameters.PrimaryScreenWidth : SystemParameters.VirtualScreenWidth;
            double pdvWindowWidth = principal.Width;
            bool hasCustomerPosition;
            if (Login.get.PDV != null && Login.get.PDV.Modo_AberturaPDV.Equals(Venda_Rapida_PDV_Config.MODO_ABERTURA.TELA_EM_BRANCO.toInt()))
                hasCustomerPosition = true;
            else
                hasCustomerPosition = Login.get.Gourmet != null && Login.get.Gourmet.Modo_AberturaGourmet.Equals(Gourmet_Config.MODO_ABERTURA.LISTA_MESAS.toInt());

            // Janela aberta em uma tela criada pelo front
            if (hasCustomerPosition)
            {
                var locationFromLeftToUse = (screenWidth - pdvWindowWidth) / 2;
                var locationFromTopToUse = ((screen.Primary ? SystemParameters.PrimaryScreenHeight : SystemParameters.VirtualScreenHeight) - principal.Height) / 2;

                //define as configurações de tamanho e localização do pdv
                principal.Left = locationFromLeftToUse;
                principal.Top = locationFromTopToUse;
            }
        }

        /// <summary>
        /// Only swaps the reference; the window is not repositioned, but later reflective calls and
        /// the closing re-centre go to the new owner.
        /// </summary>
        public void changePrincipalWindow(Window window)
        {
            principal = window;
        }

        /// <summary>
        /// Builds a lazy LINQ query over listDeliverys for filtroAtual, narrows it by the search
        /// criteria and binds it to icPedidos. Where captures the list instance current at call
        /// time, so every reload calls filterList again to rebind the new list.
        /// </summary>
        private void filterList()
        {
            IEnumerable<Movimento> filteredMovs;

            switch (filtroAtual)
            {
                case Movimento_Delivery_Status.FILTRO_UI.PREPARACAO:
                    filteredMovs = listDeliverys.Where(i => i.isPreparacao());
                    break;

                case Movimento_Delivery_Status.FILTRO_UI.PRONTOS:
                    filteredMovs = listDeliverys.Where(i => i.isProntoPraEntrega() || i.isAguardandoRetirada());
                    break;

                case Movimento_Delivery_Status.FILTRO_UI.ENTREGA:
                    filteredMovs = listDeliverys.Where(i => i.isSaiuPraEntrega());
                    break;

                case Movimento_Delivery_Status.FILTRO_UI.BAIXADOS:
                    // Written-off and cancelled orders are shown newest sequence first; the other
                    // single-status filters keep the loaded order.
                    filteredMovs = listDeliverys.Where(i => i.isBaixado()).OrderByDescending(i => i.Sequencia);
                    break;

                case Movimento_Delivery_Status.FILTRO_UI.CANCELADOS:
                    filteredMovs = listDeliverys.Where(i => i.isCancelado()).OrderByDescending(i => i.Sequencia);
                    break;

                case Movimento_Delivery_Status.FILTRO_UI.AGUARDANDO_CONFIRMACAO:
                    filteredMovs = listDeliverys.Where(i => i.isAguardandoConfirmacao());
                    break;

                case Movimento_Delivery_Status.FILTRO_UI.AGUARDANDO_CANCELAMENTO:
                    filteredMovs = listDeliverys.Where(i => i.isAguardandoCancelamento() || i.isSolicitandoCancelamento());
                    break;

                default:
                    filteredMovs = listDeliverys.Where(i => Movimento_Delivery_StatusBLL.ListStatusDefault.Contains(i.Delivery_Status))
                        .OrderByDescending (i => i.isAguardandoCancelamento() || i.isAguardandoConfirmacao() || i.isSolicitandoCancelamento())
                        .ThenBy(i => i.Sequencia);
                    break;
            }

            // Each criterion narrows the query only when set. For example, codigoSequencia 0
            // leaves every sequence in, and 152 keeps only order 152.
            if (selOperacao.Codigo.isGreaterThanZero())
                filteredMovs = filteredMovs.Where(i => i.Operacao__Codigo.Equals(selOperacao.Codigo));

            if (selVendedor.Ide.isNotEmpty())
                filteredMovs = filteredMovs.Where(i => i.Vendedor__Ide.Equals(selVendedor.Ide));

            if (codigoSequencia.isGreaterThanZero())
                filteredMovs = filteredMovs.Where(i => i.Sequencia.Equals(codigoSequencia));

            // The empty message appears only when the query yields nothing and the courier panel
            // is hidden; the order scroll view always takes the opposite visibility. Any()
            // enumerates the query once here, and the control enumerates it again after binding.
            txtDeliveryNotFound.Visibility = filteredMovs.Any() || svEntregadores.IsVisible ? Visibility.Collapsed : Visibility.Visible;
            svPedidos.Visibility = txtDeliveryNotFound.Visibility.Equals(Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
            icPedidos.ItemsSource = filteredMovs;
        }

        private async Task applyFilterAsync(Movimento_Delivery_Status.FILTRO_UI status = Movimento_Delivery_Status.FILTRO_UI.TODOS)
        {
            try
            {
                if (svEntregadores.IsVisible) return;

                svPedidos.ScrollToTop();
                // The comparison runs before filtroAtual is overwritten, otherwise it would always
                // see the same value.
                if (!status.Equals(filtroAtual))
                    clearSelectedItens();
                filtroAtual = status;
                // Resets the panels so a stale empty message is not shown during the reload;
                // filterList sets the final visibility.
                txtDeliveryNotFound.Visibility = Visibility.Collapsed;
                svPedidos.Visibility = Visibility.Visible;

                if (new List<Movimento_Delivery_Status.FILTRO_UI>
                {
                    Movimento_Delivery_Status.FILTRO_UI.TODOS,
                    Movimento_Delivery_Status.FILTRO_UI.BAIXADOS,
                    Movimento_Delivery_Status.FILTRO_UI.CANCELADOS,
                    Movimento_Delivery_Status.FILTRO_UI.AGUARDANDO_CONFIRMACAO,
                    Movimento_Delivery_Status.FILTRO_UI.AGUARDANDO_CANCELAMENTO
                }.Contains(filtroAtual))
                {
                    // Turned off again in updatePedidosDeliveryAsync's finally, whether the reload
                    // succeeds or fails.
                    waitIndicator.DeferedVisibility = true;
                    await updatePedidosDeliveryAsync();
                }
                else
                    filterList();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private async void biTodos_ItemClick(object sender, ItemClickEventArgs e)
        {
            await applyFilterAsync();
        }

        private async void biPreparacao_ItemClick(object sender, ItemClickEventArgs e)
        {
            await applyFilterAsync(Movimento_Delivery_Status.FILTRO_UI.PREPARACAO);
        }

        private async void biProntos_ItemClick(object sender, ItemClickEventArgs e)
        {
            await applyFilterAsync(Movimento_Delivery_Status.FILTRO_UI.PRONTOS);
        }

        private async void biEntrega_ItemClick(object sender, ItemClickEventArgs e)
        {
            await applyFilterAsync(Movimento_Delivery_Status.FILTRO_UI.ENTREGA);
        }

        private async void biAguardandoConfirmacao_ItemClick(object sender, ItemClickEventArgs e)
        {
            await applyFilterAsync(Movimento_Delivery_Status.FILTRO_UI.AGUARDANDO_CONFIRMACAO);
        }

        private async void biAguardandoCancelamento_ItemClick(object sender, ItemClickEventArgs e)
        {
            await applyFilterAsync(Movimento_Delivery_Status.FILTRO_UI.AGUARDANDO_CANCELAMENTO);
        }

        private async void biBaixados_ItemClick(object sender, ItemClickEventArgs e)
        {
            await applyFilterAsync(Movimento_Delivery_Status.FILTRO_UI.BAIXADOS);
        }

        private async void biCancelados_ItemClick(object sender, ItemClickEventArgs e)
        {
            await applyFilterAsync(Movimento_Delivery_Status.FILTRO_UI.CANCELADOS);
        }



        /// <summary>
        /// Opens the first selected order for editing in the owner window. If the owner is a
        /// SaidaUi that is closing, a new SaidaUI is shown and becomes the owner first. After
        /// validEditPedido, a background task posts back to the UI thread at Send priority to
        /// activate the owner and call its "fillMovimento" with the order. Nothing is posted when
        /// the order's Ide is empty.
        /// </summary>
        private async Task callEditPedidoAsync()
        {
            try
            {
                // The Name test runs first, so the cast to SaidaUI is attempted only on a window
                // with that name.
                if (principal.Name.Equals("SaidaUi") && ((MibeVio.Comercial.SaidaUI)principal).isWindowClosing)
                {
                    principal = new Comercial.SaidaUI();
                    principal.Show();
                }

                MovimentoBLL.validEditPedido(listPedidosSelecionadosForDelivery);
                await Task.Run(() =>
                {
                    // The fallback Movimento has an empty Ide, which the next test uses to skip
                    // the call.
                    Movimento mov = listPedidosSelecionadosForDelivery.FirstOrDefault() ?? new Movimento();
                    if (mov.Ide.isNotEmpty())
                        Dispatcher.Invoke(DispatcherPriority.Send, new Action(() =>
                        {
                            principal.Activate();
                            principal.callWithParameter("fillMovimento", mov);
                        }));
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private async void biEditar_ItemClick(object sender, ItemClickEventArgs e)
        {
            await callEditPedidoAsync();
        }

        /// <summary>
        /// Clears selection in every place it is kept: the flags on a copy of listDeliverys via
        /// MovimentoBLL.clearSelectedForDelivery, both selection lists, and the colours of the
        /// order tiles currently realised in icPedidos. Edit is disabled because selectPedido
        /// enables it only when exactly one order is selected.
        /// </summary>
        private void clearSelectedItens()
        {
            try
            {
                biEditar.IsEnabled = false;
                MovimentoBLL.clearSelectedForDelivery(listDeliverys.ToList());
                listPedidosSelecionadosForDelivery.Clear();
                listLotesSelecionadosForDelivery.Clear();
                App.listVisualChildren<Tile>(icPedidos)
                         .ForEach(i =>
                         {
                             Tile tile = i;
                             deselect(tile);
                         });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biLimparSelecao_ItemClick(object sender, ItemClickEventArgs e)
        {
            clearSelectedItens();
        }

        /// <summary>
        /// Prints check tickets for the selection after validating it against the INICIADO status.
        /// The work runs on a background task; printer and layout dialogs are shown on the UI
        /// thread through Dispatcher.Invoke. Cancelling a dialog throws ExceptionFP, which Invoke
        /// rethrows on the task and the await rethrows into this catch, so nothing is printed. With
        /// no order asking for a printer or a ticket layout, an empty printer name and a new
        /// LayoutImpressao are passed.
        /// </summary>
        private async Task printConferenciasAsync()
        {
            try
            {
                clearStatusBar();
                DeliveryBLL.validActionsDelivery(listPedidosSelecionadosForDelivery, Movimento_Delivery_Status.DELIVERY_STATUS.INICIADO, true);

                await Task.Run(() =>
                {
                    // Reached only after validActionsDelivery accepted the list; an empty
                    // selection still stops here with its own message.
                    if (!listPedidosSelecionadosForDelivery.Any())
                        throw new ExceptionFP("Nenhum item encontrado.");

                    string printName = string.Empty;
                    LayoutImpressao layImpressao = new LayoutImpressao();

                    if (listPedidosSelecionadosForDelivery.Any(i => i.Operacao.Solicitar_Impressora || i.Operacao.Solicitar_Ticket))
                    {
                        // One printer and one layout serve the whole batch: the first selected
                        // order whose operation asks for each decides whether that dialog is
                        // shown.
                        var movComImpressora = listPedidosSelecionadosForDelivery.FirstOrDefault(i => i.Operacao.Solicitar_Impressora) ?? new Movimento();
                        var movComTicket = listPedidosSelecionadosForDelivery.FirstOrDefault(i => i.Operacao.Solicitar_Ticket) ?? new Movimento();

                        if (movComImpressora.Operacao.Solicitar_Impressora)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                using (var searchWindow = new ImpressoraUI_Search())
                                {
                                    searchWindow.Owner = this;

                                    if (searchWindow.ShowDialog().Value)
                                        printName = searchWindow.selObj;
                                    else
                                        throw new ExceptionFP("Selecione uma impressora!");
                                }
                            });
                        }

                        if (movComTicket.Operacao.Solicitar_Ticket)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                using (var searchWindow = new LayoutImpressaoUISearch(LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET))
                                {
                                    searchWindow.Owner = this;

                                    if (searchWindow.ShowDialog().Value)
                                        layImpressao = searchWindow.selObj;
                                    else
                                        throw new ExceptionFP("Selecione uma impressora!");
                                }
                            });
                        }
                    }

                    TicketBLL.printTicketFromList(listPedidosSelecionadosForDelivery, layImpressao, printName);
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private async void biImprimirConferencia_ItemClick(object sender, ItemClickEventArgs e)
        {
            await printConferenciasAsync();
        }

        /// <summary>
        /// Refuses the whole batch if any selected order is awaiting a courier, naming its
        /// sequence. Otherwise it sets CONFIRMADO in one transaction, gated by the owner window's
        /// verdict, then prints the orders to their print areas and refreshes. If the status change
        /// throws, nothing is printed.
        /// </summary>
        private async Task setConfirmacaoDeliveryAsync()
        {
            try
            {
                clearStatusBar();

                foreach (var mov in listPedidosSelecionadosForDelivery)
                    if (mov.isAguardandoEntregador())
                        throw new ExceptionFP($"O movimento {mov.Sequencia} está aguardando entregador");

                DeliveryBLL.setNewDeliveryStatusTransaction(listPedidosSelecionadosForDelivery, Movimento_Delivery_Status.DELIVERY_STATUS.CONFIRMADO, isValidChangeStatusDelivery());
                MovimentoBLL.printMovimentosAreaImpressao(listPedidosSelecionadosForDelivery);

                await clearSelectionAndUpdatePedidosAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private async void biConfirmar_ItemClick(object sender, ItemClickEventArgs e)
        {
            await setConfirmacaoDeliveryAsync();
        }

        /// <summary>
        /// Marks the selection ready for delivery in one BLL transaction, gated by the owner
        /// window's verdict, then clears and reloads.
        /// </summary>
        private async Task setPedidosToProntoParaEntregaAsync()
        {
            try
            {
                clearStatusBar();

                DeliveryBLL.setProntoPraEntregaTransaction(listPedidosSelecionadosForDelivery, isValidChangeStatusDelivery());
                await clearSelectionAndUpdatePedidosAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private async void biSetProntoPraEntrega_ItemClick(object sender, ItemClickEventArgs e)
        {
            await setPedidosToProntoParaEntregaAsync();
        }

        /// <summary>
        /// Opens the courier screen in listing mode with the options group and batches loaded,
        /// since rpgLote is shown. With no orders selected it offers the batch actions: give a
        /// batch to a courier, or unlink all of a batch's orders. With orders selected it offers
        /// assigning them to a courier or batch, the courier request group and creating a batch.
        /// setupWindowAsync already resets selEntregador through desmarcaBotoesEntregador.
        /// </summary>
        private async void biSetSaiuPraEntrega_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                clearStatusBar();
                selEntregador = new Funcionario();
                await setupWindowAsync(TIPO_TELA.ENTREGADOR);

                tipoTelaEntregador = TIPO_TELA_ENTREGADOR.LISTAGEM;
                rpgLote.IsVisible = true;

                if (Util.Extensions.ListGeneric.isEmpty(listPedidosSelecionadosForDelivery))
                {
                    biSetEntregador.IsVisible = rpgIfood.IsVisible = biCriarDelivery.IsVisible = false;
                    biSetLoteParaEntregador.IsVisible = biDesassociarTodosPedidoDoLote.IsVisible = true;
                }
                else
                {
                    // A chained assignment: all four properties receive true.
                    biSetEntregador.IsEnabled = rpgIfood.IsVisible = biCriarDelivery.IsVisible = biSetEntregador.IsVisible = true;
                    biSetLoteParaEntregador.IsVisible = biDesassociarTodosPedidoDoLote.IsVisible = false;
                }

                await updateEntregadoresAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Needs exactly one of a courier or a batch. With a courier, the selected orders are
        /// assigned to it, gated by the owner window's verdict. With a batch, validEditOnlyOneLote
        /// must pass and the selected orders are placed in that batch. Either way the list is
        /// reloaded and the order screen is shown. Errors are shown inside the method, because the
        /// click handler does not await it.
        /// </summary>
        private async void confirmarEntregadorAsync()
        {
            try
            {
                clearStatusBar();

                if (selEntregador.Ide.isNotEmpty() && ListGeneric.isNotEmpty(listLotesSelecionadosForDelivery))
                    throw new ExceptionFP("Não é possível selecionar lote e entregador simultaneamente para esta operação");

                if (selEntregador.Ide.isEmpty() && ListGeneric.isEmpty(listLotesSelecionadosForDelivery))
                    throw new ExceptionFP("Selecione ao menos um registro.");

                if (selEntregador.Ide.isNotEmpty())
                    DeliveryBLL.setEntregadorForPedidoTransaction(listPedidosSelecionadosForDelivery, selEntregador, true, isValidChangeStatusDelivery());
                else
                {
                    DeliveryBLL.validEditOnlyOneLote(listLotesSelecionadosForDelivery);
                    // The first check above guarantees the batch list is not empty here, so
                    // FirstOrDefault returns a batch.
                    Guid deliveryIde = listLotesSelecionadosForDelivery.FirstOrDefault().Ide;
                    DeliveryBLL.setMovimentosInDeliveryTransaction(listPedidosSelecionadosForDelivery, deliveryIde);
                }

                await clearSelectionAndUpdatePedidosAsync();
                await setupWindowAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biSetEntregadorOuLote_ItemClick(object sender, ItemClickEventArgs e)
        {
            confirmarEntregadorAsync();
        }

        /// <summary>
        /// Both buttons return to the order screen through setupWindowAsync's defaults; the order
        /// selection is left as it was.
        /// </summary>
        private void biCancelEntregador_ItemClick(object sender, ItemClickEventArgs e)
        {
            setupWindowAsync();
        }

        private void biVoltar_ItemClick(object sender, ItemClickEventArgs e)
        {
            setupWindowAsync();
        }

        #region Impressão de Ticket

        /// <summary>
        /// Prints the thermal ticket for one order after validPrintTicketOrDav. When its operation
        /// asks for a printer, the splash screen is hidden so the printer dialog owned by the owner
        /// window can be seen, and it is restored afterwards. Dismissing the dialog throws, which
        /// hides the splash and shows the message, so nothing prints. The customer credit receipt
        /// check runs after the ticket.
        /// </summary>
        public void callTicket(Movimento movimento)
        {
            try
            {
                MovimentoBLL.validPrintTicketOrDav(movimento);

                string impressoraSelecionada = string.Empty;

                if (movimento.Operacao.Solicitar_Impressora)
                {
                    CommonVr.hideSplashScreen();
                    using (ImpressoraUI_Search searchWindow = new ImpressoraUI_Search())
                    {
                        searchWindow.Owner = principal;

                        if (searchWindow.ShowDialog().Value)
                            impressoraSelecionada = searchWindow.selObj;
                        else
                            throw new ExceptionFP("Selecione uma impressora!");
                    }
                    CommonVr.setSplashScreenState("Aguarde...");
                }

                TicketBLL.printTermica_Ticket(movimento, impressoraSelecionada);
                MovimentoBLL.checkPrintComprovanteCreditoCliente(movimento, Login.get.CaixaMov);
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        #endregion

        /// <summary>
        /// Sends fiscal documents only for orders that report isEfetivado, updating the splash text
        /// with each order's sequence or Ide.
        /// </summary>
        private void movimentosToSendDfe(List<Movimento> listMovs)
        {
            foreach (var mov in listMovs.Where(i => i.isEfetivado()))
            {
                App.initializeSplashScreen("Efetivando entregas..." + mov.getSeqOrIde);
                sendDfeMovimento(mov);
            }
        }

        /// <summary>
        /// Effects delivery for the selection. Orders already effected financially are recorded
        /// first, then efetivarDeliveryTransaction returns the orders to send and fiscal documents
        /// go out. When the returned count exceeds the recorded count, the cash drawer opens once
        /// and each newly effected order gets a ticket and a TEF print. Example: 3 selected, 1
        /// already effected, 3 returned: 1 &lt; 3, so the drawer opens and the 2 new orders print.
        /// </summary>
        private async Task confirmBaixaAsync()
        {
            try
            {
                clearStatusBar();

                List<Movimento> movsToSendDfe = new List<Movimento>();
                App.initializeSplashScreen("Efetivando entregas...");

                List<Guid> movimentosJaEfetivados = listPedidosSelecionadosForDelivery.Where(i => i.isEfetivadoFinanceiro()).Select(i => i.Ide).ToList();
                movsToSendDfe = MovimentoBLL.efetivarDeliveryTransaction(listPedidosSelecionadosForDelivery, config.OcultarRecebiveis, isValidChangeStatusDelivery());

                movimentosToSendDfe(movsToSendDfe);

                if (movimentosJaEfetivados.Count < movsToSendDfe.Count)
                {
                    BLL.WinSpool.Driver.AcionaGavetaNF();

                    foreach (Movimento movimento in movsToSendDfe.Where(i => i.isEfetivado() && !movimentosJaEfetivados.Contains(i.Ide)))
                    {

                        // A ticket prints only when at least one active payment on the order uses
                        // a payment form flagged TicketAutomatico; TEF printing runs for every
                        // newly effected order.
                        if (movimento.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.TicketAutomatico))
                            callTicket(movimento);

                        PrintTefBLL.printTEF(movimento, false, "");
                    }
                }

                await clearSelectionAndUpdatePedidosAsync();
            }
            catch (Exception ex)
            {
                // The splash is hidden before the error dialog so the message is not covered; the
                // finally hides it again on success.
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.getExceptionMessage());
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Same flow as confirmBaixaAsync but for the financial side: two permission checks run
        /// before any change, and efetivaPedidoTransaction is called without the owner window's
        /// status verdict. The refresh sits in finally, so the list reloads even after a failure,
        /// and a failing refresh shows its own message.
        /// </summary>
        private async Task confirmFinanceiroAsync()
        {
            try
            {
                clearStatusBar();

                List<Movimento> movsToSendDfe = new List<Movimento>();
                App.initializeSplashScreen("Efetivando financeiro....");

                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteEfetivarFinanceiroMovimento, TipoPermissionEnumerator.Permitir);
                PermissionValidatorBLL.valPermissaoNegativa(Tela.Nao_Permite_Recebimento, TipoPermissionEnumerator.Permitir);

                List<Guid> movimentosJaEfetivados = listPedidosSelecionadosForDelivery.Where(i => i.isEfetivadoFinanceiro()).Select(i => i.Ide).ToList();

                movsToSendDfe = MovimentoBLL.efetivaPedidoTransaction(listPedidosSelecionadosForDelivery, config.OcultarRecebiveis);

                movimentosToSendDfe(movsToSendDfe);

                if (movimentosJaEfetivados.Count < movsToSendDfe.Count)
                {
                    BLL.WinSpool.Driver.AcionaGavetaNF();

                    foreach (Movimento movimento in movsToSendDfe.Where(i => i.isEfetivado() && !movimentosJaEfetivados.Contains(i.Ide)))
                    {
                        if (movimento.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.TicketAutomatico))
                            callTicket(movimento);

                        PrintTefBLL.printTEF(movimento, false, "");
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
        /// Picks which fiscal document to send for an effected order. NFCe is sent when its NFCe
        /// situation is one of the two listed and the Gourmet or PDV auto-print setting matches, or
        /// when any active payment form is flagged SelfSendNfce. Only when that fails does the same
        /// test run for CFe with the CFe settings and SelfSendCfe. An order meeting both gets only
        /// NFCe, and one meeting neither gets nothing.
        /// </summary>
        private void sendDfeMovimento(Movimento mov)
        {
            // Situations under which the setting-based branches below apply: string.Empty and the
            // description of PENDENTE.
            List<string> situacoesNaoEnviarNuvem = new List<string>()
            {
                string.Empty,
                Movimento_NFe.SITUACAO.PENDENTE.toStringDescription()
            };

            // The four flags read Gourmet and PDV settings independently; each is false when its
            // config is null, so either configuration alone can trigger sending.
            var imprimeForGourmetEfetivar = Login.get.Gourmet != null && Login.get.Gourmet.ImprimeMovAuto.Equals(Entity.Enumerators.TipoImpressaoAutomaticaMovimento.APOS_CONFIRMAR_PDV.toInt());
            var imprimeForPdvEfetivar = Login.get.PDV != null && Login.get.PDV.AposEfetivar.Equals(Saida_Config.APOS_EFETIVAR.CUPOM_AUTOMATICO.toInt());
            var imprimeForGourmetFiscalizar = Login.get.Gourmet != null && Login.get.Gourmet.ImprimeMovAuto.Equals(Entity.Enumerators.TipoImpressaoAutomaticaMovimento.APOS_INTEGRAR.toInt());
            var imprimeForPdvFiscalizar = Login.get.PDV != null && Login.get.PDV.AposEfetivar.Equals(Saida_Config.APOS_EFETIVAR.CUPOM_AUTOMATICO_SEFAZ.toInt());

            if ((mov.Efetivado && situacoesNaoEnviarNuvem.Contains(mov.NFCe.NFe_Situacao) && imprimeForGourmetEfetivar) || (mov.Efetivado && situacoesNaoEnviarNuvem.Contains(mov.NFCe.NFe_Situacao) && imprimeForPdvEfetivar) || mov.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.SelfSendNfce))
                sendDfe(mov, Entity.Movimento_NFe.MODELO.NFCe, true);

            else if ((mov.Efetivado && situacoesNaoEnviarNuvem.Contains(mov.CFe.NFe_Situacao) && imprimeForGourmetFiscalizar) || (mov.Efetivado && situacoesNaoEnviarNuvem.Contains(mov.CFe.NFe_Situacao) && imprimeForPdvFiscalizar) || mov.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.SelfSendCfe))
                sendDfe(mov, Entity.Movimento_NFe.MODELO.CFe, true);
        }

        /// <summary>
        /// Sets the document model on the order, then branches on Dados_NFe's situation. Empty or
        /// PENDENTE opens the SaidaUI_EnviarNFe dialog and takes its selObject back as the order.
        /// Otherwise, unless automatic printing is disabled, the document must be AUTORIZADA or
        /// INUTILIZADA and be an NFCe or CFe to be printed, or the method throws. The credit
        /// receipt check runs at the end in every non-throwing case.
        /// </summary>
        public void sendDfe(Entity.Movimento selMovimento, Entity.Movimento_NFe.MODELO modeloDfe, bool printSeq)
        {
            selMovimento.setTipo_NFe_Emissao = modeloDfe;
            // && binds tighter than ||, so printing is disabled when either the Gourmet or the PDV
            // configuration sets NaoImprimirNFCeAuto.
            var configNaoImprimirNFCeAuto = Login.get.Gourmet != null && Login.get.Gourmet.NaoImprimirNFCeAuto || Login.get.PDV != null && Login.get.PDV.NaoImprimirNFCeAuto;

            if (selMovimento.Dados_NFe.NFe_Situacao.isEmpty() || selMovimento.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.PENDENTE.toStringDescription()))
            {
                // Contingency mode comes from the owner window; TrabalharComMultiNf counts as
                // false when there is no PDV config.
                SaidaUI_EnviarNFe nfeAviso = new SaidaUI_EnviarNFe(selMovimento, true, configNaoImprimirNFCeAuto, false, checkModoContigencia(), Login.get.PDV?.TrabalharComMultiNf ?? false, printSeq, false, false);
                nfeAviso.ShowDialog();
                selMovimento = nfeAviso.selObject;
            }
            else if (!configNaoImprimirNFCeAuto)
            {
                var situacoesForImpressao = new List<string>
                    {
                        Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription(),
                        Movimento_NFe.SITUACAO.INUTILIZADA.toStringDescription()
                    };

                if (situacoesForImpressao.Contains(selMovimento.Dados_NFe.NFe_Situacao) && (selMovimento.Dados_NFe.isNfce() || selMovimento.Dados_NFe.isCfe()))
                    NFe_Print.checkPermissaoImpressaoNfceCfe(selMovimento, false);
                else
                    throw new Exception("Documento fiscal deve estar autorizado para impressão");
            }

            MovimentoBLL.checkPrintComprovanteCreditoCliente(selMovimento, Login.get.CaixaMov);
        }

        /// <summary>
        /// Asks the owner window through a string name, so the owner window must answer under
        /// "modoContingencia".
        /// </summary>
        private bool checkModoContigencia() => principal.isValid("modoContingencia");

        /// <summary>
        /// Sends the current selection to the owner window under the name
        /// "isValidChangeStatusDelivery"; the boolean result is passed on to the status-changing
        /// BLL calls.
        /// </summary>
        private bool isValidChangeStatusDelivery() => principal.isValidWithParameter("isValidChangeStatusDelivery", listPedidosSelecionadosForDelivery);

        private async void biSetBaixa_ItemClick(object sender, ItemClickEventArgs e)
        {
            await confirmBaixaAsync();
        }

        /// <summary>
        /// Writes off every order of the selected courier that is out for delivery. The selection
        /// is replaced by those orders from listDeliverys; they are effected, fiscal documents are
        /// sent, and the courier list is refreshed. Unlike confirmBaixaAsync, there is no drawer,
        /// ticket or TEF step here, and the screen stays on the courier view.
        /// </summary>
        private async Task confirmBaixaEntregadorAsync()
        {
            try
            {
                MesaBLL.validActionsEntregador(selEntregador, isValidChangeStatusDelivery());
                // Matches on the order's Delivery.Entregador__Ide and the out-for-delivery status,
                // so orders of other couriers and orders not yet dispatched are left out.
                listPedidosSelecionadosForDelivery = listDeliverys.Where(i => i.Delivery.Entregador__Ide.Equals(selEntregador.Ide) && i.isSaiuPraEntrega()).ToList();

                App.initializeSplashScreen("Efetivando entregas...");
                var movsToSendDfe = MovimentoBLL.efetivarDeliveryTransaction(listPedidosSelecionadosForDelivery, config.OcultarRecebiveis, isValidChangeStatusDelivery());

                foreach (var mov in movsToSendDfe)
                    sendDfeMovimento(mov);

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

        private async void biSetBaixaEntregador_ItemClick(object sender, ItemClickEventArgs e)
        {
            await confirmBaixaEntregadorAsync();
        }

        /// <summary>
        /// Opens the courier screen in summary mode for the selection, validated like printing
        /// against INICIADO. Passing false shows the actions group instead of the options group,
        /// and the courier write-off button is hidden.
        /// </summary>
        private async void biResumoEntrega_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                clearStatusBar();
                DeliveryBLL.validActionsDelivery(listPedidosSelecionadosForDelivery, Movimento_Delivery_Status.DELIVERY_STATUS.INICIADO, true);
                selEntregador = new Funcionario();
                await setupWindowAsync(TIPO_TELA.ENTREGADOR, false);
                tipoTelaEntregador = TIPO_TELA_ENTREGADOR.RESUMO;
                biSetBaixaEntregador.IsVisible = false;
                await updateEntregadoresAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Opens the courier screen as a plain listing with no order selection. Write-off by
        /// courier is offered, and the request and batch groups are hidden. Because rpgLote is
        /// hidden, updateEntregadoresAsync skips loading batches.
        /// </summary>
        private async void biListEntregador_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                clearSelectedItens();
                listPedidosSelecionadosForDelivery = new List<Movimento>();
                await setupWindowAsync(TIPO_TELA.ENTREGADOR, false);
                tipoTelaEntregador = TIPO_TELA_ENTREGADOR.LISTAGEM;
                biSetBaixaEntregador.IsVisible = true;
                rpgIfood.IsVisible = rpgLote.IsVisible = false;
                await updateEntregadoresAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// The config is taken from the dialog however it closes, but the list reloads only on an
        /// OK result. The reload timer keeps its first interval, since configTimer builds it only
        /// once.
        /// </summary>
        private void callConfigurar()
        {
            try
            {
                using (MonitorDelivery_ConfigUI configWindow = new MonitorDelivery_ConfigUI())
                {
                    configWindow.ShowDialog();
                    config = configWindow.config;

                    if (configWindow.DialogResult.Value)
                        reloadPedidosAsync();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biConfigurar_ItemClick(object sender, ItemClickEventArgs e)
        {
            callConfigurar();
        }

        private void biEncerrar_ItemClick(object sender, ItemClickEventArgs e)
        {
            Close();
        }

        private async Task updatePedidosDeliveryAsync()
        {
            try
            {
                bStatus.resetContent();
                Movimento_Delivery_Status.FILTRO_QUERY filterStatus = Movimento_Delivery_Status.FILTRO_QUERY.TODOS;
                if (filtroAtual.Equals(Movimento_Delivery_Status.FILTRO_UI.BAIXADOS))
                    filterStatus = Movimento_Delivery_Status.FILTRO_QUERY.BAIXADOS;
                else if (filtroAtual.Equals(Movimento_Delivery_Status.FILTRO_UI.CANCELADOS))
                    filterStatus = Movimento_Delivery_Status.FILTRO_QUERY.CANCELADOS;

                var updatedList = await MovimentoBLL.listPedidosEmEsperaAsync(config.OcultarRecebiveis, config.ConfirmarIntegracaoAutomatico, filterStatus);

                // Example: orders A and B selected, reload returns new objects for A, B and C: A
                // and B are flagged again, and a selected order missing from the new list drops
                // out of the selection.
                var alreadyMarked = listDeliverys.Where(i => i.SelectedForDelivery).Select(i => i.Ide).ToList();

                updatedList.Where(i => alreadyMarked.Contains(i.Ide)).ToList().ForEach(i => i.SelectedForDelivery = true);

                // Must run before listDeliverys is replaced, because both checks compare the new
                // list against the previous one.
                if (isSolicitacaoCancelamentoEntregadorAceito(updatedList))
                    bStatus.Content = "Solicitação de cancelamento de entregador aceita";
                else
                if (isSolicitacaoCancelamentoEntregadorRejeitado(updatedList))
                    bStatus.Content = "Solicitação de cancelamento de entregador rejeitada";

                listDeliverys = updatedList;
                listPedidosSelecionadosForDelivery = updatedList.Where(i => i.SelectedForDelivery).ToList() ?? new List<Movimento>();

                // Counters use the same predicates as filterList's cases, counted over whatever
                // list the current query filter returned.
                this.biTodos.Content = $@"Todos {listDeliverys.Where(i => Movimento_Delivery_StatusBLL.ListStatusDefault.Contains(i.Delivery_Status)).Count()}";
                this.biPreparacao.Content = $@"Preparação {listDeliverys.Where(i => i.isPreparacao()).Count()}";
                this.biProntos.Content = $@"Prontos {listDeliverys.Where(i => i.isProntoPraEntrega() || i.isAguardandoRetirada()).Count()}";
                this.biEntrega.Content = $@"Entrega {listDeliverys.Where(i => i.isSaiuPraEntrega()).Count()}";
            }
            catch
            {
                throw;
            }
            finally
            {
                waitIndicator.DeferedVisibility = false;
                filterList();
            }
        }

        /// <summary>
        /// Loads the bridge configuration and generates an access token for each active entry; it
        /// runs once from the constructor.
        /// </summary>
        private async Task getConfigIfood()
        {
            configIfood = BLL.Configs.Bridge_ConfigBLL.get(false).ListaBridgeConfigIFood;

            foreach (BridgeConfigIFood bridgeConfigIfood in configIfood.onlyAtivos())
                BLL.Ifood.TokenIfoodBLL.generateAccessToken(bridgeConfigIfood);
        }

        /// <summary>
        /// Toggles one order tile: marking paints it and adds the order, unmarking restores the
        /// colours and removes every entry with that Ide. The flag is flipped last. Edit is enabled
        /// only when exactly one order remains selected.
        /// </summary>
        private void selectPedido(object sender)
        {
            try
            {
                var tile = (Tile)sender;
                var mov = (Movimento)tile.Content;

                var marcarOuDesmarcar = !mov.SelectedForDelivery;

                if (marcarOuDesmarcar)
                {
                    select(tile);
                    listPedidosSelecionadosForDelivery.Add(mov);
                }
                else
                {
                    deselect(tile);
                    listPedidosSelecionadosForDelivery.RemoveAll(i => i.Ide.Equals(mov.Ide));
                }

                mov.SelectedForDelivery = marcarOuDesmarcar;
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

        /// <summary>
        /// Loads the courier rows for the current selection and mode, and loads batches only when
        /// the batch group is visible. The chosen courier is re-marked on the fresh rows. The
        /// finally shows the empty message only when no couriers came back and the order panel is
        /// hidden, and shows the courier panel otherwise. Exceptions still reach the caller.
        /// </summary>
        private async Task updateEntregadoresAsync()
        {
            List<Mesa> listMesaEntregador = new List<Mesa>();
            List<Delivery> listDelivery = new List<Delivery>();

            try
            {
                txtEntregadorNotFound.Visibility = Visibility.Collapsed;
                listMesaEntregador = await MesaBLL.listEntregadoresForDeliveryGourmetAsync(listPedidosSelecionadosForDelivery, tipoTelaEntregador.Equals(TIPO_TELA_ENTREGADOR.RESUMO));

                if (rpgLote.IsVisible)
                    listDelivery = await DeliveryBLL.listDeliverysForDeliveryGourmetAsync();

                // Re-flags the row of the courier still held in selEntregador, so a refresh keeps
                // that pick; with an empty Ide nothing is flagged.
                listMesaEntregador.Where(i => selEntregador.Ide.isNotEmpty() && i.Funcionario__Ide.Equals(selEntregador.Ide)).ToList().ForEach(i => i.SelectedForDelivery = true);
                icEntregadores.ItemsSource = listMesaEntregador;
                icDeliverys.ItemsSource = listDelivery;
            }
            catch
            {
                throw;
            }
            finally
            {
                waitIndicator.DeferedVisibility = false;
                txtEntregadorNotFound.Visibility = listMesaEntregador.Any() || svPedidos.IsVisible ? Visibility.Collapsed : Visibility.Visible;
                svEntregadores.Visibility = txtEntregadorNotFound.Visibility.Equals(Visibility.Collapsed) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Built only once. An IntervaloSegundos of zero or less leaves timer null and disables
        /// auto-reload; 30 gives a TimeSpan of 30 seconds.
        /// </summary>
        public void configTimer()
        {
            if (timer is null)
            {
                if (config.IntervaloSegundos.isGreaterThanZero())
                {
                    timer = new DispatcherTimer();
                    timer.Interval = new TimeSpan(0, 0, config.IntervaloSegundos);
                    timer.Tick += (s, e) => { OnTimedEvent(s, e); };
                    runTimer();
                }
            }
        }

        /// <summary>
        /// Stops the timer before reloading so a slow reload cannot overlap the next tick. Errors
        /// go to the status bar rather than a dialog, so a failing reload does not raise a popup on
        /// every tick.
        /// </summary>
        private async void OnTimedEvent(object sender, EventArgs e)
        {
            try
            {
                timer.Stop();

                if (svPedidos.Visibility.Equals(Visibility.Visible)
                    || txtDeliveryNotFound.Visibility.Equals(Visibility.Visible))
                {
                    // The refresh only runs while the order list or its empty message is showing,
                    // so the courier screen is never reloaded underneath the user.
                    await updatePedidosDeliveryAsync();
                }
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
            finally
            {
                // A window closed while the refresh ran keeps its timer stopped.
                if (IsVisible)
                    runTimer();
            }
        }

        /// <summary>
        /// Stop then Start restarts the countdown, so the next tick comes a full interval after
        /// this call.
        /// </summary>
        private void runTimer()
        {
            timer.Stop();
            timer.Start();
        }

        /// <summary>
        /// Fixed 5-second interval, set before the first start. The alarm check runs whether or not
        /// the reload timer exists.
        /// </summary>
        public void configCheckPendentesTimer()
        {
            if (timerPendentes is null)
            {
                timerPendentes = new DispatcherTimer();
                int intervaloSegundos = 5;
                if (intervaloSegundos > 0)
                {
                    timerPendentes.Interval = new TimeSpan(0, 0, intervaloSegundos);
                    timerPendentes.Tick += (s, e) => { OnCheckPendentesTimedEvent(s, e); };
                }
                runCheckPendentesTimer();
            }
        }

        /// <summary>
        /// Checks only the in-memory list, with no query. Any error is ignored, and the finally
        /// restarts the timer in every case; the Closed handler is what stops it.
        /// </summary>
        private void OnCheckPendentesTimedEvent(object sender, EventArgs e)
        {
            try
            {
                timerPendentes.Stop();

                checkAnyPedidoPendente();
            }
            //em caso de problemas com o timer
            catch { return; }
            finally
            {
                runCheckPendentesTimer();
            }
        }

        /// <summary>
        /// Same restart pattern as runTimer, applied to the pending-order timer.
        /// </summary>
        public void runCheckPendentesTimer()
        {
            timerPendentes.Stop();
            timerPendentes.Start();
        }

        private void clearStatusBar()
        {
            bStatus.Content = string.Empty;
        }

        /// <summary>
        /// Switches the ribbon pages and panels between the two screens and contains no await, so
        /// it finishes before returning to its caller. DELIVERY shows the orders, selects the main
        /// page and refilters. ENTREGADOR clears courier marks and selEntregador, shows the courier
        /// panel, and shows either the options group or the actions group depending on
        /// showOpcoesEntregador.
        /// </summary>
        private async Task setupWindowAsync(TIPO_TELA tipoTela = TIPO_TELA.DELIVERY, bool showOpcoesEntregador = true)
        {
            bStatus.Content = string.Empty;

            var showDelivery = tipoTela.Equals(TIPO_TELA.DELIVERY);

            rpEntregador.IsVisible = !showDelivery;
            rpPrincipal.IsVisible = rpSelecao.IsVisible = rpOutros.IsVisible = showDelivery;
            // Both courier groups start hidden; only the ENTREGADOR branch turns exactly one of
            // them back on.
            rpgAcoesEntregador.IsVisible = rpgOpcoesEntregador.IsVisible = false;

            if (showDelivery)
            {
                svPedidos.Visibility = Visibility.Visible;
                svEntregadores.Visibility = txtEntregadorNotFound.Visibility = Visibility.Collapsed;
                rcBottom.SelectedPage = this.rpPrincipal;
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
        /// Stops both timers, disposes the alarm player and its stream if one was created, then
        /// re-centres the owner window.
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
                }

                setWindowPrincipalToCenter();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Hover highlights a courier tile; MouseLeave restores the colours only when that courier
        /// is not selected. Order and batch tiles follow the same pattern.
        /// </summary>
        private void btnEntregador_MouseEnter(object sender, MouseEventArgs e)
        {
            var tile = (Tile)sender;
            select(tile);
        }

        private void btnEntregador_MouseLeave(object sender, MouseEventArgs e)
        {
            var tile = (Tile)sender;

            var entregador = (Mesa)tile.Content;

            if (!entregador.SelectedForDelivery)
                deselect(tile);
        }

        /// <summary>
        /// Single-choice courier pick: every courier is unmarked first, then the clicked one is
        /// marked, unless it was already marked, in which case it stays unmarked and selEntregador
        /// is emptied.
        /// </summary>
        private void btnEntregador_Click(object sender, EventArgs e)
        {
            try
            {
                var tile = (Tile)sender;

                var selecionado = (Mesa)tile.Content;

                // Read before desmarcaBotoesEntregador clears every flag, which is why the toggle
                // direction is kept in a local.
                var marcarOuDesmarcar = !selecionado.SelectedForDelivery;

                desmarcaBotoesEntregador();
                if (marcarOuDesmarcar)
                {
                    selEntregador = ((Mesa)tile.Content).Funcionario;
                    select(tile);
                }
                else
                    selEntregador = new Funcionario();

                selecionado.SelectedForDelivery = marcarOuDesmarcar;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Resets every realised courier tile, its row flag and selEntregador. With no realised
        /// tiles the loop never runs and selEntregador keeps its value.
        /// </summary>
        public void desmarcaBotoesEntregador()
        {
            App.listVisualChildren<Tile>(icEntregadores)
                     .ForEach(i =>
                     {
                         selEntregador = new Funcionario();
                         ((Mesa)i.Content).SelectedForDelivery = false;
                         deselect(i);
                     });
        }

        /// <summary>
        /// Saves the current courier and clears all marks. When isChecked is false it restores that
        /// courier and paints its tile; when no tile matches, a new detached Tile is painted
        /// instead. The row's SelectedForDelivery flag is not set here.
        /// </summary>
        public void marcaBotaoEntregador(bool isChecked)
        {
            var entregador = selEntregador;
            desmarcaBotoesEntregador();
            if (isChecked == false)
            {
                selEntregador = entregador;
                Tile tile = App.listVisualChildren<Tile>(icEntregadores).FirstOrDefault(i => ((Mesa)i.Content).Funcionario__Ide.Equals(selEntregador.Ide)) ?? new Tile();
                select(tile);
            }
        }

        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape closes the window, which runs the Closed handler.
            if (e.Key.Equals(Key.Escape))
                Close();
        }

        private void DXRibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Gives the order list keyboard focus once the window is loaded.
            svPedidos.Focus();
        }

        private void btnPedido_MouseEnter(object sender, MouseEventArgs e)
        {
            var tile = (Tile)sender;
            select(tile);
        }

        private void btnPedido_MouseLeave(object sender, MouseEventArgs e)
        {
            var tile = (Tile)sender;
            var mov = (Movimento)tile.Content;

            if (!mov.SelectedForDelivery)
                deselect(tile);
        }

        /// <summary>
        /// Paints a tile with the marked colours; deselect paints the unmarked pair. Neither
        /// touches selection state.
        /// </summary>
        private void select(Tile tile)
        {
            tile.Background = bgMarcado;
            tile.Foreground = fgMarcado;
        }

        /// <summary>
        /// Cancels the first selected order. Without the Cancelar_Delivery permission, a password
        /// dialog must succeed. Orders marked isIfood or isDeliveryIfood fetch reasons by the
        /// courier-request id or IdIfood; if no reasons come back or the dialog is dismissed, the
        /// reason stays an empty view model. Other orders require a reason only when that
        /// permission says so. The finally reloads even after an early return or a failure.
        /// </summary>
        private async Task callCancelarDeliveryAsync(bool isCancelaSolicitacaoEntregador = false)
        {
            try
            {
                clearStatusBar();

                MovimentoBLL.validEditPedido(listPedidosSelecionadosForDelivery);

                Movimento movimento = listPedidosSelecionadosForDelivery.FirstOrDefault() ?? new Movimento();

                if (!PermissionValidatorBLL.valPermissaoBool(Tela.Cancelar_Delivery, TipoPermissionEnumerator.Permitir))
                {
                    // A refused password returns here, and the finally block still runs the
                    // reload.
                    if (!callLiberarPassword(Tela.Cancelar_Delivery))
                        return;
                }

                CancellationViewModel motivo = new CancellationViewModel();

                // isDeliveryIfood is tested first inside the call, so an order matching both uses
                // the courier-request id.
                if (movimento.isIfood() || movimento.isDeliveryIfood())
                {
                    var motivosCancelamento = CancellationIfoodBLL.getCancellationReason(movimento.isDeliveryIfood() ? movimento.Delivery.IdIfoodSolicitacaoEntregador.ToString() : movimento.IdIfood.ToString());

                    if (motivosCancelamento.Any())
                    {
                        using (MotivosCancelamentoUI fs = new MotivosCancelamentoUI(motivosCancelamento))
                            if (fs.ShowDialog().Value)
                                motivo = fs.motivoSelecionado;
                    }
                }
                else if (PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoMovimento, TipoPermissionEnumerator.Permitir))
                    callBuscarMotivoCancelamento(movimento);

                DeliveryBLL.cancelDeliveryFromMonitorDeliveryTransaction(movimento, motivo, isCancelaSolicitacaoEntregador);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
            finally
            {
                await clearSelectionAndUpdatePedidosAsync();
            }
        }

        /// <summary>
        /// Throws when no movement cancellation reasons are registered, and throws again when the
        /// dialog is dismissed. A chosen reason is set on the order and stored at once, before the
        /// cancellation itself runs.
        /// </summary>
        private static void callBuscarMotivoCancelamento(Movimento movimento)
        {
            if (!MotivoCancelamentoBLL.existsByTipo(MotivoCancelamento.TIPO_CANCELAMENTO.MOVIMENTO.toInt()))
                throw new ExceptionFP("Obrigatório motivo para cancelar movimento mas não há motivos cadastrados. Faça o cadastro dos motivos.");

            using (var motivoCancelamentoSearch = new CancelarMovimentoSearch(MotivoCancelamento.TIPO_CANCELAMENTO.MOVIMENTO))
            {
                if (motivoCancelamentoSearch.ShowDialog().Value)
                {
                    movimento.setMotivoCancelamentoMovimento(motivoCancelamentoSearch.selectedObject);
                    MotivoCancelamentoBLL.updateMotivoCancelamentoForMovimento(movimento);
                }
                else
                    throw new Exception("É obrigatório selecionar o motivo do cancelamento.");
            }
        }

        private async void biCancelarDelivery_ItemClick(object sender, ItemClickEventArgs e)
        {
            await callCancelarDeliveryAsync();
        }

        /// <summary>
        /// The dialog opens with the current criteria, and its values are read back however it
        /// closes; the list then reloads and refilters with them.
        /// </summary>
        private void biSuperBusca_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (SuperBuscaMonitorDeliveryUI superBuscaWindow = new SuperBuscaMonitorDeliveryUI(selOperacao, selVendedor, codigoSequencia))
            {
                superBuscaWindow.ShowDialog();
                selVendedor = superBuscaWindow.selVendedor;
                selOperacao = superBuscaWindow.selOperacao;
                codigoSequencia = superBuscaWindow.codigoSequencia;
            }

            reloadPedidosAsync();
        }

        private async void biConfirmarFinanceiro_ItemClick(object sender, ItemClickEventArgs e)
        {
            await confirmFinanceiroAsync();
        }

        private void biAcionarEntregador_ItemClick(object sender, ItemClickEventArgs e)
        {
            biAcionarEntregadorAsync();
        }

        /// <summary>
        /// Requests a courier for one effected order that is not already awaiting one. The delivery
        /// address falls back to the customer's delivery address when the order's own address is
        /// empty. The address is geocoded, availability is checked and a driver requested, and only
        /// then is the order marked as awaiting a courier. A failure in the request leaves the
        /// status unchanged.
        /// </summary>
        private async Task biAcionarEntregadorAsync()
        {
            try
            {
                MovimentoBLL.validEditPedido(listPedidosSelecionadosForDelivery);

                Movimento movimento = listPedidosSelecionadosForDelivery.FirstOrDefault() ?? new Movimento();

                if (movimento.isNotEfetivado())
                    throw new ExceptionFP("Não permite solicitar entregador sem o pedido estar efetivado.");

                if (movimento.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_ENTREGADOR.toInt()))
                    throw new ExceptionFP("O pedido já está aguardando o entregador");

                MovimentoBLL.validAcionarEntregador(movimento);

                var endereco = movimento.EnderecoEntrega.getEnderecoCompleto.isEmpty() ? movimento.Cli_For.getEnderecoCompletoForDelivery : movimento.EnderecoEntrega.getEnderecoCompleto;
                LocationViewModel location = GoogleApiBLL.getCordenadasEndereco(endereco);

                ShippingIfoodBLL.getDeliveryAvailabilitiesAndRequestDriver(movimento, location);

                DeliveryBLL.setAguardandoEntregador(movimento);

                await clearSelectionAndUpdatePedidosAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }


        private void biCancelarSolicitarEntregador_ItemClick(object sender, ItemClickEventArgs e)
        {
            biCancelarSolicitarEntregadorAsync();
        }

        /// <summary>
        /// Cancels a courier request for the first selected order. A reason is asked for before the
        /// permission check. isIfood orders cancel through cancelRequestDriver and do not refresh
        /// the list. Other orders go to callCancelarDeliveryAsync with the courier flag, unawaited;
        /// it runs its own permission and reason steps and reloads in its finally.
        /// </summary>
        private async Task biCancelarSolicitarEntregadorAsync()
        {
            try
            {
                clearStatusBar();
                MovimentoBLL.validEditPedido(listPedidosSelecionadosForDelivery);

                Movimento movimento = listPedidosSelecionadosForDelivery.FirstOrDefault() ?? new Movimento();

                MovimentoBLL.isValidCancelarSolicitacaoEntregador(movimento);

                if (PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoMovimento, TipoPermissionEnumerator.Permitir))
                    callBuscarMotivoCancelamento(movimento);

                if (!PermissionValidatorBLL.valPermissaoBool(Tela.Cancelar_Delivery, TipoPermissionEnumerator.Permitir))
                {
                    if (!callLiberarPassword(Tela.Cancelar_Delivery))
                        return;
                }

                if (movimento.isIfood())
                    CancellationIfoodBLL.cancelRequestDriver(movimento.ReferenceIfood);
                else
                    callCancelarDeliveryAsync(true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biTrackingUrl_ItemClick(object sender, ItemClickEventArgs e)
        {
            biTrackingUrlAsync();
        }

        /// <summary>
        /// Copies the first selected order's tracking link to the clipboard and confirms in the
        /// status bar; an empty link throws instead.
        /// </summary>
        private async Task biTrackingUrlAsync()
        {
            try
            {
                MovimentoBLL.validEditPedido(listPedidosSelecionadosForDelivery);

                Movimento movimento = listPedidosSelecionadosForDelivery.FirstOrDefault() ?? new Movimento();

                if (movimento.Delivery.TrackingUrl.isEmpty())
                    throw new ExceptionFP("Este movimento não possui link de rastreio");

                CommonBLL.enviarClipboard(movimento.Delivery.TrackingUrl);
                bStatus.Content = "Link de rastreio copiado com sucesso!";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biCodigoEntrega_ItemClick(object sender, ItemClickEventArgs e)
        {
            biCodigoEntregaAsync();
        }

        /// <summary>
        /// Copies the delivery code to the clipboard; unlike the tracking link, no status message
        /// is shown.
        /// </summary>
        private async Task biCodigoEntregaAsync()
        {
            try
            {
                MovimentoBLL.validEditPedido(listPedidosSelecionadosForDelivery);

                Movimento movimento = listPedidosSelecionadosForDelivery.FirstOrDefault() ?? new Movimento();

                if (movimento.Delivery.CodigoEntrega.isEmpty())
                    throw new ExceptionFP("Este movimento não possui codigo de entrega");

                CommonBLL.enviarClipboard(movimento.Delivery.CodigoEntrega);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biConfirmarNovoEndereco_ItemClick(object sender, ItemClickEventArgs e)
        {
            biConfirmarNovoEnderecoAsync();
        }

        /// <summary>
        /// After validation and a yes/no prompt, the address change is accepted by courier-request
        /// id. The list is not reloaded, so the new state appears on the next reload.
        /// </summary>
        private async Task biConfirmarNovoEnderecoAsync()
        {
            try
            {
                MovimentoBLL.validEditPedido(listPedidosSelecionadosForDelivery);

                Movimento movimento = listPedidosSelecionadosForDelivery.FirstOrDefault() ?? new Movimento();
                MovimentoBLL.isValidAlterarEndereco(movimento);

                if (CommonBLL.callMessageBox(this, "Deseja confirmar novo endereço?", string.Empty))
                    ShippingIfoodBLL.AcceptAddressChange(movimento.Delivery.IdIfoodSolicitacaoEntregador.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biRecusarEndereco_ItemClick(object sender, ItemClickEventArgs e)
        {
            biRecusarEnderecoAsync();
        }

        /// <summary>
        /// Mirror of the accept flow: same validation and prompt, but the address change is denied;
        /// the list is not reloaded here either.
        /// </summary>
        private async Task biRecusarEnderecoAsync()
        {
            try
            {
                MovimentoBLL.validEditPedido(listPedidosSelecionadosForDelivery);

                Movimento movimento = listPedidosSelecionadosForDelivery.FirstOrDefault() ?? new Movimento();
                MovimentoBLL.isValidAlterarEndereco(movimento);

                if (CommonBLL.callMessageBox(this, "Deseja recusar novo endereço?", string.Empty))
                    ShippingIfoodBLL.DenyAddressChange(movimento.Delivery.IdIfoodSolicitacaoEntregador.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void deselect(Tile tile)
        {
            tile.Background = bgDesmarcado;
            tile.Foreground = fgDesmarcado;
        }

        /// <summary>
        /// Clearing must come first: the reload re-marks any order whose flag is still set in
        /// listDeliverys. Returning to the order screen last also rebinds the refreshed list.
        /// </summary>
        private async Task clearSelectionAndUpdatePedidosAsync()
        {
            clearSelectedItens();
            await updatePedidosDeliveryAsync();
            await setupWindowAsync();
        }

        private void biCriarDelivery_ItemClick(object sender, ItemClickEventArgs e)
        {
            biCriarDeliveryAsync();
        }

        /// <summary>
        /// Creates a batch from the selected orders only; a picked batch or courier is rejected.
        /// Without Lote Gravar permission a password must succeed. The orders are validated against
        /// AGUARDANDO_ENTREGADOR and placed with Guid.Empty as the batch id, where
        /// confirmarEntregadorAsync passes an existing batch's Ide. The list reloads whether this
        /// succeeds or fails.
        /// </summary>
        private async Task biCriarDeliveryAsync()
        {
            try
            {
                clearStatusBar();
                if (!PermissionValidatorBLL.valPermissaoBool(Tela.Lote, TipoPermissionEnumerator.Gravar))
                {
                    if (!callLiberarPassword(Tela.Lote))
                        return;
                }
                if (listLotesSelecionadosForDelivery.isNotEmpty() || selEntregador.Ide.isNotEmpty())
                    throw new ExceptionFP("Somente selecione pedidos para criar lote");

                DeliveryBLL.validActionsDelivery(listPedidosSelecionadosForDelivery, Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_ENTREGADOR, isValidChangeStatusDelivery());
                DeliveryBLL.setMovimentosInDeliveryTransaction(listPedidosSelecionadosForDelivery, Guid.Empty);
                await clearSelectionAndUpdatePedidosAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
                await clearSelectionAndUpdatePedidosAsync();
            }
        }

        /// <summary>
        /// Reprints one order to kitchen print areas. Without ReimpressaoMesaCozinha permission a
        /// password must succeed.
        /// </summary>
        private void biImprimirItensMesa_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                MovimentoBLL.validEditPedido(listPedidosSelecionadosForDelivery);
                Movimento movimento = listPedidosSelecionadosForDelivery.FirstOrDefault() ?? new Movimento();

                if (!PermissionValidatorBLL.valPermissaoBool(Tela.ReimpressaoMesaCozinha, TipoPermissionEnumerator.Permitir))
                {
                    if (!callLiberarPassword(Tela.ReimpressaoMesaCozinha))
                        return;
                }

                // Fetches the order again by its Ide instead of printing the tile's copy.
                movimento = MovimentoBLL.getAndValidMovimento(movimento.Ide, true);

                // The mibeVio login prints to no areas. Otherwise the Gourmet areas are used,
                // falling back to the PDV areas.
                MovimentoBLL.imprimeMovimentoNasAreasDeImpressaoAndLancaKds(movimento, Login.get.isMibevio() ? new List<AreaImpressaoSaidaConfig>() : Login.get.Gourmet?.AreasImpressao ?? Login.get.PDV.AreasImpressao, false, true, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Toggles a batch tile; several batches can be marked at once, and unmarking removes every
        /// entry with that Ide.
        /// </summary>
        private void btnDelivery_Click(object sender, EventArgs e)
        {
            try
            {
                var tile = (Tile)sender;

                var delivery = (Delivery)tile.Content;

                var marcarOuDesmarcar = !delivery.SelectedForDelivery;

                if (marcarOuDesmarcar)
                {
                    select(tile);
                    listLotesSelecionadosForDelivery.Add(delivery);
                }
                else
                {
                    deselect(tile);
                    listLotesSelecionadosForDelivery.RemoveAll(i => i.Ide.Equals(delivery.Ide));
                }

                delivery.SelectedForDelivery = marcarOuDesmarcar;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void btnDelivery_MouseEnter(object sender, MouseEventArgs e)
        {
            var tile = (Tile)sender;
            select(tile);
        }

        private void btnDelivery_MouseLeave(object sender, MouseEventArgs e)
        {
            var tile = (Tile)sender;

            var delivery = (Delivery)tile.Content;

            if (!delivery.SelectedForDelivery)
                deselect(tile);
        }

        private void biSetLoteParaEntregador_ItemClick(object sender, ItemClickEventArgs e)
        {
            setLoteParaEntregadorAsync();
        }

        /// <summary>
        /// Needs both a courier and at least one batch. Each batch's orders are assigned to the
        /// courier in a separate BLL call, so a failure stops the loop and leaves later batches
        /// untouched. Success and failure both reload, and a failure returns focus to the selection
        /// page.
        /// </summary>
        private async Task setLoteParaEntregadorAsync()
        {
            try
            {
                if (selEntregador.Ide.isEmpty() || ListGeneric.isEmpty(listLotesSelecionadosForDelivery))
                    throw new ExceptionFP("Selecione um entregador e um lote para esta operação");

                foreach (var delivery in listLotesSelecionadosForDelivery)
                    DeliveryBLL.setEntregadorForPedidoTransaction(delivery.Movimentos, selEntregador, true, isValidChangeStatusDelivery(), "", true);

                await clearSelectionAndUpdatePedidosAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
                await clearSelectionAndUpdatePedidosAsync();
                rpSelecao.Focus();
            }
        }

        private void biDesassociarPedidoDoLote_ItemClick(object sender, ItemClickEventArgs e)
        {
            desassociarPedidoDoLote();
        }

        /// <summary>
        /// Unlinks the first selected order from its batch. Without Lote Apagar permission a
        /// password must succeed. The list reloads on success and on failure.
        /// </summary>
        private async Task desassociarPedidoDoLote()
        {
            try
            {
                clearStatusBar();
                if (!PermissionValidatorBLL.valPermissaoBool(Tela.Lote, TipoPermissionEnumerator.Apagar))
                {
                    if (!callLiberarPassword(Tela.Lote))
                        return;
                }

                MovimentoBLL.validEditPedido(listPedidosSelecionadosForDelivery);
                var movimento = listPedidosSelecionadosForDelivery.FirstOrDefault();


                MovimentoBLL.desassociarPedidoDoLoteTransaction(movimento.singleItemAsList());
                await clearSelectionAndUpdatePedidosAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
                await clearSelectionAndUpdatePedidosAsync();
                rpSelecao.Focus();
            }
        }

        private void biDesassociarTodosPedidoDoLote_ItemClick(object sender, ItemClickEventArgs e)
        {
            desassociarTodosPedidoDoLote();
        }

        /// <summary>
        /// Unlinks every order of the one picked batch. The orders are listed again from the
        /// database by the batch Ide rather than taken from the tiles. validEditOnlyOneLote runs
        /// before the first batch is read.
        /// </summary>
        private async Task desassociarTodosPedidoDoLote()
        {
            try
            {
                clearStatusBar();
                if (!PermissionValidatorBLL.valPermissaoBool(Tela.Lote, TipoPermissionEnumerator.Apagar))
                {
                    if (!callLiberarPassword(Tela.Lote))
                        return;
                }

                DeliveryBLL.validEditOnlyOneLote(listLotesSelecionadosForDelivery);
                var listMov = MovimentoBLL.listMovimentosByDelivery(listLotesSelecionadosForDelivery.FirstOrDefault().Ide.singleStructAsList());
                MovimentoBLL.desassociarPedidoDoLoteTransaction(listMov);
                await clearSelectionAndUpdatePedidosAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
                await clearSelectionAndUpdatePedidosAsync();
                rpSelecao.Focus();
            }
        }


        /// <summary>
        /// Runs a reload without being awaited and shows any error itself; the constructor,
        /// configuration and search flows use it.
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
        /// Created on the first alarm, then reused; the Closed handler disposes it and its stream.
        /// </summary>
        private SoundPlayer alarmPlayer;

        /// <summary>
        /// Play returns without waiting for the sound to finish. If building the player or playing
        /// fails, the system asterisk sound plays instead.
        /// </summary>
        private void playAlarm()
        {
            try
            {
                if (alarmPlayer == null)
                    alarmPlayer = new SoundPlayer(MibeVio.Properties.Resources.trim);
                alarmPlayer.Play();
            }
            catch
            {
                SystemSounds.Asterisk.Play();
            }
        }

        /// <summary>
        /// Uses the last loaded list, so with the 5-second timer the alarm repeats until a reload
        /// shows no pending status or the sound is disabled in config.
        /// </summary>
        private void checkAnyPedidoPendente()
        {
            if (!config.DesabilitarAvisoSonoro && listDeliverys.Any(i => statusPendentes.Contains(i.Delivery_Status)))
                playAlarm();
        }

        /// <summary>
        /// Accepted: an order in the new list is ready for delivery while its earlier version,
        /// matched through hasReferenceIfood, was awaiting courier cancellation.
        /// </summary>
        private bool isSolicitacaoCancelamentoEntregadorAceito(List<Movimento> listDeliveryAtualizada)
        {
            return listDeliveryAtualizada.Any(i => i.isProntoPraEntrega() && listDeliverys.Any(j => j.hasReferenceIfood(i) && j.isAguardandoCancelamentoEntregador()));
        }

        /// <summary>
        /// Rejected: the matched order is back to awaiting a courier instead.
        /// updatePedidosDeliveryAsync tests accepted first, so only one message is shown.
        /// </summary>
        private bool isSolicitacaoCancelamentoEntregadorRejeitado(List<Movimento> listDeliveryAtualizada)
        {
            return listDeliveryAtualizada.Any(i => i.isAguardandoEntregador() && listDeliverys.Any(j => j.hasReferenceIfood(i) && j.isAguardandoCancelamentoEntregador()));
        }

        /// <summary>
        /// Asks for a password and returns whether it was validated. UsarSenhaBarras comes from the
        /// Gourmet config when present, even when false, then from the PDV, and defaults to false.
        /// True opens the barcode password dialog; otherwise the user password dialog owned by this
        /// window opens.
        /// </summary>
        private bool callLiberarPassword(Tela tela)
        {
            if (Login.get.Gourmet?.UsarSenhaBarras ?? Login.get.PDV?.UsarSenhaBarras ?? false)
            {
                using (Venda_RapidaUI_ExigeSenha usuarioExigeSincronizacao = new Venda_RapidaUI_ExigeSenha(tela, false))
                {
                    usuarioExigeSincronizacao.ShowDialog();
                    if (!usuarioExigeSincronizacao.blnValidado)
                        return false;
                }
            }
            else
            {
                Venda_RapidaUI_ExigeSenhaUser usuarioExigeSincronizacao = new Venda_RapidaUI_ExigeSenhaUser(tela, TipoPermissionEnumerator.Permitir, false) { Owner = this };
                usuarioExigeSincronizacao.ShowDialog();

                if (!usuarioExigeSincronizacao.blnValidado)
                    return false;
            }
            return true;
        }
    }
}
