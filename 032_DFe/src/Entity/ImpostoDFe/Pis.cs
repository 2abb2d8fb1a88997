/*
 * Computes the item's PIS. CST, revenue nature code, base and rate are always copied from the
 * class. The value is cleared and set only when the operation computes PIS and
 * isPisCofinsCstTributavel holds. As a result, a base and rate can appear alongside a zero value.
 */
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    public class Pis : Imposto
    {
        public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.PIS_CST = classeImpostoOperacaoItem.PisCofinsTipo;
            movimentoProduto.DctfNatRecPIS = classeImpostoOperacaoItem.DctfNatRecPIS;
            // The DeduzirIcmsPis flag is passed to TotalBasePisCofins to decide the base.
            movimentoProduto.Base_PIS = movimentoProduto.TotalBasePisCofins(classeImpostoOperacaoItem.DeduzirIcmsPis);
            movimentoProduto.PIS_Perc = classeImpostoOperacaoItem.PisPerc;
            movimentoProduto.Valor_PIS = 0;

            if (classeImpostoOperacaoItem.Operacao.CalculaPIS
                && classeImpostoOperacaoItem.isPisCofinsCstTributavel()
            )
            {
                movimentoProduto.Valor_PIS = movimentoProduto.Base_PIS.calcSomaPercValor(movimentoProduto.PIS_Perc);
            }
        }
    }
}
