/*
 * Computes the presumed IBS and CBS credits of an item. It reads cClassTribIbsCbs, which
 * IbsCbs.calcular assigns before running this step last. It applies only when IBS/CBS is enabled
 * and that classification is in the presumed-credit list. IBS and CBS are then checked separately,
 * each against its cCredPres list and its own positive rate.
 */
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    internal class CreditoPresumidoIbsCbs : IbsCbsImposto
    {
        internal override void calcularIbsCbs(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            // The credit code is copied even when no credit is computed.
            movimentoProduto.cCredPres = classeImpostoOperacao.cCredPres;
            movimentoProduto.vBcCredPres = 0.00M;
            movimentoProduto.pCredPresIbs = 0.00M;
            movimentoProduto.pCredPresCbs = 0.00M;
            movimentoProduto.vCredPresIbs = 0.00M;
            movimentoProduto.vCredPresCbs = 0.00M;

            if (classeImpostoOperacao.Operacao.CalculaIbsCbs && ClasseImpostoDFe.listcClassTribComgCredPresOper().Contains(movimentoProduto.cClassTribIbsCbs))
            {
                // Both credits share this base, taken from TotalBaseImposto rather than the
                // vBcIbsCbs used by IbsCbs and the deferral step.
                movimentoProduto.vBcCredPres = movimentoProduto.TotalBaseImposto;

                if (ClasseImpostoDFe.listcCredPresIbs().Contains(movimentoProduto.cCredPres) && classeImpostoOperacao.pCredPresIbs.isGreaterThanZero())
                {
                    movimentoProduto.pCredPresIbs = classeImpostoOperacao.pCredPresIbs;
                    movimentoProduto.vCredPresIbs = movimentoProduto.vBcCredPres.calcSomaPercValor(movimentoProduto.pCredPresIbs, 2, TipoArredondamento.Abnt);
                }

                if (ClasseImpostoDFe.listcCredPresCbs().Contains(movimentoProduto.cCredPres) && classeImpostoOperacao.pCredPresCbs.isGreaterThanZero())
                {
                    movimentoProduto.pCredPresCbs = classeImpostoOperacao.pCredPresCbs;
                    movimentoProduto.vCredPresCbs = movimentoProduto.vBcCredPres.calcSomaPercValor(movimentoProduto.pCredPresCbs, 2, TipoArredondamento.Abnt);
                }
            }
        }
    }
}
