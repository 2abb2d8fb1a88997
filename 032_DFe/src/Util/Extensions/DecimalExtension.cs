/*
 * Decimal helpers for zero and sign tests, percentage arithmetic and rounding. The percentage
 * methods compute (perc / 100) * valor and pass the result to getRound. That applies the requested
 * places and mode, with two places and Padrao as the defaults.
 */
using System;
using DFe.Util.Enumerators;

namespace DFe.Util.Extensions
{
    internal static class DecimalExtension
    {
        public static bool isZero(this decimal value)
        {
            // Decimal equality ignores scale, so 0M, 0.0000M and negative zero all count as zero.
            return value.Equals(0.00M);
        }

        public static bool isNotZero(this decimal value)
        {
            return !value.isZero();
        }

        public static bool isGreaterThanZero(this decimal value)
        {
            return value > 0.00M;
        }

        public static bool isLessThanEqualToZero(this decimal value)
        {
            return value <= 0.00M;
        }

        /// <summary>
        /// Returns only the percentage part, rounded: 150.55 at 18 gives 27.099, which rounds to
        /// 27.10.
        /// </summary>
        public static decimal calcSomaPercValor(this decimal valor, decimal perc, int qtdeDecimal = 2, TipoArredondamento tipoArredondamento = TipoArredondamento.Padrao)
        {
            var valorPerc = (perc / 100) * valor;

            return valorPerc.getRound(qtdeDecimal, tipoArredondamento);
        }

        /// <summary>
        /// Rounds the sum, not the part: 200 at 12.5 gives 200 + 25 = 225.00.
        /// </summary>
        public static decimal calcSomaPercFinal(this decimal valor, decimal perc, int qtdeDecimal = 2, TipoArredondamento tipoArredondamento = TipoArredondamento.Padrao)
        {
            var valorPerc = (perc / 100) * valor;

            return (valor + valorPerc).getRound(qtdeDecimal, tipoArredondamento);
        }

        #region Arredondamento
        public static decimal getRound(this decimal value, int qtdeDecimal = 2, TipoArredondamento tipoArredondamento = TipoArredondamento.Padrao)
        {
            // 10 to the number of places, such as 100 for two places; only the ParaCima, Truncar
            // and Abnt branches use it.
            var potencia = (decimal)Math.Pow(10, qtdeDecimal);

            // Midpoints go away from zero: 2.345 gives 2.35 and -2.345 gives -2.35.
            if (tipoArredondamento.Equals(TipoArredondamento.Padrao))
                return Math.Round(value, qtdeDecimal, MidpointRounding.AwayFromZero);

            // Ceiling moves toward positive infinity: 2.341 gives 2.35, but -2.349 gives -2.34.
            if (tipoArredondamento.Equals(TipoArredondamento.ParaCima))
                return Math.Ceiling(value * potencia) / potencia;
            
            // Truncate cuts toward zero: 2.349 and -2.349 give 2.34 and -2.34.
            if (tipoArredondamento.Equals(TipoArredondamento.ParaBaixoOuTruncar))
                return Math.Truncate(value * potencia) / potencia;

            if (tipoArredondamento.Equals(TipoArredondamento.Abnt))
            {
                //refinamento no restante da fração
                var valorInteiro = Math.Floor(value * potencia) / potencia;
                var restante = value - valorInteiro;

                // Rounds up when the remainder is above half a unit, or exactly half and the last
                // kept digit is odd. With 2 places: 2.346 gives 2.35, 2.345 gives 2.34 because 4
                // is even and the remainder is not above half, 2.355 gives 2.36 because 5 is odd.
                var seguirRegra = restante > 5.00M / (decimal)Math.Pow(10, qtdeDecimal + 1) || ((int)((valorInteiro * 1.00M) * potencia % 10)).isImpar() && restante >= 5.00M / (decimal)Math.Pow(10, qtdeDecimal + 1);

                // Adds one unit in the last kept place, 0.01 for two places.
                return valorInteiro + (seguirRegra ? 1.00M / potencia : 0.00M);
            }

            // Any other mode behaves like Padrao.
            return Math.Round(value, qtdeDecimal, MidpointRounding.AwayFromZero);
        }
        #endregion
        
        /// <summary>
        /// No rounding: 18 gives 0.18.
        /// </summary>
        public static decimal toPercent(this decimal value)
        {
            return value / 100;
        }

        /// <summary>
        /// The discount is rounded before subtracting and the result is not rounded again: 99.99 at
        /// 10 gives a discount of 9.999, rounded to 10.00, so the result is 89.99.
        /// </summary>
        public static decimal applyDescontoPerc(this decimal value, decimal perc, int casasDecimais = 2, TipoArredondamento tipoArredondamento = TipoArredondamento.Padrao)
        {
            var vDesconto = (perc / 100) * value;
            var rDesconto = vDesconto.getRound(casasDecimais, tipoArredondamento);

            return value - rDesconto;
        }

        public static decimal toPositiveValue(this decimal value)
        {
            return Math.Abs(value);
        }

        public static decimal atLeastOne(this decimal value)
        {
            // Zero becomes 1 and any other value, including negatives, is returned unchanged.
            return !value.isZero() ? value : decimal.One;
        }   
    }
}
