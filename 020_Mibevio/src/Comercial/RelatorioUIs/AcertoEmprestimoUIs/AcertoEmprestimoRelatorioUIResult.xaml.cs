using System.Collections;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity.Parameters.Reports;
using MibeVio.Comercial.RelatorioUIs;

namespace MibeVio.Comercial.RelatorioUIs.AcertoEmprestimoUIs
{
    /// <summary>
    /// Shows the report of the parameter the report screen filled in; a parameter whose report this
    /// window does not build is refused.
    /// </summary>
    public partial class AcertoEmprestimoRelatorioUIResult : ThemedWindow
    {
        public AcertoEmprestimoRelatorioUIResult(ParameterReportBase parameter)
        {
            InitializeComponent();
            var report = MakeFactory(parameter);
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }

        /// <summary>
        /// The summary of one loan: its items and their settlements.
        /// </summary>
        public AcertoEmprestimoRelatorioUIResult(System.Guid ideMovimentoEmprestimo)
        {
            InitializeComponent();
            var emprestimo = BLL.MovimentoEmprestimoBLL.get(ideMovimentoEmprestimo);
            var report = lista("Resumo do empréstimo", new System.Collections.Generic.List<Entity.MovimentoEmprestimo> { emprestimo });
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }

        private XtraReport MakeFactory(ParameterReportBase parameter)
        {
            if (parameter is Entity.Parameters.Reports.Comercial.EmprestimoParameterMedicao p0) return lista("Medições de empréstimo", BLL.Reports.EmprestimoMedicaoRelatorioBLL.list(p0));
            throw new Util.Exceptions.ExceptionFP("Modelo do relatório não encontrado.");
        }

        private static XtraReport lista(string titulo, IList dados) => new RelatorioListaSource(titulo, dados);
    }
}
