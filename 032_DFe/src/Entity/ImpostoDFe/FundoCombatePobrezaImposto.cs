/*
 * Base type of the FCP strategies. Each override resets its own fields on the item and then fills
 * them.
 */
using DFe.Util.Enumerators;
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    internal abstract class FundoCombatePobrezaImposto
    {
        internal abstract void calcularFundoCombatePobreza(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao);
    }
}
