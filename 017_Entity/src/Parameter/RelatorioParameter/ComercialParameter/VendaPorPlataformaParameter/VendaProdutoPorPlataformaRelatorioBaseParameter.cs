/*
 * Base filter for product sales by platform. It holds only the branch and period, which its
 * constructor wraps in a ReportBaseColletion.
 */
using Entity.Collections;
using Entity.Parameters.Reports;
using Util.Collections;

namespace Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorPlataformaParameter
{
    public class VendaProdutoPorPlataformaRelatorioBaseParameter : ParameterReportBase
    {
        public VendaProdutoPorPlataformaRelatorioBaseParameter(Filial filial, DateRangeVr dateRange) : base()
        {
            ReportBase = new ReportBaseColletion(filial, dateRange);
        }
    }
}
