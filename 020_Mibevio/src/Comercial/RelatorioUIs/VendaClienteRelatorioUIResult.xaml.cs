/*
 * Picks a per-customer sales report by the parameter's runtime type, runs its BLL query and
 * previews the rows. The constructor builds the report first, then generates the document and
 * hands it to DocumentPreview. Any parameter type no branch matches, null included, throws
 * ExceptionFP before the window appears.
 */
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
            // The checks run in order, and the first match returns.
            if (parameter is Entity.Parameters.Reports.Comercial.RelVendaPorClienteAbcParameter p0) return lista("Vendas por cliente (ABC)", BLL.Reports.RelVendaPorClienteAbcBLL.listVendaPorClienteABC(p0));
            if (parameter is Entity.Parameters.Reports.Comercial.VendaPorClienteRelatorioParameter p1) return lista("Vendas por cliente", BLL.Reports.VendaPorClienteRelatorioBLL.list(p1));
            if (parameter is Entity.Parameters.Reports.Comercial.RelVendaPorClienteProdutoParameter p2) return lista("Vendas por cliente e produto", BLL.Reports.RelVendaPorClienteProdutoMovimentoBLL.listPorProduto(p2));
            if (parameter is Entity.Parameters.Reports.Comercial.RelVendaPorClienteMovimentoParameter p3) return lista("Vendas por cliente e movimento", BLL.Reports.RelVendaPorClienteProdutoMovimentoBLL.listPorMovimento(p3));
            // Only this branch fixes its columns and their order. Each header is the field text
            // itself, for example Cliente__Codigo, and the dotted MovimentoNFe paths read fields
            // of a nested object.
            if (parameter is Entity.Parameters.Reports.Comercial.RelClientesPorNFParameter p4) return new RelatorioListaSource("NF por clientes", BLL.Reports.RelNfPorClientesBLL.list(p4), "Cliente__Codigo", "Cliente__Nome", "Movimento__Data", "Movimento__Sequencia", "MovimentoNFe.Numero_Nota", "MovimentoNFe.Serie", "Movimento__Total");
            throw new Util.Exceptions.ExceptionFP("Modelo do relatório não encontrado.");
        }

        /// <summary>
        /// Columns are derived from the rows' element type when no fields are named.
        /// </summary>
        private static XtraReport lista(string titulo, IList dados) => new RelatorioListaSource(titulo, dados);
    }
}
