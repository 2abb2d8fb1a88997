using System;
using System.Linq;
using Entity.Parameters.Reports.Financeiro;
using Entity.Reports;
using MibeVio.Comercial.RelatorioUIs;
using Xunit;

namespace Tests.BLL.Rel
{
    /// <summary>
    /// The profitability report window (LucratividadeRelatorioUI): each of its six report kinds, with
    /// the parameter its call method fills, built by its result window (LucratividadeRelatorioUIResult).
    /// </summary>
    [Collection("ArqID.txt")]
    public class LucratividadeRelatorioTests
    {
        [Fact]
        public void each_report_kind_lists_the_two_posted_sales_and_a_day_without_sales_lists_nothing()
        {
            var d = new VendasPostadas();
            var rel = (Func<object, System.Collections.IList>)VendasPostadas.relatorio<LucratividadeRelatorioUIResult>;

            // Products without class fall under "Não informado". The grouping and order combos on
            // their first items (class, profit), as the window fills them.
            var agrupada = VendasPostadas.linhas(rel(new RelLucratividadeAgrupadaParameter(d.Filial, d.Hoje) { agrupamento = 0, orderBy = 0 }), (RelLucratividade i) => (i.Nome, i.Qtde, i.Valor, i.Custo, i.Lucro));
            Assert.Equal(new[] { ("Não informado", 4m, 60m, 27m, 33m) }, agrupada);

            var detalhado = VendasPostadas.linhas(rel(new RelLucratividadePorProdutoParameter(d.Filial, d.Hoje)), (RelLucratividadePorProduto i) => (i.Sequencia, i.Produto.Nome, i.Valor, i.Lucro));
            Assert.Equal(new[] { (d.Venda1.Sequencia, "CAFE", 20m, 12m), (d.Venda2.Sequencia, "BOLO", 30m, 15m), (d.Venda2.Sequencia, "CAFE", 10m, 6m) }, detalhado.OrderBy(i => i.Item1 == d.Venda1.Sequencia ? 0 : 1).ThenBy(i => i.Item2));

            var porProduto = VendasPostadas.linhas(rel(new RelLucratividadePorProdutoAgrupadoParameter(d.Filial, d.Hoje)), (RelLucratividadePorProduto i) => (i.Produto.Nome, i.Qtde, i.Valor, i.Custo, i.Lucro, i.Lucro_Perc));
            Assert.Equal(new[] { ("BOLO", 1m, 30m, 15m, 15m, 50m), ("CAFE", 3m, 30m, 12m, 18m, 60m) }, porProduto);

            // The window passes the table combos as they are: null when no table is picked.
            var ranking = VendasPostadas.linhas(rel(new RelRankingLucratividadeParameter(d.Filial, d.Hoje) { TabelaPrecoCusto = null, TabelaPrecoVenda = null }), (RelRankingLucratividade i) => (i.Ranking, i.Produto__Nome, i.Lucro));
            Assert.Equal(new[] { (1, "CAFE", 18m), (2, "BOLO", 15m) }, ranking);

            var porVenda = VendasPostadas.linhas(rel(new RelLucratividadePorVendaDetalhadoParameter(d.Filial, d.Hoje)), (RelLucratividadePorVenda i) => (i.Cliente__Nome, i.Produto__Nome, i.Lucro));
            Assert.Equal(new[] { ("CLIENTE A", "CAFE", 12m), ("CLIENTE B", "BOLO", 15m), ("CLIENTE B", "CAFE", 6m) }, porVenda.OrderBy(i => i.Item1).ThenBy(i => i.Item2));

            var resumido = VendasPostadas.linhas(rel(new RelLucratividadePorVendaResumidoParameter(d.Filial, d.Hoje)), (RelLucratividadePorVenda i) => (i.Sequencia, i.Cliente__Nome, i.Valor, i.Custo, i.Lucro));
            Assert.Equal(new[] { (d.Venda1.Sequencia, "CLIENTE A", 20m, 8m, 12m), (d.Venda2.Sequencia, "CLIENTE B", 40m, 19m, 21m) }, resumido.OrderBy(i => i.Item2));

            // A day without sales gives every kind an empty report.
            Assert.Empty(rel(new RelLucratividadeAgrupadaParameter(d.Filial, d.Ontem)));
            Assert.Empty(rel(new RelLucratividadePorProdutoAgrupadoParameter(d.Filial, d.Ontem)));
            Assert.Empty(rel(new RelRankingLucratividadeParameter(d.Filial, d.Ontem)));
            Assert.Empty(rel(new RelLucratividadePorVendaResumidoParameter(d.Filial, d.Ontem)));
        }

        /// <summary>
        /// A café returned by a customer on the day (a posted customer return) and the cost table
        /// picked in the window (getTabela): the grouped report takes the return's cost off, 3 cafés
        /// at 4.00 and the bolo at 15.00, as it takes off its quantity and value.
        /// </summary>
        [Fact]
        public void a_customer_return_takes_its_cost_off_the_grouped_report_by_the_cost_table()
        {
            var d = new VendasPostadas();
            var devolucao = Tests.BLL.Mv.MovimentoDados.movimento(Tests.BLL.Mv.MovimentoDados.operacao("DEVOLUCAO", "E", global::Entity.Operacao.TIPO.DEVOLUCAO_CLIENTE), (d.Cafe, 1m, 10m));
            devolucao.Produtos[0].Valor_Final = 10m;
            global::BLL.MovimentoBLL.saveTransaction(devolucao, validarEstoque: false);
            global::BLL.MovimentoBLL.efetivarEntrada(devolucao, false, false, new global::Entity.Configs.Entrada_Config(), "123");

            var custo = new global::Entity.TabelaPreco { Ide = global::Entity.Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo };
            var agrupada = VendasPostadas.linhas(VendasPostadas.relatorio<LucratividadeRelatorioUIResult>(new RelLucratividadeAgrupadaParameter(d.Filial, d.Hoje) { agrupamento = 0, orderBy = 0, TabelaPrecoCusto = custo }),
                (RelLucratividade i) => (i.Qtde, i.Valor, i.Custo, i.Lucro));
            Assert.Equal(new[] { (3m, 50m, 23m, 27m) }, agrupada);
        }
    }
}
