/*
 * Turns a chart-group sales or tax report parameter into a list report and previews it.
 * MakeFactory picks the BLL query by the parameter's runtime type, lista wraps the rows in a
 * RelatorioListaSource with automatic columns, and the constructor generates the document before
 * giving it to DocumentPreview. A parameter type that no branch knows ends in ExceptionFP, thrown
 * out of the constructor.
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
    public partial class GraficoSaidaRelatorioUIResult : ThemedWindow
    {
        public GraficoSaidaRelatorioUIResult(ParameterReportBase parameter)
        {
            InitializeComponent();
            var report = MakeFactory(parameter);
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }

        private XtraReport MakeFactory(ParameterReportBase parameter)
        {
            // Each branch hands the BLL result to lista, so the rows print in the tabular list
            // layout.
            if (parameter is Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter.GraficoDiarioImpostoRelatorioParameter p0) return lista("Impostos por dia", BLL.Reports.ComercialRelatorioBLL.GraficoRelatorioBLL.GraficoDiarioImpostoRelatorioBLL.listMovimentos(p0));
            if (parameter is Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter.LucratividadeAgrupadaGraficoRelatorioParameter p1) return lista("Lucratividade agrupada", BLL.Reports.RelLucratividadeBLL.getLucratividadeAgrupadaGrafico(p1));
            if (parameter is Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter.VendaPorFuncionarioGraficoRelatorioParameter p2) return lista("Vendas por funcionário", BLL.Reports.ComercialRelatorioBLL.GraficoRelatorioBLL.VendaPorFuncionarioGraficoRelatorioBLL.getVendasPorFuncionario(p2));
            if (parameter is Entity.Parameters.Reports.Comercial.VendaPorHoraRelatorioParameter p3) return lista("Vendas por hora", BLL.Reports.ComercialRelatorioBLL.GraficoRelatorioBLL.VendaPorHoraRelatorioBLL.list(p3));
            if (parameter is Entity.Parameters.Reports.Comercial.VendaPorDiaSemanaRelatorioParameter p4) return lista("Vendas por dia da semana resumido", BLL.Reports.ComercialRelatorioBLL.GraficoRelatorioBLL.VendaPorDiaSemanaRelatorioBLL.list(p4));
            if (parameter is Entity.Parameters.Reports.Comercial.RelVendasPorRecebimentoDiarioParameter p5) return lista("Vendas por tipo de recebimento", BLL.Reports.RelVendasPorRecebimentoBLL.list(p5));
            // Also reached when the parameter is null, since none of the is-patterns above matches
            // null.
            throw new Util.Exceptions.ExceptionFP("Modelo do relatório não encontrado.");
        }

        /// <summary>
        /// Columns come from the public properties of the list's generic element type. A
        /// non-generic list falls back to typeof(object) and so gets no property columns.
        /// </summary>
        private static XtraReport lista(string titulo, IList dados) => new RelatorioListaSource(titulo, dados);
    }
}
