using System;
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    /// <summary>
    /// Calcular o IBS/CBS Monofásico Diferido.
    /// </summary>
    internal class IbsCbsMonofasicoDiferido : IbsCbsImposto
    {
        #region Métodos internos

        /// <summary>
        /// Calcular o IBS/CBS Monofásico Diferido
        /// </summary>
        /// <param name="movimentoProduto">Item do movimento de produto</param>
        /// <param name="classeImpostoOperacao">Classe de imposto de operação</param>
        internal override void calcularIbsCbs(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            // Outputs are reset before the check so a recalculated item never keeps a deferred
            // value that no longer applies.
            movimentoProduto.pDifMonoIbs = decimal.Zero;
            movimentoProduto.pDifMonoCbs = decimal.Zero;
            movimentoProduto.vIbsMonoDif = decimal.Zero;
            movimentoProduto.vCbsMonoDif = decimal.Zero;

            if (classeImpostoOperacao.Operacao.CalculaIbsCbs && ClasseImpostoDFe.listCstIbsCbsMonofasico().Contains(movimentoProduto.CstIbsCbs) &&
                ClasseImpostoDFe.listcClassTribComgMonoDif().Contains(movimentoProduto.cClassTribIbsCbs))
            {
                // The deferral percentages are applied to the single-phase tax values computed
                // before this step by IbsCbsMonofasico.
                movimentoProduto.pDifMonoIbs = classeImpostoOperacao.pDifMonoIbs;
                movimentoProduto.pDifMonoCbs = classeImpostoOperacao.pDifMonoCbs;
                movimentoProduto.vIbsMonoDif = movimentoProduto.vIbsMono.calcSomaPercValor(movimentoProduto.pDifMonoIbs);
                movimentoProduto.vCbsMonoDif = movimentoProduto.vCbsMono.calcSomaPercValor(movimentoProduto.pDifMonoCbs);
            }
        }
        #endregion Métodos internos
    }
}
