/*
 * Shows a report preview window: the constructor turns the incoming parameter into a concrete
 * DevExpress report through MakeFactory, generates its pages and hands the result to the
 * DocumentPreview control. The parameter's runtime type alone decides which report is built.
 */
using System.Windows;
using System.Windows.Controls;
using Entity.Parameters.Reports;
using Util.Exceptions;
using Entity.Parameters.Reports.Comercial;
using MibeVio.Comercial.RelatoriosUIs.DfeUIs;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Interação lógica para NFe_ReportUI_Result.xaml
    /// </summary>
    public partial class NFe_ReportUI_Result : DevExpress.Xpf.Core.ThemedWindow
    {
        public NFe_ReportUI_Result(ParameterReportBase parameter)
        {
            // Must run first, since it creates the XAML-declared DocumentPreview that the last
            // step assigns to.
            InitializeComponent();
            var report = MakeFactory(parameter);
            // Pages are generated here, before the report is handed to the preview.
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }

        /// <summary>
        /// Maps each supported parameter type to its report class, passing the parameter, cast to
        /// that type, into the report's constructor.
        /// </summary>
        private DevExpress.XtraReports.UI.XtraReport MakeFactory(ParameterReportBase parameter)
        {
            // Checks run top to bottom and the first match wins, so a parameter deriving from an
            // earlier-checked type gets that earlier report; null or any unlisted type falls
            // through to the exception.
            if (parameter is RelNfePorCfopParameter)
                return new NFe_CFOP_ReportUI_Source(parameter as RelNfePorCfopParameter);
            else if (parameter is RelNfeEmitidaParameter)
                return new NFeReportSource(parameter as RelNfeEmitidaParameter);
            else if (parameter is RelNfePorTipoRecebimentoParameter)
                return new MibeVio.Comercial.RelatorioUIs.RelVendasPorRecebimentoAgrupadoPorCaixaSource(parameter as RelNfePorTipoRecebimentoParameter);
            else if(parameter is RelNfeProdutoDiarioParameter)
                return new MibeVio.Comercial.RelatorioUIs.VendaProdutoRelatorioUISourcePorProdutoDiario(parameter as RelNfeProdutoDiarioParameter);
            else if(parameter is RelNfseParameter)
                return new NFSeReportSource(parameter as RelNfseParameter);
            else if(parameter is Entity.Parameter.RelatorioParameter.ComercialParameter.NfePorCstRelatorioParameter)
                return new MibeVio.Comercial.RelatoriosUIs.DfeUIs.NFePorCstUISource(parameter as Entity.Parameter.RelatorioParameter.ComercialParameter.NfePorCstRelatorioParameter);
            else if(parameter is Entity.Parameter.RelatorioParameter.ComercialParameter.DfeParameter.NfeEmitidaComTipoDePagamentoRelatorioParameter)
                return new MibeVio.Comercial.RelatorioUIs.DfeUIs.NfeEmitidaComTipoDePagamentoUISource(parameter as Entity.Parameter.RelatorioParameter.ComercialParameter.DfeParameter.NfeEmitidaComTipoDePagamentoRelatorioParameter);
            else
                throw new ExceptionFP("Modelo do relatório não encontrado.");
        }
    }
}
