/*
 * MesasAbertas report filter that needs only a branch, which the constructor wraps in a
 * ReportBaseColletion without a date range.
 */
using Entity.Collections;
using Entity.Parameters.Reports;

namespace Entity.Parameter.RelatorioParameter.MenuFiscal
{
    public class MesasAbertasRelatorioParameter : ParameterReportBase
    {
        public MesasAbertasRelatorioParameter(Filial filial) : base()
        {
            this.ReportBase = new ReportBaseColletion(filial);
        }
    }
}
