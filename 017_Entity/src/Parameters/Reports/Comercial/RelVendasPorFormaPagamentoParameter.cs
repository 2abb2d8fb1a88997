/*
 * Adds nothing to RelVendaPorRecebimentoParameter; branch and date range pass to the base
 * unchanged.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelVendasPorFormaPagamentoParameter : RelVendaPorRecebimentoParameter
    {
        public RelVendasPorFormaPagamentoParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange)
        {

        }
    }
}
