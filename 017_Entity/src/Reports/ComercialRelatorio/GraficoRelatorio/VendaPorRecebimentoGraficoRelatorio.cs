/*
 * A chart entry whose ValorTotalZeroIfNegative shows negative totals as zero.
 */
using Util.Extensions;

namespace Entity.Reports.ComercialRelatorio.GraficoRelatorio
{
    public class VendaPorRecebimentoGraficoRelatorio
    {
        public string Nome { get; set; }
        public decimal ValorTotal { get; set; }
        public decimal ValorTotalZeroIfNegative => ValorTotal.isLessThanZero() ? decimal.Zero : ValorTotal;
    }
}
