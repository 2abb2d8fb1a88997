using System;

namespace Entity
{
    /// <summary>
    /// A product as the lists show it: its fields read through from Produto.
    /// </summary>
    [Serializable]
    public class ProdutoWrapper
    {
        public Produto Produto { get; set; }

        public ProdutoWrapper()
        {
            Produto = new Produto();
        }

        public string getStrEstoque => Produto.getStrEstoque;
    }
}
