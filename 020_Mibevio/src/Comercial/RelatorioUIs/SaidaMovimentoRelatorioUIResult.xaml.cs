/*
 * Maps a movement report parameter to a list report and shows it in the preview. The constructor
 * builds through MakeFactory, then calls CreateDocument and sets DocumentSource. An unknown or
 * null parameter type throws ExceptionFP out of the constructor.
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
    public partial class SaidaMovimentoRelatorioUIResult : ThemedWindow
    {
        public SaidaMovimentoRelatorioUIResult(ParameterReportBase parameter)
        {
            InitializeComponent();
            var report = MakeFactory(parameter);
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }

        private XtraReport MakeFactory(ParameterReportBase parameter)
        {
            if (parameter is Entity.Parameters.Reports.Comercial.RelMovimentoPorProdutoParameter p0) return lista("Movimentos por produto", BLL.Reports.RelMovimentosPorProdutoBLL.listMovimentos(p0));
            // Only this branch fixes its columns and their order. Vendedor.Nome reaches into the
            // seller object, and each header is the field text itself.
            if (parameter is Entity.Parameters.Reports.Comercial.RelMovimentoPorMovimentoParameter p1) return new RelatorioListaSource("Movimentos agrupados por movimento", BLL.Reports.RelMovimentosBLL.listMovimentosProdutosFinanceiro(p1), "Data", "Sequencia", "Vendedor.Nome", "getQtde_Itens", "Total_Final");
            if (parameter is Entity.Parameters.Reports.Comercial.RelMovimentoPorProdutoResumidoParameter p2) return lista("Movimentos por produto resumido", BLL.Reports.RelMovimentosPorProdutoResumidoBLL.listMovimentoPorProdutoResumido(p2));
            throw new Util.Exceptions.ExceptionFP("Modelo do relatório não encontrado.");
        }

        /// <summary>
        /// Without field names, the columns are the printable properties of the rows' generic
        /// element type.
        /// </summary>
        private static XtraReport lista(string titulo, IList dados) => new RelatorioListaSource(titulo, dados);
    }
}
