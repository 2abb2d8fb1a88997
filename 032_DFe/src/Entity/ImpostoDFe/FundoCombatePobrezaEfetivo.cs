/*
 * Splits the item's normal FCP into a deferred part and an effective part. This happens when ICMS
 * is enabled, the CST allows FCP and the class has a positive deferral rate. The deferred value is
 * vFCP times that rate, rounded to two places.
 */
using DFe.Util.Enumerators;
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    internal class FundoCombatePobrezaEfetivo : FundoCombatePobrezaImposto
    {
        internal override void calcularFundoCombatePobreza(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.PercFcpDif = 0.00M;
            movimentoProduto.ValorFcpDif = 0.00M;
            movimentoProduto.ValorFcpEfet = 0.00M;

            if (classeImpostoOperacaoItem.Operacao.CalculaICMS && ClasseImpostoOperacaoDFe.cstFundoCombatePobrezaCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst) && classeImpostoOperacaoItem.FcpDiferimentoPerc.isGreaterThanZero())
            {
                movimentoProduto.PercFcpDif = classeImpostoOperacaoItem.FcpDiferimentoPerc;
                movimentoProduto.ValorFcpDif = (movimentoProduto.vFCP * movimentoProduto.PercFcpDif.toPercent()).getRound(2, TipoArredondamento.Abnt);
                // Computed by subtraction so the two parts always add up to vFCP. For example,
                // vFCP 10.00 with a deferred 4.00 gives 6.00.
                movimentoProduto.ValorFcpEfet = movimentoProduto.vFCP - movimentoProduto.ValorFcpDif;
            }
        }
    }
}
