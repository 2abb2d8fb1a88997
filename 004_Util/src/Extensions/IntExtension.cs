/*
 * Integer helpers for parity, sign and zero tests, bit flags, a record's deleted status, and text
 * forms. The bit methods treat an int as a set of power-of-two flags.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Util.Extensions
{
    public static class IntExtension
    {
        public static bool containsBitwise(this int value, int bitwise)
        {
            // True when any bit is shared: 5 with 4 gives true and 5 with 2 gives false. A result
            // with the sign bit set is negative, so it reads as false.
            return (value & bitwise).isGreaterThanZero();
        }

        public static bool isPar(this int value)
        {
            return value % 2 == 0;
        }

        public static bool isImpar(this int value)
        {
            // Tests for a non-zero remainder, so negative odd numbers, whose remainder is -1, also
            // count as odd.
            return value % 2 != 0;
        }

        public static bool isZero(this int value)
        {
            return value.Equals(0);
        }

        public static bool isNotZero(this int value)
        {
            return !value.isZero();
        }

        public static bool isGreaterThanZero(this int value)
        {
            return value > 0;
        }

        public static bool isLessThanZero(this int value)
        {
            return value < 0;
        }

        public static bool isGreaterThanEqualToZero(this int value)
        {
            return value >= 0;
        }

        public static bool isLessThanEqualToZero(this int value)
        {
            return value <= 0;
        }

        public static bool isApagado(this int status)
        {
            // Compares against the numeric value of Registro.Status.Apagado.
            return status.Equals(Enumerators.Registro.Status.Apagado.toInt());
        }

        public static bool isNotApagado(this int status)
        {
            return !status.isApagado();
        }

        public static decimal toDecimal(this int value)
        {
            decimal result;

            // Parses the int's own text with pt-BR settings, giving the same number as a decimal;
            // a failed parse returns 0.00m.
            return decimal.TryParse(value.ToString(), NumberStyles.Number, CultureInfo.GetCultureInfo("pt-BR"), out result) ?
                result : 0.00m;
        }

        public static string emptyIfZero(this int value)
        {
            return value.isZero() ? String.Empty : value.ToString();
        }

        public static List<int> decomposeBitwise(this int value)
        {
            var retorno = new List<int>();

            // Removes set bits from lowest to highest, so 13 gives [1, 4, 8]. Zero and negative
            // values skip the loop and give an empty list.
            for (var i = 0; value > 0; ++i)
                if ((1 << i & value) > 0)
                {
                    retorno.Add(1 << i);
                    value -= 1 << i;
                }
            return retorno;
        }

        public static int atLeastOne(this int value)
        {
            // Zero and negative values become 1.
            return value.isLessThanEqualToZero() ? 1 : value;
        }

        public static string convertToStringVirgulas(this int  value)
        {
            // Wraps the number in commas, so 7 becomes ",7,".
            return $",{value},";
        }     
        
        public static bool isNotEquals(this int valor, int novoValor)
        {
            return !valor.Equals(novoValor);
        }

        public static bool isEquals(this int valor, int novoValor)
        {
            return valor.Equals(novoValor);
        }

        public static int toNegativeValue(this int value)
        {
            return Math.Abs(value) * -1;
        }

        public static bool containsBitWise(this List<int> list, int value)
        {
            // True when any element shares a bit with value.
            return list.Exists(i => i.containsBitwise(value));
        }
    }
}
