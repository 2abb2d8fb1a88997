using BLL;
using Xunit;

namespace Tests.BLL.Com
{
    /// <summary>
    /// The sale screen's "recalculate taxes" (SaidaUI.callRecalcularImpostos) on a saved sale of a
    /// product with a tax class: each item's taxes by the class's operation for the customer's
    /// state, through the tax calculator's AutoMapper copies.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ImpostoVendaTests
    {
        [Fact]
        public void the_items_taxes_come_from_the_products_tax_class()
        {
            var loja = new ComercialLoja();
            var venda = loja.venda((loja.produto("CANETA"), 5m, 15.55m));

            var sel = MovimentoBLL.get(venda.Ide);
            MovimentoBLL.recalculoDeImposto(sel);

            // 77.75: ICMS 18% = 14.00 (13.995); PIS 1.65% = 1.28; COFINS 7.6% = 5.91.
            var item = Assert.Single(sel.ProdutosOnlyEntradaSaida);
            Assert.Equal(("00", 77.75m, 14.00m), (item.ICMS_CST, item.Base_ICMS, item.Valor_ICMS));
            Assert.Equal((1.28m, 5.91m), (item.Valor_PIS, item.Valor_COFINS));
            Assert.Equal(14.00m, sel.Valor_ICMS);
        }
    }
}
