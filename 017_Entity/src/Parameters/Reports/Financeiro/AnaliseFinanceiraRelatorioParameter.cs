/*
 * Base filter for the financial analysis reports, the DRE included. It holds a report type number,
 * branch and period, account plan, seller, cost center, cost price table and client. The date and
 * receivable-situation choices are held as enum numbers.
 */
using Util.Collections;
using Util.Extensions;

namespace Entity.Parameters.Reports.Financeiro
{
    public class AnaliseFinanceiraRelatorioParameter : ParameterReportBase
    {
        #region [ PROPRIEDADES ]
        public int Tipo { get; set; }
        public PlanoConta1 PlanoConta { get; set; }
        public Funcionario Vendedor { get; set; }
        public CentroCusto CentroCusto { get; set; }
        public string Situacao { get; set; }
        public TabelaPreco tabelaCusto { get; set; }
        public Cli_For CliFor { get; set; }
        public int TipoData { get; set; }
        public int SituacaoRecebiveis { get; set; }
        #endregion

        #region [ CONSTRUTOR ]
        public AnaliseFinanceiraRelatorioParameter(int tipo, Filial filial, DateRangeVr dateRange)
        {
            this.ReportBase = new Collections.ReportBaseColletion(filial, dateRange);
            this.Tipo = tipo;
            this.PlanoConta = new PlanoConta1();
            this.Vendedor = new Funcionario();
            this.CentroCusto = new CentroCusto();
            this.Situacao = string.Empty;
            this.tabelaCusto = new TabelaPreco();
            this.CliFor = new Cli_For();
            this.TipoData = Entity.Enumerators.RelatorioEnumerators.DemonstrativoResultadoEnumarators.TipoDataDemonstrativoResultadoEnumerator.DataQuitacao.toInt();
            this.SituacaoRecebiveis = Entity.Enumerators.RelatorioEnumerators.DemonstrativoResultadoEnumarators.TipoSituacaoRecebiveis.Todos.toInt();
        }
        #endregion

        #region [ CUSTOM ]

        public string getFormatNomeClienteOrTodos()
        {
            return this.CliFor.Ide.isNotEmpty() ? this.CliFor.getCodigoNome : "Todos";
        }

        #endregion
    }
}
