using System;

namespace Entity.Reports
{
    /// <summary>
    /// A product of the purchase performance report: what the branch bought of it in the period
    /// (quantity and cost), what it sold of it in the same period (quantity and value), its stock
    /// now, and the profit of the sales over the period's average purchase cost.
    /// </summary>
    [Serializable]
    public class RelDesempenhoDeCompras
    {
        public Produto Produto { get; set; }
        public decimal QtdeCompra { get; set; }
        public decimal TotalCusto { get; set; }
        public decimal QtdeVenda { get; set; }
        public decimal TotalVenda { get; set; }
        public decimal QtdeEstoque { get; set; }
        public decimal Lucro => TotalVenda - (QtdeCompra == 0 ? 0 : QtdeVenda * TotalCusto / QtdeCompra);

        public RelDesempenhoDeCompras()
        {
            Produto = new Produto();
        }
    }
}
