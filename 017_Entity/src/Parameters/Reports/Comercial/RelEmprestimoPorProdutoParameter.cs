/*
 * Loan-by-product report filter; it adds no members and forwards branch and period to
 * RelEmprestimoParameter.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelEmprestimoPorProdutoParameter : RelEmprestimoParameter
    {
        #region [ CONSTRUTOR ]
        public RelEmprestimoPorProdutoParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange) { }
        #endregion
    }
}
