/*
 * Chart filter with no members of its own; branch, range and measure go to the
 * GraficoRelatorioBaseParameter constructor, which also sets the date search to DataMovimento.
 */
using Util.Collections;
using Entity.Collections;
using Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators;
using Util.Extensions;

namespace Entity.Parameters.Reports.Comercial
{
    public class VendaPorHoraRelatorioParameter : GraficoRelatorioBaseParameter
    {

        public VendaPorHoraRelatorioParameter(Filial filial, DateRangeVr dateRange, ExibirGrafico exibirGrafico) : base(filial, dateRange, exibirGrafico)
        {
        }
    }
}
