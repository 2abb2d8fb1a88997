using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A product in the profitability by product report: the sale it is on, the product and its grade, quantity, value, cost and profit.
    /// </summary>
    [Serializable]
    public class RelLucratividadePorProduto
    {
        public DateTime Data { get; set; }
        public int Sequencia { get; set; }
        public string Tipo { get; set; }
        public Produto Produto { get; set; }
        public string MovimentoProduto__Produto__Codigo_Grade { get; set; }
        public Guid MovimentoProduto__ProdutoGrade__Ide { get; set; }
        public decimal Qtde { get; set; }
        public decimal Valor { get; set; }
        public decimal Custo { get; set; }
        public decimal Lucro { get; set; }
        public decimal Lucro_Perc { get; set; }

        public RelLucratividadePorProduto()
        {
            Data = Tool.getDefaultDateTime();
            Tipo = string.Empty;
            Produto = new Produto();
            MovimentoProduto__Produto__Codigo_Grade = string.Empty;
            MovimentoProduto__ProdutoGrade__Ide = Guid.Empty;
        }
    }
}
