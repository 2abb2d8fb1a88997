/*
 * Runs the movements report's three kinds (by movement, by product, and by product summarised)
 * through the result window. Each kind is run over the two posted sales VendasPostadas sets up,
 * for today and for yesterday. The first test repeats every check for date-only and for
 * date-and-time filtering; for the second it stretches the range's end to the end of the day. The
 * second test adds a reversed sale and an unposted one, then checks that each search situation
 * picks out one and the same sale in all three kinds. Rows are sorted before comparing, so the
 * checks do not depend on row order.
 */
using System;
using System.Linq;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using MibeVio.Comercial.RelatorioUIs;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Rel
{
    /// <summary>
    /// The movements report window (SaidaMovimentoRelatorioUI): its three report kinds, with the
    /// parameter its call methods fill (posted movements, by movement date), built by its result
    /// window (SaidaMovimentoRelatorioUIResult). For "Data e hora" its changeMaskData widens the
    /// dates to whole days.
    /// </summary>
    [Collection("ArqID.txt")]
    public class SaidaMovimentoRelatorioTests
    {
        [Theory]
        [InlineData(TipoData.Data)]
        [InlineData(TipoData.DataHora)]
        public void each_report_kind_lists_the_two_posted_sales_and_a_day_without_sales_lists_nothing(TipoData tipoData)
        {
            var d = new VendasPostadas();
            // With DataHora, dia keeps the start and moves the end to endOfDay of the same date,
            // so a today-to-today range still takes in sales stamped after midnight; with Data,
            // the range passes unchanged.
            DateRangeVr dia(DateRangeVr r) => tipoData == TipoData.Data ? r : new DateRangeVr(r.StartDate, r.EndDate.endOfDay());
            var rel = (Func<object, System.Collections.IList>)VendasPostadas.relatorio<SaidaMovimentoRelatorioUIResult>;
            // parametro fills the fields the window's call methods set on every kind: the date
            // type under test and posted movements only.
            T parametro<T>(T p) where T : RelMovimentoParameter
            {
                p.TipoData = tipoData;
                p.Efetivacao = Movimento.TIPO_BUSCA_MOVIMENTO.CONSIDERAR_EFETIVADOS;
                return p;
            }

            // The by-movement kind is read from the printed report; each row's first five cells
            // are cast to date, sequence, seller, item lines and total, and the date is cut to its
            // day, so the time of the sale does not matter.
            var porMovimento = VendasPostadas.impressas(VendasPostadas.report<SaidaMovimentoRelatorioUIResult>(parametro(new RelMovimentoPorMovimentoParameter(MenuReportItem.AgrupadoPorMovimento, d.Filial, dia(d.Hoje)))))
                .Select(i => (((DateTime)i[0]).Date, (int)i[1], (string)i[2], (int)i[3], (decimal)i[4]));
            // Venda1 has one line (CAFE 2 × 10 = 20) and Venda2 two (BOLO 30 + CAFE 10 = 40);
            // sorting by the line count fixes the order.
            Assert.Equal(new[] { (DateTime.Today, d.Venda1.Sequencia, "VENDEDORA ANA", 1, 20m), (DateTime.Today, d.Venda2.Sequencia, "VENDEDORA ANA", 2, 40m) }, porMovimento.OrderBy(i => i.Item4));

            // By product keeps one row per sale line, so CAFE appears twice: 2 units for 20 from
            // Venda1 and 1 for 10 from Venda2; rows are sorted by name, then quantity.
            var porProduto = VendasPostadas.linhas(rel(parametro(new RelMovimentoPorProdutoParameter(MenuReportItem.AgrupadoPorProduto, d.Filial, dia(d.Hoje)))), (RelMovimentoPorProduto i) => (i.Produto__Nome, i.Qtde, i.Valor));
            Assert.Equal(new[] { ("BOLO", 1m, 30m), ("CAFE", 1m, 10m), ("CAFE", 2m, 20m) }, porProduto.OrderBy(i => i.Item1).ThenBy(i => i.Item2));

            var resumido = VendasPostadas.linhas(rel(parametro(new RelMovimentoPorProdutoResumidoParameter(MenuReportItem.ProdutoResumido, d.Filial, dia(d.Hoje)))), (RelMovimentoPorProdutoResumido i) => (i.Produto__Nome, i.Qtde, i.Valor));
            // The summarised kind merges the CAFE lines: 2 + 1 = 3 units and 20 + 10 = 30.
            Assert.Equal(new[] { ("BOLO", 1m, 30m), ("CAFE", 3m, 30m) }, resumido.OrderBy(i => i.Item1));

            // Yesterday has no sale, so each kind is empty.
            Assert.Empty(rel(parametro(new RelMovimentoPorMovimentoParameter(MenuReportItem.AgrupadoPorMovimento, d.Filial, dia(d.Ontem)))));
            Assert.Empty(rel(parametro(new RelMovimentoPorProdutoParameter(MenuReportItem.AgrupadoPorProduto, d.Filial, dia(d.Ontem)))));
            Assert.Empty(rel(parametro(new RelMovimentoPorProdutoResumidoParameter(MenuReportItem.ProdutoResumido, d.Filial, dia(d.Ontem)))));
        }

        /// <summary>
        /// Today's sales: Venda1 (CAFE 2) posted, Venda2 (BOLO 1, CAFE 1) posted and reversed, a third
        /// (CAFE 5) saved unposted. Each situation of the window's combo (fillFrom_TIPO_BUSCA_MOVIMENTO)
        /// lists the same sale in the three report kinds.
        /// </summary>
        [Theory]
        [InlineData(Movimento.TIPO_BUSCA_MOVIMENTO.EFETIVADOS, 0, "CAFE 2")]
        [InlineData(Movimento.TIPO_BUSCA_MOVIMENTO.DESEFETIVADOS, 1, "BOLO 1 CAFE 1")]
        [InlineData(Movimento.TIPO_BUSCA_MOVIMENTO.NAO_EFETIVADOS, 2, "CAFE 5")]
        public void each_situation_lists_the_same_sale_in_the_three_report_kinds(Movimento.TIPO_BUSCA_MOVIMENTO situacao, int venda, string itens)
        {
            // A third sale of 5 CAFE at 10 is saved but never posted, with the stock check off.
            var d = new VendasPostadas();
            var pendente = Tests.BLL.Mv.MovimentoDados.movimento(d.Venda, (d.Cafe, 5m, 10m));
            pendente = global::BLL.MovimentoBLL.saveTransaction(pendente, validarEstoque: false);
            // Venda2 is reloaded and its posting reversed, so today holds one posted, one reversed
            // and one unposted sale.
            global::BLL.MovimentoBLL.desefetivarSaidaTransaction(global::BLL.MovimentoBLL.get(d.Venda2.Ide), Tela.Desefetivar_Saida, true);
            var rel = (Func<object, System.Collections.IList>)VendasPostadas.relatorio<SaidaMovimentoRelatorioUIResult>;
            // Here the date type stays Data, and only the situation from the theory changes.
            T parametro<T>(T p) where T : RelMovimentoParameter
            {
                (p.TipoData, p.Efetivacao) = (TipoData.Data, situacao);
                return p;
            }

            // The by-movement kind returns Movimento objects; their Ides are compared with the
            // sale the theory's index picks: 0 Venda1, 1 Venda2, 2 the unposted one.
            var porMovimento = rel(parametro(new RelMovimentoPorMovimentoParameter(MenuReportItem.AgrupadoPorMovimento, d.Filial, d.Hoje))).Cast<Movimento>().Select(i => i.Ide);
            Assert.Equal(new[] { new[] { d.Venda1, d.Venda2, pendente }[venda].Ide }, porMovimento);
            // Each line becomes name and quantity with no decimals, and the lines are sorted and
            // joined so they compare with itens; for example, the reversed Venda2 gives "BOLO 1
            // CAFE 1".
            var porProduto = VendasPostadas.linhas(rel(parametro(new RelMovimentoPorProdutoParameter(MenuReportItem.AgrupadoPorProduto, d.Filial, d.Hoje))), (RelMovimentoPorProduto i) => $"{i.Produto__Nome} {i.Qtde:0}");
            Assert.Equal(itens, string.Join(" ", porProduto.OrderBy(i => i)));
            // The summarised kind gives the same string, because every one of these sales has a
            // single line per product.
            var resumido = VendasPostadas.linhas(rel(parametro(new RelMovimentoPorProdutoResumidoParameter(MenuReportItem.ProdutoResumido, d.Filial, d.Hoje))), (RelMovimentoPorProdutoResumido i) => $"{i.Produto__Nome} {i.Qtde:0}");
            Assert.Equal(itens, string.Join(" ", resumido.OrderBy(i => i)));
        }
    }
}
