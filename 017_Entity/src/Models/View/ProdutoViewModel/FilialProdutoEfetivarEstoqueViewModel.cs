/*
 * Lists a branch's code and name together with the product's current stock quantity there.
 */
namespace Entity.Models.View.ProdutoViewModel
{
    public class FilialProdutoEfetivarEstoqueViewModel
    {
        public int Filial__Codigo { get; set; }
        public string Filial__Nome { get; set; }
        public decimal EstoqueAtual__Qtde { get; set; }
    }
}
