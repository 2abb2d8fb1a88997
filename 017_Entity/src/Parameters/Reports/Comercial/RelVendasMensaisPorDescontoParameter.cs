/*
 * Monthly sales-by-discount report filter; it adds nothing and passes branch and period to
 * RelVendasPorDescontoParameter.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelVendasMensaisPorDescontoParameter : RelVendasPorDescontoParameter
    {
        #region [ CONSTRUTOR ]

        public RelVendasMensaisPorDescontoParameter(Filial filial, DateRangeVr dateRange) : base(filial,dateRange){ }

        #endregion
    }
}
