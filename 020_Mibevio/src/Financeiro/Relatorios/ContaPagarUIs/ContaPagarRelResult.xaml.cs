/*
 * Shows the accounts that RelContasPagarBLL.listContaRelatorio returns for the parameter in a list
 * report. The report goes to the window's DocumentPreview once its document is built.
 */
using Entity.Parameters.Reports.Financeiro;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using MibeVio.Estoque.Relatorios;

namespace MibeVio.Financeiro.Relatorios.ContaPagarUIs
{
    /// <summary>
    /// Preview of the report the parameter describes: the rows the BLL lists for it.
    /// </summary>
    public partial class ContaPagarRelResult : ThemedWindow
    {
        public ContaPagarRelResult(RelContaParameter parameter)
        {
            InitializeComponent();
            // This is the same query as the paid-accounts preview, but this layout shows emission
            // date and value instead of payment date and paid value.
            XtraReport report = new EstoqueListaRelatorioSource("Contas a pagar", BLL.RelContasPagarBLL.listContaRelatorio(parameter),
                ("Sequencia", "Sequência"), ("Cliente.Nome", "Fornecedor"), ("Descricao", "Descrição"), ("Emissao", "Emissão"), ("Vencimento", "Vencimento"), ("Valor", "Valor"));
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }
    }
}
