/*
 * Shows sales totals as a bar chart in one of two modes, picked by the runtime type of the
 * parameter: daily totals or monthly totals. The constructor binds the bar series and axis label
 * pattern for that mode, then loads the first data set. The previous and next buttons move the
 * shared parameter's date range in place, by one month in daily mode or one year in monthly mode,
 * and reload. If a reload fails, the old range is restored. Each fill method refreshes the title,
 * period label, total label and chart source together.
 */
using DevExpress.Xpf.Charts;
using Entity;
using Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter;
using Entity.Parameter.RelatorioParameter.Financeiro.CaixaRelatorioParameter;
using Entity.Parameters.Reports.Comercial;
using System;
using System.Linq;
using System.Windows;
using Util.Extensions;
using Util.Exceptions;
using BLL.Reports.ComercialRelatorioBLL.GraficoRelatorioBLL;
using BLL.Reports.FinanceiroRelatorioBLL.CaixaRelatorioBLL;
using System.Collections.Generic;
using Entity.Reports.ComercialRelatorio.GraficoRelatorio;
using Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators;

namespace MibeVio.Comercial.RelatorioUIs.GraficoUIs
{
    /// <summary>
    /// Interaction logic for SaidaGraficoUIResultResumoDeVenda.xaml
    /// </summary>
    public partial class SaidaGraficoUIResultResumoDeVenda : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Shared by all methods; refreshDataSource changes its ReportBase.DateRange in place, so
        /// the range always reflects the period last requested.
        /// </summary>
        private GraficoRelatorioBaseParameter parameter;
        public SaidaGraficoUIResultResumoDeVenda(GraficoRelatorioBaseParameter baseParameter)
        {
            InitializeComponent();
            parameter = baseParameter;
            // Only these two parameter types are handled; any other makes the constructor throw
            // ExceptionFP, so the window is never shown.
            if (parameter is VendaDiariaGraficoRelatorioParameter)
            {
                // The series binds by property-name strings, so renaming those properties on the
                // row type breaks the chart without a compile error.
                barSideVendas.ArgumentDataMember = "Data";
                barSideVendas.ValueDataMember = "Total";
                barSideVendas.BarWidth = 0.8;
                // Daily axis shows only the day of month of each argument date.
                AxisLabel.TextPattern = "{A:dd}";
                LabelBar.TextPattern = string.Empty;
                fillGraficoDiario(VendaDiariaGraficoRelatorioBLL.getVendaDiariaGraficoRelatorio(parameter as VendaDiariaGraficoRelatorioParameter));
            }
            else if (parameter is VendaMensalGraficoRelatorioParameter)
            {
                barSideVendas.ArgumentDataMember = "DataMovimento";
                barSideVendas.ValueDataMember = "ValorTotal";
                barSideVendas.BarWidth = 25;
                // Monthly axis shows the abbreviated month name of each argument date.
                AxisLabel.TextPattern = "{A: MMM}";
                LabelBar.TextPattern = string.Empty;
                fillGraficoMensal(ResumoDeMovimentosRelatorioBLL.getListVendasForGraficoVendasTrezeMeses(parameter as VendaMensalGraficoRelatorioParameter));
            }
            else
                throw new ExceptionFP("Modelo do relatório não encontrado.");
        }
        private void refreshDataSource(bool avancarData)
        {
            // Snapshot of the range so it can be put back if the reload below throws.
            var dataInicialAnterior = parameter.ReportBase.DateRange.StartDate;
            var dataFinalAnterior = parameter.ReportBase.DateRange.EndDate;
            try
            {
                // +1 or -1; it is applied as months in daily mode and as years in monthly mode.
                int setMeses = avancarData ? 1 : -1;
                if (parameter is VendaDiariaGraficoRelatorioParameter)
                {
                    // AddMonths clamps to the month's length, so an end date of 31 January moved
                    // forward becomes the last day of February before endOfMonth is applied.
                    parameter.ReportBase.DateRange.StartDate = parameter.ReportBase.DateRange.StartDate.AddMonths(setMeses).startOfMonth();
                    parameter.ReportBase.DateRange.EndDate = parameter.ReportBase.DateRange.EndDate.AddMonths(setMeses).endOfMonth();

                    fillGraficoDiario(VendaDiariaGraficoRelatorioBLL.getVendaDiariaGraficoRelatorio(parameter as VendaDiariaGraficoRelatorioParameter));
                }
                else if (parameter is VendaMensalGraficoRelatorioParameter)
                {
                    // The monthly view moves a whole year per click, not a month.
                    parameter.ReportBase.DateRange.StartDate = parameter.ReportBase.DateRange.StartDate.AddYears(setMeses).startOfMonth();
                    parameter.ReportBase.DateRange.EndDate = parameter.ReportBase.DateRange.EndDate.AddYears(setMeses).endOfMonth();

                    fillGraficoMensal(ResumoDeMovimentosRelatorioBLL.getListVendasForGraficoVendasTrezeMeses(parameter as VendaMensalGraficoRelatorioParameter));
                }
            }
            catch (Exception e1)
            {
                // Restoring the range keeps the parameter matched to the data still on screen; the
                // error goes to the status bar instead of propagating out of the click handler.
                parameter.ReportBase.DateRange.StartDate = dataInicialAnterior;
                parameter.ReportBase.DateRange.EndDate = dataFinalAnterior;
                bStatus.setExceptionMessage(e1);
            }
        }

        /// <summary>
        /// The expression both sets Title and returns the same string, with the int cast back to
        /// the search-date enumerator for its description.
        /// </summary>
        private string getTitle(int tipoData) => Title = $"Resumo de vendas por {((ResumoTipoPesquisaDataMovimentoEnumerator)tipoData).toStringDescription()}";

        private void btnProximo_Click(object sender, RoutedEventArgs e) => refreshDataSource(true);

        private void btnAnterior_Click(object sender, RoutedEventArgs e) => refreshDataSource(false);
        private void fillGraficoMensal(List<ResumoDeMovimentosTrezeMesesGraficoRelatorio> vendasMensais)
        {
            Title = getTitle(parameter.TipoPesquisaData.toInt()) ?? "";
            // Monthly mode labels the period with both the start and the end month-year.
            lbData.Content = $"{parameter.ReportBase.DateRange.StartDate.toStringDataOnlyMesAno()}" +
                $" - {parameter.ReportBase.DateRange.EndDate.toStringDataOnlyMesAno()}";
            // Null rows count as zero in the sum.
            lbTotal.Content = $"Total anual: {vendasMensais.Sum(i => i?.ValorTotal ?? 0).toCurrencyString()}";
            chartResumoDeVendas.DataSource = vendasMensais;
        }
        private void fillGraficoDiario(List<VendaDiariaGraficoRelatorio> vendasDiarias)
        {
            Title = getTitle(parameter.TipoPesquisaData.toInt()) ?? "";
            // Daily mode covers one month, so only the start date's month-year is shown.
            lbData.Content = $"{parameter.ReportBase.DateRange.StartDate.toStringDataOnlyMesAno()}" ?? "";
            // Null rows count as zero; the label reads as the month's total.
            lbTotal.Content = $"Total mensal: {vendasDiarias.Sum(i => i?.Total ?? 0).toCurrencyString()}";
            chartResumoDeVendas.DataSource = vendasDiarias;
        }
    }
}
