/*
 * Renders one of two product reports, chosen by the parameter's runtime type, in the document
 * preview. One is a catalog listing product, table and price. The other lists products with their
 * NCM, CEST and the tax data of each operation and state. An unknown type throws ExceptionFP out
 * of the constructor, so the window is not created.
 */
using BLL.Reports.EstoqueRelatorioBLL.ProdutoRelatorioBLL;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity.Parameter.RelatorioParameter.EstoqueParameter.ProdutoParameter;
using Util.Exceptions;

namespace MibeVio.Estoque.Relatorios.ProdutoUIs
{
    /// <summary>
    /// The preview of the product reports.
    /// </summary>
    public partial class ProdutoRelUIResult : ThemedWindow
    {
        public ProdutoRelUIResult(ProdutoRelatorioBaseParameter parameter)
        {
            InitializeComponent();
            XtraReport report = MakeFactory(parameter);
            report.CreateDocument();
            // The document is built before it is shown, so the preview opens already filled.
            DocumentPreview.DocumentSource = report;
        }

        /// <summary>
        /// Field paths with several dots, such as ClasseImpostoOperacao.Operacao.Nome, follow
        /// objects nested in each row.
        /// </summary>
        private static XtraReport MakeFactory(ProdutoRelatorioBaseParameter parameter)
        {
            if (parameter is CatalogoProdutoRelatorioParameter p1)
                return new EstoqueListaRelatorioSource("Catálogo de produtos", CatalogoProdutoRelatorioBLL.list(p1),
                    ("Produto.Codigo", "Código"), ("Produto.Nome", "Produto"), ("TabelaPreco.Nome", "Tabela"), ("ProdutoPreco.Preco", "Preço"));
            else if (parameter is ProdutoClasseImpostoRelatorioParameter p2)
                return new EstoqueListaRelatorioSource("Produtos por classe de imposto", ProdutoClasseImpostoRelatorioBLL.list(p2),
                    ("Produto.Codigo", "Código"), ("Produto.Nome", "Produto"), ("Ncm.Codigo", "NCM"), ("Cest.Codigo", "CEST"), ("ClasseImpostoOperacao.Operacao.Nome", "Operação"),
                    ("ClasseImpostoOperacao.Cfop.Codigo", "CFOP"), ("ClasseImpostoOperacao.IcmsCst", "CST ICMS"), ("ClasseImpostoOperacao.IcmsPerc", "ICMS %"), ("ClasseImpostoOperacaoUf.Uf", "UF"));
            else throw new ExceptionFP("Modelo do relatório não encontrado.");
        }
    }
}
