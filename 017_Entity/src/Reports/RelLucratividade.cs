using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// One line of the profitability report: a product, class, group or other grouping with its sold quantity, value, cost and profit, and their shares of the whole.
    /// </summary>
    [Serializable]
    public class RelLucratividade
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public string CodigoProduto { get; set; }
        public Guid Produto__Ide { get; set; }
        public string Tipo { get; set; }
        public decimal Qtde { get; set; }
        public decimal Vendas_Perc { get; set; }
        public decimal Valor { get; set; }
        public decimal Valor_Perc { get; set; }
        public decimal Custo { get; set; }
        public decimal Lucro { get; set; }
        public decimal Lucro_Perc { get; set; }
        public decimal Perc_Total { get; set; }

        public RelLucratividade()
        {
            Nome = string.Empty;
            CodigoProduto = string.Empty;
            Produto__Ide = Guid.Empty;
            Tipo = string.Empty;
        }
    }
}
