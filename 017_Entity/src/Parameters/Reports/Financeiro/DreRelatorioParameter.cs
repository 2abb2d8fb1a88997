/*
 * DRE report filter; it takes the same type, branch and period as
 * AnaliseFinanceiraRelatorioParameter and adds nothing.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Financeiro
{
    public class DreRelatorioParameter : AnaliseFinanceiraRelatorioParameter
    {
        #region [ CONSTRUTOR ]

        public DreRelatorioParameter(int tipo, Filial filial, DateRangeVr dateRange) : base(tipo, filial, dateRange)
        {
        }
        #endregion
    }
}
