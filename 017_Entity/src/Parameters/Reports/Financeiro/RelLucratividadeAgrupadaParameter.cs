/*
 * Declares a grouped profitability report parameter type that adds nothing and forwards branch and
 * date range to LucratividadeRelatorioParameter.
 */
using Entity.Collections;
using Entity.Reports;
using Util.Collections;

namespace Entity.Parameters.Reports.Financeiro
{
    public class RelLucratividadeAgrupadaParameter : LucratividadeRelatorioParameter
    {
        public RelLucratividadeAgrupadaParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange)
        {
        }
    }
}
