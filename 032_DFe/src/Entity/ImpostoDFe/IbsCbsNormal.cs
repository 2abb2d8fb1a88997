/*
 * Computes the standard IBS state, IBS municipal and CBS rates and values for a product item from
 * the operation's tax class. All nine fields are zeroed. Then, when the operation calculates
 * IBS/CBS, each of the three taxes is filled on its own when its class rate is above zero, using
 * the item's vBcIbsCbs as the base.
 */
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    /// <summary>
    /// Calcular o IBS/CBS Normal.
    /// </summary>
    internal class IbsCbsNormal : IbsCbsImposto
    {
        #region Métodos internos

        /// <summary>
        /// Calcular o IBS/CBS Normal
        /// </summary>
        /// <param name="movimentoProduto">Item do movimento de produto</param>
        /// <param name="classeImpostoOperacao">Classe de imposto de operação</param>
        internal override void calcularIbsCbs(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            movimentoProduto.pIbsUf = decimal.Zero;
            // The vDevTrib fields are only cleared in this method; nothing here assigns them
            // afterwards.
            movimentoProduto.vDevTribIbsUf = decimal.Zero;
            movimentoProduto.vIbsUf = decimal.Zero;

            movimentoProduto.pIbsMun = decimal.Zero;
            movimentoProduto.vDevTribIbsMun = decimal.Zero;
            movimentoProduto.vIbsMun = decimal.Zero;

            movimentoProduto.pCbs = decimal.Zero;
            movimentoProduto.vDevTribCbs = decimal.Zero;
            movimentoProduto.vCbs = decimal.Zero;


            if (classeImpostoOperacao.Operacao.CalculaIbsCbs)
            {
                // A zero or negative class rate leaves both the rate and the value at zero for
                // that tax; the other two taxes are unaffected.
                if (classeImpostoOperacao.pIbsUf.isGreaterThanZero())
                {
                    movimentoProduto.pIbsUf = classeImpostoOperacao.pIbsUf;
                    movimentoProduto.vIbsUf = movimentoProduto.vBcIbsCbs.calcSomaPercValor(movimentoProduto.pIbsUf);

                }
                if (classeImpostoOperacao.pIbsMun.isGreaterThanZero())
                {
                    movimentoProduto.pIbsMun = classeImpostoOperacao.pIbsMun;
                    movimentoProduto.vIbsMun = movimentoProduto.vBcIbsCbs.calcSomaPercValor(movimentoProduto.pIbsMun);

                }
                // CBS follows the same rule as the two IBS parts and uses the same vBcIbsCbs base.
                if (classeImpostoOperacao.pCbs.isGreaterThanZero())
                {
                    movimentoProduto.pCbs = classeImpostoOperacao.pCbs;
                    movimentoProduto.vCbs = movimentoProduto.vBcIbsCbs.calcSomaPercValor(movimentoProduto.pCbs);
                }
            }
        }
        #endregion Métodos internos
    }
}
