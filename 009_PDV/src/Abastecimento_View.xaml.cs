/*
 * Shows fuel dispensing at the point of sale: channel tiles with live nozzle status, a grid of
 * dispensings in progress, and a filterable history grid from which one row is turned into a sale.
 * initializeWindow checks permission, binds the history grid, loads the channels and starts a
 * BackgroundWorker that reads nozzle statuses and ongoing dispensings. When the worker completes,
 * the results are rebound on the UI thread, the history is rebuilt only if its count grew, and a
 * one-shot timer reruns the worker, forming a polling loop. The loop lasts only while the view is
 * visible. Most fields are static, so they are shared by every instance of the control.
 */
using BLL;
using DevExpress.Data.Linq;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using PDV;
using Util.Exceptions;
using Entity.Configs;
using Util.Extensions;

namespace PDV
{
    /// <summary>
    /// Interaction logic for Abastecimento_View.xaml
    /// </summary>
    public partial class Abastecimento_View : UserControl
    {
        /// <summary>
        /// Copied from Login.get.Fuel.Intervalo_Atualizacao; configTimer uses it only as an on/off
        /// switch, because the timer interval is fixed at 1500 ms and a value of zero or less
        /// disables polling.
        /// </summary>
        private static Int32 milisec = 0;
        /// <summary>
        /// Last history count seen by validUpdateGrid; it is kept per process, not per filter.
        /// </summary>
        private static Int32 abastCountDiario = 0;

        private Principal principal;
        private BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Written on the worker thread and bound to the ongoing grid on the UI thread after
        /// completion.
        /// </summary>
        private static List<Fuel_Abastecimento_Online> listAbast_Online;
        /// <summary>
        /// Loaded in initializeWindow and bound as the tile items; the worker sets Status_Tile and
        /// the click handlers set Clicked on these same objects.
        /// </summary>
        private static List<Canal_Abastecimento> listCanais;
        /// <summary>
        /// True while a tile is selected; passed as the last argument of the history query in
        /// linq_GetQueryable.
        /// </summary>
        private static Boolean botaoClicado;
        private System.Timers.Timer timer = new System.Timers.Timer();
        /// <summary>
        /// Current history filter: a channel code after a tile click, the search text after a
        /// search, or empty.
        /// </summary>
        private static String criterio = String.Empty;

        private static Fuel_Config config = new Fuel_Config();
        private static TabelaPreco selTabela = new TabelaPreco();
        private static Movimento selMov = new Movimento();
        private static Caixa selCaixa = new Caixa();
        private static Financeiro_Caixa_Mov selCaixa_Mov = new Financeiro_Caixa_Mov();
        private Brush tileDesmarcado;
        private Brush tileMarcado;
        private static Funcionario vendedor = new Funcionario();

        public Abastecimento_View(Principal p)
        {
            // Kept as fields so that desmarcaTodosTiles can assign one and
            // btnBicoAbastecimento_Click can compare a tile's background against the other.
            tileDesmarcado = (SolidColorBrush)new BrushConverter().ConvertFromString("#D0D0D0");
            tileMarcado = (SolidColorBrush)new BrushConverter().ConvertFromString("#008542");

            this.InitializeComponent();
            this.principal = p;
        }
        #region "Métodos para a janela."
        /// <summary>
        /// valPermissao runs first, so a denied permission throws before anything is loaded; any
        /// error is shown in principal's result area.
        /// </summary>
        public void initializeWindow()
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.Tela_Abastecimento);
                LogBLL.save(default(PermissionValidatorEnumerators.TipoPermissionEnumerator), Tela.Tela_Abastecimento.logAcessou(), Tela.Tela_Abastecimento);
                principal.setIconsFooter(new Movimento());
                this.principal.bResult.Content = String.Empty;
                vendedor = Login.get.copyUser;
                criterio = String.Empty;
                updateLinq(criterio);
                milisec = Login.get.Fuel.Intervalo_Atualizacao;
                // Must be loaded before runWorker, because getCanaisForTiles dereferences
                // listCanais on the worker thread.
                listCanais = BLL.Canal_AbastecimentoBLL.listCanaisToPDV();
                this.runWorker();
            }
            catch (Exception ex)
            {
                principal.setResult(ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// Pairs statuses with channels by position: the nth status (counting from 1) goes to the
        /// channel whose Codigo is n. With three statuses, channels 1 to 3 are updated, channel 5
        /// keeps its old status, and a status with no matching channel is dropped.
        /// </summary>
        private void getCanaisForTiles()
        {
            int index = 0;
            var list = Fuel_StatusBLL.getListStatusBicos();
            foreach (var item in list)
            {
                index += 1;
                var w = listCanais.Where(i => i.Codigo.Equals(index)).FirstOrDefault();
                if (w != null)
                    w.Status_Tile = item;
            }
        }
        private List<Fuel_Abastecimento_Online> getListAbastecimentosOcorrendo()
        {
            return Fuel_Abastecimento_OnlineBLL.list();
        }
        private void retornaPrincipal()
        {
            if (worker.IsBusy) worker.CancelAsync();
            principal.callCaixaAberto();
        }
        private void desmarcaTodosTiles()
        {
            var lista = FindVisualChildren<Tile>(icAbastecimento);
            lista.ForEach(i => i.Background = tileDesmarcado);
        }
        /// <summary>
        /// Depth-first search that adds each matching node before its own descendants and includes
        /// nested matches at any depth; a null root yields an empty list.
        /// </summary>
        public static List<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            List<T> list = new List<T>();
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        list.Add((T)child);
                    }

                    var c = FindVisualChildren<T>(child);
                    if (c != null && c.Count() > 0)
                    {
                        foreach (T r in c)
                        {
                            list.Add(r);
                        }
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Returns true only when the dialog result is OK; okOnly shows a single OK button,
        /// otherwise OK and Cancel.
        /// </summary>
        public Boolean mensagemPdv(String msg, MessageBoxImage img = MessageBoxImage.None, Boolean okOnly = false)
        {
            MessageBoxResult rs = MessageBoxResult.OK;
            if (okOnly)
            {
                rs = WinUIMessageBox.Show(Window.GetWindow(this), String.Empty, msg, MessageBoxButton.OK, img, MessageBoxResult.None, MessageBoxOptions.None);
            }
            else
            {
                rs = WinUIMessageBox.Show(Window.GetWindow(this), String.Empty, msg, MessageBoxButton.OKCancel, img, MessageBoxResult.None, MessageBoxOptions.None);
            }

            return (rs == System.Windows.MessageBoxResult.OK);
        }
        /// <summary>
        /// validSelectedRow throws unless exactly one row is selected; the selected row's Ide loads
        /// the full record before the sale is built. Any failure is shown in an OK-only box.
        /// </summary>
        private void callVenda()
        {
            try
            {
                validSelectedRow();
                Guid ide_Abastecimento = gridHistoricoAbastecimentos.getValueFromRow<Guid>(tblHistoricoAbastecimentos, "Ide");
                var abast = Fuel_AbastecimentoBLL.get(ide_Abastecimento);
                var m = createMovimento(abast);
                if (worker.IsBusy) worker.CancelAsync();
                principal.callVendaAbastecimento(m);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage(), okOnly: true);
            }
        }
        /// <summary>
        /// Builds an outgoing movement of type "S" from principal's default operation, client,
        /// table and cash register, plus the logged-in cash movement. It overwrites the static sel
        /// fields on each call.
        /// </summary>
        private Movimento createMovimento(Entity.Fuel_Abastecimento abast)
        {
            selMov = new Movimento()
            {
                Tipo = "S",
                Filial = Login.get.copyFilial,
                Operacao = principal.selOperacaoPadrao,
                Cli_For = principal.selClientePadrao,
                Vendedor = vendedor
            };
            selCaixa_Mov = Login.get.CaixaMov;
            selTabela = principal.selTabelaPadrao;
            selCaixa = principal.selCaixaPadrao;
            selMov.Caixa = selCaixa;
            // Operacao comes from principal.selOperacaoPadrao and is dereferenced here.
            selMov.Tipo_Operacao = selMov.Operacao.Tipo;
            selMov.Caixa_MovIde = selCaixa_Mov.Ide;
            selMov.Abastecimento = abast;
            // The product is reached through the nozzle: abast.Bico selects the channel nozzle,
            // and its Produto.Codigo loads the product.
            Canal_Abastecimento_Bico canalBico = BLL.Canal_Abastecimento_BicoBLL.get(abast.Bico);
            Produto produto = BLL.ProdutoBLL.get(canalBico.Produto.Codigo);
            // abast.Valor is passed with quantidadeComoValor set to true, and a zero Decimal is
            // passed in the discount position.
            MovimentoBLL.addOutgoingItem(selMov, produto, vendedor, abast.Valor, selTabela, Saida_Config.TIPO_LANCA_ITEM.PISTA.toStringDescription(), Decimal.Zero, ((Saida_Config)Login.get.PDV).ProdSemEstoque, quantidadeComoValor: true);
            return selMov;
        }
        #endregion
        #region Timer/Worker sincroniza BD

        /// <summary>
        /// Handlers are detached before being attached, so repeated calls from initializeWindow
        /// never subscribe twice.
        /// </summary>
        private void runWorker()
        {
            worker.DoWork -= worker_DoWork;
            worker.DoWork += worker_DoWork;
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.RunWorkerCompleted -= worker_RunWorkerCompleted;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.RunWorkerAsync();
        }
        /// <summary>
        /// Runs on a thread-pool thread; exceptions are caught here, so RunWorkerCompleted still
        /// runs and the loop continues.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                getCanaisForTiles();
                listAbast_Online = getListAbastecimentosOcorrendo();                
            }
            catch (Exception ex)
            {
                principal.setResult(ex.getExceptionMessage());
                worker.ReportProgress(100);
            }
        }
        /// <summary>
        /// Restarts the loop only when the view is still visible; once it is hidden, the timer is
        /// not started again until initializeWindow calls runWorker.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if ((!worker.IsBusy) && (principal.abastecimentoView.IsVisible))
                {
                    // When the worker is restarted from the timer's Elapsed handler, which runs on
                    // the thread pool, this event is not raised on the UI thread, so control
                    // access goes through the Dispatcher.
                    this.Dispatcher.Invoke(() =>
                    {                     
                        icAbastecimento.ItemsSource = listCanais;
                        // The same list instance is reassigned and its items were changed in
                        // place, so Refresh is needed to redraw the tiles.
                        icAbastecimento.Items.Refresh();
                        grdAbastecimentosOcorrendoSource();
                        if (validUpdateGrid())
                            updateLinq(criterio);
                    });
                    // Arms the next single tick; the cycle is worker, then completed, then timer,
                    // then worker.
                    configTimer(true);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                App.DoEvents();
            }
        }
        private void grdAbastecimentosOcorrendoSource()
        {
            gridAbastecimentosOcorrendo.ItemsSource = listAbast_Online;
        }
        /// <summary>
        /// Counts records for the current criterio and reports true only when the count exceeds the
        /// stored one; it always stores the new count. Example: stored 10, count 12 gives true and
        /// stores 12; count 12 again gives false; a narrower filter with count 3 gives false and
        /// stores 3.
        /// </summary>
        public Boolean validUpdateGrid()
        {
            Boolean variavel = false;
            Int32 cont = Fuel_AbastecimentoBLL.list(criterio, false).Count();
            if (cont > abastCountDiario)
                variavel = true;
            //SE FOR MAIOR QUE O ULTIMO COUNT, ATUALIZA A LISTA DE ABASTEC. E
            //SE NÃO O CONTADOR NÃO FUNCIONARÁ.
            abastCountDiario = cont;
            return variavel;
        }
        #endregion
        #region BINDING GRID BASE
        /// <summary>
        /// Exactly one selected row is required; zero and several rows raise different messages.
        /// </summary>
        private void validSelectedRow()
        {
            if (tblHistoricoAbastecimentos.Grid.GetSelectedRowHandles().Length == 0)
                throw new ExceptionFP("Selecione um registro.");
            if (tblHistoricoAbastecimentos.Grid.GetSelectedRowHandles().Length > 1)
                throw new ExceptionFP("Selecione apenas um registro");
        }
        /// <summary>
        /// Creates a fresh source on each call. The old source is disposed only after the grid is
        /// bound to the new one. KeyExpression "Ide" matches the column that callVenda reads.
        /// </summary>
        public void getGridSource()
        {
            LinqInstantFeedbackSource oldSource = gridHistoricoAbastecimentos.ItemsSource as LinqInstantFeedbackSource;
            LinqInstantFeedbackSource linqSource = new LinqInstantFeedbackSource();
            linqSource.KeyExpression = "Ide";
            linqSource.GetQueryable += linq_GetQueryable;
            linqSource.DismissQueryable += linq_DismissQueryable;
            gridHistoricoAbastecimentos.ItemsSource = linqSource;
            if (oldSource != null)
                oldSource.Dispose();
        }
        public void updateLinq(String criterioFiltro)
        {
            criterio = criterioFiltro;
            getGridSource();
        }
        /// <summary>
        /// criterio and botaoClicado are read when the grid requests data, not when the source is
        /// created; the context placed in Tag is disposed by linq_DismissQueryable.
        /// </summary>
        void linq_GetQueryable(object sender, GetQueryableEventArgs e)
        {
            var context = new ormDataContext();            
            var vendas = Fuel_AbastecimentoBLL.list(criterio, true, false, botaoClicado);
            e.QueryableSource = vendas;
            e.Tag = context;
        }

        void linq_DismissQueryable(object sender, GetQueryableEventArgs e)
        {
            if (e.Tag != null)
                ((ormDataContext)e.Tag).Dispose();
        }
        private void tblHistoricoAbastecimentos_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            callVenda();
        }
        private void gridHistoricoAbastecimentos_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gridHistoricoAbastecimentos.ShowLoadingPanel = false;
        }
        private void gridHistoricoAbastecimentos_AsyncOperationStarted(object sender, RoutedEventArgs e)
        {
        }

        #endregion
        #region Timer
        /// <summary>
        /// AutoReset is false, so each Start yields a single Elapsed call. Elapsed is detached
        /// before being attached, so it is never subscribed twice.
        /// </summary>
        private void configTimer(Boolean starTimer = false)
        {
            if (milisec > 0)
            {
                timer.Interval = 1500;
                timer.Elapsed -= OnTimedEvent;
                timer.Elapsed += OnTimedEvent;
                timer.AutoReset = false;

                if (starTimer)
                    timer.Start();
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread and starts the worker only if it is idle and the view is
        /// visible; otherwise the loop ends here.
        /// </summary>
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            try
            {
                if ((!worker.IsBusy) && (principal.abastecimentoView.IsVisible))
                {
                    timer.AutoReset = false;
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                timer.AutoReset = true;
                // Errors from starting the worker are shown in a standard message box.
                MessageBox.Show("Erro: " + ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// Stops the timer before cancelling and disposing the worker, so no further tick restarts
        /// it.
        /// </summary>
        private void disableTimer()
        {
            timer.Stop();
            worker.CancelAsync();
            worker.Dispose();
            GC.Collect();
        }
        #endregion
        #region "Eventos de Tela"
        /// <summary>
        /// Esc returns to the cash screen, F3 selects the first history row, and F4 focuses the
        /// search box.
        /// </summary>
        public void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                this.retornaPrincipal();
            }
            else if (e.Key == Key.F3)
            {
                e.Handled = true;
                gridHistoricoAbastecimentos.selectFirstItem();
            }
            else if (e.Key == Key.F4)
            {
                e.Handled = true;
                this.txtBuscar.Focus();
            }
        }
        /// <summary>
        /// Toggles tile selection. Clicking the marked tile, detected by comparing brush strings,
        /// clears the selection and filter. Clicking another tile marks only that one and filters
        /// by its code. Example: click channel 2 and criterio becomes "2" with botaoClicado true;
        /// click it again and criterio becomes empty with botaoClicado false.
        /// </summary>
        private void btnBicoAbastecimento_Click(Object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(() =>
            {            
                Canal_Abastecimento ca = (Canal_Abastecimento)((Tile)sender).Content;
                if (((Tile)sender).Background.ToString().Equals(tileMarcado.ToString()))
                {
                    this.desmarcaTodosTiles();
                    listCanais.ForEach(i => i.Clicked = false);
                    criterio = String.Empty;
                    botaoClicado = false;
                }
                else
                {
                    this.desmarcaTodosTiles();
                    listCanais.ForEach(i => i.Clicked = false);
                    //MARCA APENAS QUE FOI CLICADO
                    var w = listCanais.Where(i => i.Codigo == ca.Codigo).SingleOrDefault();
                    w.Clicked = true;
                    criterio = ca.Codigo.ToString();                    
                    ((Tile)sender).Background = tileMarcado;
                    botaoClicado = true;
                }                
                // Both branches rebuild the history source so the new filter takes effect.
                updateLinq(criterio);
            });
        }
        /// <summary>
        /// Enter clears any tile selection and filters the history by the typed text instead.
        /// </summary>
        private void txtBuscar_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                this.desmarcaTodosTiles();
                listCanais.ForEach(i => i.Clicked = false);
                botaoClicado = false;
                updateLinq(this.txtBuscar.DisplayText);
            }
        }
        /// <summary>
        /// Handled here, so Enter opens the sale for the selected row.
        /// </summary>
        private void gridHistoricoAbastecimentos_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = true;                
                this.callVenda();
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            gridHistoricoAbastecimentos.selectFirstItem();
        }

        /// <summary>
        /// Unlike the Esc path, which only cancels the worker, this stops the timer as well before
        /// leaving.
        /// </summary>
        private void btnSair_Click(object sender, RoutedEventArgs e)
        {
            this.disableTimer();
            this.retornaPrincipal();
        }

        /// <summary>
        /// Same effect as pressing Enter in the search box.
        /// </summary>
        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            this.desmarcaTodosTiles();
            listCanais.ForEach(i => i.Clicked = false);
            botaoClicado = false;
            updateLinq(this.txtBuscar.DisplayText);
        }
        #endregion
    }
}
