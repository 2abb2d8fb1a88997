/*
 * Filter for bills payable by supplier; all five arguments go unchanged, in order, to
 * RelContaParameter, and nothing is added.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Financeiro
{
    public class RelContaPagarPorFornecedorParameter : RelContaParameter
    {
        #region [ CONSTRUTOR ]
        public RelContaPagarPorFornecedorParameter(Filial filial, DateRangeVr dtPeriodo, Cli_For cliente, PlanoConta1 plano, CentroCusto centroCusto) : base(filial, dtPeriodo, cliente, plano, centroCusto) { }
        #endregion

    }
}
