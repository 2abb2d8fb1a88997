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
    public partial class VendaClienteRelatorioUIResult : ThemedWindow
    {
        public VendaClienteRelatorioUIResult(ParameterReportBase parameter)
        {
            InitializeComponent();
            var report = MakeFactory(parameter);
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }

        private XtraReport MakeFactory(ParameterReportBase parameter)
        {
            if (parameter is Entity.Parameters.Reports.Comercial.RelVendaPorClienteAbcParameter p0) return lista("Vendas por cliente (ABC)", BLL.Reports.RelVendaPorClienteAbcBLL.listVendaPorClienteABC(p0));
            throw new Util.Exceptions.ExceptionFP("Modelo do relatório não encontrado.");
        }

        private static XtraReport lista(string titulo, IList dados) => new RelatorioListaSource(titulo, dados);
    }
}
