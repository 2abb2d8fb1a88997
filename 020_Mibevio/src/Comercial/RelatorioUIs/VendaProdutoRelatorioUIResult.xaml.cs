using System.Collections;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity.Parameters.Reports;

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
            if (parameter is Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter.ConsumoPorMesaComandaRelatorioParameter p0) return lista("Consumo por mesa/comanda", BLL.Reports.ComercialRelatorioBLL.VendaPorProdutoRelatorioBLL.ConsumoPorMesaComandaRelatorioBLL.list(p0));
            if (parameter is Entity.Parameters.Reports.Comercial.RelVendaProdutoParameter p1) return lista("Vendas por produto", BLL.Reports.RelVendasBLL.list(p1));
            if (parameter is Entity.Parameters.Reports.Comercial.RelVendasTicketMedioParameter p2) return lista("Ticket médio", BLL.Reports.RelTicketMedioBLL.listTicketMedio(p2));
            if (parameter is Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorPeriodoParameter.VendaPorPeriodoRelatorioParameter p3) return lista("Vendas por período", BLL.Reports.ComercialRelatorioBLL.VendaPorPeriodoRelatorioBLL.VendaPorPeriodoRelatorioBLL.fillList(p3));
            if (parameter is Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter.VendaProdutoCombinadoParameter p4) return lista("Produtos combinados", BLL.Reports.ComercialRelatorioBLL.VendaPorProdutoRelatorioBLL.VendaProdutoCombinadoRelatorioBLL.listCombinadosComKit(p4));
            throw new Util.Exceptions.ExceptionFP("Modelo do relatório não encontrado.");
        }

        private static XtraReport lista(string titulo, IList dados) => new RelatorioListaSource(titulo, dados);
    }
}
