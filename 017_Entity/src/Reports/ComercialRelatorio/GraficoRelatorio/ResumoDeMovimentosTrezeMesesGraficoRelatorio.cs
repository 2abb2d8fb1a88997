/*
 * A single chart point pairing a movement date with its total, starting at the default date and
 * zero.
 */
using System;
using Util;

namespace Entity.Reports.ComercialRelatorio.GraficoRelatorio
{
    public class ResumoDeMovimentosTrezeMesesGraficoRelatorio
    {
        public DateTime DataMovimento { get; set; }
        public decimal ValorTotal { get; set; }

        public ResumoDeMovimentosTrezeMesesGraficoRelatorio()
        {
            DataMovimento = Tool.getDefaultDateTime();
            ValorTotal = decimal.Zero;
        }
    }
}
