/*
 * Opens a preview of one stock report, built through one of three constructors. The first takes a
 * report parameter and routes it through MakeFactory. The second lists a purchase order's items,
 * and the third lists a stock count priced by one table. Every path builds an
 * EstoqueListaRelatorioSource over a BLL list, and show renders it before the preview receives it.
 * The inventory reports share six base columns and append their own, and the count reports share
 * one layout whose last column multiplies the counted quantity by the price.
 */
using System;
using System.Collections;
using System.Linq;
using BLL;
using BLL.Reports;
using BLL.Reports.EstoqueRelatorioBLL.ProdutoRelatorioBLL;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity;
using Entity.Parameter.RelatorioParameter.EstoqueParameter.ProdutoParameter;
using Entity.Parameters.Reports;
using Entity.Parameters.Reports.Estoque;
using Util.Exceptions;

namespace MibeVio.Estoque.Relatorios.EstoqueUIs
{
    /// <summary>
    /// The preview of the stock reports: each parameter type maps to the list its BLL returns,
    /// shown in the plain stock report layout.
    /// </summary>
    public partial class EstoqueRelUIResult : ThemedWindow
    {
        /// <summary>
        /// An unknown parameter type throws from MakeFactory, so no window is created.
        /// </summary>
        public EstoqueRelUIResult(ParameterReportBase parameter)
        {
            InitializeComponent();
            show(MakeFactory(parameter));
        }

        /// <summary>
        /// The items of a purchase order; with distribuicao the title says it is the distribution
        /// among the branches.
        /// </summary>
        public EstoqueRelUIResult(Movimento movimento, bool distribuicao)
        {
            InitializeComponent();
            // Both titles share one item layout, and Guid.Empty is passed as the price table
            // because this constructor has none to give.
            show(itensMovimento((distribuicao ? "Distribuição do pedido " : "Pedido ") + movimento.Sequencia, movimento, Guid.Empty));
        }

        /// <summary>
        /// A stock count with the prices of the chosen table (RelEntradasBLL.getContagem).
        /// </summary>
        public EstoqueRelUIResult(Movimento movimento, TabelaPreco tabelaPreco)
        {
            InitializeComponent();
            // The count rows come with the chosen table's prices, which the Valor and Total
            // columns read.
            show(contagem("Contagem de estoque " + movimento.Sequencia, RelEntradasBLL.getContagem(movimento, tabelaPreco)));
        }

        /// <summary>
        /// Shared by the three constructors: render first, then hand the finished document to the
        /// preview.
        /// </summary>
        private void show(XtraReport report)
        {
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }

        /// <summary>
        /// The rows come from the listing meant for counts, filtered by the order's Ide and the
        /// given table key.
        /// </summary>
        private static XtraReport itensMovimento(string titulo, Movimento movimento, Guid tabelaPreco) =>
            new EstoqueListaRelatorioSource(titulo, Movimento_ProdutoBLL.listByMovimentoForContagem(movimento.Ide, tabelaPreco),
                ("Produto__Codigo", "Código"), ("Produto.Nome", "Produto"), ("Qtde", "Qtde"), ("Valor_Unit", "Valor unitário"), ("Valor_Total", "Valor total"));

        /// <summary>
        /// The Total column is passed in brackets, so it is used as an expression as it stands: a
        /// row counted as 3 at a price of 2.50 prints 7.50. The other columns are plain fields.
        /// </summary>
        private static XtraReport contagem(string titulo, IEnumerable linhas) =>
            new EstoqueListaRelatorioSource(titulo, linhas, ("Produto.Codigo", "Código"), ("Produto.Nome", "Produto"), ("Estoque_Atual", "Estoque"), ("Movimento_Produto.Contagem_Digitado", "Contado"), ("Produto_Preco.Preco", "Valor"), ("[Movimento_Produto.Contagem_Digitado] * [Produto_Preco.Preco]", "Total"));

        /// <summary>
        /// The six base columns come first and any extra ones follow in the order given. The
        /// two-table inventory adds Preço 2 and Total 2, giving eight columns, and the plain
        /// inventory has six.
        /// </summary>
        private static XtraReport inventario(string titulo, RelEstoqueParameter parameter, params (string campo, string cabecalho)[] colunas) =>
            new EstoqueListaRelatorioSource(titulo, RelRegistroInventarioBLL.list(parameter),
                new[] { ("Produto.Codigo", "Código"), ("Produto.Nome", "Produto"), ("Produto.NCM", "NCM"), ("Qtde", "Estoque"), ("Preco", "Preço"), ("Total", "Total") }.Concat(colunas).ToArray());

        /// <summary>
        /// Each parameter type maps to one report; any other type throws, so the window never
        /// opens with no report.
        /// </summary>
        private static XtraReport MakeFactory(ParameterReportBase parameter)
        {
            // Tests run in order and the first match wins. The two specific inventory types are
            // checked before the plain one, and all three are cast to RelEstoqueParameter for the
            // shared inventory helper.
            if (parameter is RelEstoqueInventarioDuasTabelasParameter) return inventario("Inventário em duas tabelas", (RelEstoqueParameter)parameter, ("Preco2", "Preço 2"), ("Total2", "Total 2"));
            else if (parameter is RelEstoqueInventarioPorFilialParameter) return inventario("Inventário por filial", (RelEstoqueParameter)parameter, ("Filial.Codigo", "Filial"), ("Filial.Nome", "Nome da filial"));
            else if (parameter is RelEstoqueInventarioParameter) return inventario("Inventário", (RelEstoqueParameter)parameter);
            else if (parameter is RelEstoqueProdutoVencerParameter p6)
                return new EstoqueListaRelatorioSource("Produtos a vencer", RelEstoqueProdutoVencerBLL.list(p6), ("Produto.Codigo", "Código"), ("Produto.Nome", "Produto"), ("ProdutoValidade.Validade", "Validade"), ("Estoque", "Estoque"));
            else if (parameter is RelEstoqueProdutoComprarParameter p1)
                return new EstoqueListaRelatorioSource("Produtos a comprar", RelProdutosComprarBLL.list(p1), ("Produto.Codigo", "Código"), ("Produto.Nome", "Produto"));
            else if (parameter is RelModeloP7Parameter p2)
                return new EstoqueListaRelatorioSource("Modelo P7", RelModeloP7BLL.list(p2), ("Produto.Codigo", "Código"), ("Produto.Nome", "Produto"), ("NCM", "NCM"), ("Qtde", "Qtde"), ("ValorUnitario", "Valor unitário"), ("ValorTotal", "Valor total"));
            else if (parameter is RelEstoqueNcmInvalidoParameter p3)
                return new EstoqueListaRelatorioSource("Produtos com NCM inválido", ProdutoBLL.listByNcmInvalido(p3), ("Codigo", "Código"), ("Nome", "Produto"), ("NCM", "NCM"));
            else if (parameter is InventarioProdutoPorMultiplasFiliaisParameter p4)
                return new EstoqueListaRelatorioSource("Inventário por múltiplas filiais", InventarioProdutoPorMultiplasFiliaisBLL.list(p4), ("Produto.Codigo", "Código"), ("Produto.Nome", "Produto"), ("Filial", "Filial"), ("QtdeEstoque", "Qtde"));
            else if (parameter is EstoqueContagemRelatorioParameters p5)
                return contagem("Diferenças da contagem " + p5.mov.Sequencia, RelEntradasBLL.getContagemComDiferenca(p5.mov, p5.tabelaPreco, p5.tipoDiferencaContagem));
            else throw new ExceptionFP("Modelo do relatório não encontrado.");
        }
    }
}
