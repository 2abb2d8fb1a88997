/*
 * A daily-sales chart point per filial, holding a total, a date and two state flags. All of them
 * start at zero, the default date or false.
 */
using System;
using Util;

namespace Entity.Reports.ComercialRelatorio.GraficoRelatorio
{
    public class VendaDiariaGraficoRelatorio
    {
        public int Filial { get; set; }
        public decimal Total { get; set; }
        public DateTime Data { get; set; }
        public bool Efetivado { get; set; }
        public bool Desefetivado { get; set; }

        public VendaDiariaGraficoRelatorio()
        {
            Filial = 0;
            Total = 0.00M;
            Data = Tool.getDefaultDateTime();
            Efetivado = false;
            Desefetivado = false;
        }
    }
}
