/*
 * Prepares and runs the IBS/CBS calculation of an item. It resets CST, classification and base,
 * then copies CST and classification from the tax class when the operation enables IBS/CBS. The
 * base is filled only for CSTs in the indicator or monophasic lists. The item then passes through
 * eight steps in a fixed order via IbsCbsCalculadora, and each step writes its results onto the
 * item.
 */
using DFe.Util.Extensions;
using DFe.Util.Enumerators;

namespace DFe.Entity.ImpostoDFe
{
    public class IbsCbs : Imposto
    {
        public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            movimentoProduto.CstIbsCbs = movimentoProduto.cClassTribIbsCbs = string.Empty;
            movimentoProduto.vBcIbsCbs = 0.00M;

            if (classeImpostoOperacao.Operacao.CalculaIbsCbs)
            {
                movimentoProduto.CstIbsCbs = classeImpostoOperacao.CstIbsCbs;
                movimentoProduto.cClassTribIbsCbs = classeImpostoOperacao.cClassTribIbsCbs;

                if (ClasseImpostoDFe.listCstComIndicadorgIbsCbs().Contains(movimentoProduto.CstIbsCbs) || ClasseImpostoDFe.listCstIbsCbsMonofasico().Contains(movimentoProduto.CstIbsCbs))
                {
                    movimentoProduto.vBcIbsCbs = movimentoProduto.TotalBaseImpostoIbsCbs();
                }
            }

            // The steps run even when IBS/CBS is disabled; the diferido and credito presumido
            // steps recheck CalculaIbsCbs themselves after resetting their fields. Order matters:
            // diferido subtracts in place from vIbsUf, vIbsMun and vCbs, and credito presumido
            // reads the cClassTribIbsCbs assigned above.
            IbsCbsCalculadora ibsCbsCalculadora = new IbsCbsCalculadora(classeImpostoOperacao, movimentoProduto);

            IbsCbsNormal normal = new IbsCbsNormal();
            IbsCbsDiferido diferido = new IbsCbsDiferido();
            IbsCbsReduzido reduzido = new IbsCbsReduzido();
            IbsCbsMonofasico monofasico = new IbsCbsMonofasico();
            IbsCbsMonofasicoRetencao monofasicoRetencao = new IbsCbsMonofasicoRetencao();
            IbsCbsMonofasicoRetido monofasicoRetido = new IbsCbsMonofasicoRetido();
            IbsCbsMonofasicoDiferido monofasicoDiferido = new IbsCbsMonofasicoDiferido();
            CreditoPresumidoIbsCbs creditoPresumido = new CreditoPresumidoIbsCbs();

            ibsCbsCalculadora.calcular(normal);
            ibsCbsCalculadora.calcular(reduzido);
            ibsCbsCalculadora.calcular(diferido);
            ibsCbsCalculadora.calcular(monofasico);
            ibsCbsCalculadora.calcular(monofasicoRetencao);
            ibsCbsCalculadora.calcular(monofasicoRetido);
            ibsCbsCalculadora.calcular(monofasicoDiferido);
            ibsCbsCalculadora.calcular(creditoPresumido);
        }
    }
}
