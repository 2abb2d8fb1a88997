/*
 * Product ABC sales report filter; it adds nothing and forwards branch and period to
 * RelVendaParameter.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelVendaPorProdutoAbcParameter : RelVendaParameter
    {
        #region [ CONSTRUTOR ]

        public RelVendaPorProdutoAbcParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange) { }

        #endregion
    }
}
