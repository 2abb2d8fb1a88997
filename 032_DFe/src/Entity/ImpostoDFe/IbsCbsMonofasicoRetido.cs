/*
 * Fills the retained variant of single-phase IBS and CBS on a product item, writing only the four
 * Ret fields. They are reset to zero and set only when the operation calculates IBS/CBS, the
 * item's CST is in the single-phase list and its classification code is in the retained list. Each
 * value comes from the item quantity and the copied ad rem rate.
 */
using System;
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    /// <summary>
    /// Calcular o IBS/CBS Monofásico Retido.
    /// </summary>
    internal class IbsCbsMonofasicoRetido : IbsCbsImposto
    {
        #region Métodos internos

        /// <summary>
        /// Calcular o IBS/CBS Monofásico Retido
        /// </summary>
        /// <param name="movimentoProduto">Item do movimento de produto</param>
        /// <param name="classeImpostoOperacao">Classe de imposto de operação</param>
        internal override void calcularIbsCbs(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            // Without this reset, an item recalculated under another class would keep its old
            // retained values.
            movimentoProduto.adRemIbsRet = decimal.Zero;
            movimentoProduto.adRemCbsRet = decimal.Zero;
            movimentoProduto.vIbsMonoRet = decimal.Zero;
            movimentoProduto.vCbsMonoRet = decimal.Zero;

            if (classeImpostoOperacao.Operacao.CalculaIbsCbs && ClasseImpostoDFe.listCstIbsCbsMonofasico().Contains(movimentoProduto.CstIbsCbs) &&
                ClasseImpostoDFe.listcClassTribComgMonoRet().Contains(movimentoProduto.cClassTribIbsCbs))
            {
                movimentoProduto.adRemIbsRet = classeImpostoOperacao.adRemIbsRet;
                movimentoProduto.adRemCbsRet = classeImpostoOperacao.adRemCbsRet;
                movimentoProduto.vIbsMonoRet = movimentoProduto.Qtde.calcSomaPercValor(movimentoProduto.adRemIbsRet);
                movimentoProduto.vCbsMonoRet = movimentoProduto.Qtde.calcSomaPercValor(movimentoProduto.adRemCbsRet);
            }
        }
        #endregion Métodos internos
    }
}
