/*
 * Chooses a profitability report by the parameter's runtime type, runs its BLL query and previews
 * the rows as a list report. The constructor builds through MakeFactory, calls CreateDocument and
 * then sets DocumentSource. If no branch matches, ExceptionFP leaves the constructor and the
 * window never exists.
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
    public partial class LucratividadeRelatorioUIResult : ThemedWindow
    {
        public LucratividadeRelatorioUIResult(ParameterReportBase parameter)
        {
            InitializeComponent();
            var report = MakeFactory(parameter);
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }

        private XtraReport MakeFactory(ParameterReportBase parameter)
        {
            // Every branch goes through lista. The detailed and grouped product reports share
            // RelLucratividadePorProdutoBLL but call different list methods, and the detailed and
            // summarized sale reports share RelLucratividadePorVendaBLL the same way.
            if (parameter is Entity.Parameters.Reports.Financeiro.RelLucratividadeAgrupadaParameter p0) return lista("Lucratividade agrupada", BLL.Reports.RelLucratividadeBLL.listLucratividadeAgrupada(p0));
            if (parameter is Entity.Parameters.Reports.Financeiro.RelLucratividadePorProdutoParameter p1) return lista("Lucratividade por produto - detalhado", BLL.Reports.RelLucratividadePorProdutoBLL.listLucratividadePorProduto(p1));
            if (parameter is Entity.Parameters.Reports.Financeiro.RelLucratividadePorProdutoAgrupadoParameter p2) return lista("Lucratividade por produto - agrupado", BLL.Reports.RelLucratividadePorProdutoBLL.listLucratividadePorProdutoAgrupado(p2));
            if (parameter is Entity.Parameters.Reports.Financeiro.RelRankingLucratividadeParameter p3) return lista("Ranking de lucratividade", BLL.Reports.RelRankingLucratividadeBLL.list(p3));
            if (parameter is Entity.Parameters.Reports.Financeiro.RelLucratividadePorVendaDetalhadoParameter p4) return lista("Lucratividade por venda - detalhado", BLL.Reports.RelLucratividadePorVendaBLL.list(p4));
            if (parameter is Entity.Parameters.Reports.Financeiro.RelLucratividadePorVendaResumidoParameter p5) return lista("Lucratividade por venda - resumido", BLL.Reports.RelLucratividadePorVendaBLL.listResumido(p5));
            // Also the outcome for a null parameter, because is-patterns never match null.
            throw new Util.Exceptions.ExceptionFP("Modelo do relatório não encontrado.");
        }

        /// <summary>
        /// No field list is given, so the columns are the printable properties of the rows' element
        /// type.
        /// </summary>
        private static XtraReport lista(string titulo, IList dados) => new RelatorioListaSource(titulo, dados);
    }
}
