using System;
using System.Collections.Generic;

namespace Entity.Reports
{
    /// <summary>
    /// Sales by form of payment of one cash register (Caixa): its daily rows.
    /// </summary>
    [Serializable]
    public class RelVendasPorRecebimento
    {
        public Caixa Caixa { get; set; }
        public List<RelVendasPorRecebimentoDiario> Total_Diario { get; set; }

        public RelVendasPorRecebimento()
        {
            Caixa = new Caixa();
            Total_Diario = new List<RelVendasPorRecebimentoDiario>();
        }
    }
}
