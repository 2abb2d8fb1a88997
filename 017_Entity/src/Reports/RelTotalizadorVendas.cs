using System;

namespace Entity.Reports
{
    /// <summary>
    /// A product in the sales totaliser: what was sold and what came back in the period, the net of
    /// the two and, when asked, its stock in the branch.
    /// </summary>
    [Serializable]
    public class RelTotalizadorVendas
    {
        public Produto Produto { get; set; }
        public decimal QtdeVenda { get; set; }
        public decimal TotalVenda { get; set; }
        public decimal QtdeDevolucao { get; set; }
        public decimal TotalDevolucao { get; set; }
        public decimal Estoque { get; set; }

        public decimal Qtde => QtdeVenda - QtdeDevolucao;
        public decimal Total => TotalVenda - TotalDevolucao;

        public RelTotalizadorVendas()
        {
            Produto = new Produto();
        }
    }
}
