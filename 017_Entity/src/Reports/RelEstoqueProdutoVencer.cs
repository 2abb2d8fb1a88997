using System;

namespace Entity.Reports
{
    /// <summary>
    /// A validity of a product of the branch in the period, for the products to expire report:
    /// the product, the validity and the product's stock in the branch.
    /// </summary>
    [Serializable]
    public class RelEstoqueProdutoVencer
    {
        public Produto Produto { get; set; }
        public ProdutoValidade ProdutoValidade { get; set; }
        public decimal Estoque { get; set; }

        public RelEstoqueProdutoVencer()
        {
            Produto = new Produto();
            ProdutoValidade = new ProdutoValidade();
        }
    }
}
