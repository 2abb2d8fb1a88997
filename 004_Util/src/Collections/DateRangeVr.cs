using System;
using Util.Constants;
using Util.Enumerators;
using Util.Extensions;
using Util.Interfaces;

namespace Util.Collections
{
    /// <summary>
    /// A period from StartDate to EndDate, as the report and search filters pass it.
    /// </summary>
    public class DateRangeVr : IDateRangeVr
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        public DateRangeVr() { }

        public DateRangeVr(DateTime startDate, DateTime endDate)
        {
            StartDate = startDate;
            EndDate = endDate;
        }

        public void isValid()
        {
            if (StartDate == DateTime.MinValue)
                throw new Exception(DateRangeConstant.START_DATE_INVALIDA);
            if (EndDate == DateTime.MinValue)
                throw new Exception(DateRangeConstant.END_DATE_INVALIDA);
            if (StartDate > EndDate)
                throw new Exception(DateRangeConstant.START_UPPER_END_DATE);
        }

        /// <summary>
        /// Only the order is checked, so a range left at its default dates passes.
        /// </summary>
        public void isValidRange()
        {
            if (StartDate > EndDate)
                throw new Exception(DateRangeConstant.START_UPPER_END_DATE);
        }

        /// <summary>
        /// True when both dates are given (neither unset nor the default date) and in order.
        /// </summary>
        public bool isValidDates() =>
            StartDate != DateTime.MinValue && EndDate != DateTime.MinValue && !StartDate.isDefaultDate() && !EndDate.isDefaultDate() && StartDate <= EndDate;

        /// <summary>
        /// True when the moment falls within the range, the whole end day included.
        /// </summary>
        public bool contains(DateTime data) => data >= StartDate && data <= EndDate.endOfDay();

        /// <summary>
        /// The number of days between the two dates (their days, not their times), positive,
        /// rounded by the given rule.
        /// </summary>
        public int totalDaysIntPositive(TipoArredondamento tipoArredondamento) =>
            ((decimal)Math.Abs((EndDate.Date - StartDate.Date).TotalDays)).getRound(0, tipoArredondamento).toInt();

        /// <summary>
        /// The order check, made only when an end date is given (not unset nor the default
        /// date): an open-ended range always passes.
        /// </summary>
        public void isValidRangeIfEndDateIsvalid()
        {
            if (EndDate != DateTime.MinValue && !EndDate.isDefaultDate() && StartDate > EndDate)
                throw new Exception(DateRangeConstant.START_UPPER_END_DATE);
        }

        /// <summary>The names some screens give the two ends of the period.</summary>
        public DateTime Inicio { get => StartDate; set => StartDate = value; }
        public DateTime Final { get => EndDate; set => EndDate = value; }
    }
}
