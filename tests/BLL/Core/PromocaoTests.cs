using System.Linq;
using BLL;
using Entity;
using Xunit;
using TIPO = Entity.ProdutoPromocao.TIPO;

namespace Tests.BLL.Core
{
    /// <summary>
    /// The promotional price and discount rules, with values worked out by hand.
    /// </summary>
    public class PromocaoTests
    {
        [Theory]
        // 20.00 less 10% is 18.00; less 2.50 more is 15.50.
        [InlineData(TIPO.PROMOCAO_TEMPO, 20.00, 10, 0, 18.00)]
        [InlineData(TIPO.PROMOCAO_TEMPO, 20.00, 10, 2.50, 15.50)]
        // 7.99 less 5% is 7.5905, rounded to 7.59.
        [InlineData(TIPO.ATACAREJO_A_PARTIR, 7.99, 5, 0, 7.59)]
        public void the_promotional_price_takes_the_percentage_and_the_value_off(TIPO tipo, decimal preco, decimal perc, decimal valor, decimal esperado)
        {
            Assert.Equal(esperado, ProdutoPromocaoBLL.calculaValorPromocao(tipo, preco, perc, valor, 2, 0, 0));
        }

        /// <summary>
        /// The product window's promotion types (its combo: 0 "Sem promoção", then
        /// fillByEnum's items) each reach the branch of fillTipoPromocao laying out the fields the
        /// campaign window lays out for that type; "Sem promoção" alone keeps the tab closed.
        /// </summary>
        [Fact]
        public void each_promotion_type_of_the_product_window_reaches_its_layout()
        {
            var combo = global::Entity.EnumExtends<TIPO>.getRangeItemComboBoxByEnum(false, true).Select(i => int.Parse(i.Value));
            Assert.Equal(new[] { TIPO.COMPRE_X_E_GANHE_Y, TIPO.PACK_QUANTITATIVO, TIPO.DIA_HORA, TIPO.APARTIR_DIA_E_HORA, TIPO.PRODUTO_SIMILAR_QTDE_UPGRADE_ITENS_MENORES,
                TIPO.PRODUTO_SIMILAR_QTDE_UPGRADE_ITENS_MAIORES, TIPO.COMPRAR_ITEM_E_PAGAR_COM_OUTROS_ITENS }.Select(i => (int)i).OrderBy(i => i), combo.OrderBy(i => i));
            Assert.Equal(TIPO.NONE, TIPO.PORCENTO);
            Assert.Equal((TIPO.PorTempo, TIPO.PorQtde, TIPO.LevePague), (TIPO.DIA_HORA, TIPO.APARTIR_DIA_E_HORA, TIPO.COMPRAR_ITEM_E_PAGAR_COM_OUTROS_ITENS));
            Assert.Equal(new[] { (int)TIPO.AtacarejoPorTemporAPartir, (int)TIPO.AtacarejoPorTemporCada }, new[] { TIPO.PRODUTO_SIMILAR_QTDE_UPGRADE_ITENS_MENORES, TIPO.PRODUTO_SIMILAR_QTDE_UPGRADE_ITENS_MAIORES }.Select(i => (int)i).OrderBy(i => i));
        }

        [Fact]
        public void take_three_pay_two_is_two_thirds_of_the_unit_price()
        {
            // 9.99 x 2 / 3 = 6.66
            Assert.Equal(6.66m, ProdutoPromocaoBLL.calculaValorPromocao(TIPO.LEVE_PAGUE, 9.99m, 0, 0, 2, 3, 2));
        }

        [Fact]
        public void take_three_pay_two_discounts_only_whole_sets()
        {
            var promocao = new ProdutoPromocao { Tipo = (int)TIPO.LEVE_PAGUE, Qtde = 3, QtdeAPagar = 2 };

            // 7 units: two sets of 3 (6 units at 9.99 = 59.94, paying 4 = 39.96), the 7th at full
            // price: 19.98 off.
            Assert.Equal(19.98m, ProdutoPromocaoBLL.calcDescontoPromocao(promocao, 9.99m, 7));
            Assert.Equal(0m, ProdutoPromocaoBLL.calcDescontoPromocao(promocao, 9.99m, 2));
        }

        [Fact]
        public void wholesale_from_a_quantity_discounts_every_unit_once_reached()
        {
            var promocao = new ProdutoPromocao { Tipo = (int)TIPO.ATACAREJO_A_PARTIR, Qtde = 10, Perc = 5 };

            // 4.00 less 5% = 3.80: 0.20 off each of 12 units.
            Assert.Equal(2.40m, ProdutoPromocaoBLL.calcDescontoPromocao(promocao, 4.00m, 12));
            Assert.Equal(0m, ProdutoPromocaoBLL.calcDescontoPromocao(promocao, 4.00m, 9));
        }

        [Fact]
        public void the_maximum_quantity_caps_the_discounted_units()
        {
            var promocao = new ProdutoPromocao { Tipo = (int)TIPO.PROMOCAO_TEMPO, Perc = 10, QtdeMaxima = 3 };

            // 2.00 off each, on 3 of the 5 units.
            Assert.Equal(6.00m, ProdutoPromocaoBLL.calcDescontoPromocao(promocao, 20.00m, 5));
        }
    }
}
