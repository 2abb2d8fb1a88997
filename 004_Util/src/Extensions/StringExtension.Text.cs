using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Util.Extensions
{
    public static partial class StringExtension
    {
        /// <summary>
        /// Cuts the text to maxLenght characters; null and empty come back unchanged.
        /// </summary>
        public static string formatMaxLenght(this string valor, int maxLenght) =>
            string.IsNullOrEmpty(valor) || valor.Length <= maxLenght ? valor : valor.Substring(0, maxLenght);

        /// <summary>
        /// The part of the text from inicio, at most tamanho characters; past the end gives empty.
        /// </summary>
        public static string formatMaxLenght(this string valor, int inicio, int tamanho) =>
            string.IsNullOrEmpty(valor) || inicio >= valor.Length ? string.Empty : valor.Substring(inicio, Math.Min(tamanho, valor.Length - inicio));

        /// <summary>
        /// Fixed-width text for files and documents: padded with caracter to tamanho, on the left
        /// (the text aligned right, as numbers) unless leftAlign; with cortar a longer text is cut
        /// to tamanho.
        /// </summary>
        public static string formatString(this string valor, int tamanho, char caracter = ' ', bool leftAlign = false, bool cortar = true)
        {
            valor = valor ?? string.Empty;
            if (cortar && valor.Length > tamanho)
                valor = valor.Substring(0, tamanho);
            return leftAlign ? valor.PadRight(tamanho, caracter) : valor.PadLeft(tamanho, caracter);
        }

        /// <summary>
        /// The text without accents.
        /// </summary>
        public static string removeAcentuacao(this string valor) =>
            new string((valor ?? string.Empty).Normalize(NormalizationForm.FormD)
                .Where(ch => CharUnicodeInfo.GetUnicodeCategory(ch) != UnicodeCategory.NonSpacingMark).ToArray())
                .Normalize(NormalizationForm.FormC);

        /// <summary>
        /// Only the letters (without accents) and digits: "123.456.789-09" gives "12345678909".
        /// </summary>
        public static string removeCaracteresEspeciais(this string valor) =>
            new Regex("(?i)[^0-9a-z]").Replace(valor.removeAcentuacao(), "").Trim();

        /// <summary>
        /// Only the digits; null and empty come back unchanged.
        /// </summary>
        public static string filterChar(this string valor) =>
            string.IsNullOrEmpty(valor) ? valor : Regex.Replace(valor, "[^\\d]", "");

        /// <summary>
        /// Text as the electronic invoices take it: without accents, with only letters, digits,
        /// spaces and common punctuation, single spaces and no spaces at the ends.
        /// </summary>
        public static string toNFeRemoveEspeciais(this string valor)
        {
            var texto = Regex.Replace(valor.removeAcentuacao(), @"[^0-9a-zA-Z \.,;:\-_/\\()\[\]+*%@#$!?=ºª°]", "");
            return Regex.Replace(texto, @"\s+", " ").Trim();
        }

        /// <summary>
        /// Text for a SPED field: without the field separator "|" and line breaks.
        /// </summary>
        public static string removeCaracteresEspeciaisSPED(this string valor) =>
            Regex.Replace(valor ?? string.Empty, @"[\|\r\n\t]", " ").Trim();

        public static string removeQuebraLinhas(this string valor) =>
            Regex.Replace(valor ?? string.Empty, @"\r\n|\r|\n", " ");

        /// <summary>
        /// The state registration as the documents take it: "ISENTO" stays, otherwise only the digits.
        /// </summary>
        public static string formatInscricaoEstadual(this string valor) =>
            string.Equals((valor ?? string.Empty).Trim(), "ISENTO", StringComparison.OrdinalIgnoreCase) ? "ISENTO" : valor.filterChar();

        /// <summary>
        /// Replaces chave by the value of getValor, which is only worked out when the text holds chave.
        /// </summary>
        public static string replaceIfContains(this string valor, string chave, Func<string> getValor) =>
            valor != null && valor.Contains(chave) ? valor.Replace(chave, getValor()) : valor;

        public static Guid toGuid(this string valor) => Guid.TryParse(valor, out Guid ide) ? ide : Guid.Empty;

        /// <summary>
        /// The text in pieces of tamanho characters (the last may be shorter).
        /// </summary>
        public static List<string> splitString(this string valor, int tamanho)
        {
            var partes = new List<string>();
            for (int i = 0; i < (valor ?? string.Empty).Length; i += tamanho)
                partes.Add(valor.Substring(i, Math.Min(tamanho, valor.Length - i)));
            return partes;
        }

        /// <summary>
        /// "ide1,ide2" as a list of Guids; pieces that are not Guids are left out.
        /// </summary>
        public static List<Guid> splitStringWithVirgulaToListGuid(this string valor) =>
            (valor ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(i => i.Trim().toGuid()).Where(i => i != Guid.Empty).ToList();

        /// <summary>
        /// The text as the bytes of a file (UTF-8).
        /// </summary>
        public static byte[] toFile(this string valor) => Encoding.UTF8.GetBytes(valor ?? string.Empty);

        /// <summary>
        /// The first character, in upper case (an abbreviation of the text).
        /// </summary>
        public static string getFirstCharToUpper(this string valor) =>
            string.IsNullOrEmpty(valor) ? string.Empty : char.ToUpper(valor[0]).ToString();

        public static bool isNotEquals(this string valor, string compare) => !string.Equals(valor, compare);

        public static string whenDefaultReturn(this string valor, string newValue) => valor.isEmpty() ? newValue : valor;
    }
}
