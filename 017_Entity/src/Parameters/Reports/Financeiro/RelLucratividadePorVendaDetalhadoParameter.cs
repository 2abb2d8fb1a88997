/*
 * Detailed sale profitability filter; branch and period go to LucratividadeRelatorioParameter, and
 * nothing is added.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Financeiro
{
    public class RelLucratividadePorVendaDetalhadoParameter : LucratividadeRelatorioParameter
    {
        #region [ CONSTRUTOR ]
        public RelLucratividadePorVendaDetalhadoParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange) { }
        #endregion
    }
}
