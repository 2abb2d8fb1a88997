using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A sale in the commissions by sale report: the salesperson (first or second), the customer, the
    /// sale's value and the commission.
    /// </summary>
    [Serializable]
    public class RelComissoesPorVenda
    {
        public DateTime Data { get; set; }
        public int Sequencia { get; set; }
        public int Vendedor_Codigo { get; set; }
        public string Vendedor_Nome { get; set; }
        public string Cliente_Nome { get; set; }
        public long Cli_For__Codigo { get; set; }
        public decimal Valor_Final { get; set; }
        public decimal Comissao_Final { get; set; }

        public RelComissoesPorVenda()
        {
            Data = Tool.getDefaultDateTime();
            Vendedor_Nome = string.Empty;
            Cliente_Nome = string.Empty;
        }
    }
}
