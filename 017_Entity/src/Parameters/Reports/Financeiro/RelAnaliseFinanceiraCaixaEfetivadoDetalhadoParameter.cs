/*
 * Detailed settled cash analysis filter; type, branch and period go unchanged to
 * AnaliseFinanceiraRelatorioParameter, and nothing is added.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Financeiro
{
    public class RelAnaliseFinanceiraCaixaEfetivadoDetalhadoParameter : AnaliseFinanceiraRelatorioParameter
    {
        #region [ CONSTRUTOR ]
        public RelAnaliseFinanceiraCaixaEfetivadoDetalhadoParameter(int tipo, Filial filial, DateRangeVr dateRange) : base(tipo, filial, dateRange) { }
        #endregion
    }
}
