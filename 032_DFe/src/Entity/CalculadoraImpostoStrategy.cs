/*
 * Holds one product movement and its operation tax class, and hands both to whatever Imposto
 * subclass is passed to calcular. The subclass supplies the actual calculation, so one instance
 * can be reused for every tax of the same item.
 */
using DFe.Entity.ImpostoDFe;

namespace DFe.Entity
{
    public class CalculadoraImpostoStrategy
    {
        private ClasseImpostoOperacaoDFe ClasseImpostoOperacaoItem { get; set; }

        private MovimentoProdutoDFe MovimentoProduto { get; set; }

        public CalculadoraImpostoStrategy(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao, ProdutoUltimaCompraDFe dadoUltimaCompra)
        {
            this.ClasseImpostoOperacaoItem = classeImpostoOperacao;
            this.MovimentoProduto = movimentoProduto;
            // Overwrites any last-purchase data already on the caller's movement, so every later
            // calculation reads this value.
            this.MovimentoProduto.DadoUltimaCompra = dadoUltimaCompra;
        }

        public void calcular(Imposto imposto, decimal icmsCst = 0.00M)
        {
            imposto.calcular(this.MovimentoProduto, this.ClasseImpostoOperacaoItem);
        }
    }
}
