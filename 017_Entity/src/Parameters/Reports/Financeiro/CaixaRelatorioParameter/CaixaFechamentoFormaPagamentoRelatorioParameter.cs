/*
 * Parameters for the cash closing by payment method report: the branch and date range are wrapped
 * in a new ReportBaseColletion on ReportBase, and the date type and cash register are stored
 * beside it.
 */
using Entity.Collections;
using Util.Collections;
using Util.Enumerators;

namespace Entity.Parameters.Reports.Financeiro.CaixaRelatorioParameter
{
    public class CaixaFechamentoFormaPagamentoRelatorioParameter : ParameterReportBase
    {
        public TipoData TipoData { get; set; }
        public Caixa Caixa { get; set; }

        public CaixaFechamentoFormaPagamentoRelatorioParameter(Filial filial, DateRangeVr dateRange, TipoData tipoData, Caixa caixa)
        {
            ReportBase = new ReportBaseColletion(filial, dateRange);
            TipoData = tipoData;
            Caixa = caixa;
        }
    }
}
