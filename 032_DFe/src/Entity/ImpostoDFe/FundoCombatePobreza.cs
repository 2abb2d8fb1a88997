/*
 * Runs the four poverty-fund (FCP) calculations for one item through a shared
 * FundoCombatePobrezaCalculadora, in a fixed order over the same item and tax class.
 */
namespace DFe.Entity.ImpostoDFe
{
    public class FundoCombatePobreza : Imposto
    {
        public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            FundoCombatePobrezaCalculadora fundoCombatePobrezaImpostoCalculadora = new FundoCombatePobrezaCalculadora(movimentoProduto, classeImpostoOperacao);
            FundoCombatePobrezaNormal fundoCombatePobrezaNormal = new FundoCombatePobrezaNormal();
            FundoCombatePobrezaSt fundoCombatePobrezaSt = new FundoCombatePobrezaSt();
            FundoCombatePobrezaStRetidoAnteriormente fundoCombatePobrezaStRetidoAnteriormente = new FundoCombatePobrezaStRetidoAnteriormente();
            FundoCombatePobrezaEfetivo fundoCombatePobrezaEfetivo = new FundoCombatePobrezaEfetivo();

            // Normal must come before Efetivo, which splits the vFCP that Normal writes.
            // StRetidoAnteriormente can zero Base_ICMS, so running it before Normal would change
            // the base Normal reads.
            fundoCombatePobrezaImpostoCalculadora.calcular(fundoCombatePobrezaNormal);
            fundoCombatePobrezaImpostoCalculadora.calcular(fundoCombatePobrezaSt);
            fundoCombatePobrezaImpostoCalculadora.calcular(fundoCombatePobrezaStRetidoAnteriormente);
            fundoCombatePobrezaImpostoCalculadora.calcular(fundoCombatePobrezaEfetivo);
        }
    }
}
