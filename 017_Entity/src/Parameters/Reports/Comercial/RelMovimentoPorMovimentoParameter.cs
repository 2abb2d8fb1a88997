/*
 * Adds nothing to RelMovimentoParameter; grouping item, branch and movement date range go to the
 * base constructor unchanged.
 */
using Entity.Reports;
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelMovimentoPorMovimentoParameter : RelMovimentoParameter
    {
        public RelMovimentoPorMovimentoParameter(MenuReportItem agrupamento, Filial filial, DateRangeVr dataMovimentacao) : base(agrupamento, filial, dataMovimentacao)
        {
        }
    }
}
