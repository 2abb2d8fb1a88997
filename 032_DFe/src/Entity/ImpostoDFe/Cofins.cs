/*
 * Fills the COFINS fields of one item from its tax class. CST, revenue-nature code, base and rate
 * are always copied, and the value is reset to zero. The value is computed only when the operation
 * enables COFINS and the CST is taxable.
 */
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    public class Cofins : Imposto
    {
        public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.COFINS_CST = classeImpostoOperacaoItem.PisCofinsTipo;
            movimentoProduto.DctfNatRecCofins = classeImpostoOperacaoItem.DctfNatRecCofins;

            // The base is taken whether or not tax is due, so a non-taxable item still shows a
            // base and a rate with a zero value.
            movimentoProduto.Base_COFINS = movimentoProduto.TotalBasePisCofins(classeImpostoOperacaoItem.DeduzirIcmsCofins);
            movimentoProduto.COFINS_Perc = classeImpostoOperacaoItem.CofinsPerc;
            movimentoProduto.Valor_COFINS = 0.00M;

            if (classeImpostoOperacaoItem.Operacao.CalculaCOFINS && classeImpostoOperacaoItem.isPisCofinsCstTributavel())
            {
                movimentoProduto.Valor_COFINS = movimentoProduto.Base_COFINS.calcSomaPercValor(movimentoProduto.COFINS_Perc, 2, TipoArredondamento.Abnt);
                return;
            }
        }
    }
}
