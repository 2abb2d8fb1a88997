/*
 * Builds one loan report, generates its pages and shows it in the window's preview. The report is
 * either the one a filled report parameter selects or the settlement summary of one loan movement
 * given by its id. Both constructors run in the same order: InitializeComponent, build the report,
 * CreateDocument, then DocumentSource. A parameter that no branch matches throws before the window
 * can be shown.
 */
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity.Parameters.Reports;
using MibeVio.Comercial.RelatorioUIs;

namespace MibeVio.Comercial.RelatorioUIs.AcertoEmprestimoUIs
{
    /// <summary>
    /// Shows the report of the parameter the report screen filled in; a parameter whose report this
    /// window does not build is refused.
    /// </summary>
    public partial class AcertoEmprestimoRelatorioUIResult : ThemedWindow
    {
        public AcertoEmprestimoRelatorioUIResult(ParameterReportBase parameter)
        {
            InitializeComponent();
            var report = MakeFactory(parameter);
            // CreateDocument generates the pages before the preview receives the report, so the
            // preview opens on an already built document.
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }

        /// <summary>
        /// The summary of one loan: its items and their settlements.
        /// </summary>
        public AcertoEmprestimoRelatorioUIResult(System.Guid ideMovimentoEmprestimo)
        {
            InitializeComponent();
            // Reads the loan movement by its id, and each entry of its ListAcertos becomes one
            // line of the summary.
            var report = resumo(ideMovimentoEmprestimo);
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }

        private XtraReport MakeFactory(ParameterReportBase parameter)
        {
            // Only the measurements report uses EstoqueListaRelatorioSource directly, pairing each
            // field with a Portuguese header. The RelatorioListaSource branches below pass bare
            // field names, which serve as both field and header, so their columns are headed with
            // texts such as PessoaCodigoNome or TotalPendente.
            if (parameter is Entity.Parameters.Reports.Comercial.EmprestimoParameterMedicao p0) return new MibeVio.Estoque.Relatorios.EstoqueListaRelatorioSource("Medições de empréstimo", BLL.Reports.EmprestimoMedicaoRelatorioBLL.list(p0), ("Sequencia", "Sequência"), ("Data", "Data"), ("PessoaCodigoNome", "Cliente"), ("Valor", "Valor"));
            if (parameter is Entity.Parameters.Reports.Comercial.RelEmprestimoPorClienteParameter p1) return new RelatorioListaSource("Empréstimos por cliente em aberto", BLL.Reports.EmprestimoMedicaoRelatorioBLL.list(p1), "PessoaCodigoNome", "Sequencia", "DataEmissao", "CodigoProduto", "DescricaoProduto", "TotalPendente", "Valor");
            if (parameter is Entity.Parameters.Reports.Comercial.RelEmprestimoPorProdutoParameter p2) return new RelatorioListaSource("Produtos emprestados em aberto", BLL.Reports.EmprestimoMedicaoRelatorioBLL.list(p2), "CodigoProduto", "DescricaoProduto", "PessoaCodigoNome", "Sequencia", "DataEmissao", "TotalPendente", "Valor");
            if (parameter is Entity.Parameters.Reports.Comercial.RelEmprestimoTotalizadorProdutoParameter p3) return new RelatorioListaSource("Total de produtos emprestados em aberto", BLL.Reports.EmprestimoMedicaoRelatorioBLL.list(p3), "CodigoProduto", "DescricaoProduto", "TotalPendente");
            throw new Util.Exceptions.ExceptionFP("Modelo do relatório não encontrado.");
        }

        /// <summary>
        /// Dotted paths such as MovimentoProduto.Produto.getNome reach into nested objects of each
        /// settlement, and the header of each column is that path text itself.
        /// </summary>
        private static XtraReport resumo(System.Guid ideMovimentoEmprestimo) => new RelatorioListaSource("Resumo do empréstimo", BLL.MovimentoEmprestimoBLL.get(ideMovimentoEmprestimo).ListAcertos,
            "Movimento.Sequencia", "MovimentoProduto.Produto.getCodigo", "MovimentoProduto.Produto.getNome", "getQtde", "Vendido", "Devolvido", "TotalPendente");
    }
}
