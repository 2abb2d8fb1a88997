using System;
using System.Globalization;

namespace Util
{
    public static partial class Tool
    {
        /// <summary>
        /// Writes a field of a fixed-width line (bank remittances, SINTEGRA): the value takes the
        /// 1-based columns inicio to fim, both included, and the rest of the line is kept. Text is
        /// left-aligned and filled with spaces; numbers are right-aligned and filled with zeros.
        /// A value wider than the field is cut: text keeps its left part, a number its right part.
        /// </summary>
        public static string inserirString(this string linha, int inicio, int fim, string valor)
        {
            int tamanho = fim - inicio + 1;
            string campo = (valor ?? string.Empty).PadRight(tamanho).Substring(0, tamanho);
            return linha.Remove(inicio - 1, tamanho).Insert(inicio - 1, campo);
        }

        public static string inserirString(this string linha, int inicio, int fim, long valor) =>
            inserirNumero(linha, inicio, fim, valor.ToString(CultureInfo.InvariantCulture));

        public static string inserirString(this string linha, int inicio, int fim, int valor) =>
            inserirString(linha, inicio, fim, (long)valor);

        /// <summary>
        /// A value with casasDecimais implied decimals (150.75 with 2 is written 15075); with
        /// comSeparador the decimal point is written too.
        /// </summary>
        public static string inserirString(this string linha, int inicio, int fim, decimal valor, int casasDecimais, bool comSeparador = false)
        {
            decimal arredondado = Math.Round(valor, casasDecimais, MidpointRounding.AwayFromZero);
            string numero = comSeparador
                ? arredondado.ToString("F" + casasDecimais, CultureInfo.InvariantCulture)
                : decimal.Truncate(arredondado * (decimal)Math.Pow(10, casasDecimais)).ToString(CultureInfo.InvariantCulture);
            return inserirNumero(linha, inicio, fim, numero);
        }

        /// <summary>
        /// A date in the given format. The "no date" value (getDefaultDateTime or MinValue) is
        /// written as zeros, or as spaces with brancoSeDataPadrao.
        /// </summary>
        public static string inserirString(this string linha, int inicio, int fim, DateTime valor, string formato, bool brancoSeDataPadrao = false)
        {
            if (valor.Date == getDefaultDateTime() || valor == DateTime.MinValue)
                return brancoSeDataPadrao ? inserirString(linha, inicio, fim, string.Empty) : inserirNumero(linha, inicio, fim, "0");

            return inserirString(linha, inicio, fim, valor.ToString(formato, CultureInfo.InvariantCulture));
        }

        private static string inserirNumero(string linha, int inicio, int fim, string numero)
        {
            int tamanho = fim - inicio + 1;
            string campo = numero.PadLeft(tamanho, '0');
            return inserirString(linha, inicio, fim, campo.Substring(campo.Length - tamanho));
        }
    }
}
