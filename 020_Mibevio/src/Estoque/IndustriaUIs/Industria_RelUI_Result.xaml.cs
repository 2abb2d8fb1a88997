/*
 * Builds a list report for either a production order or a product composition and shows it in the
 * preview. Each constructor picks the title, the rows and the columns, and show generates the
 * document before binding it.
 */
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity;
using MibeVio.Estoque.Relatorios;

namespace MibeVio.Estoque.IndustriaUIs
{
    /// <summary>
    /// The print of a production order, a disassembly or a product composition: the product and
    /// its inputs (and losses) with their quantities.
    /// </summary>
    public partial class Industria_RelUI_Result : ThemedWindow
    {
        public Industria_RelUI_Result(Producao producao)
        {
            InitializeComponent();
            // The title starts with Desagregação for a disassembly and Fabricação otherwise; for
            // example, sequence 12 of product Pão gives "Fabricação 12 - Pão". Only this report
            // adds the Tipo column.
            show(new EstoqueListaRelatorioSource((producao.isDesagregacao() ? "Desagregação " : "Fabricação ") + producao.Sequencia + " - " + producao.Produto__Nome,
                producao.ItensAtivos, ("Tipo", "Tipo"), ("ProducaoProduto__Codigo", "Código"), ("Produto.Nome", "Produto"), ("Qtde", "Qtde")));
        }

        public Industria_RelUI_Result(ProdutoComposicao composicao)
        {
            InitializeComponent();
            // Composition titles use the product code where the order title uses the sequence.
            show(new EstoqueListaRelatorioSource("Composição " + composicao.Produto__Codigo + " - " + composicao.Produto.Nome,
                composicao.OnlyInsumosOrProdutoFinalAtivos, ("Produto.Codigo", "Código"), ("Produto.Nome", "Produto"), ("Qtde", "Qtde")));
        }

        private void show(XtraReport report)
        {
            // The pages are generated before the report is assigned, so the preview opens with
            // content.
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }
    }
}
