/*
 * Adds nothing to VendaProdutoPorPlataformaRelatorioBaseParameter; the constructor hands branch
 * and date range to that base unchanged.
 */
using Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorPlataformaParameter;
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class VendaProdutoPorPlataformaRelatorioParameter : VendaProdutoPorPlataformaRelatorioBaseParameter
    {
        public VendaProdutoPorPlataformaRelatorioParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange)
        {
        }
    }
}
