/*
 * Computes the ICMS credit of an item. The rate passed to the constructor is used, or the tax
 * class rate when that is zero. The credit is that rate applied to the ICMS base, and only when
 * ICMS is enabled and the CST is in the credit list.
 */
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    public class CreditoIcms : Imposto
    {
        /// <summary>
        /// When this field is zero it is filled from the tax class, and it keeps that value
        /// afterwards. Later calls on the same instance therefore no longer fall back to their own
        /// class rate.
        /// </summary>
        private decimal percCredIcms;

        public CreditoIcms(decimal percCredIcms)
        {
            this.percCredIcms = percCredIcms;
        }

        public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.Perc_Cred_ICMS = 0;
            movimentoProduto.Valor_Cred_ICMS = 0;

            if (percCredIcms.isZero())
            {
                percCredIcms = classeImpostoOperacaoItem.PercCredIcms;
            }

            if (classeImpostoOperacaoItem.Operacao.CalculaICMS && percCredIcms.isGreaterThanZero() && ClasseImpostoOperacaoDFe.cstCreditoIcmsCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst))
            {
                movimentoProduto.Perc_Cred_ICMS = percCredIcms;
                movimentoProduto.Valor_Cred_ICMS = movimentoProduto.TotalBaseIcms(classeImpostoOperacaoItem.BcIcmsSomaFrete, classeImpostoOperacaoItem.BcIcmsSomaIpi, classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias).calcSomaPercValor(movimentoProduto.Perc_Cred_ICMS, 2, TipoArredondamento.Abnt);
            }
        }
    }
}
