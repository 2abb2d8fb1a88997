/*
 * Base for every tax; each subclass calculates from one movement and its operation tax class.
 */
namespace DFe.Entity.ImpostoDFe
{
    public abstract class Imposto
    {
        public abstract void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao);
    }
}
