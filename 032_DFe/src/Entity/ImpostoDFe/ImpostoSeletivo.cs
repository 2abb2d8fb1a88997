/*
 * Computes the selective tax of an item. CST and classification are copied unconditionally, while
 * base, rates and value are cleared. When the operation computes it and pIs is positive, the base
 * comes from TotalBaseImpostoIs. The value is either the ad valorem rate alone or the ad valorem
 * rate plus a specific rate per quantity. Both use ABNT rounding.
 */
using DFe.Util.Enumerators;
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    public class ImpostoSeletivo : Imposto
    {
        public override void calcular(
            MovimentoProdutoDFe movimentoProduto,
            ClasseImpostoOperacaoDFe classeImpostoOperacao
        )
        {
            movimentoProduto.CstIs = classeImpostoOperacao.CstIs;
            movimentoProduto.cClassTribIs = classeImpostoOperacao.cClassTribIs;
            movimentoProduto.vBcIs = 0;
            movimentoProduto.pIs = 0;
            movimentoProduto.pIsEspec = 0;
            movimentoProduto.vIs = 0;

            if (classeImpostoOperacao.Operacao.CalculaIs
                && classeImpostoOperacao.pIs.isGreaterThanZero()
            )
            {
                movimentoProduto.pIs = classeImpostoOperacao.pIs;
                movimentoProduto.pIsEspec = classeImpostoOperacao.pIsEspec;

                movimentoProduto.vBcIs = movimentoProduto.TotalBaseImpostoIs();

                // The specific rate only counts when pIs is also positive, since a specific rate
                // with zero pIs never reaches this point.
                if (movimentoProduto.pIsEspec.isGreaterThanZero())
                {
                    movimentoProduto.vIs = calcSomaPercEspecValor(
                        movimentoProduto.vBcIs,
                        classeImpostoOperacao.pIs,
                        classeImpostoOperacao.pIsEspec,
                        movimentoProduto.Qtde
                    );
                }
                else
                {
                    movimentoProduto.vIs = movimentoProduto.vBcIs
                        .calcSomaPercValor(
                            classeImpostoOperacao.pIs,
                            tipoArredondamento: TipoArredondamento.Abnt
                        );
                }
            }
        }

        /// <summary>
        /// Each part is rounded on its own before they are added. With toPercent giving a fraction,
        /// base 200 at 10 is 20.00, specific 50 on 3 units is 1.50, and the total is 21.50.
        /// </summary>
        public static decimal calcSomaPercEspecValor(decimal valor, decimal perc, decimal percEspec, decimal qtde)
        {
            return (perc.toPercent() * valor).getRound(tipoArredondamento: TipoArredondamento.Abnt) +
                   (percEspec.toPercent() * qtde).getRound(tipoArredondamento: TipoArredondamento.Abnt);
        }
    }
}
