/*
 * Grouped product profitability filter; branch and period go to LucratividadeRelatorioParameter,
 * and nothing is added.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Financeiro
{
    public class RelLucratividadePorProdutoAgrupadoParameter : LucratividadeRelatorioParameter
    {
        #region [ CONSTRUTOR ]
        public RelLucratividadePorProdutoAgrupadoParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange) { }
        #endregion
    }
}
