/*
 * Shows the accounts that RelContasPagarBLL.listContaRelatorio returns for the parameter under the
 * title "Contas pagas". The report goes to the window's DocumentPreview once its document is
 * built.
 */
using Entity.Parameters.Reports.Financeiro;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using MibeVio.Estoque.Relatorios;

namespace MibeVio.Financeiro.Relatorios.ContasPagasUIs
{
    /// <summary>
    /// Preview of the report the parameter describes: the rows the BLL lists for it.
    /// </summary>
    public partial class ContaPagaRelResult : ThemedWindow
    {
        public ContaPagaRelResult(RelContaParameter parameter)
        {
            InitializeComponent();
            // Cliente.Nome is captioned "Fornecedor". Quitacao and Valor_Quitado appear beside the
            // due date and original value.
            XtraReport report = new EstoqueListaRelatorioSource("Contas pagas", BLL.RelContasPagarBLL.listContaRelatorio(parameter),
                ("Sequencia", "Sequência"), ("Cliente.Nome", "Fornecedor"), ("Descricao", "Descrição"), ("Vencimento", "Vencimento"), ("Quitacao", "Quitação"), ("Valor", "Valor"), ("Valor_Quitado", "Valor pago"));
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }
    }
}
