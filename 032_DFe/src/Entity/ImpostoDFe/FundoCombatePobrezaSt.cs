/*
 * Computes FCP-ST of an item when ICMS is enabled, the CST is in the FCP-ST list and the class
 * FCP-ST rate is positive. Base, rate and value are reset first.
 */
using DFe.Util.Enumerators;
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    internal class FundoCombatePobrezaSt : FundoCombatePobrezaImposto
    {
        internal override void calcularFundoCombatePobreza(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.vBCFCPST = 0.00M;
            movimentoProduto.pFCPST = 0.00M;
            movimentoProduto.vFCPST = 0.00M;

            if (classeImpostoOperacaoItem.Operacao.CalculaICMS && ClasseImpostoOperacaoDFe.cstFundoCombatePobrezaStCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst) && classeImpostoOperacaoItem.FcpPercSt.isGreaterThanZero())
            {
                decimal BaseIcms = movimentoProduto.calcBaseIcms(classeImpostoOperacaoItem);
                // When FcpStCalculoDifBase is set and the ST base is above the ICMS base, the rate
                // is charged only on the difference. For example, an ST base of 150.00 and an ICMS
                // base of 100.00 give 50.00. Otherwise the whole ST base is used.
                decimal BaseCalculo = movimentoProduto.Base_ICMS_ST > BaseIcms && classeImpostoOperacaoItem.FcpStCalculoDifBase ? movimentoProduto.Base_ICMS_ST - BaseIcms : movimentoProduto.Base_ICMS_ST;

                // vBCFCPST reports the full ST base even when the value was computed on the
                // difference.
                movimentoProduto.vBCFCPST = movimentoProduto.Base_ICMS_ST;
                movimentoProduto.pFCPST = classeImpostoOperacaoItem.FcpPercSt;
                movimentoProduto.vFCPST = BaseCalculo.calcSomaPercValor(movimentoProduto.pFCPST, 2, TipoArredondamento.Abnt);
            }
        }
    }
}
