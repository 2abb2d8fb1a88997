/*
 * Profitability filter for the grouped chart, adding only QtdeMaximaDeAgrupamento, which starts at
 * 6 unless a caller sets it.
 */
using Entity.Parameters.Reports.Financeiro;
using Util.Collections;

namespace Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter
{
    public class LucratividadeAgrupadaGraficoRelatorioParameter : LucratividadeRelatorioParameter
    {
        public int QtdeMaximaDeAgrupamento { get; set; } = 6;

        public LucratividadeAgrupadaGraficoRelatorioParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange) { }
    }
}
