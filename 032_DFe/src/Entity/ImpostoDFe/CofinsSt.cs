/*
 * Fills the COFINS-ST fields of an item in the same way as Cofins, but gated on the substitution
 * CST check. Base and SomaCofinsSt are always copied, while rate and value stay zero unless the
 * operation enables COFINS and isPisCofinsCstSt holds.
 */
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    public class CofinsSt : Imposto
    {
        public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.COFINS_CST = classeImpostoOperacaoItem.PisCofinsTipo;
            movimentoProduto.DctfNatRecCofins = classeImpostoOperacaoItem.DctfNatRecCofins;
            movimentoProduto.SomaCofinsSt = classeImpostoOperacaoItem.SomaCofinsSt;
            movimentoProduto.BaseCofinsSt = movimentoProduto.TotalBasePisCofins(classeImpostoOperacaoItem.DeduzirIcmsCofins);
            movimentoProduto.ValorCofinsSt = 0.00M;
            // The rate is reset here and copied only inside the branch, unlike Cofins, so a non-ST
            // item reports a zero rate as well as a zero value.
            movimentoProduto.CofinsPercSt = 0.00M;

            if (classeImpostoOperacaoItem.Operacao.CalculaCOFINS && classeImpostoOperacaoItem.isPisCofinsCstSt())
            {
                movimentoProduto.CofinsPercSt = classeImpostoOperacaoItem.CofinsPercSt;
                movimentoProduto.ValorCofinsSt = movimentoProduto.BaseCofinsSt.calcSomaPercValor(movimentoProduto.CofinsPercSt, 2, TipoArredondamento.Abnt);
            }
        }
    }
}
