using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A product in the sales by product report: the product, its grade (on the movement line), the
    /// quantity and total sold and, when asked for, its stock.
    /// </summary>
    [Serializable]
    public class RelVendas
    {
        public Produto Produto { get; set; }
        public Movimento_Produto Movimento_Produto { get; set; }
        public decimal Qtde { get; set; }
        public decimal Total { get; set; }
        public decimal Estoque { get; set; }

        public RelVendas()
        {
            Produto = new Produto();
            Movimento_Produto = new Movimento_Produto();
        }
    }
}
