/*
 * Consumption per table or tab for a date, holding total consumption and turnover count. Numbers
 * start at zero, the date at the default and the Ide at Guid.Empty.
 */
using System;
using Util;

namespace Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio
{
    public class ConsumoPorMesaComandaRelatorio
    {
        public DateTime Data { get; set; }
        public Guid Mesa__Ide { get; set; }
        public int Mesa__Numero { get; set; }
        public int Mesa__Tipo { get; set; }
        public decimal ConsumoTotal { get; set; }
        public int Giro { get; set; }

        public ConsumoPorMesaComandaRelatorio()
        {
            Data = Tool.getDefaultDateTime();
            Mesa__Ide = Guid.Empty;
            Mesa__Tipo = Giro = Mesa__Numero = 0;
        }
    }
}
