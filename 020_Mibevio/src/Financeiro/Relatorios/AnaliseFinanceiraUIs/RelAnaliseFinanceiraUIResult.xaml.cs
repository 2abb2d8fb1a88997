/*
 * This result window turns a report parameter into a DevExpress XtraReport and shows it in
 * DocumentPreview. MakeFactory picks the report class from the parameter's runtime type.
 * CreateDocument then generates the pages before the report becomes the preview's source. An
 * unrecognised parameter type throws ExceptionFP from the constructor, so no report is shown.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Printing;
using DevExpress.XtraReports.UI;
using Entity.Parameters.Reports;
using Util.Exceptions;
using Entity;
using Entity.Parameters.Reports.Financeiro;
using DevExpress.XtraPrinting;


namespace MibeVio.Financeiro.Relatorios.AnaliseFinanceiraUIs
{
    public partial class RelAnaliseFinanceiraUIResult : DevExpress.Xpf.Core.ThemedWindow
    {
        public XtraReport report;
        public RelAnaliseFinanceiraUIResult(ParameterReportBase parameter)
        {
            InitializeComponent();            
            XtraReport report = MakeFactory(parameter);
            // The pages are generated here so the preview has content as soon as the report is
            // assigned.
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;            
        }

        #region Crud

        private XtraReport MakeFactory(ParameterReportBase parameter)
        {
            // The checks run in order and the first matching type wins, so a parameter class
            // derived from an earlier one gets the earlier report.
            if (parameter is DreRelatorioParameter) return new DreRelatorioSource(parameter as DreRelatorioParameter);
            else if (parameter is RelAnaliseFinanceiraCaixaEfetivadoDetalhadoParameter) return new RelFluxoCaixaEfetivadoDetalhadoSource(parameter as RelAnaliseFinanceiraCaixaEfetivadoDetalhadoParameter);
            else if (parameter is RelAnaliseFinanceiraCaixaAbertoDetalhadoParameter) return new RelFluxoCaixaAbertoDetalhadoSource(parameter as RelAnaliseFinanceiraCaixaAbertoDetalhadoParameter);
            else if (parameter is RelAnaliseFinanceiraFluxoCaixaEfetivadoResumidoParameter) return new RelFluxoCaixaEfetivadoResumidoSource(parameter as RelAnaliseFinanceiraFluxoCaixaEfetivadoResumidoParameter);
            else if (parameter is RelAnaliseFinanceiraFluxoCaixaAbertoResumidoParameter) return new RelFluxoCaixaAbertoResumidoSource(parameter as RelAnaliseFinanceiraFluxoCaixaAbertoResumidoParameter);
            else if (parameter is RelAnaliseFinanceiraComissoesEfetivadosParameter) return new RelAnaliseFinanceiraComissoesEfetivadosSource(parameter as RelAnaliseFinanceiraComissoesEfetivadosParameter);
            else throw new ExceptionFP("Modelo do relatório não encontrado.");
        }

        #endregion
    }
}
