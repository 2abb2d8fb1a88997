/*
 * Fills the FCP-ST previously withheld for an item, from one of two sources. If the CST is in the
 * FCP-ST list and the class has a positive withheld rate, base and value come from the item's ST
 * base. Otherwise, when a last purchase exists and the CST is in the effective-ICMS list, that
 * purchase's figures are scaled by the quantity. Either branch zeroes the item's own ICMS base and
 * value.
 */
using DFe.Util.Enumerators;
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    internal class FundoCombatePobrezaStRetidoAnteriormente : FundoCombatePobrezaImposto
    {
        internal override void calcularFundoCombatePobreza(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.vBCFCPSTRet = 0.00M;
            movimentoProduto.pFCPSTRet = 0.00M;
            movimentoProduto.vFCPSTRet = 0.00M;

            if (classeImpostoOperacaoItem.Operacao.CalculaICMS && ClasseImpostoOperacaoDFe.cstFundoCombatePobrezaStCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst) && classeImpostoOperacaoItem.FcpPercStRet.isGreaterThanZero())
            {
                movimentoProduto.Valor_ICMS = movimentoProduto.Base_ICMS = 0.00M;
                movimentoProduto.vBCFCPSTRet = movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi, classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias).getRound(2, TipoArredondamento.Abnt);
                movimentoProduto.pFCPSTRet = classeImpostoOperacaoItem.FcpPercStRet;
                movimentoProduto.vFCPSTRet = movimentoProduto.vBCFCPSTRet.calcSomaPercValor(movimentoProduto.pFCPSTRet, 2, TipoArredondamento.Abnt);
            }
            else if (movimentoProduto.DadoUltimaCompra.Ide.isNotEmpty() && classeImpostoOperacaoItem.Operacao.CalculaICMS && ClasseImpostoOperacaoDFe.cstIcmsEfetivoCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst))
            {
                // Reached only after the first test fails. Its condition reads
                // DadoUltimaCompra.Ide before anything else, so the item needs a non-null
                // DadoUltimaCompra at that point, and an empty Ide means no last purchase.
                movimentoProduto.Valor_ICMS = movimentoProduto.Base_ICMS = 0.00M;
                // Base and value are multiplied by Qtde, so the stored figures are per unit: a
                // base of 12.50 and a quantity of 3 give 37.50. The rate is copied rounded to four
                // places and is not scaled.
                movimentoProduto.vBCFCPSTRet = (movimentoProduto.DadoUltimaCompra.BaseFcpStRetido * movimentoProduto.Qtde).getRound(2, TipoArredondamento.Abnt);
                movimentoProduto.pFCPSTRet = movimentoProduto.DadoUltimaCompra.PercentualFcpStRetido.getRound(4, TipoArredondamento.Abnt);
                movimentoProduto.vFCPSTRet = ((movimentoProduto.DadoUltimaCompra.ValorFcpStRetido) * movimentoProduto.Qtde).getRound(2, TipoArredondamento.Abnt);
            }
        }
    }
}
