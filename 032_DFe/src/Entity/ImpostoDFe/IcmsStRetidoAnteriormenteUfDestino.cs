/*
 * Computes the retained ICMS ST base, rate and value for the destination state, after clearing
 * them. They are filled only when the operation computes ICMS, the destination retained rate is
 * positive and the CST is in the retained-previously list. Unlike the retained calculation, the
 * base is the rounded ST total base with no margin applied.
 */
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    class IcmsStRetidoAnteriormenteUfDestino : IcmsImposto
    {
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.Base_ICMS_ST_Ret_UF_Dest = 0;
            movimentoProduto.ICMS_Perc_ST_Ret_UF_Dest = 0;
            movimentoProduto.Valor_ICMS_ST_Ret_UF_Dest = 0;

            if (classeImpostoOperacaoItem.Operacao.CalculaICMS && classeImpostoOperacaoItem.IcmsPercStRetUfDest.isGreaterThanZero())
            {
                if (ClasseImpostoOperacaoDFe.cstIcmsStRetidoAnteriormenteCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst))
                {
                    // The base is only rounded; no MVA or reduction is applied to it.
                    movimentoProduto.Base_ICMS_ST_Ret_UF_Dest = movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi, classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias).getRound();

                    movimentoProduto.ICMS_Perc_ST_Ret_UF_Dest = classeImpostoOperacaoItem.IcmsPercStRetUfDest;
                    // The destination rate is applied to the rounded base.
                    movimentoProduto.Valor_ICMS_ST_Ret_UF_Dest =
                        movimentoProduto.Base_ICMS_ST_Ret_UF_Dest.calcSomaPercValor(classeImpostoOperacaoItem.IcmsPercStRetUfDest);
                }
            }
        }
    }
}
