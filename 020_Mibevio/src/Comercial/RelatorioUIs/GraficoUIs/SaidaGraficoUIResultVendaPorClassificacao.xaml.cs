/*
 * Shows sales grouped by a classification in a chart. The title is built once from the search-date
 * type and the grouping. Each load queries the business layer again with the same parameter. The
 * load runs from the constructor, the refresh button and the F5 key, and throws ExceptionFP when
 * nothing is found.
 */
using BLL.Reports;
using Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;
using Util.Exceptions;

namespace MibeVio.Comercial.RelatorioUIs.GraficoUIs
{
    /// <summary>
    /// Interaction logic for SaidaGraficoUIResultVendaPorClassificacao.xaml
    /// </summary>
    public partial class SaidaGraficoUIResultVendaPorClassificacao : DevExpress.Xpf.Core.ThemedWindow
    {
        private LucratividadeAgrupadaGraficoRelatorioParameter parameter;

        public SaidaGraficoUIResultVendaPorClassificacao(LucratividadeAgrupadaGraficoRelatorioParameter parameter)
        {
            InitializeComponent();
            Title = $"Vendas agrupadas por {parameter.TipoPesquisaData.toStringDescription()} | {parameter.agrupamento}";
            this.parameter = parameter;
            fillGrafico();
        }
        private void btnAtualizar_Click(object sender, RoutedEventArgs e) => fillGrafico();

        private void fillGrafico()
        {
            var tabela = RelLucratividadeBLL.getLucratividadeAgrupadaGrafico(parameter);
            // Thrown from the constructor this aborts opening the window; thrown from a button or
            // key handler the previous chart data stays bound.
            if (tabela.isEmpty())
                throw new ExceptionFP("Não foram encontrados registros para o relatório.");
            chartVendasSetor.DataSource = tabela;
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // Reacts on key release, so holding F5 triggers one reload.
            if (e.Key.Equals(Key.F5))
                fillGrafico();
        }
    }
}
