/*
 * Lists the holidays from CalendarioUI.itemCacheFeriados dated on its scheduler cell's interval
 * start, using each entry's IsVisible flag as a claim so an entry is listed by one cell.
 * updateCell releases entries dated outside the visible dates, then refills the cell through
 * recalculeText or empties it. It refreshes on scheduler interval changes and ribbon item clicks,
 * and clears its selection on focus loss. It has no double-click or status handling.
 */
using BLL;
using DAL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Scheduling;
using DevExpress.Xpf.Scheduling.VisualData;
using Entity;
using Entity.Calendario;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Util.Extensions;

namespace MibeVio.Financeiro.CalendarioUIs
{
    public class FeriadoList : ListBox
    {
        private CellViewModel context;

        private SchedulerControl Calendar = new SchedulerControl();

        private BarManager Ribbon = new BarManager();

        private List<FeriadoCalendario> feriadosSource = new List<FeriadoCalendario>();

        public FeriadoList()
        {
            if ((bool)DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            Loaded += new RoutedEventHandler(FeriadosList_Loaded);
        }

        private void Calendar_VisibleIntervalsChanged(object sender, VisibleIntervalsChangedEventArgs e)
        {
            updateCell(e.VisibleDates);
        }

        private void Button_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Emptied first, so a refresh that finds no unclaimed holiday leaves the cell blank.
            ItemsSource = null;
            updateCell(CalendarioUI.currentVisibleInterval);
        }

        private void ListBox_LostFocus(object sender, RoutedEventArgs e)
        {
            SelectedItem = null;
        }

        private void FeriadosList_Loaded(object sender, RoutedEventArgs e)
        {
            Calendar = SchedulerControl.GetScheduler(this);
            if (Calendar != null)
            {
                WeakEventManager<SchedulerControl, VisibleIntervalsChangedEventArgs>.AddHandler(Calendar, "VisibleIntervalsChanged", Calendar_VisibleIntervalsChanged);
                // Without an attached bar manager the field's own new instance is kept, so
                // AddHandler gets a non-null source that is not shown and raises no clicks.
                Ribbon = BarManager.GetBarManager(this) ?? Ribbon;
                WeakEventManager<BarManager, ItemClickEventArgs>.AddHandler(Ribbon, "ItemClick", Button_ItemClick);
                WeakEventManager<ListBox, RoutedEventArgs>.AddHandler(this, "LostFocus", ListBox_LostFocus);
                updateCell(CalendarioUI.currentVisibleInterval);
            }
        }

        public void updateCell(IEnumerable<DateTime> visibleDatesRange)
        {
            context = DataContext as CellViewModel;
            var visibleDates = new List<DateTime>(visibleDatesRange);
            foreach (var item in CalendarioUI.itemCacheFeriados.ItemList
                .Where(i => (!visibleDates.Contains(i.Data)) && i.IsVisible))
            {
                item.IsVisible = false;
            }
            // Same test as ContasList; Equals and == compare DateTime values alike.
            if (visibleDates.Exists(i => i.Equals(context.Interval.Start)))
            {
                recalculeText();
            }
            else
            {
                ItemsSource = null;
            }
        }

        public void recalculeText()
        {
            context = DataContext as CellViewModel;
            if (context != null && context.Resource != null)
            {
                feriadosSource = CalendarioUI.itemCacheFeriados.ItemList
                    .Where(i => (i.Data.Equals(context.Interval.Start)) && (!i.IsVisible)).ToList();
                // When every holiday of that day is already claimed, ItemsSource is left as it
                // was.
                if (feriadosSource.isNotEmpty())
                {
                    ItemsSource = feriadosSource;
                    // Flagging marks these holidays as taken for any other cell that refreshes
                    // afterwards.
                    foreach (var item in feriadosSource)
                    {
                        item.IsVisible = true;
                    }
                }
            }
        }
    }
}
