/*
 * Base type of the IBS/CBS steps that IbsCbsCalculadora runs. Each override writes its fields onto
 * the item.
 */
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    internal abstract class IbsCbsImposto
    {
        internal abstract void calcularIbsCbs(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao);
    }
}
