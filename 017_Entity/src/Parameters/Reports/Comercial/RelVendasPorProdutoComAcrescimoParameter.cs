/*
 * Adds nothing to RelVendasPorDescontoParameter; branch and date range pass to the base unchanged.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelVendasPorProdutoComAcrescimoParameter : RelVendasPorDescontoParameter
    {
        public RelVendasPorProdutoComAcrescimoParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange)
        {

        }
    }
}
