/*
 * Summarized product movement report filter; it adds no members and passes grouping, branch and
 * period to RelMovimentoParameter.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelMovimentoPorProdutoResumidoParameter : RelMovimentoParameter
    {
        #region [ CONSTRUTOR ]
        public RelMovimentoPorProdutoResumidoParameter(Entity.Reports.MenuReportItem agrupamento, Filial filial, DateRangeVr dataMovimentacao) 
            : base(agrupamento, filial, dataMovimentacao) { }
        #endregion
    }
}
