/*
 * Adds nothing to VendaPorClienteRelatorioBaseParameter; its constructor passes branch and date
 * range to that base unchanged.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class VendaPorClienteRelatorioParameter : Parameter.RelatorioParameter.ComercialParameter.VendaPorClienteParameter.VendaPorClienteRelatorioBaseParameter
    {
        public VendaPorClienteRelatorioParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange)
        {
        }
    }
}
