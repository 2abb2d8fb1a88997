/*
 * Runs the sales chart kinds over VendasPostadas, a fixture of two posted cash sales of today
 * totalling 60, and checks their rows and that yesterday gives none. The other two tests add,
 * first, a posted same-day cash refund and, second, a pair of NF-e sales with one item cancelled.
 * Reports are built through VendasPostadas.relatorio with GraficoSaidaRelatorioUIResult, and
 * VendasPostadas.linhas projects their rows into tuples to compare.
 */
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
            // The generic report builder cast to a delegate, so each chart parameter can go
            // through the same call.
            var rel = (Func<object, System.Collections.IList>)VendasPostadas.relatorio<GraficoSaidaRelatorioUIResult>;
            var valor = GraficoRelatorioBaseParameter.ExibirGrafico.Valor;

            var diaSemana = VendasPostadas.linhas(rel(new VendaPorDiaSemanaRelatorioParameter(d.Filial, d.Hoje, valor)), (VendaDiaSemanaRelatorio i) => (i.Data, i.DiaSemana, i.Qtde, i.Valor));
            // DayOfWeek counts Sunday as 0, and the + 1 shifts it onto DiasSemanaSql. For example,
            // a Wednesday's 3 becomes 4 before its description is taken.
            Assert.Equal(new[] { (DateTime.Today, ((global::Util.Enumerators.DiasSemanaSql)((int)DateTime.Today.DayOfWeek + 1)).toStringDescription(), 4m, 60m) }, diaSemana);

            var porHora = VendasPostadas.linhas(rel(new VendaPorHoraRelatorioParameter(d.Filial, d.Hoje, valor)), (VendaPorHoraRelatorio i) => (i.QtdeVenda, i.ValorFinalVenda));
            // Summed across the hour rows, since the two sales need not fall in the same hour.
            Assert.Equal((2, 60m), (porHora.Sum(i => i.QtdeVenda), porHora.Sum(i => i.ValorFinalVenda)));

            // Receipts by day, filtered to the sale operation.
            var recebimento = VendasPostadas.linhas(rel(new RelVendasPorRecebimentoDiarioParameter(d.Filial, d.Hoje) { Operacao = new List<Operacao> { d.Venda } }),
                (RelVendasPorRecebimentoDiario i) => (i.Data, i.Dinheiro));
            Assert.Equal(new[] { (DateTime.Today, 60m) }, recebimento);

            // The monthly summary by posting date (the first choice of the date filter).
            var mensal = global::BLL.Reports.FinanceiroRelatorioBLL.CaixaRelatorioBLL.ResumoDeMovimentosRelatorioBLL.getListVendasForGraficoVendasTrezeMeses(
                new VendaMensalGraficoRelatorioParameter(new List<int> { d.Filial.Codigo }) { TipoPesquisaData = ResumoTipoPesquisaDataMovimentoEnumerator.DataEfetivacao });
            // Thirteen monthly rows; the first is the current month and holds all 60.
            Assert.Equal((13, DateTime.Today.startOfMonth(), 60m, 60m), (mensal.Count, mensal[0].DataMovimento, mensal[0].ValorTotal, mensal.Sum(i => i.ValorTotal)));

            // The daily taxes of the month's NF-e sales (the window's date and note combos unselected).
            new global::DAL.Movimento_NFeDAL().save(new Movimento_NFe { Ide = Guid.NewGuid(), Movimento__Ide = d.Venda2.Ide, Filial = d.Filial.Codigo, Modelo = 55, Serie = 1, Numero_Nota = 78,
                Codigo_Status = 100, Data_Emissao = DateTime.Now, Data_Autorizacao = DateTime.Now });
            // The month's range, with the sale operation's Ide as the only operation and -1 for
            // the two unselected combos.
            var impostos = VendasPostadas.linhas(rel(new global::Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter.GraficoDiarioImpostoRelatorioParameter(d.Filial,
                new global::Util.Collections.DateRangeVr(DateTime.Today.startOfMonth(), DateTime.Today.startOfMonth().endOfMonth()), new List<Guid> { d.Venda.Ide }, -1, -1)), (global::Entity.Models.View.MovimentoViewModels.GraficoDiarioImpostoViewModel i) => i.Dia);
            // One row per day of the month, so a 30-day month gives days 1 to 30.
            Assert.Equal(Enumerable.Range(1, DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month)), impostos);

            Assert.Empty(rel(new VendaPorDiaSemanaRelatorioParameter(d.Filial, d.Ontem, valor)));
            Assert.Empty(rel(new RelVendasPorRecebimentoDiarioParameter(d.Filial, d.Ontem) { Operacao = new List<Operacao> { d.Venda } }));
        }

        /// <summary>
        /// The daily receipts (RelVendasPorRecebimentoBLL) of the two cash sales of 60 and a posted
        /// refund (Estorno) of 10 in cash on the same register the same day: the day nets 50.
        /// </summary>
        [Fact]
        public void a_refund_the_same_day_is_deducted_from_the_days_receipts()
        {
            var d = new VendasPostadas();
            // An entry operation of type Estorno for the refund.
            var estorno = Tests.BLL.Mv.MovimentoDados.operacao("ESTORNO", "E", Operacao.TIPO.Estorno);
            var m = Tests.BLL.Mv.MovimentoDados.movimento(estorno, (d.Cafe, 1m, 10m));
            // The refund goes on the first sale's register and is marked posted directly through
            // the DAL.
            m.Caixa = d.Venda1.Caixa;
            m.Efetivado = true;
            m.Efetivado_Data = DateTime.Now;
            new global::DAL.MovimentoDAL().save(m);
            // A single financial line of 10, due today.
            new global::DAL.Movimento_FinanceiroDAL().save(new Movimento_Financeiro { Ide = Guid.NewGuid(), Movimento__Ide = m.Ide, Tipo = "D", Linha = 1, Total_Linhas = 1,
                Vencimento = DateTime.Today, Valor = 10m });
            // Both operations are in the filter, so the day's cash is 60 − 10 = 50.
            var dia = VendasPostadas.linhas(VendasPostadas.relatorio<GraficoSaidaRelatorioUIResult>(new RelVendasPorRecebimentoDiarioParameter(d.Filial, d.Hoje) { Operacao = new List<Operacao> { d.Venda, estorno } }),
                (RelVendasPorRecebimentoDiario i) => (i.Data, i.Dinheiro));
            Assert.Equal(new[] { (DateTime.Today, 50m) }, dia);
        }

        /// <summary>
        /// Two NF-e sales of CANETA 2 x 10 (ICMS 3.60) and LAPIS 1 x 5 (ICMS 0.90)
        /// added as the sale screen adds them, the second's LAPIS cancelled (cancelaItem): the daily
        /// tax chart shows 8.10 of ICMS for today.
        /// </summary>
        [Fact]
        public void the_daily_tax_chart_leaves_a_cancelled_item_out()
        {
            var loja = new Tests.BLL.Com.ComercialLoja();
            var (caneta, lapis) = (loja.produto("CANETA"), loja.produto("LAPIS"));
            Movimento vender()
            {
                var v = Tests.BLL.Mv.MovimentoDados.movimento(loja.Venda);
                v.Cli_For = loja.Cliente;
                // Each sale adds the two items as new lines, with valorCampanha as the unit price:
                // 2 CANETA at 10 and 1 LAPIS at 5.
                foreach (var (p, q, u) in new[] { (caneta, 2m, 10m), (lapis, 1m, 5m) })
                    global::BLL.MovimentoBLL.addItemForSaida(v, p, v.Vendedor, q, null, global::Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(), valorCampanha: u);
                v = global::BLL.MovimentoBLL.saveTransaction(v, validarEstoque: false);
                // Each sale gets an NF-e record of model 55, emitted and authorised now, with a
                // fresh note number.
                new global::DAL.Movimento_NFeDAL().save(new Movimento_NFe { Ide = Guid.NewGuid(), Movimento__Ide = v.Ide, Filial = loja.Filial.Codigo, Modelo = 55, Serie = 1,
                    Numero_Nota = Tests.BLL.Mv.MovimentoDados.codigo(), Codigo_Status = 100, Data_Emissao = DateTime.Now, Data_Autorizacao = DateTime.Now });
                return v;
            }
            vender();
            var segunda = vender();
            // Cancels only the second sale's LAPIS line; the first sale keeps both items.
            global::BLL.MovimentoBLL.cancelaItemTransaction(segunda, segunda.Produtos[1], Login.get.User, global::Entity.Tela.Saida, true);

            var dias = VendasPostadas.relatorio<GraficoSaidaRelatorioUIResult>(new global::Entity.Parameter.RelatorioParameter.ComercialParameter.GraficoParameter.GraficoDiarioImpostoRelatorioParameter(loja.Filial,
                new global::Util.Collections.DateRangeVr(DateTime.Today.startOfMonth(), DateTime.Today.startOfMonth().endOfMonth()), new List<Guid> { loja.Venda.Ide }, -1, -1));
            // 3.60 + 0.90 from the first sale plus 3.60 from the second gives 8.10, with the
            // cancelled LAPIS's 0.90 left out.
            Assert.Equal(8.10m, dias.Cast<global::Entity.Models.View.MovimentoViewModels.GraficoDiarioImpostoViewModel>().Single(i => i.Dia == DateTime.Today.Day).ValorIcmsAtual);
        }
    }
}
