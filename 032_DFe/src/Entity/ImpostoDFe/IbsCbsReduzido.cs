/*
 * Applies rate reductions to IBS state, IBS municipal and CBS for items whose CST is in the
 * reduced-rate list. It reads the full rates the item already holds in pIbsUf, pIbsMun and pCbs,
 * which IbsCbsNormal writes. Each one becomes an effective rate using the class reduction and the
 * item's pRedutor, and the item value is overwritten with base times that rate. When pRedutor is
 * above zero, it also records a rate and value that apply only the class reduction, in the
 * government-purchase fields.
 */
using System;
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    /// <summary>
    /// Calcular o IBS/CBS Reduzido.
    /// </summary>
    internal class IbsCbsReduzido : IbsCbsImposto
    {
        #region Métodos internos

        /// <summary>
        /// Calcular o IBS/CBS Reduzido
        /// </summary>
        /// <param name="movimentoProduto">Item do movimento de produto</param>
        /// <param name="classeImpostoOperacao">Classe de imposto de operação</param>
        internal override void calcularIbsCbs(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            // vIbsUf, vIbsMun and vCbs are not reset here, so an item that fails the condition
            // below keeps whatever values the standard calculation left.
            movimentoProduto.pRedAliqIbsUf = decimal.Zero;
            movimentoProduto.pAliqEfetIbsUf = decimal.Zero;

            movimentoProduto.vDevTribIbsMun = decimal.Zero;
            movimentoProduto.pRedAliqIbsMun = decimal.Zero;
            movimentoProduto.pAliqEfetIbsMun = decimal.Zero;

            movimentoProduto.vDevTribCbs = decimal.Zero;
            movimentoProduto.pRedAliqCbs = decimal.Zero;
            movimentoProduto.pAliqEfetCbs = decimal.Zero;

            movimentoProduto.pAliqIbsUf = decimal.Zero;
            movimentoProduto.pAliqIbsMun = decimal.Zero;
            movimentoProduto.pAliqCbs = decimal.Zero;

            movimentoProduto.vTribIbsUf = decimal.Zero;
            movimentoProduto.vTribIbsMun = decimal.Zero;
            movimentoProduto.vTribCbs = decimal.Zero;

            if (classeImpostoOperacao.Operacao.CalculaIbsCbs && ClasseImpostoDFe.listCstIbsCbsReducaoAliquota().Contains(movimentoProduto.CstIbsCbs))
            {
                movimentoProduto.pRedAliqIbsUf = classeImpostoOperacao.pRedAliqIbsUf;
                movimentoProduto.pRedAliqIbsMun = classeImpostoOperacao.pRedAliqIbsMun;
                movimentoProduto.pRedAliqCbs = classeImpostoOperacao.pRedAliqCbs;

                // Each gate tests the class rate while the formula uses the item's copy; the two
                // match after IbsCbsNormal has run for the same class, because it copies the class
                // rate when above zero.
                if (classeImpostoOperacao.pIbsUf.isGreaterThanZero())
                {
                    // Example: item rate 10, with toPercent giving 0.6 for the reduction and 0.1
                    // for the reducer, yields 10 × 0.4 × 0.9 = 3.6, which then replaces the value
                    // from the standard step.
                    movimentoProduto.pAliqEfetIbsUf = calcAliquotaEfetiva(movimentoProduto.pIbsUf, movimentoProduto.pRedAliqIbsUf, movimentoProduto.pRedutor);
                    movimentoProduto.vIbsUf = movimentoProduto.vBcIbsCbs.calcSomaPercValor(movimentoProduto.pAliqEfetIbsUf);
                    // With pRedutor zero or below, the government-purchase rate and value stay at
                    // the zero set above.
                    if(movimentoProduto.pRedutor.isGreaterThanZero())
                    {
                        movimentoProduto.pAliqIbsUf = calcAliquotaTribCompraGov(movimentoProduto.pIbsUf, movimentoProduto.pRedAliqIbsUf);
                        movimentoProduto.vTribIbsUf = movimentoProduto.vBcIbsCbs.calcSomaPercValor(movimentoProduto.pAliqIbsUf);
                    }
                }
                if (classeImpostoOperacao.pIbsMun.isGreaterThanZero())
                {
                    movimentoProduto.pAliqEfetIbsMun = calcAliquotaEfetiva(movimentoProduto.pIbsMun, movimentoProduto.pRedAliqIbsMun, movimentoProduto.pRedutor);
                    movimentoProduto.vIbsMun = movimentoProduto.vBcIbsCbs.calcSomaPercValor(movimentoProduto.pAliqEfetIbsMun);
                    if(movimentoProduto.pRedutor.isGreaterThanZero())
                    {
                        movimentoProduto.pAliqIbsMun = calcAliquotaTribCompraGov(movimentoProduto.pIbsMun, movimentoProduto.pRedAliqIbsMun);
                        movimentoProduto.vTribIbsMun = movimentoProduto.vBcIbsCbs.calcSomaPercValor(movimentoProduto.pAliqIbsMun);
                    }
                }
                if (classeImpostoOperacao.pCbs.isGreaterThanZero())
                {
                    movimentoProduto.pAliqEfetCbs = calcAliquotaEfetiva(movimentoProduto.pCbs, movimentoProduto.pRedAliqCbs, movimentoProduto.pRedutor);
                    movimentoProduto.vCbs = movimentoProduto.vBcIbsCbs.calcSomaPercValor(movimentoProduto.pAliqEfetCbs);
                    if(movimentoProduto.pRedutor.isGreaterThanZero())
                    {
                        movimentoProduto.pAliqCbs = calcAliquotaTribCompraGov(movimentoProduto.pCbs, movimentoProduto.pRedAliqCbs);
                        movimentoProduto.vTribCbs = movimentoProduto.vBcIbsCbs.calcSomaPercValor(movimentoProduto.pAliqCbs);
                    }
                }
            }
        }

        /// <summary>
        /// Retorna o cálculo da alíquota efetiva.
        /// </summary>
        /// <param name="percIbs">Percentual de alíquota do IBS/CBS</param>
        /// <param name="percReducao">Percentual de redução</param>
        /// <param name="percRedutor">Percentual do redutor</param>
        /// <returns></returns>
        public static decimal calcAliquotaEfetiva(decimal percIbs, decimal percReducao, decimal percRedutor)
        {
            // The factors are multiplied, so a reduction and a reducer compound rather than add:
            // factors giving 0.5 and 0.5 leave a quarter of the rate, not zero.
            return percIbs * (1 - percReducao.toPercent()) * (1 - percRedutor.toPercent());
        }

        /// <summary>
        /// Retorna o cálculo da alíquota da tributação em compras governamentais.
        /// </summary>
        /// <param name="perc">Percentual de alíquota do IBS/CBS</param>
        /// <param name="percReducao">Percentual de redução</param>
        /// <returns></returns>
        public static decimal calcAliquotaTribCompraGov(decimal perc, decimal percReducao)
        {
            // Same as the effective rate without the reducer factor; with perc 10 and a reduction
            // giving 0.6, the result is 4.
            return perc * (1 - percReducao.toPercent());
        }
        #endregion Métodos internos
    }
}
