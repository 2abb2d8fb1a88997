/*
 * Daily sales-by-discount report filter; it has no members of its own and forwards branch and
 * period to RelVendasPorDescontoParameter.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelVendasDiariasPorDescontoParameter : RelVendasPorDescontoParameter
    {
        #region [ CONSTRUTOR ]

        public RelVendasDiariasPorDescontoParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange) { }

        #endregion
    }
}
