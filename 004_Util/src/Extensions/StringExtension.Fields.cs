using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Util.Extensions
{
    public static partial class StringExtension
    {
        // Fixed-width field writing (inserirString) is Util.Tool.inserirString (Tool.FixedWidth.cs).

        /// <summary>
        /// Letters, digits and dots only (accents dropped).
        /// </summary>
        public static string removeCaracteresEspeciaisExcetoPonto(this string valor) =>
            new Regex("(?i)[^0-9a-z.]").Replace((valor ?? string.Empty).removeAcentuacao(), "").Trim();

        public static string removeChars(this string valor, List<string> caracteres) =>
            (caracteres ?? new List<string>()).Aggregate(valor ?? string.Empty, (texto, caracter) => texto.Replace(caracter, string.Empty));

        /// <summary>
        /// True when the text is not made of digits only.
        /// </summary>
        public static bool isNotMatchNumber(this string valor) => !Regex.IsMatch(valor ?? string.Empty, @"^\d+$");

        public static string toLowerWithoutAcentuacao(this string valor) => (valor ?? string.Empty).removeAcentuacao().ToLower();

        public static string replacePontoPorVirgula(this string valor) => (valor ?? string.Empty).Replace(".", ",");

        /// <summary>
        /// The same Guid for the same text: the MD5 of its UTF-8 bytes.
        /// </summary>
        public static Guid toGuidSeed(this string valor)
        {
            using (var md5 = MD5.Create())
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(valor ?? string.Empty)));
        }

        /// <summary>
        /// A CPF's 11 digits as 000.000.000-00 (other lengths as they are).
        /// </summary>
        public static string cpfFormatted(this string valor)
        {
            string digitos = (valor ?? string.Empty).filterChar();
            return digitos.Length == 11 ? Convert.ToUInt64(digitos).ToString(@"000\.000\.000\-00") : valor;
        }

        /// <summary>
        /// A CNPJ's 14 digits as 00.000.000/0000-00 (other lengths as they are).
        /// </summary>
        public static string cnpjFormatted(this string valor)
        {
            string digitos = (valor ?? string.Empty).filterChar();
            return digitos.Length == 14 ? Convert.ToUInt64(digitos).ToString(@"00\.000\.000\/0000\-00") : valor;
        }
    }
}
