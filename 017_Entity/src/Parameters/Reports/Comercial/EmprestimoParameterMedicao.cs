/*
 * Report filter that stores branch and date range in ReportBase, sets TipoOperacao to
 * EMPRESTIMO_SAIDA and starts Produto and Cliente as new blank objects rather than null.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class EmprestimoParameterMedicao : ParameterReportBase
    {
        #region Propriedades
        public Operacao.TIPO TipoOperacao { get; set; }
        public Produto Produto { get; set; }
        public Cli_For Cliente { get; set; }
        #endregion

        public EmprestimoParameterMedicao(Filial filial, DateRangeVr dateRange)
        {
            this.ReportBase = new Entity.Collections.ReportBaseColletion(filial, dateRange);
            this.TipoOperacao = Operacao.TIPO.EMPRESTIMO_SAIDA;
            this.Produto = new Produto();
            this.Cliente = new Cli_For();
        }
    }
}
