using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A seller in the ABC sales by seller report: sales count, quantity and value, and its class (A, B or C) by its running share of the total.
    /// </summary>
    [Serializable]
    public class RelVendaPorVendedorAbc
    {
        public int Vendedor__Codigo { get; set; }
        public string Vendedor__Nome { get; set; }
        public int QtdeVendas { get; set; }
        public decimal Qtde { get; set; }
        public decimal ValorTotal { get; set; }
        public string Classificacao { get; set; }

        public RelVendaPorVendedorAbc()
        {
            Vendedor__Nome = string.Empty;
            Classificacao = string.Empty;
        }
    }
}
