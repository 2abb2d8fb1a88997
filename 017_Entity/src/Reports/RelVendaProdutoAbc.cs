using System;

namespace Entity.Reports
{
    /// <summary>
    /// A product in the ABC sales report: quantity and value sold, net of returns, and its class
    /// (A, B or C) by its running share of the total.
    /// </summary>
    [Serializable]
    public class RelVendaProdutoAbc
    {
        public Produto Produto { get; set; }
        public decimal Qtde { get; set; }
        public decimal ValorTotal { get; set; }
        public string Classificacao { get; set; }

        public RelVendaProdutoAbc()
        {
            Produto = new Produto();
            Classificacao = string.Empty;
        }
    }
}
