/*
 * Computes CSLL for an item as the class rate applied to TotalBaseImposto, rounded to two places.
 * Rate and value are reset first and stay zero when the class rate is not positive.
 */
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    internal class Csll : IcmsImposto
    {
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            movimentoProduto.CsllValor = 0.00M;
            movimentoProduto.CsllPerc = 0.00M;

            if (classeImpostoOperacao.CsllPerc.isGreaterThanZero())
            {
                movimentoProduto.CsllPerc = classeImpostoOperacao.CsllPerc;
                movimentoProduto.CsllValor = movimentoProduto.TotalBaseImposto.calcSomaPercValor(classeImpostoOperacao.CsllPerc, 2, TipoArredondamento.Abnt);
            }
        }
    }
}
