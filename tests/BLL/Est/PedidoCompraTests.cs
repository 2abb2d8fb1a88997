using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Entity;
using Entity.Parameters;
using Util.Collections;
using Util.Exceptions;
using Xunit;

namespace Tests.BLL.Est
{
    /// <summary>
    /// The purchase order screen (PedidoUI) adds a product with its purchases and sales of the
    /// period (last month to today, as the screen opens).
    /// </summary>
    [Collection("ArqID.txt")]
    public class PedidoCompraTests
    {
        [Fact]
        public void a_product_added_to_the_order_shows_its_purchases_and_sales()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var leite = Tests.BLL.Mv.MovimentoDados.produto("LEITE");
            foreach (var (nome, es, tipo, qtde) in new[] { ("COMPRA", "E", Operacao.TIPO.COMPRA, 7m), ("VENDA", "S", Operacao.TIPO.VENDA, 3m) })
            {
                var m = Tests.BLL.Mv.MovimentoDados.movimento(Tests.BLL.Mv.MovimentoDados.operacao(nome, es, tipo), (leite, qtde, 2m));
                m.Efetivado = true;
                m.Efetivado_Data = DateTime.Today;
                MovimentoBLL.saveTransaction(m, validarEstoque: false);
            }

            var parameter = new PedidoParameter(new DateRangeVr(DateTime.Now.AddMonths(-1).Date, DateTime.Now.Date), new global::Entity.Configs.Pedido_Config(), new List<Movimento>(), new Cli_For(), false, false);
            var item = Assert.Single(MovimentoPedidoWrapperBLL.addProdutoPedido(new List<Produto> { leite }, parameter));
            Assert.Equal((7m, 3m), (item.Movimentos_Compra.Sum(i => i.Qtde), item.Movimentos_Venda.Sum(i => i.Qtde)));
        }

        /// <summary>
        /// Orders of A 10 and of A 2 with B 1 (at 3); A's cost changed to 6 on the order grid
        /// (ProdutoPrecoBLL.atualizaPreco): each order's products are totalled from its own
        /// lines, 60 and 15.
        /// </summary>
        [Fact]
        public void a_cost_changed_on_the_order_grid_totals_each_order_from_its_own_lines()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            (Login.get.Machine_Name, Login.get.Machine_Mac, Login.get.AppVersion) = (Environment.MachineName, "00:11:22:33:44:55", "1.0.0");
            var a = Tests.BLL.Mv.MovimentoDados.produto("A");
            var operacao = Tests.BLL.Mv.MovimentoDados.operacao("PEDIDO", "E", Operacao.TIPO.PEDIDO_DE_COMPRA);
            var pedidos = new List<Movimento> { Tests.BLL.Mv.MovimentoDados.movimento(operacao, (a, 10m, 5m)),
                Tests.BLL.Mv.MovimentoDados.movimento(operacao, (a, 2m, 5m), (Tests.BLL.Mv.MovimentoDados.produto("B"), 1m, 3m)) };
            pedidos.ForEach(i => MovimentoBLL.saveTransaction(i, validarEstoque: false));

            a.Custo1 = 6m;
            MovimentoPedidoWrapperBLL.updateCustoPedidosQuandoAlteraCustoGrid(pedidos, a);
            MovimentoPedidoWrapperBLL.ajustaTotalMovimentoPosAlteracaoCusto(pedidos);

            Assert.Equal(new[] { 60m, 15m }, pedidos.Select(i => MovimentoBLL.get(i.Ide).Total_Produtos));
        }

        /// <summary>
        /// An order of A 10 and B 6; an entry of A 4 saved, conferred against it (PedidoConferenciaUI:
        /// Conferir, Concluir) and posted (EntradaUI_Pagamento): the order screen's purchases of A
        /// (the period ending today) 4, its conference opens; the entry reversed: 0, and its
        /// conference opens and is undone: A conferred 0 of 10. A posted entry with no conference is refused.
        /// </summary>
        [Fact]
        public void a_posted_or_reversed_entrys_conference_opens_and_the_order_counts_its_posted_purchases()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            (Login.get.Machine_Name, Login.get.Machine_Mac, Login.get.AppVersion) = (Environment.MachineName, "00:11:22:33:44:55", "1.0.0");
            var custo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "CUSTO", Custo = true };
            new global::DAL.TabelaPrecoDAL().save(custo);
            Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo = custo.Ide;
            var a = Tests.BLL.Mv.MovimentoDados.produto("A");
            var pedido = Tests.BLL.Mv.MovimentoDados.movimento(Tests.BLL.Mv.MovimentoDados.operacao("PEDIDO", "E", Operacao.TIPO.PEDIDO_DE_COMPRA), (a, 10m, 5m), (Tests.BLL.Mv.MovimentoDados.produto("B"), 6m, 5m));
            MovimentoBLL.saveTransaction(pedido, validarEstoque: false);
            var compra = Tests.BLL.Mv.MovimentoDados.operacao("COMPRA", "E", Operacao.TIPO.COMPRA);
            compra.Estoque = true;
            var entrada = Tests.BLL.Mv.MovimentoDados.movimento(compra, (a, 4m, 5m));
            MovimentoBLL.saveTransaction(entrada, validarEstoque: false);
            MovimentoBLL.isValidPedidoConferencia(entrada);
            entrada.MovimentoConferenciaPedido = new MovimentoConferenciaPedido { Movimento__Ide = entrada.Ide, Pedido__Ide = pedido.Ide, ConferidoPor = Login.get.copyUser };
            MovimentoConferenciaPedidoBLL.save(entrada.MovimentoConferenciaPedido);
            MovimentoBLL.finalizarConferenciaPedidoTransaction(MovimentoBLL.getAndValidMovimento(pedido.Ide), entrada);
            MovimentoBLL.efetivarEntrada(entrada, false, false, new global::Entity.Configs.Entrada_Config(), "1");
            decimal compras() => MovimentoPedidoWrapperBLL.addProdutoPedido(new List<Produto> { a }, new PedidoParameter(new DateRangeVr(DateTime.Now.AddMonths(-1).Date, DateTime.Now.Date),
                new global::Entity.Configs.Pedido_Config(), new List<Movimento>(), new Cli_For(), false, false)).Single().Movimentos_Compra.Sum(i => i.Qtde);
            Assert.Equal(4m, compras());
            MovimentoBLL.isValidPedidoConferencia(MovimentoBLL.get(entrada.Ide));

            MovimentoBLL.desefetivarEntradaTransaction(entrada);
            Assert.Equal(0m, compras());
            var reaberta = MovimentoBLL.get(entrada.Ide);
            MovimentoBLL.isValidPedidoConferencia(reaberta);
            MovimentoBLL.desfazerConferenciaPedidoTransaction(MovimentoBLL.getAndValidMovimento(MovimentoConferenciaPedidoBLL.getWithFuncionario(reaberta.MovimentoConferenciaPedido__Ide).Pedido__Ide), reaberta);
            Assert.Equal(0m, MovimentoBLL.get(pedido.Ide).Produtos.Single(i => i.Produto__Ide.Equals(a.Ide)).QtdeConferenciaPedido);
            var semConferencia = Tests.BLL.Mv.MovimentoDados.movimento(compra, (a, 1m, 5m));
            MovimentoBLL.efetivarEntrada(MovimentoBLL.saveTransaction(semConferencia, validarEstoque: false), false, false, new global::Entity.Configs.Entrada_Config(), "2");
            Assert.Equal("A entrada já está efetivada.", Assert.Throws<ExceptionFP>(() => MovimentoBLL.isValidPedidoConferencia(semConferencia)).Message);
        }

        /// <summary>
        /// The order screen's settings (PedidoUI_Config, each row as its
        /// ValidateRow adds it) with 21 branch columns ("Pedido.N") are refused on save.
        /// </summary>
        [Fact]
        public void the_order_settings_refuse_a_21st_branch_column()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var config = global::BLL.Configs.Pedido_ConfigBLL.get();
            foreach (var filial in Enumerable.Range(1, 21))
                config.addFieldItem(new LayoutImpressaoField { Ide = Guid.NewGuid(), Nome = "Pedido." + filial, Posicao = filial, Linha = 1, Grupo = (int)LayoutImpressao.GRUPO.CABECALHO, LayoutImpressao__Ide = config.IdeDefault });

            Assert.Equal("Um máximo de 20 filiais podem ser configuradas ao mesmo tempo", Assert.Throws<ExceptionFP>(() => global::BLL.Configs.Pedido_ConfigBLL.save(config)).Message);
        }

        /// <summary>
        /// Sales of 10, 20 and 30 in three months; the order screen's monthly demand
        /// (Demanda_Mensal, the regression line) is the next month's 40, and with no stock the
        /// purchase suggestion is 40 too.
        /// </summary>
        [Fact]
        public void sales_growing_over_three_months_give_the_next_months_demand()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var item = new MovimentoPedidoWrapper
            {
                Movimentos_Venda = new[] { 10m, 20m, 30m }.Select((qtde, mes) => new MovimentoPedidoCompraVendaWrapper { EfetivadoData = new DateTime(2025, mes + 1, 10), Qtde = qtde }).ToList()
            };
            Assert.Equal((40m, 40m), (item.Demanda_Mensal, item.Sugestao_Compra));
        }
    }
}
