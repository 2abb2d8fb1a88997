using Util.Collections;

namespace Entity.Parameters.Reports.Financeiro
{
    /// <summary>
    /// Adds no members; all arguments go to RelContaParameter.
    /// </summary>
    public class RelContaPagarPorVencimentoParameter : RelContaParameter
    {
        #region [ CONSTRUTOR ]
        public RelContaPagarPorVencimentoParameter(Filial filial, DateRangeVr dateRange, Cli_For fornecedor, PlanoConta1 planoConta, CentroCusto centroCusto) : base(filial, dateRange, fornecedor, planoConta, centroCusto) { }
        #endregion
    }
}
