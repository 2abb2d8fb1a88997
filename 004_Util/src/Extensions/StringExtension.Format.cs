using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Util.Extensions
{
    public static partial class StringExtension
    {
        /// <summary>
        /// Appends a line to a text of lines (a TEF exchange file); an empty line is not written.
        /// </summary>
        public static string insertNewLine(this string valor, string linha) =>
            string.IsNullOrEmpty(linha) ? valor : (string.IsNullOrEmpty(valor) ? linha : valor + Environment.NewLine + linha);

        /// <summary>
        /// A number written with a dot as decimal separator (XML, web services); 0 when the text
        /// is no number.
        /// </summary>
        public static decimal toDecimalUs(this string valor) =>
            decimal.TryParse(valor, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal numero) ? numero : 0m;

        /// <summary>
        /// The text with each accented letter written as its plain letter, one character each, so
        /// fixed-width lines keep their length.
        /// </summary>
        public static string replaceCaracteresEspeciaisPorNormal(this string valor) => valor.removeAcentuacao();

        /// <summary>
        /// Only the digits of the text.
        /// </summary>
        public static string removeCaracteresExcetoOnlyNumero(this string valor) =>
            new string((valor ?? string.Empty).Where(char.IsDigit).ToArray());

        /// <summary>
        /// An enum description without its leading code: "1 - Prestador" gives "Prestador".
        /// </summary>
        public static string removeCodesFromEnum(this string valor) =>
            Regex.Replace(valor ?? string.Empty, @"^\s*[\w.]+\s*-\s*", string.Empty);

        /// <summary>
        /// A date (ddMMyyyy) or date and time (ddMMyyyyHHmmss) as TEF files write them; the "no
        /// date" value when the text is none.
        /// </summary>
        public static DateTime toDateTimeFromTef(this string valor, bool somenteData)
        {
            string texto = (valor ?? string.Empty).Trim();
            if (somenteData && texto.Length >= 8) texto = texto.Substring(0, 8);
            string formato = somenteData ? "ddMMyyyy" : (texto.Length >= 14 ? "ddMMyyyyHHmmss" : "ddMMyyyy");
            if (!somenteData && texto.Length > 14) texto = texto.Substring(0, 14);

            return DateTime.TryParseExact(texto, formato, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime data)
                ? data : Tool.getDefaultDateTime();
        }

        /// <summary>
        /// The enum value of the given name (case ignored).
        /// </summary>
        public static T toEnumValue<T>(this string valor) where T : struct, Enum => valor.Trim().toEnum<T>();

        /// <summary>
        /// The first tamanho characters (the whole text when shorter).
        /// </summary>
        public static string left(this string valor, int tamanho) =>
            (valor ?? string.Empty).Length <= tamanho ? (valor ?? string.Empty) : valor.Substring(0, tamanho);

        public static List<int> splitStringWithVirgulaToListInt(this string valor) =>
            (valor ?? string.Empty).Split(',').Where(i => i.isNotEmpty()).Select(i => int.Parse(i.Trim())).ToList();
    }
}
