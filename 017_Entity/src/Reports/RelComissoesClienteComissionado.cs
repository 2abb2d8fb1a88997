using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A sale in the commissions by commissioned customer report: the commissioned customer, the sale and its customer, the value and the commission owed to the commissioned customer.
    /// </summary>
    [Serializable]
    public class RelComissoesClienteComissionado
    {
        public long Comissionado__Codigo { get; set; }
        public string Comissionado__Nome { get; set; }
        public DateTime Data { get; set; }
        public int Sequencia { get; set; }
        public string Cliente__Nome { get; set; }
        public decimal Valor { get; set; }
        public decimal Comissao { get; set; }

        public RelComissoesClienteComissionado()
        {
            Comissionado__Nome = string.Empty;
            Data = Tool.getDefaultDateTime();
            Cliente__Nome = string.Empty;
        }
    }
}
