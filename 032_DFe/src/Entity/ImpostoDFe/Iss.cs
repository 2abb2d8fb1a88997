/*
 * Fills the ISS fields of a service item. Nothing is cleared, so items that skip the checks keep
 * any ISS values they already hold. It runs only for the service product type when the operation
 * computes ISS. With a non-zero CST, it copies configuration, picks the rate and computes ISS on
 * TotalBaseImposto. When the tax is retained, it also computes each retention on that same base.
 */
using DFe.Util.Enumerators.EstoqueEnumerators.ProdutoEnumerators;
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    public class Iss : Imposto
    {
        public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            // Produto__Tipo is a string compared with the Description of Servico, the letter "R".
            if (movimentoProduto.Produto__Tipo.Equals(TipoProduto.Servico.toStringDescription())
                && classeImpostoOperacaoItem.Operacao.CalculaISS
            )
            {
                // The CST is copied even when it is zero, but the rest of the fields are then
                // skipped.
                movimentoProduto.IssCst = classeImpostoOperacaoItem.IssCst;

                if (movimentoProduto.IssCst.isNotZero())
                {
                    movimentoProduto.IssExigibilidade = classeImpostoOperacaoItem.IssExigibilidade;
                    movimentoProduto.IssProcessoSuspensao = classeImpostoOperacaoItem.IssProcessoSuspensao;
                    movimentoProduto.IssCodigoDeducao = classeImpostoOperacaoItem.IssCodigoDeducao;
                    movimentoProduto.IssDeducao = classeImpostoOperacaoItem.IssDeducao;

                    // CalculoAutomaticoIssPerc chooses between the automatic rate and the
                    // configured fixed rate.
                    movimentoProduto.IssPerc =
                        classeImpostoOperacaoItem.CalculoAutomaticoIssPerc
                            ? classeImpostoOperacaoItem.AliquotaIssPercAutomatico
                            : classeImpostoOperacaoItem.IssAliquota;

                    // IssDeducao is copied above but not subtracted here; the ISS uses the full
                    // TotalBaseImposto.
                    movimentoProduto.IssValor = movimentoProduto.TotalBaseImposto.calcSomaPercValor(movimentoProduto.IssPerc);
                    movimentoProduto.IssRetido = classeImpostoOperacaoItem.IssRetido;

                    // Retention rates and values are written only when ISS is retained; otherwise
                    // previous values on the item remain.
                    if (movimentoProduto.IssRetido)
                    {
                        movimentoProduto.IssPisPerc = classeImpostoOperacaoItem.IssPis;
                        movimentoProduto.IssCofinsPerc = classeImpostoOperacaoItem.IssCofins;
                        movimentoProduto.IssInssPerc = classeImpostoOperacaoItem.IssInss;
                        movimentoProduto.IssIrPerc = classeImpostoOperacaoItem.IssIr;
                        movimentoProduto.IssCsllPerc = classeImpostoOperacaoItem.IssCsll;
                        movimentoProduto.IssOutrasPerc = classeImpostoOperacaoItem.IssOutras;
                        movimentoProduto.IssCppPerc = classeImpostoOperacaoItem.IssCpp;

                        // Each retention is taken from the same full base independently, e.g. with
                        // toPercent giving a fraction, a base of 1000 at 1.5 gives 15.00.
                        movimentoProduto.IssPisValor = movimentoProduto.TotalBaseImposto.calcSomaPercValor(classeImpostoOperacaoItem.IssPis);
                        movimentoProduto.IssCofinsValor = movimentoProduto.TotalBaseImposto.calcSomaPercValor(classeImpostoOperacaoItem.IssCofins);
                        movimentoProduto.IssInssValor = movimentoProduto.TotalBaseImposto.calcSomaPercValor(classeImpostoOperacaoItem.IssInss);
                        movimentoProduto.IssIrValor = movimentoProduto.TotalBaseImposto.calcSomaPercValor(classeImpostoOperacaoItem.IssIr);
                        movimentoProduto.IssCsllValor = movimentoProduto.TotalBaseImposto.calcSomaPercValor(classeImpostoOperacaoItem.IssCsll);
                        movimentoProduto.IssOutrasValor = movimentoProduto.TotalBaseImposto.calcSomaPercValor(classeImpostoOperacaoItem.IssOutras);
                        movimentoProduto.IssCppValor = movimentoProduto.TotalBaseImposto.calcSomaPercValor(classeImpostoOperacaoItem.IssCpp);
                    }

                    // These classification fields are copied whether or not the ISS is retained.
                    movimentoProduto.TribIssqn = classeImpostoOperacaoItem.TribIssqn;
                    movimentoProduto.TpImunidade = classeImpostoOperacaoItem.TpImunidade;
                    movimentoProduto.TpRetIssqn = classeImpostoOperacaoItem.TpRetIssqn;

                    movimentoProduto.cIndOpIss = classeImpostoOperacaoItem.cIndOpIss;
                    movimentoProduto.nBM = classeImpostoOperacaoItem.nBM;
                    movimentoProduto.tpSusp = classeImpostoOperacaoItem.tpSusp;
                    movimentoProduto.pRedBCBM = classeImpostoOperacaoItem.pRedBCBM;
                    movimentoProduto.vRedBCBM = classeImpostoOperacaoItem.vRedBCBM;
                }
            }
        }
    }
}
