/*
 * Builds one XtraReport from the parameter and shows it in the window's DocumentPreview. The
 * parameter's runtime type picks the layout: a CaixaFechamentoFormaPagamentoRelatorioParameter
 * gets the payment-form columns from CaixaFechamentoPagamentoRelatorioBLL, and any other parameter
 * gets the session list from Financeiro_Caixa_MovBLL.list. The document is created before the
 * preview receives it.
 */
using BLL;
using BLL.Reports;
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
    /// The preview of the cash closing reports: the closed sessions of the branch and period (and of the
    /// register, when one was chosen) that Financeiro_Caixa_MovBLL.list returns; with counted
    /// values and differences, each session's payment forms as given, counted and their difference.
    /// </summary>
    public partial class RelCaixaFechamentoUIResult : ThemedWindow
    {
        public RelCaixaFechamentoUIResult(ParameterReportBase parameter)
        {
            InitializeComponent();
            // The period is read only by the session-list branch below.
            var periodo = parameter.ReportBase.DateRange;
            // Each tuple pairs a row field with its column caption. Each payment form takes three
            // columns, in the order value, counted value, difference, so all three captions after
            // the first repeat as "Contado" and "Diferença". In the other branch, the register
            // code is 0 when the parameter is not a RelCaixaFechamentoParameter or has no Caixa.
            XtraReport report = parameter is CaixaFechamentoFormaPagamentoRelatorioParameter pagamento
                ? new EstoqueListaRelatorioSource("Fechamento de caixa com contados e divergência", CaixaFechamentoPagamentoRelatorioBLL.list(pagamento),
                    ("Caixa_Mov.Mov_Caixa", "Movimento"), ("Caixa.Nome", "Caixa"), ("Caixa_Mov.Fechamento", "Fechamento"),
                    ("FinanceiroCaixa.Dinheiro", "Dinheiro"), ("Caixa_Mov.Confere_Dinheiro", "Contado"), ("Diferenca.Dinheiro", "Diferença"),
                    ("FinanceiroCaixa.Cheque", "Cheque"), ("Caixa_Mov.Confere_Cheque", "Contado"), ("Diferenca.Cheque", "Diferença"),
                    ("FinanceiroCaixa.Cartao_Credito", "Cartão crédito"), ("Caixa_Mov.Confere_Cartao_Credito", "Contado"), ("Diferenca.Cartao_Credito", "Diferença"),
                    ("FinanceiroCaixa.Cartao_Debito", "Cartão débito"), ("Caixa_Mov.Confere_Cartao_Debito", "Contado"), ("Diferenca.Cartao_Debito", "Diferença"),
                    ("FinanceiroCaixa.Pix", "Pix"), ("Caixa_Mov.ConferePix", "Contado"), ("Diferenca.Pix", "Diferença"),
                    ("FinanceiroCaixa.Outros", "Outros"), ("Caixa_Mov.Confere_Outros", "Contado"), ("Diferenca.Outros", "Diferença"))
                : new EstoqueListaRelatorioSource("Fechamento de caixa",
                    Financeiro_Caixa_MovBLL.list(false, true, periodo.StartDate, periodo.EndDate, (parameter as RelCaixaFechamentoParameter)?.Caixa?.Codigo ?? 0, null, null, parameter.ReportBase.Filial.Codigo),
                    ("MovCaixa", "Movimento"), ("Caixa__Nome", "Caixa"), ("Abertura", "Abertura"), ("Fechamento", "Fechamento"), ("AberturaUsuario__Nome", "Operador"));
            // Generates the pages now, so the preview shows a finished document.
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }
    }
}
