/*
 * Decimal helpers for rounding, percentages, simple and compound interest, markup and margin
 * pricing, culture-formatted text, and sign or zero tests. Percentages are passed as whole
 * numbers, so 10 means 10%, and are divided by 100 either inline or through toPercent. Many
 * calculations end in getRound, whose TipoArredondamento argument picks half-away-from-zero,
 * ceiling, truncation or the Abnt half-to-even rule; a few call decimal.Round directly instead.
 * Several percentage methods return 0 rather than divide by zero, and the string methods format
 * with the current culture's separators.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.SqlTypes;
using Util.CustomClasses;
using Util.Enumerators;

namespace Util.Extensions
{
    public static class DecimalExtensions
    {
        /// <summary>
        /// Floors to the given number of places, which moves toward negative infinity: 2.349 gives
        /// 2.34 and -2.341 gives -2.35. The power of ten is computed as a double and converted back
        /// to decimal.
        /// </summary>
        public static decimal getArredondaBaixo(this decimal val, int casas = 2)
        {
            decimal fator = Convert.ToDecimal(Math.Pow(10, casas));
            return Math.Floor(val * fator) / fator;
        }

        public static decimal truncaEmDuasCasas(this decimal value)
        {
            // Truncates toward zero at two places, so -2.341 gives -2.34, unlike
            // getArredondaBaixo.
            return Math.Truncate(value * 100) / 100;
        }

        public static bool isInteger(this decimal value)
        {
            // True when no fractional part remains: 3.00m counts as an integer and 3.5m does not.
            return value % 1 == 0;
        }

        public static bool isNotInteger(this decimal value)
        {
            return !value.isInteger();
        }

        /// <summary>
        /// Decimal equality compares numeric value and ignores scale, so 1.0m equals 1.00m.
        /// </summary>
        public static bool isEquals(this decimal valor, decimal novoValor) => valor.Equals(novoValor);

        public static bool isNotEquals(this decimal valor, decimal novoValor)
        {
            return !valor.Equals(novoValor);
        }

        public static decimal calcValorDesconto(this decimal valor, decimal perc, int casasDecimais = 2, MidpointRounding midpointRounding = MidpointRounding.ToEven)
        {
            // Returns perc percent of valor with banker's rounding by default: 10% of 1.25 is
            // 0.125, which rounds to 0.12 rather than 0.13.
            return decimal.Round(perc / 100 * valor, casasDecimais, midpointRounding);
        }

        public static decimal getPercentual_Do_Valor(this decimal valor, decimal valor_calcular, int casasDecimais = 2)
        {
            // Expresses valor_calcular as a percentage of valor, so 50 of 200 gives 25.00; a zero
            // base returns 0 instead of dividing.
            if (valor == 0) return 0;
            return decimal.Round(valor_calcular / valor * 100, casasDecimais, MidpointRounding.AwayFromZero);
        }

        public static decimal calcPercByValor(this decimal valor, decimal bruto, int casasDecimais = 2)
        {
            // Same calculation as getPercentual_Do_Valor with the roles swapped: the extended
            // value is the part and bruto is the base, and a zero base yields 0.
            if (bruto != 0) return decimal.Round(valor / bruto * 100, casasDecimais, MidpointRounding.AwayFromZero);
            else return 0;
        }

        public static decimal getRound(this decimal value, int qtdeDecimal = 2, TipoArredondamento tipoArredondamento = TipoArredondamento.Padrao)
        {
            // fator is 10 to the power qtdeDecimal, which is 100 for two places. ParaCima and
            // ParaBaixoOuTruncar scale by it, apply Ceiling or Truncate and scale back, so 2.341
            // becomes 2.35 or 2.34. Padrao and any unlisted type round halves away from zero.
            var fator = (decimal)Math.Pow(10, qtdeDecimal);

            if (tipoArredondamento.Equals(TipoArredondamento.Padrao))
                return decimal.Round(value, qtdeDecimal, MidpointRounding.AwayFromZero);
            else if (tipoArredondamento.Equals(TipoArredondamento.ParaCima))
                return Math.Ceiling(value * fator) / fator;
            else if (tipoArredondamento.Equals(TipoArredondamento.ParaBaixoOuTruncar))
                return Math.Truncate(value * fator) / fator;
            else if (tipoArredondamento.Equals(TipoArredondamento.Abnt))
            {
                // Abnt floors to the target places and takes the leftover. It adds one unit in the
                // last place when the leftover exceeds half a unit, or equals it and the kept last
                // digit is odd. With two places, 2.355 floors to 2.35 with leftover 0.005 and odd
                // digit 5, giving 2.36. 2.345 stays 2.34 because 4 is even, and 2.3451 becomes
                // 2.35.
                var valorArredondado = Math.Floor(value * fator) / fator;
                var valorMais = value - valorArredondado;
                var arredondaValorMais = valorMais > 5 / (decimal)Math.Pow(10, qtdeDecimal + 1)
                    || ((int)(valorArredondado * fator % 10)).isImpar() && valorMais >= 5 / (decimal)Math.Pow(10, qtdeDecimal + 1);
                return valorArredondado + (arredondaValorMais ? 1 / fator : 0);
            }
            else
                return decimal.Round(value, qtdeDecimal, MidpointRounding.AwayFromZero);
        }

        public static decimal applyDescontoPerc(this decimal value, decimal perc, int casasDecimais = 2, TipoArredondamento tipoArredondamento = TipoArredondamento.Padrao)
        {
            // Only the discount amount is rounded before the subtraction, and the input itself is
            // not: 100 with 12.5% takes off 12.50 and returns 87.50, while 10.005 with 10% takes
            // off 1.00 and returns 9.005.
            return value - (perc / 100 * value).getRound(casasDecimais, tipoArredondamento);
        }

        public static decimal applyJurosSimples(this decimal value, decimal perc, int tempo, int casasDecimais = 2)
        {
            // Simple interest over tempo periods: 1000 at 2% for 3 periods adds 60.00 and returns
            // 1060.00. The interest is rounded half away from zero, and then so is the total.
            return (value + (value * (perc / 100) * tempo).getRound(casasDecimais)).getRound(casasDecimais);
        }

        public static decimal applyJurosComposto(this decimal value, decimal perc, int tempo, int casasDecimais = 2)
        {
            // The growth factor (1 + perc/100)^tempo is computed in double and rounded to
            // casasDecimais before it multiplies value, and the product is rounded again. 1000 at
            // 1% for 12 periods gives a factor of about 1.1268, rounded to 1.13, and a result of
            // 1130.00.
            return (value * (Convert.ToDecimal(Math.Pow(decimal.ToDouble(perc.toPercent() + 1), Convert.ToDouble(tempo)))).getRound(casasDecimais)).getRound(casasDecimais);
        }

        public static decimal applyJurosCompostoAmortizacao(this decimal value, decimal perc, int tempo, int casasDecimais = 2)
        {
            // Returns tempo times the fixed per-period payment value·i·(1+i)^n / ((1+i)^n − 1),
            // where i = perc/100 and n = tempo. 1000 at 10% for 2 periods gives a payment of about
            // 576.19 and returns 1152.38. A zero rate returns value unchanged, which also keeps
            // the denominator away from zero.
            if (perc.isNotZero())
                return (value * (Convert.ToDecimal(Math.Pow(decimal.ToDouble(1 + perc.toPercent()), Convert.ToDouble(tempo)))) 
                    * perc.toPercent() / (Convert.ToDecimal(Math.Pow(decimal.ToDouble(1 + perc.toPercent()), Convert.ToDouble(tempo))) - 1) * tempo).getRound(casasDecimais);
            else
                return value;
        }

        public static decimal calcPercBetweenValues(this decimal value, decimal compare)
        {
            // Unrounded percentage change from value to compare: 80 to 100 gives 25. A value of
            // zero or below returns 0.
            return isGreaterThanZero(value) ? ((compare - value) / Math.Abs(value) * 100) : 0;
        }

        public static string toCurrencyString(this decimal valor)
        {
            return "R$ " + valor.ToString("n2");
        }

        public static decimal calcSomaPercValor(this decimal valor, decimal perc, int qtdeDecimal = 2, TipoArredondamento tipoArredondamento = TipoArredondamento.Padrao)
        {
            // Same as calcValorDesconto, but rounding goes through getRound, so by default halves
            // round away from zero: 10% of 1.25 gives 0.13.
            return (perc / 100 * valor).getRound(qtdeDecimal, tipoArredondamento);
        }

        public static decimal calcPrecoByMarkup(this decimal value, decimal percentualMarkup, int qtdeDecimal = 2, TipoArredondamento tipoArredondamento = TipoArredondamento.Padrao)
        {
            // Adds a markup on cost: 50 with 40% gives 70.00.
            return (value + (percentualMarkup / 100) * value).getRound(qtdeDecimal, tipoArredondamento);
        }

        public static decimal calcPrecoByMargem(this decimal value, decimal percMargem, int qtdeDecimal = 2, TipoArredondamento tipoArredondamento = TipoArredondamento.Padrao)
        {
            // Gives the price at which percMargem is the margin on the selling price: 70 with 30%
            // gives 100.00. Exactly 100% returns 0 instead of dividing by zero, and values above
            // 100 give a negative price.
            return (percMargem != 100) ? (value / (1 - percMargem / 100)).getRound(qtdeDecimal, tipoArredondamento) : 0;
        }

        public static decimal calcMarkup(this decimal precoVenda, decimal custo, int qtdeDecimal = 2, TipoArredondamento tipoArredondamento = TipoArredondamento.Padrao)
        {
            // Markup relative to cost: price 100 and cost 70 give 42.86. A zero cost returns 0.
            return custo.isNotZero() ? (((precoVenda - custo) / custo) * 100).getRound(qtdeDecimal, tipoArredondamento) : 0;
        }

        public static decimal calcMargem(this decimal precoVenda, decimal custo, int qtdeDecimal = 2, TipoArredondamento tipoArredondamento = TipoArredondamento.Padrao)
        {
            // Margin relative to price: price 100 and cost 70 give 30.00. A zero price returns 0.
            return precoVenda.isNotZero() ? (((precoVenda - custo) / precoVenda) * 100).getRound(qtdeDecimal, tipoArredondamento) : 0;
        }

        public static decimal calcSomaPercFinalComValorSomado(this decimal value, decimal perc, TipoArredondamento tipoArredondamento = TipoArredondamento.Abnt)
        {
            // Grosses value up so that perc percent of the result is the added part: 90 with 10
            // gives 100.00. Places are fixed at two, and rounding defaults to Abnt.
            return (value / (1 - perc.toPercent())).getRound(2, tipoArredondamento);
        }

        public static string toNFeDecimal(this decimal valor)
        {
            // Removes '.' and then turns ',' into '.', so under a culture such as pt-BR "1.234,50"
            // becomes "1234.50". The "n" format uses the culture's default number of decimals.
            var valorStr = valor.ToString("n");
            return valorStr.Replace(".", String.Empty).Replace(",", ".");
        }

        public static string toNFeDecimal(this decimal valor, int qtde_decimais)
        {
            var valorZeros = new string('0', qtde_decimais);
            // The custom "0.000…" pattern emits no group separators and exactly qtde_decimais
            // rounded places. Under pt-BR, 12.5m with 3 places prints "12,500" and becomes
            // "12.500".
            var valorStr = valor.ToString("0." + valorZeros);
            return valorStr.Replace(".", String.Empty).Replace(",", ".");
        }

        public static bool hasDecimal(this decimal value)
        {
            return (value % 1).isNotZero();
        }

        public static object toIntOrDecimal(this decimal value)
        {
            // Returns a boxed decimal when there is a fractional part and a boxed int otherwise.
            // It formats with "n" or "n0" and parses the text back with toDecimal or toInt, so the
            // result carries that format's rounding.
            if (value.hasDecimal())
                return value.ToString("n").toDecimal();
            else
                return value.ToString("n0").toInt();
        }

        public static string toIntOrDecimalString(this decimal value)
        {
            if (value.hasDecimal())
                return value.ToString("n");
            else
                return value.ToString("n0");
        }

        public static bool isZero(this decimal value)
        {
            // 0.00m also counts as zero, because decimal equality ignores scale.
            return value.Equals(0.0m);
        }

        public static bool isNotZero(this decimal value)
        {
            return !value.isZero();
        }

        public static bool isNotValidPrecisionAndScale(this decimal value, int precisionMax, int scaleMax)
        {
            // For 1234.5, SqlDecimal reports precision 5 and scale 1, which leaves 4 integer
            // digits; a (5,2) column allows 3, so the method returns true.
            SqlDecimal SqlDecimal = new SqlDecimal(value);

            // Counts integer digits. The result is true when they exceed precisionMax - scaleMax,
            // so a column such as (5,2) allows at most 3 integer digits. The value's own scale is
            // not checked.
            var precision = SqlDecimal.Precision - SqlDecimal.Scale;
            var newScale = precisionMax - scaleMax;

            return precision > newScale;
        }

        public static decimal toPercent(this decimal value)
        {
            return value / 100;
        }

        public static bool isGreaterThanZero(this decimal value)
        {
            return value > 0;
        }

        public static bool isLessThanZero(this decimal value)
        {
            return value < 0;
        }

        public static bool isGreaterThanEqualToZero(this decimal value)
        {
            return value >= 0;
        }

        public static bool isLessThanEqualToZero(this decimal value)
        {
            return value <= 0;
        }

        public static int toInt(this decimal value)
        {
            // The explicit cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2; values
            // outside the int range throw OverflowException.
            return (int)value;
        }

        public static decimal toPositiveValue(this decimal value)
        {
            return Math.Abs(value);
        }

        public static decimal toNegativeValue(this decimal value)
        {
            return Math.Abs(value) * -1;
        }

        public static string toStringOrZeroToEmpty(this decimal value, int qtdeDecimal = 2)
        {
            // Zero gives an empty string; any other value is rounded half away from zero and
            // printed with qtdeDecimal places in the current culture.
            return value.isNotZero() ? value.getRound(qtdeDecimal).ToString("n" + qtdeDecimal) : String.Empty;
        }

        public static string toStringFormat(this decimal value, int qtdeDecimal = 2)
        {
            return value.ToString("n" + qtdeDecimal);
        }

        public static string toExtenso(this decimal value)
        {
            return ConversorDinheiroPorExtenso.toExtenso(value);
        }

        public static decimal inverterPositivoNegativo(this decimal value)
        {
            return value * -1;
        }

        public static decimal getPositiveOrZero(this decimal value)
        {
            // Negative values and zero both give 0.
            return value.isGreaterThanZero() ? value : 0;
        }

        public static int convertDecimalToBaseInt(this decimal value)
        {
            // Scales to hundredths and truncates the rest: 12.345 gives 1234.
            return (value * 100).toInt();
        }

        public static decimal atLeastOne(this decimal value)
        {
            // Only exact zero becomes 1, and negative values pass through, unlike the int
            // overload, which replaces them too.
            return value.isZero() ? 1 : value;
        }

        public static string toCurrencyStringOrDefault(this decimal value, string defaultValue = "")
        {
            return value.isZero() ? defaultValue : value.toCurrencyString();
        }

        public static string toPercentStringOrDefault(this decimal value, string defaultValue = "")
        {
            // Interpolation prints the value with its own scale, so 12.50m gives "12.50 %".
            return value.isZero() ? defaultValue : $"{value} %";
        }
    }
}
