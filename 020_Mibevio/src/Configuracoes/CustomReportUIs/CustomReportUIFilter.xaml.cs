/*
 * Runs a saved custom report. Choosing one in cbRelatorio loads the filters taken from its SQL
 * command into gridFiltros. Gerar validates those filters and runs the command with them into
 * gridResultado, and Exportar writes the result table out under the report's name. The filtros
 * list is the state these steps share, and the grid edits it in place. Every failure ends up as
 * text in bStatus.
 */
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Entity;
using System;
using System.Collections.Generic;
using System.Windows;

namespace MibeVio.Configuracoes.CustomReportUIs
{
    /// <summary>
    /// Runs a custom report ("Meus relatórios"): the report is picked, its @parameters are asked
    /// for as filters, and its rows are listed and can be exported to a spreadsheet.
    /// </summary>
    public partial class CustomReportUIFilter : DXWindow
    {
        List<FilterCustomReport> filtros = new List<FilterCustomReport>();

        public CustomReportUIFilter()
        {
            InitializeComponent();
            cbRelatorio.ItemsSource = CustomReportBLL.listAll();
        }

        /// <summary>
        /// Null while nothing is picked, which both buttons check before use.
        /// </summary>
        CustomReport relatorio => cbRelatorio.SelectedItem as CustomReport;

        private void cbRelatorio_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                filtros = relatorio == null ? new List<FilterCustomReport>() : CustomReportBLL.listFilterByQuery(relatorio.ComandoSql);
                gridFiltros.ItemsSource = filtros;
                // Clears the rows of the previously chosen report so they do not stay under
                // another report's filters.
                gridResultado.ItemsSource = null;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnGerar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (relatorio == null) throw new Util.Exceptions.ExceptionFP("Selecione um relatório.");
                // Pushes a value still being typed in the filter grid into filtros before it is
                // validated.
                tableFiltros.CommitEditing();
                CustomReportBLL.isValidFilter(filtros);
                gridResultado.ItemsSource = CustomReportBLL.listCustom(relatorio.ComandoSql, filtros).DefaultView;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnExportar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (relatorio == null) throw new Util.Exceptions.ExceptionFP("Selecione um relatório.");
                CustomReportBLL.callExportXls(relatorio.Nome, tableResultado);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}
