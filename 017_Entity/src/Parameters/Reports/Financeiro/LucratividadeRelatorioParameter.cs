/*
 * Base filter for the profitability reports: branch and period in ReportBase, sort order,
 * classification grouping level, cost price table, classification, and which movement date the
 * search uses.
 */
using Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators;
using Entity.Enumerators.ProdutoEnumerators;
using Util.Collections;
using Util.Extensions;

namespace Entity.Parameters.Reports.Financeiro
{
    public class LucratividadeRelatorioParameter : ParameterReportBase
    {
        #region [ PROPRIEDADES ]
        public OrderByPesquisaLucratividadeEnumaretor orderBy { get; set; }
        public AgrupamentoClassificacaoMercadologicaEnumerator agrupamento { get; set; }
        public TabelaPreco TabelaPrecoCusto { get; set; }
        public Collections.ClassificacaoCollection Classificacao { get; set; }
        public ResumoTipoPesquisaDataMovimentoEnumerator TipoPesquisaData { get; set; }
        #endregion

        #region [ CONSTRUTOR ]
        /// <summary>
        /// Defaults are Qtde ordering, grouping by Classe and searching by DataMovimento. The cost
        /// price table and the classification start as new empty objects, so neither is null after
        /// construction.
        /// </summary>
        public LucratividadeRelatorioParameter(Filial filial, DateRangeVr dateRange)
        {
            this.ReportBase = new Collections.ReportBaseColletion(filial, dateRange);
            this.orderBy = OrderByPesquisaLucratividadeEnumaretor.Qtde;
            this.agrupamento = AgrupamentoClassificacaoMercadologicaEnumerator.Classe;
            this.TabelaPrecoCusto = new TabelaPreco();
            this.Classificacao = new Collections.ClassificacaoCollection();
            this.TipoPesquisaData = ResumoTipoPesquisaDataMovimentoEnumerator.DataMovimento;
        }
        #endregion

    }
}
