/*
 * Computes the normal FCP of an item when ICMS is enabled, the CST is in the FCP list and the
 * class FCP rate is positive. Base, rate and value are reset first, so an item that fails the
 * check ends with zeros.
 */
using DFe.Util.Enumerators;
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    internal class FundoCombatePobrezaNormal : FundoCombatePobrezaImposto
    {
        internal override void calcularFundoCombatePobreza(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.vBCFCP = 0.00M;
            movimentoProduto.pFCP = 0.00M;
            movimentoProduto.vFCP = 0.00M;

            if (classeImpostoOperacaoItem.Operacao.CalculaICMS && ClasseImpostoOperacaoDFe.cstFundoCombatePobrezaCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst) && classeImpostoOperacaoItem.FcpPerc.isGreaterThanZero())
            {
                // An ICMS base already on the item is used as is. Only when it is zero or negative
                // is the base rebuilt from TotalBaseIcms with the class frete, IPI and expense
                // switches. IcmsPercRedBc is applied to that rebuilt base alone.
                decimal BaseCalculo = movimentoProduto.Base_ICMS;

                if (BaseCalculo.isLessThanEqualToZero())
                {
                    BaseCalculo = movimentoProduto.TotalBaseIcms(classeImpostoOperacaoItem.BcIcmsSomaFrete, classeImpostoOperacaoItem.BcIcmsSomaIpi, classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias).getRound(2, TipoArredondamento.Abnt);

                    if (classeImpostoOperacaoItem.IcmsPercRedBc.isGreaterThanZero())
                    {
                        BaseCalculo = BaseCalculo.applyDescontoPerc(classeImpostoOperacaoItem.IcmsPercRedBc, 2, TipoArredondamento.Abnt);
                    }
                }

                movimentoProduto.vBCFCP = BaseCalculo.getRound(2, TipoArredondamento.Abnt);
                movimentoProduto.pFCP = classeImpostoOperacaoItem.FcpPerc;
                // FundoCombatePobrezaEfetivo later reads this vFCP, so it must be final before
                // that step runs.
                movimentoProduto.vFCP = movimentoProduto.vBCFCP.calcSomaPercValor(movimentoProduto.pFCP, 2, TipoArredondamento.Abnt);
            }
        }
    }
}
