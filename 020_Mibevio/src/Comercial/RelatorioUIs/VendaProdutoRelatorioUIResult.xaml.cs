/*
 * Maps any of 24 product, payment, discount and period sales report parameters to its report and
 * shows it in the preview. The constructor builds through MakeFactory, generates the pages and
 * then sets DocumentSource. Most branches pass BLL rows to lista for automatic columns. A few name
 * their own columns, and one returns a dedicated report type. An unknown or null parameter throws
 * ExceptionFP out of the constructor.
 */
using System.Collections;
using System.Linq;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity.Parameters.Reports;
using Entity.Parameters.Reports.Comercial;

namespace MibeVio.Comercial.RelatorioUIs
{
    /// <summary>
    /// Shows the report of the parameter the report screen filled in; a parameter whose report this
    /// window does not build is refused.
    /// </summary>
    public partial class VendaProdutoRelatorioUIResult : ThemedWindow
    {
        public VendaProdutoRelatorioUIResult(ParameterReportBase parameter)
        {
            InitializeComponent();
            var report = MakeFactory(parameter);
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }

        private XtraReport MakeFactory(ParameterReportBase parameter)
        {
            // The type tests run in order, and the first match returns.
            if (parameter is Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter.ConsumoPorMesaComandaRelatorioParameter p0) return lista("Consumo por mesa/comanda", BLL.Reports.ComercialRelatorioBLL.VendaPorProdutoRelatorioBLL.ConsumoPorMesaComandaRelatorioBLL.list(p0));
            if (parameter is Entity.Parameters.Reports.Comercial.RelVendaProdutoParameter p1) return lista("Vendas por produto", BLL.Reports.RelVendasBLL.list(p1));
            if (parameter is Entity.Parameters.Reports.Comercial.RelVendasTicketMedioParameter p2) return lista("Ticket médio", BLL.Reports.RelTicketMedioBLL.listTicketMedio(p2));
            if (parameter is Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorPeriodoParameter.VendaPorPeriodoRelatorioParameter p3) return lista("Vendas por período", BLL.Reports.ComercialRelatorioBLL.VendaPorPeriodoRelatorioBLL.VendaPorPeriodoRelatorioBLL.fillList(p3));
            if (parameter is Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter.VendaProdutoCombinadoParameter p4) return lista("Produtos combinados", BLL.Reports.ComercialRelatorioBLL.VendaPorProdutoRelatorioBLL.VendaProdutoCombinadoRelatorioBLL.listCombinadosComKit(p4));
            if (parameter is RelVendasRomaneioParameter p5) return lista("Romaneio de compra", BLL.Reports.RelVendasRomaneioCompraBLL.list(p5));
            // Each cash-register group carries its own daily totals. SelectMany flattens all
            // groups into one list of day rows, and Caixa.Nome as the first column tells the rows
            // of different registers apart.
            if (parameter is RelVendaPorRecebimentoAgrupadoParameter p6) return new RelatorioListaSource("Vendas por tipo de recebimento agrupado", BLL.Reports.RelVendasPorRecebimentoBLL.listAgrupadoCaixa(p6).SelectMany(i => i.Total_Diario).ToList(), "Caixa.Nome", "Data", "getDinheiro", "Cheque", "Cartao", "CartaoDebito", "Parcelado", "Pix", "getOutros", "Total_Dia");
            // The one branch that returns its own report class built from the parameter instead of
            // a list wrapped here.
            if (parameter is RelVendasPorRecebimentoDiarioParameter p7) return new VendaProdutoRelatorioUISourcePorRecebimento(p7);
            if (parameter is RelTotalizadorVendaParameter p8) return lista("Totalizador de vendas", BLL.Reports.RelTotalizadorVendasBLL.list(p8));
            // The daily, monthly and per-product discount reports and the surcharge report below
            // all come from RelVendasPorDescontoBLL, each through a different method.
            if (parameter is RelVendasDiariasPorDescontoParameter p9) return lista("Vendas diárias com desconto", BLL.Reports.RelVendasPorDescontoBLL.listDiario(p9));
            if (parameter is RelVendasMensaisPorDescontoParameter p10) return lista("Vendas mensais com desconto", BLL.Reports.RelVendasPorDescontoBLL.listMensal(p10));
            if (parameter is RelVendasPorProdutoComDescontoParameter p11) return lista("Produtos com desconto", BLL.Reports.RelVendasPorDescontoBLL.listPorProduto(p11));
            if (parameter is RelVendasPorProdutoDiarioParameter p12) return lista("Produtos diários", BLL.Reports.RelVendasPorProdutoDiarioBLL.list(p12));
            if (parameter is RelVendasPorProdutoSemanalParameter p13) return lista("Produtos por dia da semana", BLL.Reports.RelVendasPorProdutoSemanalBLL.list(p13));
            if (parameter is RelVendasProdutosCanceladosParameter p14) return lista("Produtos cancelados", BLL.Reports.RelVendasProdutosCanceladosBLL.list(p14));
            if (parameter is RelVendaPorProdutoAbcParameter p15) return lista("Produtos ABC", BLL.Reports.RelVendaProdutoAbcBLL.list(p15));
            if (parameter is RelVendaPorClassificacaoParameter p16) return lista("Vendas por classificação", BLL.Reports.RelVendaPorClassificacaoBLL.list(p16));
            if (parameter is RelVendasPorFormaPagamentoParameter p17) return lista("Vendas por forma de pagamento", BLL.Reports.RelVendasPorFormaPagamentoBLL.list(p17));
            if (parameter is RelVendaDiaSemanaDetalhadoParameter p18) return lista("Vendas por dia da semana", BLL.Reports.RelVendasDiaSemanaBLL.list(p18));
            if (parameter is RelVendasPorProdutoComAcrescimoParameter p19) return lista("Produtos com acréscimo", BLL.Reports.RelVendasPorDescontoBLL.listPorProdutoComAcrescimo(p19));
            if (parameter is RelPromocaoScanntechParameter p20) return lista("Promoções Scanntech", BLL.Reports.RelPromocaoScanntechBLL.list(p20));
            if (parameter is VendaProdutoPorPlataformaRelatorioParameter p21) return lista("Vendas por plataforma", BLL.Reports.ComercialRelatorioBLL.VendaPorProdutoRelatorioBLL.VendaPorPlataformaRelatorioBLL.list(p21));
            // Columns are fixed and ordered here. The product code and name come through the
            // dotted Produto path, and each header is the field text.
            if (parameter is Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter.VendaTopProdutosRelatorioParameter p22) return new RelatorioListaSource("Top produtos", BLL.Reports.ComercialRelatorioBLL.VendaPorProdutoRelatorioBLL.VendaTopProdutosRelatorioBLL.list(p22), "Produto.Codigo", "Produto.Nome", "Quantidade", "PrecoUnit", "ValorTotal", "CustoUnit", "CustoTotal", "Lucro", "LucroPercentual", "PrecoAtual");
            if (parameter is Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter.VendaSituacaoTributariaRelatorioParameter p23) return lista("Vendas por situação tributária", BLL.Reports.ComercialRelatorioBLL.VendaPorProdutoRelatorioBLL.VendaSituacaoTributariaRelatorioBLL.list(p23));
            // Reached by every parameter type not tested above, null included.
            throw new Util.Exceptions.ExceptionFP("Modelo do relatório não encontrado.");
        }

        /// <summary>
        /// Without field names, the columns are the printable public properties of the list's
        /// generic element type.
        /// </summary>
        private static XtraReport lista(string titulo, IList dados) => new RelatorioListaSource(titulo, dados);
    }
}
