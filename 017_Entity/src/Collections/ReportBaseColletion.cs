/*
 * Carries the branch and period a report runs for and checks that both are present, throwing
 * ExceptionFP with the first problem found.
 */
using System;
using Util.Collections;
using Util.Exceptions;

namespace Entity.Collections
{
    /// <summary>
    /// What every report filters by: the branch (Codigo 0 is every branch) and the period.
    /// </summary>
    [Serializable]
    public class ReportBaseColletion
    {
        public Filial Filial { get; set; }
        public DateRangeVr DateRange { get; set; }

        /// <summary>
        /// Without a period a new DateRangeVr is made, so this constructor never leaves DateRange
        /// null.
        /// </summary>
        public ReportBaseColletion(Filial filial) : this(filial, new DateRangeVr()) { }

        public ReportBaseColletion(Filial filial, DateRangeVr dateRange)
        {
            Filial = filial;
            DateRange = dateRange;
        }

        public void isValid()
        {
            // The branch is checked first, so when both are missing the message is about the
            // branch.
            isValidOnlyFilial();
            isValidOnlyDate();
        }

        public void isValidOnlyFilial()
        {
            if (Filial == null)
                throw new ExceptionFP("Filial inválida.");
        }

        public void isValidOnlyDate()
        {
            if (DateRange == null)
                throw new ExceptionFP("Período inválido.");
            DateRange.isValid();
        }
    }
}
