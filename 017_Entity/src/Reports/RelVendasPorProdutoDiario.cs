using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A product's sales on one day: quantity and value.
    /// </summary>
    [Serializable]
    public class RelVendasPorProdutoDiario
    {
        public Produto Produto { get; set; }
        public DateTime Data { get; set; }
        public decimal Qtde { get; set; }
        public decimal Valor { get; set; }

        public RelVendasPorProdutoDiario()
        {
            Produto = new Produto();
            Data = Tool.getDefaultDateTime();
        }
    }
}
