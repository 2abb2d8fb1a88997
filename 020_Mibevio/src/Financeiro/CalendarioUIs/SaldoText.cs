/*
 * Shows in a scheduler cell the day's net balance, receivables minus payables, from the entries in
 * CalendarioUI.itemCache dated on the cell's interval start. Unlike the list controls, it reads
 * every entry of the day whatever its IsVisible flag. Even so, updateCell clears that flag on
 * every entry dated outside the visible dates. It recomputes when the scheduler's visible
 * intervals change and on any click in the window's bar manager named barManager.
 */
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
using System.Windows.Media;
using Entity.Enumerators;
using Util.Extensions;
using FinanceiroContaEnumerators = Entity.Enumerators.FinanceiroContaEnumerators;

namespace MibeVio.Financeiro.CalendarioUIs
{
    public class SaldoText : TextBlock
    {
        private SchedulerControl Calendar;

        private Window CalendarioConta;

        private BarManager Ribbon;

        private CellViewModel context;

        private List<ContaPagarReceberCalendario> contasSource = new List<ContaPagarReceberCalendario>();

        public SaldoText()
        {
            if ((bool)DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            Loaded += new RoutedEventHandler(SaldoText_Loaded);
        }

        public void recalculeText()
        {
            context = DataContext as CellViewModel;
            if (context != null && context.Resource != null)
            {
                // All entries of the day are taken here, whether a list cell has claimed them or
                // not.
                contasSource = CalendarioUI.itemCache.ItemList
                    .Where(i => i.Data.Equals(context.Interval.Start)).ToList();
                // Tipo is matched against the enum value's description text, and Valor is text
                // converted by toDecimal with the comma and period arguments.
                decimal numberApagar = contasSource
                    .Where(i => i.Tipo.Equals(FinanceiroContaEnumerators.TipoItemCalendario.pagar.toStringDescription()) && 
                    i.Data.Equals(context.Interval.Start)).Sum(i => i.Valor.toDecimal(",", "."));
                decimal numberAreceber = contasSource
                    .Where(i => i.Tipo.Equals(FinanceiroContaEnumerators.TipoItemCalendario.receber.toStringDescription()) &&
                    i.Data.Equals(context.Interval.Start)).Sum(i => i.Valor.toDecimal(",", "."));
                decimal numberSaldo = 0;
                // A balance is formed only when both totals are nonzero: payables 100 and
                // receivables 150 give 50, but payables 100 with no receivables leave 0.
                if (numberApagar.isNotZero() && numberAreceber.isNotZero())
                {
                    numberSaldo = numberAreceber - numberApagar;
                }
                Text = numberSaldo.isNotZero() ? numberSaldo.toCurrencyString() : string.Empty;
                // Zero counts as non-negative, so the blue brush is set even though the text is
                // empty; 200 payable against 150 receivable gives -50 in red.
                if (numberSaldo.isGreaterThanEqualToZero())
                {
                    Foreground = Brushes.Blue;
                }
                else
                {
                    Foreground = Brushes.Red;
                }
            }
        }

        private void updateCell(IEnumerable<DateTime> visibleDatesRange)
        {
            context = DataContext as CellViewModel;
            // Without a CellViewModel the text keeps its current value.
            if (context == null)
            {
                return;
            }
            var visibleDates = new List<DateTime>(visibleDatesRange);
            foreach (var item in CalendarioUI.itemCache.ItemList.Where(i => (
                        (!visibleDates.Contains(i.Data))
                    )))
            {
                item.IsVisible = false;
            }
            if (visibleDates.Exists(i => i == context.Interval.Start))
            {
                recalculeText();
            }
            else
            {
                // Cells whose day is not among the visible dates show nothing.
                Text = string.Empty;
            }
        }

        private void SaldoText_Loaded(object sender, RoutedEventArgs e)
        {
            Calendar = SchedulerControl.GetScheduler(this);
            CalendarioConta = Window.GetWindow(this);
            Ribbon = BarManager.GetBarManager(CalendarioConta.FindName("barManager") as BarManager);
            if (Calendar != null)
            {
                WeakEventManager<SchedulerControl, VisibleIntervalsChangedEventArgs>.AddHandler(Calendar, "VisibleIntervalsChanged", Calendar_VisibleIntervalsChanged);
                WeakEventManager<BarManager, ItemClickEventArgs>.AddHandler(Ribbon, "ItemClick", Button_ItemClick);
                updateCell(CalendarioUI.currentVisibleInterval);
            }
        }

        private void Button_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The text is recomputed in place; nothing is cleared first.
            updateCell(CalendarioUI.currentVisibleInterval);
        }

        private void Calendar_VisibleIntervalsChanged(object sender, VisibleIntervalsChangedEventArgs e)
        {
            updateCell(e.VisibleDates);
        }
    }
}
