/*
 * Report filter with nothing beyond ReportBase, which the constructor builds from the given branch
 * and date range.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelPromocaoScanntechParameter : ParameterReportBase
    {
        public RelPromocaoScanntechParameter(Filial filial, DateRangeVr dateRange)
        {
            this.ReportBase = new Entity.Collections.ReportBaseColletion(filial, dateRange);
        }
    }
}
