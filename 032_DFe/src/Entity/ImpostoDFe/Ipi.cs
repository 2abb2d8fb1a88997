/*
 * Computes the item's IPI after clearing its CST, enquadramento code, base, value and rate. When
 * isCalcularIpi holds, CST and code are copied. When isNotIpiNt also accepts the CST, the base
 * from TotalBaseIpi (with the freight flag), the value and the rate are set, and the value is
 * added to Valor_Final.
 */
using DFe.Util.Enumerators;
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    public class Ipi : Imposto
    {
        public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.IPI_CST = string.Empty;
            movimentoProduto.CodEnqIPI = 0;
            movimentoProduto.Base_IPI = 0;
            movimentoProduto.Valor_IPI = 0;
            movimentoProduto.Perc_IPI = 0;

            if (classeImpostoOperacaoItem.isCalcularIpi())
            {
                movimentoProduto.IPI_CST = classeImpostoOperacaoItem.IpiCst;
                movimentoProduto.CodEnqIPI = classeImpostoOperacaoItem.CodEnq;

                // When isNotIpiNt rejects the CST, CST and code are still reported, but base,
                // value and rate stay zero.
                if (ClasseImpostoDFe.isNotIpiNt(movimentoProduto.IPI_CST))
                {
                    movimentoProduto.Base_IPI = movimentoProduto.TotalBaseIpi(classeImpostoOperacaoItem.BcIpiSomaFrete);
                    movimentoProduto.Valor_IPI = movimentoProduto.Base_IPI.calcSomaPercValor(classeImpostoOperacaoItem.IpiPerc);
                    movimentoProduto.Perc_IPI = classeImpostoOperacaoItem.IpiPerc;
                    // Valor_Final is not cleared in this method, so the IPI is added on top of
                    // whatever it holds when calcular runs.
                    movimentoProduto.Valor_Final = movimentoProduto.Valor_Final + movimentoProduto.Valor_IPI;
                }
            }
        }
    }
}
