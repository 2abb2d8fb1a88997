using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A product line of a sale in the profitability by sale report: its movement, product, customer, quantity, value, cost and profit.
    /// </summary>
    [Serializable]
    public class RelLucratividadePorVenda
    {
        public DateTime Data { get; set; }
        public int Sequencia { get; set; }
        public string Tipo { get; set; }
        public Guid ProdutoGrade__Ide { get; set; }
        public Guid Produto__Ide { get; set; }
        public string Produto__Nome { get; set; }
        public string Cliente__Nome { get; set; }
        public decimal Qtde { get; set; }
        public decimal Valor { get; set; }
        public decimal Custo { get; set; }
        public decimal Lucro { get; set; }
        public decimal Lucro_Perc { get; set; }

        public RelLucratividadePorVenda()
        {
            Data = Tool.getDefaultDateTime();
            Tipo = string.Empty;
            ProdutoGrade__Ide = Guid.Empty;
            Produto__Ide = Guid.Empty;
            Produto__Nome = string.Empty;
            Cliente__Nome = string.Empty;
        }
    }
}
