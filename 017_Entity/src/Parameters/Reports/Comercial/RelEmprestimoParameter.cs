/*
 * Abstract base for the loan reports' filters; the subclasses only forward branch and period,
 * which land in ReportBase.
 */
using Util.Collections;
using Util.Enumerators;

namespace Entity.Parameters.Reports.Comercial
{
    public abstract class RelEmprestimoParameter : ParameterReportBase
    {
        #region [ PROPRIEDADES ]
        public Operacao.TIPO TipoOperacao { get; set; }
        public MovimentoEmprestimo.DATA_FILTRO TipoData { get; set; }
        public Produto Produto { get; set; }
        public Cli_For Cliente { get; set; }
        #endregion

        #region [ CONSTRUTOR ]
        /// <summary>
        /// TipoOperacao is not set here and keeps its enum's zero value. The date filter starts at
        /// EMISSAO, and product and client start as new objects.
        /// </summary>
        public RelEmprestimoParameter(Filial filial, DateRangeVr dateRange)
        {
            this.ReportBase = new Collections.ReportBaseColletion(filial, dateRange);
            this.TipoData = MovimentoEmprestimo.DATA_FILTRO.EMISSAO;
            this.Produto = new Produto();
            this.Cliente = new Cli_For();
        }
        #endregion
    }
}
