using System;
using System.Windows;
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Parameter;
using Util.Collections;

namespace MibeVio.Comercial.RelatorioUIs.OrdemServicoUIs
{
    /// <summary>
    /// The service orders of the logged-in branch in a period, one line each, over the same
    /// listing the service-order view pages through.
    /// </summary>
    public partial class OrdemServicoRelatorioUI : ThemedWindow
    {
        public OrdemServicoRelatorioUI()
        {
            InitializeComponent();
            txtDataIN.DateTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            txtDataFN.DateTime = DateTime.Today;
        }

        private void btnVisualizar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                lblStatus.Text = string.Empty;
                var parameter = new SaidasViewSuperBuscaParameter
                {
                    // The last day is taken whole, as the service-order view takes it.
                    DateRange = new DateRangeVr(txtDataIN.DateTime, txtDataFN.DateTime.endOfDay()),
                    TipoVisualizacaoMovimento = Movimento.TIPO_TRATAMENTO_MOVIMENTO.OrdemServico,
                    Take = int.MaxValue
                };
                parameter.DateRange.isValid();
                var report = new RelatorioListaSource("Ordens de serviço", MovimentoBLL.listAll(parameter),
                    "Movimento_OS.Codigo_OS", "Sequencia", "Data", "Cli_For.Nome", "Total_Final");
                report.CreateDocument();
                DocumentPreview.DocumentSource = report;
            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.getExceptionMessage();
            }
        }
    }
}
