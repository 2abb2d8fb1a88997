/*
 * Builds the entry report that matches the parameter's runtime type, renders it and shows it in
 * the document preview. The type tests run in order and the first match wins. The summarised
 * report reads only entry and supplier fields, the detailed one also reads item fields, and the
 * purchase performance one compares bought, sold and stocked quantities per product. An unknown
 * parameter type throws ExceptionFP out of the constructor, so the window is never created.
 */
using BLL.Reports;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity.Parameters.Reports;
using Entity.Parameters.Reports.Estoque;
using Util.Exceptions;

namespace MibeVio.Estoque.Relatorios.EntradasUIs
{
    /// <summary>
    /// The preview of the entry reports: the summarised one lists RelEntradasBLL.listResumido,
    /// the detailed one RelEntradasBLL.list, the purchase performance one
    /// RelEntradasBLL.listDesempenhoDeCompras.
    /// </summary>
    public partial class RelEntradaUIResult : ThemedWindow
    {
        public RelEntradaUIResult(ParameterReportBase parameter)
        {
            InitializeComponent();
            // Throws for an unknown parameter type before anything is shown.
            XtraReport report = MakeFactory(parameter);
            // Builds the pages from the BLL rows; it must run before the report is handed to the
            // preview.
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }

        /// <summary>
        /// Each branch pairs one BLL list with its column layout; the tuples name the row field
        /// first and the column header second.
        /// </summary>
        private static XtraReport MakeFactory(ParameterReportBase parameter)
        {
            // The summarised parameter is tested first, so it is matched before the detailed one.
            if (parameter is RelEntradaResumidoParameter p1)
                return new EstoqueListaRelatorioSource("Entradas resumido", RelEntradasBLL.listResumido(p1),
                    ("Movimento.Sequencia", "Entrada"), ("Movimento.Nota_Entrada", "Nota"), ("Fornecedor.Nome", "Fornecedor"), ("Movimento.Nota_Entrada_Emissao", "Emissão"), ("Movimento.Total_Final", "Total"));
            else if (parameter is RelEntradaParameter p2)
                return new EstoqueListaRelatorioSource("Entradas", RelEntradasBLL.list(p2),
                    ("Data", "Data"), ("Movimento.Sequencia", "Entrada"), ("Produto.Codigo", "Código"), ("Produto.Nome", "Produto"), ("Movimento_Produto.Qtde", "Qtde"), ("Movimento_Produto.Valor_Unit", "Valor de compra"), ("Movimento_Produto.Valor_Final", "Total"));
            else if (parameter is RelDesempenhoDeComprasParameter p3)
                return new EstoqueListaRelatorioSource("Desempenho de compras", RelEntradasBLL.listDesempenhoDeCompras(p3),
                    ("Produto.Codigo", "Código"), ("Produto.Nome", "Produto"), ("QtdeCompra", "Qtde compra"), ("TotalCusto", "Total de custo"), ("QtdeVenda", "Qtde venda"),
                    ("TotalVenda", "Total de venda"), ("QtdeEstoque", "Qtde estoque"), ("Lucro", "Lucro"));
            else throw new ExceptionFP("Modelo do relatório não encontrado.");
        }
    }
}
