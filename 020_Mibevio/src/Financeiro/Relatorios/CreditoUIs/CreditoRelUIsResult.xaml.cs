/*
 * Shows a preview of a credit report. The constructor picks a DevExpress report from the
 * parameter's runtime type, builds its document and binds it to the preview control. Statement and
 * balance parameters each map to their own report class. Any other type throws, so the window is
 * never shown.
 */
using Entity.Parameters.Reports;
using Entity.Parameters.Reports.Financeiro;
using Util.Exceptions;
using System.Windows;
using Util.Extensions;

namespace MibeVio.Financeiro.Relatorios.CreditoUIs
{
    public partial class CreditoRelUIResult
    {
        public CreditoRelUIResult(ParameterReportBase parameter)
        {
            InitializeComponent();
            DevExpress.XtraReports.UI.XtraReport report = MakeFactory(parameter);
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }
        private DevExpress.XtraReports.UI.XtraReport MakeFactory(ParameterReportBase parameter)
        {
            if (parameter is RelCreditoExtratoParameter) return new RelCreditoExtratoSource(parameter as RelCreditoExtratoParameter);
            else if (parameter is RelCreditoSaldoAtualParameter) return new RelCreditoSaldoAtualSource(parameter as RelCreditoSaldoAtualParameter);
            else throw new ExceptionFP("Modelo do relatório não encontrado.");
        }
    }
}
