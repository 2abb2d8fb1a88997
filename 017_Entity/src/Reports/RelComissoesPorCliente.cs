using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A customer in the commissions by customer report: its seller, how many sales, the value sold and the commission, returns netted.
    /// </summary>
    [Serializable]
    public class RelComissoesPorCliente
    {
        public long Cliente__Codigo { get; set; }
        public string Cliente__Nome { get; set; }
        public int Vendedor__Codigo { get; set; }
        public string Vendedor__Nome { get; set; }
        public int QtdeVendas { get; set; }
        public decimal Valor { get; set; }
        public decimal Comissao { get; set; }

        public RelComissoesPorCliente()
        {
            Cliente__Nome = string.Empty;
            Vendedor__Nome = string.Empty;
        }
    }
}
