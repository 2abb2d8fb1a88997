/*
 * Computes the deferred state IBS, municipal IBS and CBS of an item and removes each from the tax
 * already on the item. All six fields are reset first. When IBS/CBS is enabled and the CST is in
 * the deferral list, each deferral rate is copied. For each tax whose class rate is positive, the
 * deferred amount is then computed and subtracted from vIbsUf, vIbsMun or vCbs.
 */
using System;
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    internal class IbsCbsDiferido : IbsCbsImposto
    {
        internal override void calcularIbsCbs(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            movimentoProduto.pDifIbsUf = 0.00M;
            movimentoProduto.vDifIbsUf = 0.00M;
            movimentoProduto.pDifIbsMun = 0.00M;
            movimentoProduto.vDifIbsMun = 0.00M;
            movimentoProduto.pDifCbs = 0.00M;
            movimentoProduto.vDifCbs = 0.00M;

            if (classeImpostoOperacao.Operacao.CalculaIbsCbs && ClasseImpostoDFe.listCstIbsCbsDiferimento().Contains(movimentoProduto.CstIbsCbs))
            {
                movimentoProduto.pDifIbsUf = classeImpostoOperacao.pDifIbsUf;

                // The gate reads the class rate, while calcDiferimento uses the item's pIbsUf and
                // pAliqEfetIbsUf. The municipal and CBS parts follow the same pattern.
                if (classeImpostoOperacao.pIbsUf.isGreaterThanZero())
                {
                    movimentoProduto.vDifIbsUf = calcDiferimento(movimentoProduto.vBcIbsCbs, movimentoProduto.pIbsUf, movimentoProduto.pAliqEfetIbsUf, movimentoProduto.pDifIbsUf);
                    // Because the subtraction happens in place, this step must run once and only
                    // after the item's tax values are set; running it again takes the deferral a
                    // second time.
                    movimentoProduto.vIbsUf -= movimentoProduto.vDifIbsUf;
                }

                movimentoProduto.pDifIbsMun = classeImpostoOperacao.pDifIbsMun;

                if (classeImpostoOperacao.pIbsMun.isGreaterThanZero())
                {
                    movimentoProduto.vDifIbsMun = calcDiferimento(movimentoProduto.vBcIbsCbs, movimentoProduto.pIbsMun, movimentoProduto.pAliqEfetIbsMun, movimentoProduto.pDifIbsMun);
                    movimentoProduto.vIbsMun -= movimentoProduto.vDifIbsMun;
                }

                movimentoProduto.pDifCbs = classeImpostoOperacao.pDifCbs;

                if (classeImpostoOperacao.pCbs.isGreaterThanZero())
                {
                    movimentoProduto.vDifCbs = calcDiferimento(movimentoProduto.vBcIbsCbs, movimentoProduto.pCbs, movimentoProduto.pAliqEfetCbs, movimentoProduto.pDifCbs);
                    movimentoProduto.vCbs -= movimentoProduto.vDifCbs;
                }
            }
        }

        /// <summary>
        /// Uses the effective rate when it is positive and the nominal rate otherwise. It then
        /// multiplies the base by that rate and by the deferral percentage, and rounds to two
        /// places with the Abnt mode. A zero effective rate therefore does not by itself make the
        /// result zero.
        /// </summary>
        public static decimal calcDiferimento(decimal baseImposto, decimal aliquotaImposto, decimal percReducaoEfetiva, decimal percDiferimento)
        {
            decimal AliquotaImposto = percReducaoEfetiva.isGreaterThanZero() ? percReducaoEfetiva : aliquotaImposto;
            return (baseImposto * AliquotaImposto.toPercent() * percDiferimento.toPercent()).getRound(2, TipoArredondamento.Abnt);
        }
    }
}
