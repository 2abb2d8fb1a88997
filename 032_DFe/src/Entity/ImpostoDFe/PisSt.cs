/*
 * Computes the item's PIS ST. CST, nature code, the SomaPisSt flag and the base are always copied.
 * The rate and value are cleared and set only when the operation computes PIS and isPisCofinsCstSt
 * holds.
 */
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    public class PisSt : Imposto
    {
        public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.PIS_CST = classeImpostoOperacaoItem.PisCofinsTipo;
            movimentoProduto.DctfNatRecPIS = classeImpostoOperacaoItem.DctfNatRecPIS;
            // SomaPisSt is copied as-is; nothing in this method uses it.
            movimentoProduto.SomaPisSt = classeImpostoOperacaoItem.SomaPisSt;

            movimentoProduto.BasePisSt = movimentoProduto.TotalBasePisCofins(classeImpostoOperacaoItem.DeduzirIcmsPis);

            movimentoProduto.PisPercSt = 0;
            movimentoProduto.ValorPisSt = 0;

            if (classeImpostoOperacaoItem.Operacao.CalculaPIS
                && classeImpostoOperacaoItem.isPisCofinsCstSt()
            )
            {
                movimentoProduto.PisPercSt = classeImpostoOperacaoItem.PisPercSt;
                movimentoProduto.ValorPisSt = movimentoProduto.BasePisSt.calcSomaPercValor(movimentoProduto.PisPercSt);
            }
        }
    }
}
