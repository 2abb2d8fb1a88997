/*
 * Shows financial items on a DevExpress scheduler, along with the holidays of the current branch.
 * The financial items are open bills by due date, settled bills, or daily ticket totals. Every
 * loader builds its fetch window from the shared timeRange field and writes into one of two static
 * caches, so timeRange must be set before any loader runs. Calendar_Loaded opens the open-bills
 * screen, and the toolbar buttons switch screens through loadItems. When the view scrolls past the
 * cached range, the current screen is loaded again, and holidays are reloaded each time.
 */
using BLL;
using BLL.Reports;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling;
using Entity;
using Entity.Calendario;
using Entity.Enumerators;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using Util.Collections;
using Util.Extensions;
using FinanceiroContaEnumerators = Entity.Enumerators.FinanceiroContaEnumerators;
using CalendarioEnumerators = Entity.Enumerators.CalendarioEnumerators;

namespace MibeVio.Financeiro.CalendarioUIs
{
    public partial class CalendarioUI : ThemedWindow
    {
        /// <summary>
        /// The period currently shown. It is set from the scheduler's visible intervals, and
        /// loaders widen it by months on each side.
        /// </summary>
        DateRangeVr timeRange = new DateRangeVr();
        /// <summary>
        /// This cache and the holiday cache below are static, so every instance of this window
        /// shares them.
        /// </summary>
        public static ContaPagarReceberCalendarioItemCache itemCache = new ContaPagarReceberCalendarioItemCache();
        public static FeriadoCalendarioItemCache itemCacheFeriados = new FeriadoCalendarioItemCache();

        List<ContaPagarReceberCalendario> lo = new List<ContaPagarReceberCalendario>();

        /// <summary>
        /// Assigned on every interval change, including ones raised before the scheduler has
        /// loaded.
        /// </summary>
        public static IEnumerable<DateTime> currentVisibleInterval;
        /// <summary>
        /// The branch list is read again from Login each time holidays are loaded.
        /// </summary>
        public static List<int> listFiliais = new List<int> { 0, Login.get.Filial.Codigo };

        public CalendarioUI()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Switching views only refreshes the scheduler from the existing caches and fetches
        /// nothing.
        /// </summary>
        private void Calendar_ActiveViewChanged(object sender, DevExpress.Xpf.Core.ValueChangedEventArgs<DevExpress.Xpf.Scheduling.ViewBase> e) =>
            Calendar.RefreshData();

        private void Calendar_VisibleIntervalsChanged(object sender, VisibleIntervalsChangedEventArgs e)
        {
            currentVisibleInterval = e.VisibleDates;

            // Events raised before loading are ignored, because Calendar_Loaded does the first
            // fetch itself.
            if (((sender as SchedulerControl).IsLoaded))
            {
                // timeRange is updated before loadItems so that the loaders build their windows
                // from the new period.
                timeRange = CalendarioUI.itemCache.getPeriodoExibidoFromIntervaloVisivel(e.VisibleIntervals);

                // A fetch happens only when the shown period runs past either end of the cached
                // range. It keeps the current screen type.
                if (timeRange.StartDate < itemCache.ItemListRange.StartDate)
                    loadItems(sender, itemCache.TelaAtual);
                else if (timeRange.EndDate > itemCache.ItemListRange.EndDate)
                    loadItems(sender, itemCache.TelaAtual);
            }
        }

        //Carregamento inicial da tela
        private void Calendar_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                SchedulerControl c = sender as SchedulerControl;
                // timeRange has to be set here because loadContasAbertas and loadFeriados both
                // read it.
                timeRange = CalendarioUI.itemCache.getPeriodoExibidoFromIntervaloVisivel(c.VisibleIntervals);
                // The initial screen is always open bills by due date, and TelaAtual is set to match.
                itemCache.TelaAtual = CalendarioEnumerators.TipoTelaCalendario.EmAberto.toInt();
                loadContasAbertas();

                loadFeriados();
            }
            catch (Exception ex)
            {
                // A failed load shows its message in the status bar instead of propagating.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biFluxoCaixaQuitado_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) =>
            loadItems(sender, CalendarioEnumerators.TipoTelaCalendario.Quitado.toInt());

        private void biFluxoCaixaAberto_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) =>
            loadItems(sender, CalendarioEnumerators.TipoTelaCalendario.EmAberto.toInt());

        private void biCompetencia_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) =>
            loadItems(sender, CalendarioEnumerators.TipoTelaCalendario.Competencia.toInt());

        //Metodo que pega as informacoes que vao ser carregadas no calendario
        void loadItems(object sender, int telaAtual)
        {
            try
            {
                // TelaAtual is stored before dispatching, so later scrolling reloads the same
                // screen. A value that matches no branch loads no items, but holidays are still
                // refreshed.
                itemCache.TelaAtual = telaAtual;

                if (itemCache.TelaAtual.Equals(CalendarioEnumerators.TipoTelaCalendario.EmAberto.toInt()))
                    loadContasAbertas();

                else if (itemCache.TelaAtual.Equals(CalendarioEnumerators.TipoTelaCalendario.Quitado.toInt()))
                    loadContasQuitadas();

                else if (itemCache.TelaAtual.Equals(CalendarioEnumerators.TipoTelaCalendario.Competencia.toInt()))
                    loadCompetencia();

                loadFeriados();
            }
            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        private void loadFeriados()
        {
            // Holidays are fetched from five months before the shown start to seven months after
            // the shown end.
            var timeRangeMedio = new DateRangeVr(timeRange.StartDate.AddMonths(-5), timeRange.EndDate.AddMonths(7));

            // The list is rebuilt from Login on each call, and 0 is sent alongside the logged-in
            // branch code.
            listFiliais = new List<int> { 0, Login.get.Filial.Codigo };
            var feris = CalendarioFeriadoBLL.listFeriados(timeRangeMedio, listFiliais);
            foreach (var i in feris)
            {
                // A holiday stored in year Y is moved to the same day in the start year S. dataEnd
                // does the same for the end year, which differs only when the view crosses a year
                // boundary.
                DateTime data = i.Data.Date.AddYears(timeRange.StartDate.Year - i.Data.Year);
                DateTime dataEnd = i.Data.Date.AddYears(timeRange.EndDate.Year - i.Data.Year);

                // Only recurring holidays are moved. If the start-year copy falls outside the
                // fetch window, the end-year copy is used without being checked again.
                if (i.Recorrencia)
                {
                    //Look for feri in current dateranges
                    if (data >= timeRange.StartDate.AddMonths(-5) && data <= timeRange.EndDate.AddMonths(7))
                        i.Data = data;
                    else
                        i.Data = dataEnd;

                }
            }
            itemCacheFeriados.ItemList = feris;
        }

        //Fluxo de caixa - quitado
        void loadContasQuitadas()
        {
            // This window runs from five months before the shown start to seven months after the
            // start, unlike the holiday and competence loaders, which add seven months to the end.
            var timeRangeMedio = new DateRangeVr(timeRange.StartDate.AddMonths(-5), timeRange.StartDate.AddMonths(7));

            // emAberto: false asks for settled entries, while loadContasAbertas passes true for
            // open ones.
            itemCache.ItemList = CalendarioContaBLL.listFluxoCaixa(timeRangeMedio, emAberto: false);
            txtTipoCalendario.Text = "Fluxo de caixa quitado";
        }

        //Fluxo de caixa - emAberto
        void loadContasAbertas()
        {
            var timeRangeMedio = new DateRangeVr(timeRange.StartDate.AddMonths(-5), timeRange.StartDate.AddMonths(7));

            itemCache.ItemList = CalendarioContaBLL.listFluxoCaixa(timeRangeMedio, emAberto: true);
            txtTipoCalendario.Text = "Fluxo de caixa em aberto por vencimento";
        }

        //Competencia
        void loadCompetencia()
        {
            var timeRangeMedio = new DateRangeVr(timeRange.StartDate.AddMonths(-5), timeRange.EndDate.AddMonths(7));

            // Ticket figures are requested for the logged-in branch only, over the widened window.
            var listTicketMedio = RelTicketMedioBLL.listTicketMedio(new RelVendasTicketMedioParameter(Login.get.Filial, timeRangeMedio));

            // Three series come out per date, each tagged through Tipo. For example, two rows on
            // one date with MediaFinal 10 and 15 give a single item with Valor 25. This assignment
            // replaces the list, and the two AddRange calls below append to it.
            itemCache.ItemList = listTicketMedio.GroupBy(r => r.Data).Select(grp => new ContaPagarReceberCalendario()
            {
                Data = grp.Key,
                Valor = grp.Sum(i => i.MediaFinal),
                Tipo = EnumExtension.toStringDescription(FinanceiroContaEnumerators.TipoItemCalendario.TicketMedioValor)
            }).ToList();

            itemCache.ItemList.AddRange(listTicketMedio.GroupBy(r => r.Data).Select(grp => new ContaPagarReceberCalendario()
            {
                Data = grp.Key,
                Valor = grp.Sum(i => i.QtdFinal),
                Tipo = EnumExtension.toStringDescription(FinanceiroContaEnumerators.TipoItemCalendario.TicketMedioQuantidade)
            }).ToList());

            itemCache.ItemList.AddRange(listTicketMedio.GroupBy(r => r.Data).Select(grp => new ContaPagarReceberCalendario()
            {
                Data = grp.Key,
                Valor = grp.Sum(i => i.ValorFinal),
                Tipo = EnumExtension.toStringDescription(FinanceiroContaEnumerators.TipoItemCalendario.ValorNota)
            }).ToList());

            txtTipoCalendario.Text = "Competência";
        }

        //Para a remocao do menu do botao direito do mouse
        private void Calendar_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            DevExpress.Xpf.Bars.PopupMenu menu = (DevExpress.Xpf.Bars.PopupMenu)e.Menu;
            // Emptying the items leaves no entries in the right-click menu.
            menu.Items.Clear();
        }

        private void Calendar_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The WinForms keyboard state is read here. Ctrl+wheel is marked handled so that it
            // stops here, and any other wheel event goes to the window's base handler.
            if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control)
                e.Handled = true;
            else
                base.OnMouseWheel(e);
        }
    }
}
