/*
 * Grouped variant of the sales-by-payment filter; it has no members of its own, and branch and
 * period go to RelVendaPorRecebimentoParameter.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelVendaPorRecebimentoAgrupadoParameter : RelVendaPorRecebimentoParameter
    {
        #region [ CONSTRUTOR ]
        public RelVendaPorRecebimentoAgrupadoParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange) { }
        #endregion
    }
}
