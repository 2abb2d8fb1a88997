using System;
using Util.Constants;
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
    }
}
