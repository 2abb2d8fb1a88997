using System.Linq;
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity.Parameters.Reports.Financeiro;
using MibeVio.Estoque.Relatorios;

namespace MibeVio.Financeiro.Relatorios.RecebiveisUIs
{
    /// <summary>
    /// The preview of the open receivables reports: the accounts RelRecebiveisBLL.listAberto
    /// returns for the chosen kind and filters, one line each under the key the kind groups by
    /// (the summarised kind: one line per customer with its count and total).
    /// </summary>
    public partial class RecebivelAbertoRelatorioResult : ThemedWindow
    {
        public RecebivelAbertoRelatorioResult(RecebivelAbertoRelatorioParameter parameter)
        {
            InitializeComponent();
            var chave = RelRecebiveisBLL.agrupamento(parameter);
            XtraReport report = parameter is RecebivelAbertoPorClienteResumidoRelatorioParameter
                ? new EstoqueListaRelatorioSource("Recebíveis em aberto", RelRecebiveisBLL.porCliente(RelRecebiveisBLL.listAberto(parameter), i => i.Valor), ("Cliente", "Cliente"), ("Quantidade", "Contas"), ("Valor", "Valor"))
                : new EstoqueListaRelatorioSource("Recebíveis em aberto", RelRecebiveisBLL.listAberto(parameter), new[] { (chave.campo, chave.cabecalho) }.Concat(new[] {
                    ("Sequencia", "Sequência"), ("Cliente.Nome", "Cliente"), ("Emissao", "Emissão"), ("Vencimento", "Vencimento"), ("Tipo", "Tipo"), ("Valor", "Valor") }.Where(i => i.Item1 != chave.campo)).ToArray());
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }
    }
}
