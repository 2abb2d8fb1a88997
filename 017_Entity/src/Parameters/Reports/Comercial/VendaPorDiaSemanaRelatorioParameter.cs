/*
 * Chart filter that adds nothing to GraficoRelatorioBaseParameter; branch, range and chart measure
 * go straight to its base constructor.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class VendaPorDiaSemanaRelatorioParameter : GraficoRelatorioBaseParameter
    {

        public VendaPorDiaSemanaRelatorioParameter(Filial filial, DateRangeVr dateRange, ExibirGrafico exibirGrafico) : base(filial, dateRange, exibirGrafico)
        {
        }
    }
}
