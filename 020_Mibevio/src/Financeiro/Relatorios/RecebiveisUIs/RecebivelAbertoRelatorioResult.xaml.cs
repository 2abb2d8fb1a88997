using BLL;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity.Parameters.Reports.Financeiro;
using MibeVio.Estoque.Relatorios;

namespace MibeVio.Financeiro.Relatorios.RecebiveisUIs
{
    /// <summary>
    /// The preview of the open receivables reports: the accounts RelRecebiveisBLL.listAberto
    /// returns for the chosen filters, one line each.
    /// </summary>
    public partial class RecebivelAbertoRelatorioResult : ThemedWindow
    {
        public RecebivelAbertoRelatorioResult(RecebivelAbertoRelatorioParameter parameter)
        {
            InitializeComponent();
            XtraReport report = new EstoqueListaRelatorioSource("Recebíveis em aberto", RelRecebiveisBLL.listAberto(parameter),
                ("Sequencia", "Sequência"), ("Cliente.Nome", "Cliente"), ("Emissao", "Emissão"), ("Vencimento", "Vencimento"), ("Tipo", "Tipo"), ("Valor", "Valor"));
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }
    }
}
