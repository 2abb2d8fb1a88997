using DevExpress.Mvvm;
using Entity.Calendario;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Collections;

namespace MibeVio.Financeiro.CalendarioUIs
{
    /// <summary>
    /// The accounts loaded into the financial calendar, the screen they were loaded for
    /// (CalendarioEnumerators.TipoTelaCalendario) and the dates they cover.
    /// </summary>
    public class ContaPagarReceberCalendarioItemCache
    {
        private List<ContaPagarReceberCalendario> itemList = new List<ContaPagarReceberCalendario>();

        public int TelaAtual { get; set; }

        /// <summary>
        /// From the first to the last date of the loaded items; with no items it covers no date.
        /// </summary>
        public DateRangeVr ItemListRange { get; private set; } = new DateRangeVr(DateTime.MaxValue, DateTime.MinValue);

        public List<ContaPagarReceberCalendario> ItemList
        {
            get { return itemList; }
            set
            {
                itemList = value ?? new List<ContaPagarReceberCalendario>();
                ItemListRange = itemList.Any()
                    ? new DateRangeVr(itemList.Min(i => i.Data), itemList.Max(i => i.Data))
                    : new DateRangeVr(DateTime.MaxValue, DateTime.MinValue);
            }
        }

        /// <summary>
        /// The period the calendar shows: from the start of its first visible interval to the end
        /// of its last.
        /// </summary>
        public DateRangeVr getPeriodoExibidoFromIntervaloVisivel(IEnumerable<DateTimeRange> intervalos)
        {
            List<DateTimeRange> list = intervalos?.ToList() ?? new List<DateTimeRange>();
            if (!list.Any())
                return new DateRangeVr(DateTime.Today, DateTime.Today);

            return new DateRangeVr(list.Min(i => i.Start), list.Max(i => i.End));
        }
    }

    /// <summary>
    /// The holidays loaded into the financial calendar.
    /// </summary>
    public class FeriadoCalendarioItemCache
    {
        public List<FeriadoCalendario> ItemList { get; set; } = new List<FeriadoCalendario>();
    }
}
