/*
 * Extension methods for enum text, emptiness and zero checks, conversions, date formatting,
 * rounding and string cleanup. Most parsers return a fallback of zero, false or the default date
 * instead of throwing, so a failed parse looks like a real zero or default. Decimal text follows
 * pt-BR separators whatever the current culture, while TEF dates use fixed digit-only formats.
 */
using EntityDroid.Enumerators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace EntityDroid.Util
{
    public static class Extensions
    {
        /// <summary>
        /// Finds the enum field by member name and returns its first Description text, or an empty
        /// string when the member has none.
        /// </summary>
        public static string toStringDescription(this Enum val)
        {
            DescriptionAttribute[] attributes =
                (DescriptionAttribute[])val.GetType().GetField(val.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? attributes[0].Description : string.Empty;
        }

        public static bool isEmpty(this Guid ide) => ide.Equals(Guid.Empty);

        public static bool isNotEmpty(this Guid ide) => !ide.isEmpty();

        public static bool isEmpty(this string valor) => string.IsNullOrEmpty(valor);

        public static bool isNotEmpty(this string valor) => !valor.isEmpty();

        public static bool isZero(this int value) => value.Equals(0);

        public static bool isZero(this long value) => value.Equals(0);

        public static bool isNotZero(this int value) => !value.isZero();

        public static bool isLessThanEqualToZero(this int value) => value <= 0;

        public static bool isLessThanZero(this int value) => value < 0;

        public static bool isGreaterThanZero(this int value) => value > 0;

        /// <summary>
        /// Returns 0 for null, blank, non-numeric or out-of-range text, so "abc" and "0" both give
        /// 0.
        /// </summary>
        public static int toInt(this string valor)
        {
            return int.TryParse(valor, out int result) ? result : 0;
        }

        /// <summary>
        /// Convert.ToInt32 rounds a tie to the even integer (2.5 gives 2, 3.5 gives 4) and throws
        /// for values outside the int range.
        /// </summary>
        public static int toInt(this decimal value) => Convert.ToInt32(value);

        /// <summary>
        /// Equals compares full ticks, so the default day with any time of day set does not count
        /// as default.
        /// </summary>
        public static bool isDefaultDate(this DateTime value) => value.Equals(new DateTime(1900, 1, 1));

        public static bool isNotDefaultDate(this DateTime value) => !value.isDefaultDate();

        public static string toString(this object value) => value == null ? string.Empty : value.ToString();

        /// <summary>
        /// Parses pt-BR text, so "1.234,56" gives 1234.56. A failed parse yields zero with scale 2,
        /// which keeps two decimal places when printed.
        /// </summary>
        public static decimal toDecimal(this string val)
        {
            return val.isNotEmpty() && decimal.TryParse(val, NumberStyles.Number, CultureInfo.GetCultureInfo("pt-BR"), out decimal result)
                ? result
                : new decimal(0, 0, 0, false, 2);
        }

        /// <summary>
        /// Only "true" or "false" parse, in any letter case; "1" or "yes" give false.
        /// </summary>
        public static bool toBool(this string value)
        {
            return bool.TryParse(value, out bool valor) ? valor : false;
        }

        public static string replacePontoPorVirgula(this string value) => value.Replace(".", ",");

        public static string replaceVirgulaPorEmpty(this string value) => value.Replace(",", string.Empty);

        public static bool isLessThanEqualToZero(this decimal value) => value <= decimal.Zero;

        public static bool isLessThanZero(this decimal value) => value < decimal.Zero;

        public static bool isGreaterThanZero(this decimal value) => value > decimal.Zero;

        public static string replaceVirgulaPorPonto(this string value) => value.Replace(",", ".");

        /// <summary>
        /// Ex.: converterCasaDecimal(2) será convertido, de acordo com o Culture "pt-BR", em "#,##0.00"
        /// </summary>
        public static string truncaCasaDecimal(this decimal valor, int casaDecimal = 2) => valor
            .ToString($"n{casaDecimal}", CultureInfo.GetCultureInfo("pt-BR"));

        public static bool isZero(this decimal value) => value.Equals(decimal.Zero);

        public static bool isNotZero(this decimal value) => !value.isZero();

        /// <summary>
        /// Gives an empty string for the default date; any other date becomes dd/MM/yyyy through
        /// toStringFormat.
        /// </summary>
        public static string toStringDateOrEmpty(this DateTime val) => val.isDefaultDate() ? string.Empty : val.toStringFormat();

        public static string toStringDataWithoutDivisorInvertido(this DateTime dateTime) => dateTime.ToString("yyyyMMdd");

        public static string toStringDataWithoutDivisorDroid(this DateTime dateTime) => dateTime.ToString("ddMMyyyy");

        public static string toStringHoraWithoutDivisor(this DateTime dateTime) => dateTime.ToString("HHmmss");

        /// <summary>
        /// Apenas ajusta a DATA
        /// Formato de entrada: DateTime
        /// Formato de saída: dd/MM/yyyy
        /// </summary>
        public static string toStringFormat(this DateTime value) => value.ToString("dd/MM/yyyy");

        /// <summary>
        /// Formats with pt-BR separators whatever the current culture, e.g. 1234.5 gives
        /// "R$ 1.234,50".
        /// </summary>
        public static string toCurrencyString(this decimal valor) => "R$ " + valor.truncaCasaDecimal();

        /// <summary>
        /// Parses with pt-BR rules, so the day comes before the month. Null or unparseable input
        /// returns the default date.
        /// </summary>
        public static DateTime toDateTime(this object value)
        {
            return value != null && DateTime.TryParse(value.ToString(), new CultureInfo("pt-br"),
                DateTimeStyles.None, out DateTime ret) 
                   ? ret : new DateTime(1900, 1, 1);
        }

        /// <summary>
        /// Converter datetime para TEF
        /// </summary>
        public static DateTime toDateTimeFromTef(this string value, bool isOnlyDate = false)
        {
            // Needs an exact digit string: 14 digits for date and time, or 8 with isOnlyDate. Any
            // other shape, including null, gives the default date.
            return DateTime.TryParseExact(value, isOnlyDate ? "yyyyMMdd" : "yyyyMMddHHmmss", CultureInfo.InvariantCulture,
                DateTimeStyles.None, out DateTime ret) ? ret : new DateTime(1900, 1, 1);
        }

        public static string toInvariantString(this decimal value) => value.ToString(CultureInfo.InvariantCulture);

        public static decimal inverterPositivoNegativo(this decimal value) => value * -1;

        /// <summary>
        /// A null list counts as empty, so callers need no separate null check.
        /// </summary>
        public static bool isEmpty<T>(this List<T> lo) => lo == null || !lo.Any();

        public static bool isNotEmpty<T>(this List<T> lo) => !lo.isEmpty();

        /// <param name="value">Informe um valor exemplo: 0.01</param>
        /// <returns>Retornará 1</returns>
        public static int convertDecimalToBaseInt(this decimal value) => (value * 100).toInt();

        /// <summary>
        /// Decomposes the text to FormD and drops the combining marks, so "ção" becomes "cao".
        /// </summary>
        public static string removeAcentuacao(this string text)
        {
            return new string(text.Normalize(NormalizationForm.FormD)
                .Where(ch => char.GetUnicodeCategory(ch) !=
                    UnicodeCategory.NonSpacingMark).ToArray());
        }

        public static string removeCaracteresExcetoOnlyNumero(this string valor)
        {
            valor = valor.removeAcentuacao();
            // Keeps digits only and drops spaces too, so "12.345-6" becomes "123456".
            return new Regex("(?i)[^0-9]").Replace(valor, "").Trim();
        }

        public static string removeCaracteresEspeciais(this string valor)
        {
            valor = valor.removeAcentuacao();
            // Keeps ASCII letters and digits in either case, so "São Paulo!" becomes "SaoPaulo".
            return new Regex("(?i)[^0-9a-z]").Replace(valor, "").Trim();
        }

        /// <summary>
        /// Null or empty input gives an empty list, not a list holding one empty string.
        /// </summary>
        public static List<string> split(this string valor, char caracter) => valor.isEmpty()
            ? new List<string>() : valor.Split(caracter).ToList();

        /// <summary>
        /// Uses the given separators, not a culture. With the defaults, "1.234,5" gives 1234.5;
        /// with "." and "," as separators, "1,234.5" does. Null or invalid text gives zero.
        /// </summary>
        public static decimal toDecimal(this object value, string separadorDecimal = ",", string separadorMilhar = ".") => value == null
            ? decimal.Zero : decimal.TryParse(
                value.ToString(),
                NumberStyles.Number,
                new NumberFormatInfo()
                {
                    NumberDecimalSeparator = separadorDecimal,
                    NumberGroupSeparator = separadorMilhar
                },
                out decimal val
            ) ? val : decimal.Zero;

        /// <summary>
        /// Unboxes the field's raw constant as int, so it only works for enums whose underlying
        /// type is int.
        /// </summary>
        internal static int toInt(this Enum val) => (int)val.GetType().GetField(val.ToString()).GetRawConstantValue();

        public static bool isPar(this int value) => (value % 2) == 0;

        public static bool isImpar(this int value) => (value % 2) != 0;

        public static decimal getRound(this decimal value, int qtdeDecimal = 2, TipoArredondamentoEnumerator tipoArredondamento = TipoArredondamentoEnumerator.Padrao)
        {
            decimal fator = (decimal)Math.Pow(10, qtdeDecimal);

            // Padrao rounds halves away from zero, so 2.345 gives 2.35. ParaCima takes the
            // ceiling, so 2.341 gives 2.35 but -2.349 gives -2.34. ParaBaixoOuTruncar cuts toward
            // zero, so 2.349 gives 2.34.
            if (tipoArredondamento.Equals(TipoArredondamentoEnumerator.Padrao))
                return decimal.Round(value, qtdeDecimal, MidpointRounding.AwayFromZero); 
            else if (tipoArredondamento.Equals(TipoArredondamentoEnumerator.ParaCima))
                return Math.Ceiling(value * fator) / fator;
            else if (tipoArredondamento.Equals(TipoArredondamentoEnumerator.ParaBaixoOuTruncar))
                return Math.Truncate(value * fator) / fator;
            else if (tipoArredondamento.Equals(TipoArredondamentoEnumerator.Abnt))
            {
                // Abnt starts from the floor and measures the remainder; with two places, the
                // half-unit threshold is 0.005.
                decimal resultado = Math.Floor(value * fator) / fator;
                decimal sobra = value - resultado;

                // Rounds up when the remainder exceeds half a unit, or equals it and the last kept
                // digit is odd. So 2.335 gives 2.34, 2.345 stays 2.34, and 2.3451 gives 2.35.
                bool aproximarParaCima = (sobra > (5m / (decimal)Math.Pow(10, qtdeDecimal + 1))) ||
                                         (((int)(resultado * (1 * fator) % 10)).isImpar() &&
                                          (sobra >= (5m / (decimal)Math.Pow(10, qtdeDecimal + 1))));

                return resultado + ((aproximarParaCima) ? (1m / fator) : 0);
            }

            // Any other enumerator value falls back to the Padrao rule.
            return decimal.Round(value, qtdeDecimal, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Gives an empty string for zero. Otherwise it rounds with Padrao and formats with pt-BR
        /// separators, so 1234.5 gives "1.234,50".
        /// </summary>
        public static string toStringOrZeroToEmpty(this decimal value, int qtdeDecimal = 2) =>
            value.isNotZero() ? value.getRound(qtdeDecimal).truncaCasaDecimal(qtdeDecimal) : string.Empty;

        public static bool isNotEquals(this Guid value, Guid newValue) => !value.Equals(newValue);

        /// <summary>
        /// Converts a defined member's number to a char, so a member declared as 'C' gives "C".
        /// Undefined values give an empty string.
        /// </summary>
        public static string toString(this Enum val) => Enum.IsDefined(val.GetType(), val) ? Convert.ToChar(val).ToString() : string.Empty;

        public static bool isNotEquals(this int valor, int novoValor) => !valor.Equals(novoValor);
    }
}
