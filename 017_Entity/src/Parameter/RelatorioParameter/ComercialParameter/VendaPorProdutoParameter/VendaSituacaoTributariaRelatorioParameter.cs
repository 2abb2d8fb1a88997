/*
 * Filter for sales by tax situation that adds nothing to RelVendaParameter and passes branch and
 * period straight through.
 */
using Entity.Parameters.Reports.Comercial;
using Util.Collections;

namespace Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter
{
    public class VendaSituacaoTributariaRelatorioParameter : RelVendaParameter
    {
        public VendaSituacaoTributariaRelatorioParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange)
        {
        }
    }
}
