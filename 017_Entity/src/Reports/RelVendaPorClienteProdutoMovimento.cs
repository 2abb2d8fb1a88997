using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A line of the sales by customer reports per product or per movement: the customer, the
    /// product (per product) or the movement (per movement), and the quantity and value sold.
    /// </summary>
    [Serializable]
    public class RelVendaPorClienteProdutoMovimento
    {
        public long Cliente__Codigo { get; set; }
        public string Cliente__Nome { get; set; }
        public DateTime Data { get; set; }
        public int Sequencia { get; set; }
        public string Produto__Codigo { get; set; }
        public string Produto__Nome { get; set; }
        public decimal Qtde { get; set; }
        public decimal Valor { get; set; }

        public RelVendaPorClienteProdutoMovimento()
        {
            Cliente__Nome = string.Empty;
            Data = Tool.getDefaultDateTime();
            Produto__Codigo = string.Empty;
            Produto__Nome = string.Empty;
        }
    }
}
