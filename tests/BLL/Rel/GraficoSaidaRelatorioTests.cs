using System;
using System.Collections.Generic;
using System.Linq;
using Entity;
using Entity.Enumerators.FinanceiroContaEnumerators.ResumoDeMovimentosEnumerators;
using Entity.Parameter.RelatorioParameter.Financeiro.CaixaRelatorioParameter;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using Entity.Reports.ComercialRelatorio.GraficoRelatorio;
using MibeVio.Comercial.RelatorioUIs;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Rel
{
    /// <summary>
    /// The sales charts window (GraficoSaidaRelatorioUI): the kinds its result window
    /// (GraficoSaidaRelatorioUIResult) builds, with the parameter its call methods fill, and the
    /// monthly sales summary its summary window (SaidaGraficoUIResultResumoDeVenda) reads.
    /// </summary>
    [Collection("ArqID.txt")]
    public class GraficoSaidaRelatorioTests
    {
        [Fact]
        public void each_chart_lists_the_two_posted_sales_and_a_day_without_sales_lists_nothing()
        {
            var d = new VendasPostadas();
            var rel = (Func<object, System.Collections.IList>)VendasPostadas.relatorio<GraficoSaidaRelatorioUIResult>;
            var valor = GraficoRelatorioBaseParameter.ExibirGrafico.Valor;

            var diaSemana = VendasPostadas.linhas(rel(new VendaPorDiaSemanaRelatorioParameter(d.Filial, d.Hoje, valor)), (VendaDiaSemanaRelatorio i) => (i.Data, i.DiaSemana, i.Qtde, i.Valor));
            Assert.Equal(new[] { (DateTime.Today, ((global::Util.Enumerators.DiasSemanaSql)((int)DateTime.Today.DayOfWeek + 1)).toStringDescription(), 4m, 60m) }, diaSemana);

            var porHora = VendasPostadas.linhas(rel(new VendaPorHoraRelatorioParameter(d.Filial, d.Hoje, valor)), (VendaPorHoraRelatorio i) => (i.QtdeVenda, i.ValorFinalVenda));
            Assert.Equal((2, 60m), (porHora.Sum(i => i.QtdeVenda), porHora.Sum(i => i.ValorFinalVenda)));

            var recebimento = VendasPostadas.linhas(rel(new RelVendasPorRecebimentoDiarioParameter(d.Filial, d.Hoje) { Operacao = new List<Operacao> { d.Venda } }),
                (RelVendasPorRecebimentoDiario i) => (i.Data, i.Dinheiro));
            Assert.Equal(new[] { (DateTime.Today, 60m) }, recebimento);

            // The monthly summary by posting date (the first choice of the date filter).
            var mensal = global::BLL.Reports.FinanceiroRelatorioBLL.CaixaRelatorioBLL.ResumoDeMovimentosRelatorioBLL.getListVendasForGraficoVendasTrezeMeses(
                new VendaMensalGraficoRelatorioParameter(new List<int> { d.Filial.Codigo }) { TipoPesquisaData = ResumoTipoPesquisaDataMovimentoEnumerator.DataEfetivacao });
            Assert.Equal((13, DateTime.Today.startOfMonth(), 60m, 60m), (mensal.Count, mensal[0].DataMovimento, mensal[0].ValorTotal, mensal.Sum(i => i.ValorTotal)));

            Assert.Empty(rel(new VendaPorDiaSemanaRelatorioParameter(d.Filial, d.Ontem, valor)));
            Assert.Empty(rel(new RelVendasPorRecebimentoDiarioParameter(d.Filial, d.Ontem) { Operacao = new List<Operacao> { d.Venda } }));
        }
    }
}
