using Entity.Parameters.Reports.Financeiro;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;

namespace MibeVio.Financeiro.Relatorios.ContaBancariaUIs
{
    /// <summary>
    /// Preview of the report the parameter describes: the rows the BLL lists for it.
    /// </summary>
    public partial class RelMovContaBancariaResult : ThemedWindow
    {
        public RelMovContaBancariaResult(RelMovContaBancariaParameter parameter)
        {
            InitializeComponent();
            XtraReport report = new XtraReport
            {
                DisplayName = Title,
                DataSource = BLL.RelMovContaBancariaBLL.list(parameter)
            };
            // The document is generated before the preview gets the report, as in the other
            // report windows.
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }
    }
}
