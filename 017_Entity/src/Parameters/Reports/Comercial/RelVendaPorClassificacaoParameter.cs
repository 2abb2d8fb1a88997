/*
 * Report filter that builds ReportBase from branch and date range and stores the caller's
 * grouping; the sort order has no constructor argument and starts at QTDE.
 */
using Util.Extensions;
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelVendaPorClassificacaoParameter: ParameterReportBase
    {
        /// <summary>
        /// Row sort key set through orderBy; numbering starts at 1.
        /// </summary>
        public enum ORDERBY
        {
            NOME = 1,
            QTDE = 2,
            VALOR = 3
        }
        #region Propriedades
        public ORDERBY orderBy { get; set; }
        public Entity.Reports.RelVendaPorClassificacao.AGRUPAMENTO Agrupamento { get; set; }
        #endregion

        public RelVendaPorClassificacaoParameter(Filial filial, DateRangeVr dateRange, Entity.Reports.RelVendaPorClassificacao.AGRUPAMENTO agrupamento)
        {
            this.ReportBase = new Entity.Collections.ReportBaseColletion(filial, dateRange);
            this.orderBy = ORDERBY.QTDE;
            this.Agrupamento = agrupamento;
        }
    }
}
