/*
 * Checks the decimal extension methods against worked values. It covers rounding to two places
 * under each TipoArredondamento rule, price, margin, markup and simple interest, and amounts
 * spelled out in reais and centavos.
 */
using Util.Enumerators;
using Util.Extensions;
using Xunit;

namespace Tests.Util
{
    public class DecimalRulesTests
    {
        /// <summary>
        /// Values arrive as double because attributes can't take decimal arguments, and the cast
        /// gives the decimals shown. Abnt rounds an exact trailing 5 to the even digit: 2.345 →
        /// 2.34 and 2.355 → 2.36. 2.3451, above half, goes to 2.35.
        /// </summary>
        [Theory]
        [InlineData(2.345, TipoArredondamento.Padrao, 2.35)]
        [InlineData(2.341, TipoArredondamento.ParaCima, 2.35)]
        [InlineData(2.349, TipoArredondamento.ParaBaixoOuTruncar, 2.34)]
        [InlineData(2.345, TipoArredondamento.Abnt, 2.34)]
        [InlineData(2.355, TipoArredondamento.Abnt, 2.36)]
        [InlineData(2.3451, TipoArredondamento.Abnt, 2.35)]
        public void getRound_follows_each_rule(double value, TipoArredondamento tipo, double expected)
        {
            Assert.Equal((decimal)expected, ((decimal)value).getRound(2, tipo));
        }

        [Fact]
        public void price_rules_give_the_commented_values()
        {
            // 60 at a 40% margin on price gives 60 / (1 − 0.40) = 100, and a 100% margin gives 0.
            // Markup 50 is (150 − 100) / 100, and margin 33.33 is (150 − 100) / 150. 1000 with 2
            // and 3 gains 6% simple interest, giving 1060.
            Assert.Equal(100.00m, 60m.calcPrecoByMargem(40));
            Assert.Equal(0m, 60m.calcPrecoByMargem(100));
            Assert.Equal(50.00m, 150m.calcMarkup(100));
            Assert.Equal(33.33m, 150m.calcMargem(100));
            Assert.Equal(1060.00m, 1000m.applyJurosSimples(2, 3));
        }

        /// <summary>
        /// Covers singular real and centavo, cem against cento, "de reais" after a round million,
        /// and "e" before a trailing group.
        /// </summary>
        [Theory]
        [InlineData(1234.56, "mil, duzentos e trinta e quatro reais e cinquenta e seis centavos")]
        [InlineData(1, "um real")]
        [InlineData(100, "cem reais")]
        [InlineData(0.01, "um centavo")]
        [InlineData(2000000, "dois milhões de reais")]
        [InlineData(101.10, "cento e um reais e dez centavos")]
        [InlineData(1200, "mil e duzentos reais")]
        [InlineData(1001, "mil e um reais")]
        [InlineData(1050, "mil e cinquenta reais")]
        [InlineData(2500000, "dois milhões e quinhentos mil reais")]
        public void amount_in_words_for_receipts(double value, string expected)
        {
            Assert.Equal(expected, ((decimal)value).toExtenso());
        }
    }
}
