/*
 * Summarized sale profitability filter; branch and period go to LucratividadeRelatorioParameter,
 * and nothing is added.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Financeiro
{
   public class RelLucratividadePorVendaResumidoParameter : LucratividadeRelatorioParameter
    {
        #region [ CONSTRUTOR ]
        public RelLucratividadePorVendaResumidoParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange) { }
        #endregion

    }
}
