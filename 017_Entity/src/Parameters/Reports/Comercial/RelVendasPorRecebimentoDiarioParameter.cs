/*
 * Adds nothing to RelVendaPorRecebimentoParameter; branch and date range pass to the base
 * unchanged.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelVendasPorRecebimentoDiarioParameter : RelVendaPorRecebimentoParameter
    {
        public RelVendasPorRecebimentoDiarioParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange)
        {

        }
    }
}
