/*
 * Profitability ranking filter: the LucratividadeRelatorioParameter filters plus a sale price
 * table. The table is set to a new empty TabelaPreco after the base constructor has run.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Financeiro
{
    public class RelRankingLucratividadeParameter : LucratividadeRelatorioParameter
    {
        #region [ PROPRIEDADES ]

        public TabelaPreco TabelaPrecoVenda { get; set; }

        #endregion

        #region [ CONSTRUTOR ]
        public RelRankingLucratividadeParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange)
        {
            this.TabelaPrecoVenda = new TabelaPreco();
        }
        #endregion
    }
}
