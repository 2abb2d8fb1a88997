using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A customer in the sales by customer report: how many sales, the quantity and the value sold
    /// to it in the period, returns netted.
    /// </summary>
    [Serializable]
    public class VendaPorClienteRelatorio
    {
        public long Cliente__Codigo { get; set; }
        public string Cliente__Nome { get; set; }
        public int QtdeVendas { get; set; }
        public decimal Qtde { get; set; }
        public decimal Valor { get; set; }

        public VendaPorClienteRelatorio()
        {
            Cliente__Nome = string.Empty;
        }
    }
}
