using Entity.Parameters.Reports.Financeiro;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;

namespace MibeVio.Financeiro.Relatorios.ContaPagarUIs
{
    /// <summary>
    /// Preview of the report the parameter describes: the rows the BLL lists for it.
    /// </summary>
    public partial class ContaPagarRelResult : ThemedWindow
    {
        public ContaPagarRelResult(RelContaParameter parameter)
        {
            InitializeComponent();
            XtraReport report = new XtraReport
            {
                DisplayName = Title,
                DataSource = BLL.RelContasPagarBLL.listContaRelatorio(parameter)
            };
            // The document is generated before the preview gets the report, as in the other
            // report windows.
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }
    }
}
