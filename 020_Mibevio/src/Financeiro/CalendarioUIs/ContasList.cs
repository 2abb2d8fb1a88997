/*
 * A ListBox placed in a scheduler cell that lists the payable and receivable entries from the
 * shared CalendarioUI.itemCache dated on the cell's interval start. Each entry's IsVisible flag
 * works as a claim: recalculeText takes only unclaimed entries and flags them, so an entry goes
 * into one cell. updateCell first releases entries whose date has left the visible dates, then
 * refills or empties the cell. On load the control finds its scheduler, window, bar manager and
 * status item, and subscribes to interval changes, ribbon clicks, focus loss and double-clicks.
 */
using BLL;
using DAL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Scheduling;
using DevExpress.Xpf.Scheduling.VisualData;
using Entity;
using Entity.Calendario;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Financeiro.CalendarioUIs
{
    public class ContasList : ListBox
    {
        /// <summary>
        /// Reread from DataContext on every refresh rather than kept from load.
        /// </summary>
        private CellViewModel context;

        private SchedulerControl Calendar = new SchedulerControl();

        private Window CalendarioConta = new Window();

        private BarManager Ribbon = new BarManager();

        private BarStaticItem bStatus = new BarStaticItem();

        private List<ContaPagarReceberCalendario> contasSource = new List<ContaPagarReceberCalendario>();

        public ContasList()
        {
            // In the designer no Loaded handler is attached, so nothing reads the shared cache.
            if ((bool)DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            Loaded += new RoutedEventHandler(ContasList_Loaded);
        }

        public void recalculeText()
        {
            context = DataContext as CellViewModel;
            if (context != null && context.Resource != null)
            {
                // For a cell starting on day D with entries A and B dated D, where A is already
                // flagged, only B is listed and then flagged.
                contasSource =
                    CalendarioUI.itemCache.ItemList.Where(i => (i.Data.Equals(context.Interval.Start)) && !i.IsVisible).ToList();
                // With nothing unclaimed, ItemsSource keeps whatever it held before.
                if (contasSource.Count.isGreaterThanZero())
                {
                    ItemsSource = contasSource;
                    foreach (var item in contasSource)
                    {
                        item.IsVisible = true;
                    }
                }
            }
        }

        private void Calendar_VisibleIntervalsChanged(object sender, VisibleIntervalsChangedEventArgs e)
        {
            updateCell(e.VisibleDates);
        }

        public void updateCell(IEnumerable<DateTime> visibleDatesRange)
        {
            context = DataContext as CellViewModel;
            var visibleDates = new List<DateTime>(visibleDatesRange);
            // Only entries dated outside the new visible dates lose their flag, so entries still
            // in view stay with the cell that claimed them.
            foreach (var item in CalendarioUI.itemCache.ItemList
                .Where(i => (!visibleDates.Contains(i.Data)) && i.IsVisible))
            {
                item.IsVisible = false;
            }
            if (visibleDates.Exists(i => i == context.Interval.Start))
            {
                recalculeText();
            }
            else
            {
                ItemsSource = null;
            }
        }

        private void ContasList_Loaded(object sender, RoutedEventArgs e)
        {
            Calendar = SchedulerControl.GetScheduler(this);
            CalendarioConta = Window.GetWindow(this);
            Ribbon = BarManager.GetBarManager(CalendarioConta.FindName("barManager") as BarManager);
            // The first bar item of the window's bar manager serves as the status field for
            // double-click errors.
            bStatus = Ribbon.Items.First() as BarStaticItem;
            if (Calendar != null)
            {
                // Weak subscriptions keep the scheduler and bar manager from holding this cell
                // alive.
                WeakEventManager<SchedulerControl, VisibleIntervalsChangedEventArgs>.AddHandler(Calendar, "VisibleIntervalsChanged", Calendar_VisibleIntervalsChanged);
                WeakEventManager<BarManager, ItemClickEventArgs>.AddHandler(Ribbon, "ItemClick", Button_ItemClick);
                WeakEventManager<ListBox, RoutedEventArgs>.AddHandler(this, "LostFocus", ListBox_LostFocus);
                WeakEventManager<ListBox, MouseButtonEventArgs>.AddHandler(this, "MouseDoubleClick", ContasList_MouseDoubleClick);
                // Fills the cell once from the interval CalendarioUI already holds, as no
                // interval-change event has reached this instance yet.
                updateCell(CalendarioUI.currentVisibleInterval);
            }
        }

        private void Button_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Any ribbon item click empties the list before refreshing it.
            ItemsSource = null;
            updateCell(CalendarioUI.currentVisibleInterval);
        }

        private void ListBox_LostFocus(object sender, RoutedEventArgs e)
        {
            SelectedItem = null;
        }

        private void ContasList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (SelectedItem != null)
                {
                    var FinanceiroAPagar = SelectedItem as ContaPagarReceberCalendario;
                    var CalendarioDetalhe = new CalendarioUIDetalhe(FinanceiroAPagar);
                    CalendarioDetalhe.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}
