/*
 * Shows a balance chart report in a themed window: the constructor picks a report class from the
 * runtime type of the parameter, builds that report's document, then hands it to the preview
 * control.
 */
using Entity.Parameters.Reports;
using DevExpress.Xpf.Printing;
using Entity.Parameter.RelatorioParameter.Financeiro.GraficoRelatorioParameter;
using DevExpress.XtraReports.UI;
using Util.Exceptions;

namespace MibeVio.Financeiro.Relatorios.GraficosUIs
{
    public partial class GraficoBalancoUIResult : DevExpress.Xpf.Core.ThemedWindow
    {

        #region CONSTRUTOR E CODIGOS

        public GraficoBalancoUIResult( ParameterReportBase parameter)
        {
            this.InitializeComponent();

            XtraReport Report = this.MakeFactory(parameter);

            // Builds the report pages before the report is set as the preview's source.
            Report.CreateDocument();

            this.DocumentPreview.DocumentSource = Report;

        }

        private XtraReport MakeFactory(ParameterReportBase parameter)
        {
            // The monthly parameter type is checked first; a parameter matching neither type,
            // including null, throws ExceptionFP, so the constructor fails instead of returning a
            // window.
            if (parameter as GraficoBalancoMensalRelatorioParameter != null)
            {
                return new AnaliseFinanceiraUIs.GraficoBalancoMensalSource(parameter as GraficoBalancoMensalRelatorioParameter);
            }
            else if (parameter as GraficoBalancoDiarioRelatorioParameter != null)
            {
                return new AnaliseFinanceiraUIs.GraficoBalancoDiarioSource(parameter as GraficoBalancoDiarioRelatorioParameter);
            }
            else
                throw new ExceptionFP("Modelo do relatório não encontrado.");
        }



        #endregion




    }
}
