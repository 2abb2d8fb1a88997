using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    /// <summary>Members the sales screens (Comercial/SaidaUIs) call.</summary>
    public partial class Movimento_ProdutoBLL
    {
        /// <summary>
        /// From a discount percentage, the quantity and the unit price: the discount value and
        /// the item's final value (quantity times unit price less the discount), in cents.
        /// </summary>
        public static void calculaDescontoValorByPrecoUnitAndValorFinal(decimal descontoPerc, decimal qtde, decimal valorUnit, out decimal descontoValor, out decimal valorFinal)
        {
            decimal valorBruto = (qtde * valorUnit).getRound(2, TipoArredondamento.ARREDONDAR);
            descontoValor = (valorBruto * descontoPerc / 100M).getRound(2, TipoArredondamento.ARREDONDAR);
            valorFinal = valorBruto - descontoValor;
        }
    }
}
