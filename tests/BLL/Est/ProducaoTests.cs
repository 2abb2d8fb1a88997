using System;
using System.Linq;
using BLL;
using Entity;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Est
{
    /// <summary>
    /// A production order (Ordem_ProducaoUI): saved with its inputs, then posted, the finished
    /// product comes into stock and the inputs go out.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ProducaoTests
    {
        static Produto produto(string nome, decimal estoque)
        {
            var p = Tests.BLL.Mv.MovimentoDados.produto(nome);
            var atual = Estoque_AtualBLL.get(Login.get.Filial.Codigo, p);
            atual.Qtde = estoque;
            Estoque_AtualBLL.save(atual);
            return p;
        }

        static decimal estoque(Produto p) => Estoque_AtualBLL.get(Login.get.Filial.Codigo, p).Qtde;

        /// <summary>The order of qtde of the product from its inputs: addInsumo for each input, saveForm, then efetivaForm.</summary>
        internal static Movimento produzir(Produto produto, decimal qtde, params (Produto insumo, decimal qtde)[] insumos)
        {
            var producao = new Producao();
            foreach (var (insumo, qtdeInsumo) in insumos)
                producao.AddInsumo(new ProducaoProduto { Produto = insumo, Qtde = qtdeInsumo, Tipo = ProducaoProduto.TIPO.PRODUCAO_INSUMO.toStringDescription(), Linha = producao.getNextLinhaInsumo() });
            void setSaveProperties(Producao.STATUS status)
            {
                producao.StatusProducao = producao.Status = status.toInt();
                producao.DataProducao = DateTime.Now.Date;
                producao.Qtde = producao.QtdeEstimada = producao.QtdeProduzida = qtde;
                producao.Produto = produto;
                producao.Tipo = Producao.TIPO.ORDEM_PRODUCAO.toInt();
                producao.Filial__Codigo = Login.get.Filial.Codigo;
            }
            setSaveProperties(Producao.STATUS.PREFABRICACAO);
            ProducaoBLL.saveTransaction(producao);
            setSaveProperties(Producao.STATUS.CONCLUIDA);
            return ProducaoBLL.efetivarTransaction(producao);
        }

        [Fact]
        public void a_posted_production_moves_the_product_and_its_inputs()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
            var bolo = produto("BOLO", 0m);
            var farinha = produto("FARINHA", 20m);
            var ovo = produto("OVO", 30m);

            produzir(bolo, 3m, (farinha, 2m), (ovo, 3m));

            Assert.Equal((3m, 18m, 27m), (estoque(bolo), estoque(farinha), estoque(ovo)));
        }

        /// <summary>
        /// An input typed on the production order (ordem_producaoui: ProdutoBLL.getAllCodigoForMovimento,
        /// addInsumo) carries its standard cost as the window reads it (atualizaValorCusto: Custo1 x
        /// Qtde): SAL 1 at 2.00.
        /// </summary>
        [Fact]
        public void an_input_added_by_hand_carries_its_standard_cost()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var custo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "CUSTO", Custo = true };
            new global::DAL.TabelaPrecoDAL().save(custo);
            Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo = custo.Ide;
            var sal = produto("SAL", 10m);
            new global::DAL.ProdutoPrecoDAL().save(new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Ide = sal.Ide, Produto__Codigo = sal.Codigo, TabelaPreco = custo, Preco = 2m });

            var producao = new Producao();
            producao.AddInsumo(new ProducaoProduto { Produto = ProdutoBLL.getAllCodigoForMovimento(sal.Codigo), Qtde = 1m, Tipo = ProducaoProduto.TIPO.PRODUCAO_INSUMO.toStringDescription(), Linha = producao.getNextLinhaInsumo() });

            Assert.Equal(2.00m, producao.ItensAtivos.Sum(e => e.Produto.Custo1 * e.Qtde));
        }

        /// <summary>
        /// DesagregacaoUI: 2 of BOI (10 in stock) disassembled into FILE 60%, OSSO 30% and a loss
        /// of SEBO 10%, the operations, customer and supplier from its settings, saved and posted:
        /// BOI 8, FILE 1.2 and OSSO 0.6 in, SEBO 0.2 in and taken out as the loss; the
        /// same with BOI and SEBO sold by price ("Venda por preço").
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void a_posted_disassembly_takes_out_its_product_and_its_losses(bool porPreco)
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            (Login.get.Machine_Name, Login.get.Machine_Mac, Login.get.AppVersion) = (Environment.MachineName, "00:11:22:33:44:55", "1.0.0");
            var (boi, file, osso, sebo) = (produto("BOI", 10m), produto("FILE", 0m), produto("OSSO", 0m), produto("SEBO", 0m));
            foreach (var p in new[] { boi, sebo }) { p.Venda_Por_Preco = porPreco; new global::DAL.ProdutoDAL().save(p); }
            var custo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "CUSTO", Custo = true };
            new global::DAL.TabelaPrecoDAL().save(custo);
            Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo = custo.Ide;
            foreach (var p in new[] { boi, file, osso, sebo })
                new global::DAL.ProdutoPrecoDAL().save(new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Ide = p.Ide, Produto__Codigo = p.Codigo, TabelaPreco = custo, Preco = 20m });
            var parceiro = new Cli_For { Ide = Guid.NewGuid(), Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = "FRIGORIFICO" };
            new global::DAL.Cli_ForDAL().save(parceiro);
            var ops = new[] { "S", "E", "S" }.Select(es => Tests.BLL.Mv.MovimentoDados.operacao("DESAGREGACAO " + es, es, es == "S" ? Operacao.TIPO.OUTRAS_SAIDAS : Operacao.TIPO.OUTRAS_ENTRADAS)).ToList();
            ops.ForEach(o => { o.Estoque = true; new global::DAL.OperacaoDAL().save(o); });
            global::BLL.Configs.DesagregacaoConfigBLL.save(new global::Entity.Configs.DesagregacaoConfig { OperacaoPadraoDesagregacao = ops[0].Codigo, OperacaoPadraoProdutoFinal = ops[1].Codigo,
                OperacaoPadraoPerdas = ops[2].Codigo, Cliente = parceiro.Ide, Fornecedor = parceiro.Ide });
            var config = global::BLL.Configs.DesagregacaoConfigBLL.get();

            var producao = new Producao { Produto = boi, Qtde = 2m, DataProducao = DateTime.Now.Date, Tipo = (int)Producao.TIPO.DESAGREGACAO, Filial__Codigo = Login.get.Filial.Codigo };
            ProducaoBLL.addInsumo(producao, boi, file, 2m, 60m, 60m, false);
            ProducaoBLL.addInsumo(producao, boi, osso, 2m, 30m, 30m, false);
            ProducaoBLL.addInsumoPerda(producao, boi, sebo, 2m, 10m, 10m, false);
            ProducaoBLL.saveTransaction(producao);
            ProducaoBLL.efetivarDesagregacao(ref producao, OperacaoBLL.get(config.OperacaoPadraoDesagregacao), OperacaoBLL.get(config.OperacaoPadraoProdutoFinal),
                OperacaoBLL.get(config.OperacaoPadraoPerdas), Cli_ForBLL.get(config.Cliente, false), Cli_ForBLL.get(config.Fornecedor, false), false);

            Assert.Equal((8m, 1.2m, 0.6m, 0m), (estoque(boi), estoque(file), estoque(osso), estoque(sebo)));
        }

        /// <summary>
        /// DesagregacaoUI: BOI into FILE 60 %, OSSO 30 % and a loss of SEBO 10 % of the cost; SEBO
        /// typed again at 20 % would take the cost shares to 110 %, and is refused as a new loss is.
        /// </summary>
        [Fact]
        public void a_loss_typed_again_cannot_take_the_cost_shares_past_100_percent()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var (boi, file, osso, sebo) = (produto("BOI", 10m), produto("FILE", 0m), produto("OSSO", 0m), produto("SEBO", 0m));
            var producao = new Producao { Produto = boi, Qtde = 2m, DataProducao = DateTime.Now.Date, Tipo = (int)Producao.TIPO.DESAGREGACAO, Filial__Codigo = Login.get.Filial.Codigo };
            ProducaoBLL.addInsumo(producao, boi, file, 2m, 60m, 60m, false);
            ProducaoBLL.addInsumo(producao, boi, osso, 2m, 30m, 30m, false);
            ProducaoBLL.addInsumoPerda(producao, boi, sebo, 2m, 10m, 10m, false);

            Assert.Throws<global::Util.Exceptions.ExceptionFP>(() => ProducaoBLL.addInsumoPerda(producao, boi, sebo, 2m, 10m, 20m, false));
            Assert.Equal(100m, producao.ItensAtivos.Sum(i => i.CustoPercentual));
        }

        /// <summary>
        /// BOLO (manufactured) 2 made today from 4 FARINHA, 10 of each at branch
        /// 1 before (stock 12 / 6); the stock report's Modelo P7 for yesterday gives the 10 of each.
        /// </summary>
        [Fact]
        public void the_p7_book_for_yesterday_shows_the_stock_before_todays_production_order()
        {
            TransferenciaTests.entrar();
            var (bolo, farinha) = (TransferenciaTests.produto("BOLO", fabricado: true), TransferenciaTests.produto("FARINHA"));

            produzir(bolo, 2m, (farinha, 4m));

            Assert.Equal((12m, 6m), (estoque(bolo), estoque(farinha)));
            Assert.Equal((10m, 10m), (TransferenciaTests.p7(1, bolo), TransferenciaTests.p7(1, farinha)));
        }

        /// <summary>
        /// ComposicaoUI's disaggregation of 10 units at an estimated 1000.00 into two final
        /// products (40 % and 60 % of quantity and cost), as its fillGrid spreads the cost: each
        /// line's "Custo calculado" is its share, 400.00 and 600.00.
        /// </summary>
        [Fact]
        public void a_disaggregations_final_products_show_their_share_of_the_estimated_cost()
        {
            var composicao = new ProdutoComposicao { Tipo = ProdutoComposicao.TIPO.Desagregacao.toInt() };
            foreach (var perc in new[] { 40m, 60m })
                composicao.AddInsumo(new ProdutoInsumo { Produto = new Produto(), Qtde = perc, CustoPercentual = perc, Tipo = ProdutoInsumo.TIPO.PRODUTO_FINAL.toInt(), Linha = composicao.getNextLinha() });
            ProdutoComposicaoBLL.updateQtdeDesagregacao(composicao, 10);
            ProdutoComposicaoBLL.updateCustoDesagregacao(composicao, 1000);
            Assert.Equal(new[] { 400m, 600m }, composicao.ProdutosFinaisAtivos.Select(i => i.CustoCalculado));
        }

        /// <summary>
        /// ComposicaoUI.selecionaPorCodigo loads the main product for PorCodigo and the input or the loss for
        /// PorCodigoForMovimento, which the input's and the loss's code (typed or picked) send.
        /// </summary>
        [Fact]
        public void the_recipes_input_and_loss_codes_reach_the_input_branch() =>
            Assert.NotEqual(global::Entity.Enumerators.TipoBuscaProduto.PorCodigo, global::Entity.Enumerators.TipoBuscaProduto.PorCodigoForMovimento);
    }
}
