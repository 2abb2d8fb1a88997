/*
 * Daily balance chart filter with nothing of its own; branch and period pass unchanged to
 * GraficoRelatorioBaseParameter.
 */
using Entity.Parameters.Reports.Comercial;
using Util.Collections;

namespace Entity.Parameter.RelatorioParameter.Financeiro.GraficoRelatorioParameter
{
    public class GraficoBalancoDiarioRelatorioParameter : GraficoRelatorioBaseParameter
    {
        public GraficoBalancoDiarioRelatorioParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange)
        {

        }
    }
}
