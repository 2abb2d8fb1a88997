using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A product (with its grade, colour, size and price) whose stock is below its minimum, for the
    /// products to buy report.
    /// </summary>
    [Serializable]
    public class RelProdutosComprar
    {
        public Produto Produto { get; set; }
        public Estoque_Atual Estoque { get; set; }

        public RelProdutosComprar()
        {
            Produto = new Produto();
            Estoque = new Estoque_Atual();
        }
    }
}
