/*
 * Computes withholding income tax as IrrfPerc on TotalBaseImposto with ABNT rounding. It is gated
 * only on a positive rate and never on the operation's CalculaICMS flag.
 */
using DFe.Util.Enumerators;
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    class Irrf : IcmsImposto
    {
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            movimentoProduto.IrrfValor = 0;
            movimentoProduto.IrrfPerc = 0;

            if (classeImpostoOperacao.IrrfPerc.isGreaterThanZero())
            {
                movimentoProduto.IrrfPerc = classeImpostoOperacao.IrrfPerc;
                movimentoProduto.IrrfValor = movimentoProduto.TotalBaseImposto.calcSomaPercValor(classeImpostoOperacao.IrrfPerc, tipoArredondamento: TipoArredondamento.Abnt);
            }
        }
    }
}
