/*
 * A balance chart entry holding a name, settlement date and value.
 */
using System;
using Util.Extensions;

namespace Entity.Reports.FinanceiroRelatorios.GraficoRelatorio
{
    public class GraficoBalancoRelatorio
    {
        public string Nome { get; set; }
        public DateTime Quitacao { get; set; }
        public decimal Valor { get; set; }
    }
}
