/*
 * Holds one item and its tax class and passes both to each FCP strategy given to calcular, so
 * every strategy works on the same item and writes its results onto it.
 */
namespace DFe.Entity.ImpostoDFe
{
    internal class FundoCombatePobrezaCalculadora
    {
        private ClasseImpostoOperacaoDFe ClasseImpostoOperacaoItem { get; set; }
        private MovimentoProdutoDFe MovimentoProduto { get; set; }

        public FundoCombatePobrezaCalculadora(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            this.ClasseImpostoOperacaoItem = classeImpostoOperacao;
            this.MovimentoProduto = movimentoProduto;
        }

        public void calcular(FundoCombatePobrezaImposto fundoCombatePobrezaImposto)
        {
            fundoCombatePobrezaImposto.calcularFundoCombatePobreza(MovimentoProduto, ClasseImpostoOperacaoItem);
        }
    }
}
