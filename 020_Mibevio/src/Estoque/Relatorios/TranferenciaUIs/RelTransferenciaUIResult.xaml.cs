using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity;

namespace MibeVio.Estoque.Relatorios.TranferenciaUIs
{
    /// <summary>
    /// The print of a transfer: its items that are not cancelled, with their prices when the
    /// screen's settings print them.
    /// </summary>
    public partial class RelTransferenciaUIResult : ThemedWindow
    {
        public RelTransferenciaUIResult(Transferencia transferencia, bool comPreco)
        {
            InitializeComponent();
            string titulo = "Transferência " + transferencia.Sequencia;
            XtraReport report = comPreco
                ? new EstoqueListaRelatorioSource(titulo, transferencia.TransferenciaProdutoOnlyNaoCancelado,
                    ("Produto__Codigo", "Código"), ("Produto.Nome", "Produto"), ("Qtde", "Qtde"), ("Valor_Unit", "Valor unitário"), ("Valor_Total", "Valor total"))
                : new EstoqueListaRelatorioSource(titulo, transferencia.TransferenciaProdutoOnlyNaoCancelado,
                    ("Produto__Codigo", "Código"), ("Produto.Nome", "Produto"), ("Qtde", "Qtde"));
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }
    }
}
