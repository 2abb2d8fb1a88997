/*
 * Loan-by-client report filter; it adds no members and hands branch and period to
 * RelEmprestimoParameter.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelEmprestimoPorClienteParameter : RelEmprestimoParameter
    {
        #region [ CONSTRUTOR ]
        public RelEmprestimoPorClienteParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange) { }
        #endregion
    }
}
