/*
 * Daily sales chart filter with no members of its own. Its three constructors mirror those of
 * GraficoRelatorioBaseParameter: none, period only, or branch, period and the movement date-search
 * type. Each one forwards its arguments unchanged.
 */
using Entity.Enumerators.FinanceiroContaEnumerators;
using ResumoDeMovimentosEnumerators = Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators;
using Entity.Parameters.Reports;
using Entity.Parameters.Reports.Comercial;
using Util.Collections;

namespace Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter
{
    public class VendaDiariaGraficoRelatorioParameter : GraficoRelatorioBaseParameter
    {
        public VendaDiariaGraficoRelatorioParameter() : base()
        {
        }
        public VendaDiariaGraficoRelatorioParameter(DateRangeVr dateRange) : base(dateRange)
        {

        }
        public VendaDiariaGraficoRelatorioParameter(Filial filial, DateRangeVr dateRange, ResumoDeMovimentosEnumerators.ResumoTipoPesquisaDataMovimentoEnumerator TipoData) : base(filial, dateRange, TipoData)
        {

        }
    }
}
