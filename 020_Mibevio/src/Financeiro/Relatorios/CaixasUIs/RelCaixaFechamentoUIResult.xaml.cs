using BLL;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity;
using Entity.Parameters.Reports;
using Entity.Parameters.Reports.Financeiro;
using Entity.Parameters.Reports.Financeiro.CaixaRelatorioParameter;
using MibeVio.Estoque.Relatorios;

namespace MibeVio.Financeiro.Relatorios.CaixasUIs
{
    /// <summary>
    /// The preview of the cash closing reports: the closed sessions of the period (and of the
    /// register, when one was chosen) that Financeiro_Caixa_MovBLL.list returns.
    /// </summary>
    public partial class RelCaixaFechamentoUIResult : ThemedWindow
    {
        public RelCaixaFechamentoUIResult(ParameterReportBase parameter)
        {
            InitializeComponent();
            Caixa caixa = (parameter as RelCaixaFechamentoParameter)?.Caixa ?? (parameter as CaixaFechamentoFormaPagamentoRelatorioParameter)?.Caixa;
            var periodo = parameter.ReportBase.DateRange;
            XtraReport report = new EstoqueListaRelatorioSource("Fechamento de caixa",
                Financeiro_Caixa_MovBLL.list(false, true, periodo.StartDate, periodo.EndDate, caixa?.Codigo ?? 0, null, null),
                ("MovCaixa", "Movimento"), ("Caixa__Nome", "Caixa"), ("Abertura", "Abertura"), ("Fechamento", "Fechamento"), ("AberturaUsuario__Nome", "Operador"));
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }
    }
}
