/*
 * Monthly balance chart filter that only forwards branch and period to the
 * GraficoRelatorioBaseParameter constructor.
 */
using Entity.Parameters.Reports.Comercial;
using Util.Collections;

namespace Entity.Parameter.RelatorioParameter.Financeiro.GraficoRelatorioParameter
{
    public class GraficoBalancoMensalRelatorioParameter : GraficoRelatorioBaseParameter
    {
        public GraficoBalancoMensalRelatorioParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange)
        {

        }
    }
}
