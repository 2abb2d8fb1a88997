/*
 * Contract for a start and end date pair with a validation check.
 */
using System;

namespace Util.Interfaces
{
    public interface IDateRangeVr
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        public void isValid();
    }
}
