/*
 * Date helpers for week, month, year and day bounds, fixed-pattern text for screens, SQL, fiscal
 * documents and URLs, and weekday and month comparisons. The "no date" marker is
 * Tool.getDefaultDateTime(): isDefaultDate compares against it, the OrEmpty and OrNull variants
 * return empty text or null for it, and isDefaultDateCompile also accepts default(DateTime).
 * endOfDay, endOfWeek and endOfYear stop at 23:59:59, while endOfMonth returns the last day at
 * midnight.
 */
using System;
using System.Net;

namespace Util.Extensions
{
    public static class DateTimeExtension
    {
        public static DateTime startOfWeek(this DateTime dt, DayOfWeek startOfWeek)
        {
            // diff is how many days dt lies past the chosen start day, wrapped into 0..6: a
            // Wednesday with Monday as start gives 3-1=2, and a Sunday gives 0-1=-1, which becomes
            // 6, so it goes back to the previous Monday; .Date then drops the time.
            int diff = dt.DayOfWeek - startOfWeek;
            if (diff < 0)
            {
                diff += 7;
            }

            return dt.AddDays(-1 * diff).Date;
        }

        public static DateTime endOfWeek(this DateTime dt, DayOfWeek startOfWeek)
        {
            DateTime endOfWeek = dt.startOfWeek(startOfWeek);

            endOfWeek = endOfWeek.AddDays(7);

            // Seven days after the week start, minus one second, is the last second of the week;
            // for example, Monday 00:00 gives Sunday 23:59:59.
            return endOfWeek.AddSeconds(-1);
        }

        public static DateTime startOfYear(this DateTime dt)
        {
            return new DateTime(dt.Year, 1, 1);
        }

        public static DateTime getDataAlteracaoUpdateWeb(this DateTime dt)
        {
            return dt.AddSeconds(1);
        }

        public static DateTime endOfYear(this DateTime dt)
        {
            return new DateTime(dt.Year, 12, 31, 23, 59, 59);
        }

        public static DateTime startOfMonth(this DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, 1);
        }

        public static DateTime endOfMonth(this DateTime dt)
        {
            DateTime endOfMonth = dt.startOfMonth();

            endOfMonth = endOfMonth.AddMonths(1);

            // Going to the first of the next month and back one day handles every month length:
            // the 15th of February in a leap year gives 29 February at 00:00.
            return endOfMonth.AddDays(-1);
        }

        public static string toStringOrEmpty(this DateTime val)
        {
            // ToShortDateString follows the current culture, unlike the fixed dd/MM/yyyy of the
            // neighbouring methods.
            return val.isDefaultDate() ? string.Empty : val.ToShortDateString();
        }

        public static string toStringDateTimeOrEmpty(this DateTime val)
        {
            return val.isDefaultDate() ? string.Empty : val.ToString("dd/MM/yyyy HH:mm:ss");
        }

        public static string toStringDateOrEmpty(this DateTime val)
        {
            return val.isDefaultDate() ? string.Empty : val.ToString("dd/MM/yyyy");
        }

        public static DateTime? toDateTimeOrNull(this DateTime val)
        {
            return val.isDefaultDate() ? (DateTime?)null : val;
        }

        /// <summary>
        /// Keeps only the hours, minutes and seconds of val, laid on the default date; milliseconds
        /// are dropped.
        /// </summary>
        public static DateTime toDateDefault_Hours(this DateTime val)
        {
            DateTime dateDefault = Tool.getDefaultDateTime();
            dateDefault = dateDefault.AddHours(val.Hour);
            dateDefault = dateDefault.AddMinutes(val.Minute);
            return dateDefault.AddSeconds(val.Second);
        }

        /// <summary>
        /// Style 120 in SQL Server's CONVERT reads yyyy-mm-dd hh:mi:ss, which matches the format
        /// string used here.
        /// </summary>
        public static string toStringSQL(this DateTime val) => "Convert(DateTime, '" + val.ToString("yyyy-MM-dd HH:mm:ss") + "', 120)";

        public static DateTime endOfDay(this DateTime txtDate)
        {
            DateTime txtDateFin = txtDate.Date;
            txtDateFin = txtDateFin.AddDays(1);
            return txtDateFin.AddSeconds(-1);
        }

        public static bool isNotDefaultDate(this DateTime value)
        {
            return !value.isDefaultDate();
        }

        /// <summary>
        /// Exact equality: any difference in the time of day means the date is not the default.
        /// </summary>
        public static bool isDefaultDate(this DateTime value) => value.Equals(Tool.getDefaultDateTime());

        public static bool isDefaultDateCompile(this DateTime value) => value.isDefaultDate() || value.Equals(default(DateTime));

        public static bool isNotDefaultDateCompile(this DateTime value) => !value.isDefaultDateCompile();

        public static string toNFeDateTime(this DateTime data, int fusoHorario = -3)
        {
            // Daylight saving is checked on the current clock, not on data; the offset is then
            // padded, so -3 gives "-03:00" and -2 gives "-02:00".
            if (DateTime.Now.IsDaylightSavingTime())
                fusoHorario += 1;
            return data.ToString("yyyy-MM-ddTHH:mm:ss") + fusoHorario.ToString("00") + ":00";
        }

        public static string toNfeDate(this DateTime data)
        {
            return data.ToString("yyyy-MM-dd");
        }

        public static string toNFSeDateTime(this DateTime data)
        {
            return data.ToString("yyyy-MM-ddTHH:mm:ss");
        }

        public static string toCFeDateTime(this DateTime data)
        {
            return data.ToString("yyyyMMddHHmmss");
        }

        public static DateTime toDateTimeSouthAmerica(this DateTime value)
        {
            // ConvertTime takes the source zone from value.Kind (Utc as UTC, Local or Unspecified
            // as local), and FindSystemTimeZoneById throws TimeZoneNotFoundException when the id
            // is not installed.
            return TimeZoneInfo.ConvertTime(value, TimeZoneInfo.FindSystemTimeZoneById("E. South America Standard Time")); //(GMT-03:00) Brasília
        }

        public static string toScanntechFormat(this DateTime value)
        {
            var format = value.ToString("yyyy-MM-ddTHH:mm:ss.000zzz");
            // zzz writes the offset as -03:00, and removing the last colon turns it into -0300;
            // the ".000" is literal text, not real milliseconds.
            return format.Remove(format.LastIndexOf(':'), 1);
        }

        public static int calcWorkDay(this DateTime dataIn, DateTime dataFn)
        {
            // Counts weekdays from dataIn to dataFn, both ends included. For Monday to Friday of
            // one week: 1 + (4*5 - (1-5)*2)/7 = 1 + 28/7 = 5. The later checks drop a Saturday end
            // or a Sunday start, and Convert.ToInt32 rounds any fraction to the nearest integer.
            double diaUtil = 1 + (((dataFn - dataIn).TotalDays * 5) - (((int)dataIn.DayOfWeek) - ((int)dataFn.DayOfWeek)) * 2) / 7;
            if (dataFn.DayOfWeek == DayOfWeek.Saturday) diaUtil--;
            if (dataIn.DayOfWeek == DayOfWeek.Sunday) diaUtil--;
            return Convert.ToInt32(diaUtil);
        }

        public static DateTime startLastMonth(this DateTime date) => new DateTime(date.AddMonths(-1).Year, date.AddMonths(-1).Month, 1);

        public static string toStringFormat(this DateTime value) => value.ToString("dd/MM/yyyy");

        public static string toStringFormatWithMilissegundos(this DateTime value) => value.ToString("yyyy-MM-dd HH:mm:ss.fff");

        public static string toStringFormatURL(this DateTime value) => value.ToString(@"yyyy-MM-dd\%20HH:mm:ss");

        public static int generateRandomNumber(this DateTime date, int substring = 3)
        {
            Random numero = new Random();
            // The number depends only on the date: the last substring digits of its tick count
            // since 1970-01-01. Ticks ending in 4567 with substring 3 give 567, so equal dates
            // give equal numbers.
            var result = date.Subtract(new DateTime(1970, 1, 1)).Ticks.toString();
            return result.Substring(result.Length - substring).toInt();
        }

        /// <summary>
        /// Counts calendar month boundaries and ignores days: January 31 to February 1 gives 1, and
        /// a minorDate later than majorDate gives a negative count.
        /// </summary>
        public static int totalMonths(this DateTime majorDate, DateTime minorDate) => ((majorDate.Year - minorDate.Year) * 12) + majorDate.Month - minorDate.Month;

        /// <summary>
        /// Both bounds are excluded, so a date equal to StartDate or EndDate is out of range.
        /// </summary>
        public static bool isInRange(this DateTime dateTime, Collections.DateRangeVr range) => dateTime > range.StartDate && dateTime < range.EndDate;

        public static string toStringDataHoraSimplificada(this DateTime value) => value.ToString("dd/MM HH:mm");

        public static string toStringDataOnlyMesAno(this DateTime value) => value.ToString("MMMM/yy", System.Globalization.CultureInfo.GetCultureInfo("pt-BR")).firstCharToUpper();

        public static string toStringDataOnlyAnoMesSimplificado(this DateTime value) => value.ToString("yyMM", System.Globalization.CultureInfo.GetCultureInfo("pt-BR"));

        public static string toStringDataHora(this DateTime value) => value.ToString("dd/MM/yyyy HH:mm:ss");

        public static string toStringDataHoraWithoutSegundosOrEmpty(this DateTime value) => value.isDefaultDate() ? string.Empty : value.ToString("dd/MM/yyyy HH:mm");

        public static string toStringUrlSafe(this DateTime value) => WebUtility.UrlEncode(value.ToString("yyyyMMddTHHmmssZ", System.Globalization.CultureInfo.InvariantCulture));

        public static string toStringIntervaloTempo(this DateTime value) => DateTime.Now.Subtract(value).toStringIntervaloTempoFormat();

        public static string toStringAnoMes(this DateTime value) => value.ToString("yyMM");

        public static string toStringDataWithoutDivisor(this DateTime dateTime) => dateTime.ToString("ddMMyyyy");

        public static string toStringDataWithoutDivisorInvertido(this DateTime dateTime) => dateTime.ToString("yyyyMMdd");

        public static string toStringHoraWithoutDivisor(this DateTime dateTime) => dateTime.ToString("HHmmss");

        public static bool isSabado(this DateTime dateTime) => dateTime.DayOfWeek.Equals(DayOfWeek.Saturday);

        public static bool isDomingo(this DateTime dateTime) => dateTime.DayOfWeek.Equals(DayOfWeek.Sunday);

        /// <summary>
        /// Moves a Saturday forward two days and a Sunday one day, landing on Monday with the time
        /// kept.
        /// </summary>
        public static DateTime getSegundaFeiraIfFimDeSemana(this DateTime dateTime) => dateTime.isSabado() ? dateTime.AddDays(2) : dateTime.isDomingo() ? dateTime.AddDays(1) : dateTime;

        public static DateTime whenDefaultReturn(this DateTime dateTime, DateTime newValue) => dateTime.isDefaultDate() ? newValue : dateTime;

        public static bool isSameDataOnlyAnoMesSimplificado(this DateTime data1, DateTime data2) => data1.toStringDataOnlyAnoMesSimplificado().Equals(data2.toStringDataOnlyAnoMesSimplificado());

        /// <summary>
        /// Matches on the two-digit year and the month only, so the same month a century apart also
        /// matches.
        /// </summary>
        public static bool isSameDataOnlyAnoMes(this DateTime data1, DateTime data2) => data1.ToString("yyMM").Equals(data2.ToString("yyMM"));

        public static bool isNotSabado(this DateTime dateTime) => !dateTime.DayOfWeek.Equals(DayOfWeek.Saturday);

        public static bool isNotDomingo(this DateTime dateTime) => !dateTime.DayOfWeek.Equals(DayOfWeek.Sunday);
    }
}
