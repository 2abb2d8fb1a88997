using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A customer in the ABC sales by customer report: sales count, products and value, and its class
    /// (A, B or C) by its running share of the total.
    /// </summary>
    [Serializable]
    public class RelVendaPorClienteAbc
    {
        public string Cliente__Nome { get; set; }
        public long Cliente__Codigo { get; set; }
        public int QtdeVendas { get; set; }
        public decimal Qtde { get; set; }
        public decimal ValorTotal { get; set; }
        public string Classificacao { get; set; }

        public RelVendaPorClienteAbc()
        {
            Cliente__Nome = string.Empty;
            Classificacao = string.Empty;
        }
    }
}
