/*
 * Binds one item and its tax class, so IbsCbs can hand each IBS/CBS step to calcular in turn and
 * every step reads and writes the same item.
 */
namespace DFe.Entity.ImpostoDFe
{
    internal class IbsCbsCalculadora
    {
        private ClasseImpostoOperacaoDFe ClasseImpostoOperacaoItem { get; set; }
        private MovimentoProdutoDFe MovimentoProduto { get; set; }

        internal IbsCbsCalculadora(ClasseImpostoOperacaoDFe classeImpostoOperacaoItem, MovimentoProdutoDFe movimentoProduto)
        {
            ClasseImpostoOperacaoItem = classeImpostoOperacaoItem;
            MovimentoProduto = movimentoProduto;
        }

        internal void calcular(IbsCbsImposto ibsCbs)
        {
            ibsCbs.calcularIbsCbs(MovimentoProduto, ClasseImpostoOperacaoItem);
        }
    }
}
