/*
 * Collects the movement report's filters: the grouping item chosen from the menu, branch and
 * period in ReportBase, and one entity per optional filter. Every reference property starts as a
 * fresh object rather than null, so reading a member of any of them right after construction does
 * not hit a null.
 */
using Entity.Collections;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelMovimentoParameter : ParameterReportBase
    {
        #region [ PROPRIEDADES ]
        public Entity.Reports.MenuReportItem Agrupamento { get; set; }
        public ClassificacaoCollection Classificacao { get; set; }
        public Operacao Operacao { get; set; }
        public Caixa Caixa { get; set; }
        public Funcionario Vendedor { get; set; }
        public Funcionario OperadorCx { get; set; }
        public Cli_For Cliente { get; set; }
        public TipoData TipoData { get; set; }
        public Movimento.TIPO_BUSCA_MOVIMENTO Efetivacao { get; set; }
        public MotivoCancelamento Motivo { get; set; }

        #endregion

        #region [ CONSTRUTOR ]
        public RelMovimentoParameter(Entity.Reports.MenuReportItem agrupamento, Filial filial, DateRangeVr dataMovimentacao)
        {
            this.Agrupamento = agrupamento;
            this.ReportBase = new ReportBaseColletion(filial, dataMovimentacao);
            this.Classificacao = new ClassificacaoCollection();
            this.Operacao = new Operacao();
            this.Caixa = new Caixa();
            this.Vendedor = new Funcionario();
            this.OperadorCx = new Funcionario();
            this.Cliente = new Cli_For();
            this.TipoData = TipoData.DataViewer;
            this.Efetivacao = Movimento.TIPO_BUSCA_MOVIMENTO.TODOS;
            this.Motivo = new MotivoCancelamento();
        }
        #endregion

    }
}
