/*
 * Computes the presumed ICMS credit of an item. The benefit code is always copied. When the class
 * rate is positive, the ICMS base is built from the frete, IPI and accessory-expense switches and
 * reduced by IcmsPercRedBc if that is set. The credit rate is then applied either to that base or
 * to the ICMS value derived from it with IcmsPerc, as ComportamentoBaseCalculoCreditoPresumido
 * selects.
 */
using DFe.Util.Extensions;
using DFe.Util.Enumerators;
using BaseCalculoCreditoPresumidoEnumerator = DFe.Util.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.BaseCalculoCreditoPresumidoEnumerator;

namespace DFe.Entity.ImpostoDFe
{
    internal class CreditoPresumido : IcmsImposto
    {
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            movimentoProduto.CreditoPresumidoValor = 0.00M;
            movimentoProduto.CreditoPresumidoPerc = 0.00M;
            movimentoProduto.CreditoPresumidoCodigoBenef = classeImpostoOperacao.CreditoPresumidoCodigoBenef;

            if (classeImpostoOperacao.CreditoPresumidoPerc.isGreaterThanZero())
            {
                movimentoProduto.CreditoPresumidoPerc = classeImpostoOperacao.CreditoPresumidoPerc;

                // The reduction is applied before the branch, so the base-mode credit and the ICMS
                // value both start from the reduced base.
                decimal BaseIcms = movimentoProduto.TotalBaseIcms(classeImpostoOperacao.BcIcmsSomaFrete, classeImpostoOperacao.BcIcmsSomaIpi, classeImpostoOperacao.BcIcmsSomaDespesasAcessorias);

                if (classeImpostoOperacao.IcmsPercRedBc.isGreaterThanZero())
                {
                    BaseIcms = BaseIcms.applyDescontoPerc(classeImpostoOperacao.IcmsPercRedBc, 2, TipoArredondamento.Abnt);
                }

                decimal valorIcms = BaseIcms.calcSomaPercValor(classeImpostoOperacao.IcmsPerc, 2, TipoArredondamento.Abnt);

                // The comparison is against the enum converted with toInt, so the class stores the
                // behaviour as an int. Any other value falls through to the credit on the ICMS
                // value.
                if (classeImpostoOperacao.ComportamentoBaseCalculoCreditoPresumido.Equals(BaseCalculoCreditoPresumidoEnumerator.BaseIcms.toInt()))
                {
                    movimentoProduto.CreditoPresumidoValor = BaseIcms.calcSomaPercValor(movimentoProduto.CreditoPresumidoPerc, 2, TipoArredondamento.Abnt);

                    return;
                }

                movimentoProduto.CreditoPresumidoValor = valorIcms.calcSomaPercValor(movimentoProduto.CreditoPresumidoPerc, 2, TipoArredondamento.Abnt);
            }
        }
    }
}
