/*
 * Product totals loan report filter; it adds no members and passes branch and period to
 * RelEmprestimoParameter.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelEmprestimoTotalizadorProdutoParameter : RelEmprestimoParameter
    {
        #region [ CONSTRUTOR ]
        public RelEmprestimoTotalizadorProdutoParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange) { }
        #endregion
    }
}
