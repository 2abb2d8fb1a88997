/*
 * Fills the previously retained ICMS ST base, rate and value of an item, after clearing them. When
 * the item has no last-purchase link (DadoUltimaCompra.Ide empty), the figures come from the
 * operation class. When it has one, the last purchase's per-unit figures are scaled by the item's
 * quantity. If the item has no link and any of the other conditions fails, neither branch runs and
 * the outputs stay zero.
 */
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    class IcmsStRetidoAnteriormente : IcmsImposto
    {
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.Base_ICMS_ST_Ret = 0;
            movimentoProduto.ICMS_Perc_ST_Ret = 0;
            movimentoProduto.Valor_ICMS_ST_Ret = 0;

            //Calcular se nao possui vinculo como uma entrada que possua DadoUltimaCompra preenchido
            if (movimentoProduto.DadoUltimaCompra.Ide.isEmpty()
                && classeImpostoOperacaoItem.Operacao.CalculaICMS
                && classeImpostoOperacaoItem.IcmsPercStRet.isGreaterThanZero()
                && classeImpostoOperacaoItem.IcmsPercStRetUfDest.isGreaterThanZero())
            {
                // This CST list comes from cstIcmsStRetidoAnteriormenteCalculaImposto, which is
                // not the list the ordinary ST calculation uses.
                if (ClasseImpostoOperacaoDFe.cstIcmsStRetidoAnteriormenteCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst))
                {
                    if (classeImpostoOperacaoItem.IcmsBcstMva.isGreaterThanZero())
                    {
                        // The margin is adjusted for the rate difference as ((1 + MVA) × (1 −
                        // destination rate) ÷ (1 − retained rate) − 1) × 100. For example, MVA 40,
                        // destination 18 and retained 12 give (1.4 × 0.82 ÷ 0.88 − 1) × 100 ≈
                        // 30.45.
                        var ajusteBaseST = ((((1 + classeImpostoOperacaoItem.IcmsBcstMva.toPercent()) *
                            ((1 - classeImpostoOperacaoItem.IcmsPercStRetUfDest.toPercent()) / (1 - classeImpostoOperacaoItem.IcmsPercStRet.toPercent())) -
                                1) * 100)
                            );

                        movimentoProduto.Base_ICMS_ST_Ret = movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi, classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias)
                            .calcSomaPercFinal(ajusteBaseST);
                    }
                    else
                    {
                        // Reached when IcmsBcstMva is not positive; that margin is passed straight
                        // to calcSomaPercFinal.
                        movimentoProduto.Base_ICMS_ST_Ret = movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi, classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias).calcSomaPercFinal(classeImpostoOperacaoItem.IcmsBcstMva);
                    }

                    movimentoProduto.ICMS_Perc_ST_Ret = classeImpostoOperacaoItem.IcmsPercStRet;
                    // The value is the retained rate applied to the base just set.
                    movimentoProduto.Valor_ICMS_ST_Ret = movimentoProduto.Base_ICMS_ST_Ret.calcSomaPercValor(classeImpostoOperacaoItem.IcmsPercStRet);
                }
            }
            else if (movimentoProduto.DadoUltimaCompra.Ide.isNotEmpty() && classeImpostoOperacaoItem.Operacao.CalculaICMS) // Desta forma calcula se for movimentação de estoque totalmente integrada com o faturamento, neste caso DadoUltimaCompra não estará nulo
            {
                // Stored per-unit figures are multiplied by quantity and rounded, e.g. a base of
                // 12.50 for 4 units gives 50.00.
                movimentoProduto.Base_ICMS_ST_Ret = (movimentoProduto.DadoUltimaCompra.BaseStRetido * movimentoProduto.Qtde).getRound();
                movimentoProduto.ICMS_Perc_ST_Ret = movimentoProduto.DadoUltimaCompra.PercentualIcmsSt;
                // ValorIcmsSubstituto is written only in this branch and is not cleared at the top
                // of the method.
                movimentoProduto.ValorIcmsSubstituto = (movimentoProduto.DadoUltimaCompra.ValorIcmsSubstituto * movimentoProduto.Qtde).getRound();
                movimentoProduto.Valor_ICMS_ST_Ret = (movimentoProduto.DadoUltimaCompra.ValorIcmsStRetido * movimentoProduto.Qtde).getRound();
            }
        }
    }
}
