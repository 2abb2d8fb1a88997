using BLL;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity.Parameters.Reports.Financeiro;
using MibeVio.Estoque.Relatorios;

namespace MibeVio.Financeiro.Relatorios.RecebiveisPagosUIs
{
    /// <summary>
    /// The preview of the paid receivables reports: the accounts RelRecebiveisBLL.listPago
    /// returns for the chosen filters, one line each.
    /// </summary>
    public partial class RecebivelPagoRelatorioResult : ThemedWindow
    {
        public RecebivelPagoRelatorioResult(RecebivelPagoRelatorioParameter parameter)
        {
            InitializeComponent();
            XtraReport report = new EstoqueListaRelatorioSource("Recebíveis pagos", RelRecebiveisBLL.listPago(parameter),
                ("Sequencia", "Sequência"), ("Cliente.Nome", "Cliente"), ("Vencimento", "Vencimento"), ("Quitacao", "Quitação"), ("Tipo", "Tipo"), ("Valor", "Valor"), ("Valor_Quitado", "Valor quitado"));
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }
    }
}
