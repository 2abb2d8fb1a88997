/*
 * Maps a commission or seller-sales report parameter to a list report and shows it in the window's
 * preview. The constructor takes the report from MakeFactory, generates its pages and only then
 * hands it to DocumentPreview. MakeFactory tests the parameter's runtime type in order, fetches
 * the rows from the matching BLL query and wraps them through lista. Any type it does not know
 * ends in ExceptionFP, which fails the constructor, so no window is created.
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
    public partial class ComissaoRelatorioUIResult : ThemedWindow
    {
        public ComissaoRelatorioUIResult(ParameterReportBase parameter)
        {
            InitializeComponent();
            var report = MakeFactory(parameter);
            // Pages are generated here, before the preview is given the report.
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }

        private XtraReport MakeFactory(ParameterReportBase parameter)
        {
            // The first matching type returns, so the order matters only if one parameter type
            // derives from another. Every branch passes all of its rows to lista without a field
            // list.
            if (parameter is Entity.Parameters.Reports.Comercial.RelComissaoPorProdutoParameter p0) return lista("Comissões por produto", BLL.Reports.RelComissoesPorProdutoBLL.list(p0));
            if (parameter is Entity.Parameters.Reports.Comercial.RelComissaoRecebivelNaoEfetivadoParameter p1) return lista("Comissões por recebíveis", BLL.Reports.RelComissoesPorRecebiveisEfetivadoBLL.list(p1));
            if (parameter is Entity.Parameters.Reports.Comercial.RelComissaoPorVendaParameter p2) return lista("Comissões por venda", BLL.Reports.RelComissoesPorVendaBLL.list(p2));
            if (parameter is Entity.Parameters.Reports.Comercial.RelComissaoClienteParameter p3) return lista("Comissões por cliente", BLL.Reports.RelComissoesPorClienteBLL.list(p3));
            if (parameter is Entity.Parameters.Reports.Comercial.RelComissaoClienteComissionadoParameter p4) return lista("Comissões por cliente comissionado", BLL.Reports.RelComissoesClienteComissionadoBLL.list(p4));
            if (parameter is Entity.Parameters.Reports.Comercial.RelComissaoResumoPorVendedorParameter p5) return lista("Comissões - resumo por vendedor", BLL.Reports.RelComissaoResumoPorVendedorBLL.list(p5));
            if (parameter is Entity.Parameters.Reports.Comercial.RelComissaoResumidoParameter p6) return lista("Comissões - resumido", BLL.Reports.RelComissoesBLL.listResumido(p6));
            if (parameter is Entity.Parameters.Reports.Comercial.RelVendaPorVendedorAbcParameter p7) return lista("Vendedor ABC", BLL.Reports.RelVendaPorVendedorAbcBLL.list(p7));
            if (parameter is Entity.Parameter.RelatorioParameter.ComercialParameter.ComissaoParameter.RelComissaoVendaDiariaPorVendedorParameter p8) return lista("Vendas diárias por vendedor", BLL.Reports.RelComissoesVendaDiariaPorVendedorBLL.list(p8));
            // Also reached for a null parameter, because an is-pattern never matches null.
            throw new Util.Exceptions.ExceptionFP("Modelo do relatório não encontrado.");
        }

        /// <summary>
        /// No field names are passed, so RelatorioListaSource takes its columns from the public
        /// properties of the list's generic element type.
        /// </summary>
        private static XtraReport lista(string titulo, IList dados) => new RelatorioListaSource(titulo, dados);
    }
}
