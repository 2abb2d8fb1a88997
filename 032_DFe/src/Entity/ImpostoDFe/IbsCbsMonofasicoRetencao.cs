/*
 * Fills the retention variant of single-phase IBS and CBS on a product item: ad rem rates copied
 * from the tax class, and values derived from the item quantity. The four fields are zeroed first.
 * They are set only when the operation calculates IBS/CBS, the CST is single-phase and the
 * classification code is in the retention list, so every other item ends with zeros.
 */
using System;
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    /// <summary>
    /// Calcular o IBS/CBS Monofásico Retenção.
    /// </summary>
    internal class IbsCbsMonofasicoRetencao : IbsCbsImposto
    {
        #region Métodos internos

        /// <summary>
        /// Calcular o IBS/CBS Monofásico Retenção
        /// </summary>
        /// <param name="movimentoProduto">Item do movimento de produto</param>
        /// <param name="classeImpostoOperacao">Classe de imposto de operação</param>
        internal override void calcularIbsCbs(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            movimentoProduto.adRemIbsReten = decimal.Zero;
            movimentoProduto.adRemCbsReten = decimal.Zero;
            movimentoProduto.vIbsMonoReten = decimal.Zero;
            movimentoProduto.vCbsMonoReten = decimal.Zero;

            if (classeImpostoOperacao.Operacao.CalculaIbsCbs && ClasseImpostoDFe.listCstIbsCbsMonofasico().Contains(movimentoProduto.CstIbsCbs) &&
                ClasseImpostoDFe.listcClassTribComgMonoReten().Contains(movimentoProduto.cClassTribIbsCbs))
            {
                movimentoProduto.adRemIbsReten = classeImpostoOperacao.adRemIbsReten;
                movimentoProduto.adRemCbsReten = classeImpostoOperacao.adRemCbsReten;
                // Quantity, not a monetary base, is the input here, matching the ad rem rates
                // copied just above.
                movimentoProduto.vIbsMonoReten = movimentoProduto.Qtde.calcSomaPercValor(movimentoProduto.adRemIbsReten);
                movimentoProduto.vCbsMonoReten = movimentoProduto.Qtde.calcSomaPercValor(movimentoProduto.adRemCbsReten);
            }
        }

        #endregion Métodos internos
    }
}
