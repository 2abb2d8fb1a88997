/*
 * Shows sales per employee in a chart. The window keeps the parameter it was opened with and
 * reloads with it from the constructor, the refresh button or the F5 key. Each load binds the rows
 * and pins the Y axis from zero to the largest value. It throws ExceptionFP when the query returns
 * no rows.
 */
using BLL.Reports;
using Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;
using Util.Exceptions;
using BLL.Reports.ComercialRelatorioBLL.GraficoRelatorioBLL;

namespace MibeVio.Comercial.RelatorioUIs.GraficoUIs
{
    /// <summary>
    /// Interaction logic for SaidaGraficoUIResultVendaPorFuncionario.xaml
    /// </summary>
    public partial class SaidaGraficoUIResultVendaPorFuncionario : DevExpress.Xpf.Core.ThemedWindow
    {
        private VendaPorFuncionarioGraficoRelatorioParameter parameter;
        public SaidaGraficoUIResultVendaPorFuncionario(VendaPorFuncionarioGraficoRelatorioParameter parameter)
        {
            InitializeComponent();
            Title = $"Vendas por funcionário por {parameter.TipoPesquisaData.toStringDescription()}";
            this.parameter = parameter;
            fillGrafico();
        }
        private void btnAtualizar_Click(object sender, RoutedEventArgs e) => fillGrafico();

        private void fillGrafico()
        {
            var tabela = VendaPorFuncionarioGraficoRelatorioBLL.getVendasPorFuncionario(parameter);

            // This check also keeps Max below from running on an empty sequence, which would throw
            // InvalidOperationException.
            if (tabela.isEmpty())
                throw new ExceptionFP("Não foram encontrados registros para o relatório.");
            chartGraficoVendasPorFuncionario.DataSource = tabela;
            // Fixing the range at 0..largest Valor makes bars start at zero instead of an
            // auto-scaled minimum. For example, values 300 and 500 give an axis from 0 to 500.
            axisY2d.WholeRange.SetMinMaxValues(0, tabela.Max(i => i.Valor));
        }
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // Same reload as the refresh button, triggered on F5 key release.
            if (e.Key.Equals(Key.F5))
                fillGrafico();
        }

    }
}
