using System.Linq;
using BLL;
using BLL.Reports.FinanceiroRelatorioBLL.RecebivelRelatorioBLL;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity.Parameter.RelatorioParameter.Financeiro.RecebivelPagoRelatorioParameter;
using Entity.Parameters.Reports.Financeiro;
using MibeVio.Estoque.Relatorios;

namespace MibeVio.Financeiro.Relatorios.RecebiveisPagosUIs
{
    /// <summary>
    /// The preview of the paid receivables reports: the accounts RelRecebiveisBLL.listPago
    /// returns for the chosen kind and filters, one line each under the key the kind groups by
    /// (the summarised kinds: one line per customer with its count and total; the account plan
    /// by receipt: the day's sums per account plan and form of payment).
    /// </summary>
    public partial class RecebivelPagoRelatorioResult : ThemedWindow
    {
        public RecebivelPagoRelatorioResult(RecebivelPagoRelatorioParameter parameter)
        {
            InitializeComponent();
            var chave = RelRecebiveisBLL.agrupamento(parameter);
            XtraReport report = parameter is RecebivelPagoPlanoContaRecebimentoRelatorioParameter recebimento
                ? new EstoqueListaRelatorioSource("Recebíveis pagos por plano de contas", RecebivelPagoPlanoContaRecebimentoRelatorioBLL.list(recebimento), ("Data", "Data"), ("PlanoConta__Nome", "Plano de contas"),
                    ("getDinheiro", "Dinheiro"), ("Cheque", "Cheque"), ("CartaoCredito", "Crédito"), ("CartaoDebito", "Débito"), ("Parcelado", "Parcelado"), ("Pix", "Pix"), ("Outro", "Outros"), ("Total_Dia", "Total"))
                : parameter is RecebivelPagoClienteRelatorioResumido || parameter is RecebivelPagoEmissaoPorClienteResumidoParameter
                ? new EstoqueListaRelatorioSource("Recebíveis pagos", RelRecebiveisBLL.porCliente(RelRecebiveisBLL.listPago(parameter), i => i.Valor_Quitado), ("Cliente", "Cliente"), ("Quantidade", "Contas"), ("Valor", "Valor quitado"))
                : new EstoqueListaRelatorioSource("Recebíveis pagos", RelRecebiveisBLL.listPago(parameter), new[] { (chave.campo, chave.cabecalho) }.Concat(new[] {
                    ("Sequencia", "Sequência"), ("Cliente.Nome", "Cliente"), ("Vencimento", "Vencimento"), ("Quitacao", "Quitação"), ("Tipo", "Tipo"), ("Valor", "Valor"), ("Valor_Quitado", "Valor quitado") }.Where(i => i.Item1 != chave.campo)).ToArray());
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }
    }
}
