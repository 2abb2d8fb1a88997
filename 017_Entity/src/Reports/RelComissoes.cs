using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A line of the summarised commissions report: a seller and a product, with the quantity, value and commission, returns netted.
    /// </summary>
    [Serializable]
    public class RelComissoes
    {
        public int Vendedor__Codigo { get; set; }
        public string Vendedor__Nome { get; set; }
        public string Produto__Codigo { get; set; }
        public string Produto__Nome { get; set; }
        public decimal Qtde { get; set; }
        public decimal Valor { get; set; }
        public decimal Comissao { get; set; }

        public RelComissoes()
        {
            Vendedor__Nome = string.Empty;
            Produto__Codigo = string.Empty;
            Produto__Nome = string.Empty;
        }
    }
}
