/*
 * Filter for the consumption per mesa/comanda report. Branch and period go into ReportBase, and
 * Vendedor starts as an empty Funcionario rather than null.
 */
using Entity.Collections;
using Entity.Parameters.Reports;
using Util.Collections;

namespace Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter
{
    public class ConsumoPorMesaComandaRelatorioParameter : ParameterReportBase
    {
        public Funcionario Vendedor { get; set; }
        public ConsumoPorMesaComandaRelatorioParameter(Filial filial, DateRangeVr dateRange) : base()
        {
            ReportBase = new ReportBaseColletion(filial, dateRange);
            Vendedor = new Funcionario();
        }
    }
}
