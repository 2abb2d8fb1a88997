/*
 * Product profitability report filter; branch and period go to LucratividadeRelatorioParameter,
 * and nothing is added.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Financeiro
{
    public class RelLucratividadePorProdutoParameter : LucratividadeRelatorioParameter
    {
        #region [ CONSTRUTOR ]
        public RelLucratividadePorProdutoParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange) { }
        #endregion
    }
}
