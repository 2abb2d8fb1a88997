using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A product in the profitability ranking: its place, the quantity, value and cost sold, the
    /// profit, and its unit prices in the cost and sale tables chosen.
    /// </summary>
    [Serializable]
    public class RelRankingLucratividade
    {
        public int Ranking { get; set; }
        public Guid Produto__Ide { get; set; }
        public string Produto__Codigo { get; set; }
        public string Produto__Nome { get; set; }
        public decimal Qtde { get; set; }
        public decimal Valor { get; set; }
        public decimal Custo { get; set; }
        public decimal Lucro { get; set; }
        public decimal Lucro_Perc { get; set; }
        public decimal PrecoCusto { get; set; }
        public decimal PrecoVenda { get; set; }

        public RelRankingLucratividade()
        {
            Produto__Ide = Guid.Empty;
            Produto__Codigo = string.Empty;
            Produto__Nome = string.Empty;
        }
    }
}
