/*
 * Sets the single-phase IBS and CBS rates and values on one product item from the operation's tax
 * class. Everything is zeroed first. The fields are then filled only when the operation calculates
 * IBS/CBS, the item's CST is in the single-phase list and its classification code is in the
 * standard single-phase list. The values come from the item quantity, not from a monetary base.
 */
using System;
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    /// <summary>
    /// Calcular o IBS/CBS Monofásico.
    /// </summary>
    internal class IbsCbsMonofasico : IbsCbsImposto
    {
        #region Métodos internos

        /// <summary>
        /// Calcular o IBS/CBS Monofásico
        /// </summary>
        /// <param name="movimentoProduto">Item do movimento de produto</param>
        /// <param name="classeImpostoOperacao">Classe de imposto de operação</param>
        internal override void calcularIbsCbs(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            // Zeroing first keeps a previous class's figures from surviving when the conditions
            // below fail.
            movimentoProduto.adRemIbs = decimal.Zero;
            movimentoProduto.adRemCbs = decimal.Zero;
            movimentoProduto.vIbsMono = decimal.Zero;
            movimentoProduto.vCbsMono = decimal.Zero;

            if (classeImpostoOperacao.Operacao.CalculaIbsCbs && ClasseImpostoDFe.listCstIbsCbsMonofasico().Contains(movimentoProduto.CstIbsCbs) &&
                ClasseImpostoDFe.listcClassTribComgMonoPadrao().Contains(movimentoProduto.cClassTribIbsCbs))
            {
                movimentoProduto.adRemIbs = classeImpostoOperacao.adRemIbs;
                movimentoProduto.adRemCbs = classeImpostoOperacao.adRemCbs;
                movimentoProduto.vIbsMono = movimentoProduto.Qtde.calcSomaPercValor(movimentoProduto.adRemIbs);
                movimentoProduto.vCbsMono = movimentoProduto.Qtde.calcSomaPercValor(movimentoProduto.adRemCbs);
            }
        }
        #endregion Métodos internos
    }
}
