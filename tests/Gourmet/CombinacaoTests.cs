using System.Collections.Generic;
using System.Linq;
using BLL;
using Entity;
using Entity.Configs;
using Util.Extensions;
using Xunit;

namespace Tests.Gourmet
{
    /// <summary>A combination (a product marked Combinado) priced by its live parts, repriced, re-ordered and given back its parts' extras.</summary>
    [Collection("ArqID.txt")]
    public class CombinacaoTests
    {
        /// <summary>
        /// The table by "Maior valor": COMBO (20.00) opened from its tile, PARTE1 (7.00) and PARTE2 (9.00) from
        /// its tiles (incluirCombinadoOuKitTransaction), BACON 4.00 (Com) on PARTE1 (incluirAdicionalTransaction): COMBO 13.00.
        /// </summary>
        static (Movimento mov, Movimento_Produto combo) mesaComCombinacao(GourmetLoja loja, Produto produto, params (string nome, decimal preco)[] partes)
        {
            Login.get.Gourmet.Tipo_Calculo_Combinacoes = Gourmet_Config.TIPO_CALCULO_COMBINACOES.MAIOR.toInt();
            var mesa = loja.mesa();
            var mov = Movimento_MesaBLL.lancaPrimeiroItemTransaction(mesa, produto, Login.get.Garcom, Login.get.Gourmet.ClientePadraoObj, Login.get.Gourmet.OperacaoPadraoObj,
                Login.get.Gourmet.TabelaPadraoObj, 1, 1, new Movimento_Mesa(), 0, new Cli_For_Contato(), false, 0, selVendedor2: Login.get.Vendedor2);
            var combo = mov.ProdutosOnlyEntradaSaida.Single();
            foreach (var (nome, preco) in partes)
            {
                var parte = Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(loja.produto(nome, preco), combo, mov, Login.get.Garcom, loja.Tabela, "");
                Movimento_ProdutoBLL.incluirCombinadoOuKitTransaction(mov, mesa, 1, combo, parte, false);
                if (nome == "PARTE1") Movimento_ProdutoBLL.incluirAdicionalTransaction(mov, parte, Movimento_MesaBLL.criaMovimentoProdutoAdicional(loja.produto("BACON", 4.00m), parte.Ide,
                    Adicional.TIPO_ADICIONAL.COM.toInt(), Login.get.Garcom, mov, loja.Tabela, 1, 0m, "", false, true, null, 0));
            }
            return (mov, combo);
        }

        /// <summary>
        /// COMBO 13.00 (table B 22.00) keeps 13.00 at the reload (no change reported), at the price table changed to B
        /// (alteraTabelaRecalcula) and at the pick of a customer requiring the table A (the Gourmet's customer pick), stored.
        /// </summary>
        [Fact]
        public void a_combination_keeps_its_parts_price_through_the_repricings()
        {
            var loja = new GourmetLoja();
            var produto = loja.produto("COMBO", 20.00m, combinado: true);
            var tabelaB = new TabelaPreco { Ide = System.Guid.NewGuid(), Nome = "TABELA B " + produto.Codigo };
            new global::DAL.TabelaPrecoDAL().save(tabelaB);
            new global::DAL.ProdutoPrecoDAL().save(new ProdutoPreco { Ide = System.Guid.NewGuid(), Produto__Ide = produto.Ide, Produto__Codigo = produto.Codigo, TabelaPreco = tabelaB, Preco = 22.00m });
            produto = ProdutoBLL.get(produto.Codigo);
            var cliente = new Cli_For { Ide = System.Guid.NewGuid(), Codigo = Livre.codigo("Cli_For", 700000, 90000), Nome = "CLIENTE TABELA A", Tabela_Obrigatoria = loja.Tabela };
            new global::DAL.Cli_ForDAL().save(cliente);
            var (mov, _) = mesaComCombinacao(loja, produto, ("PARTE1", 7.00m), ("PARTE2", 9.00m));
            Assert.Equal(13.00m, MovimentoBLL.get(mov.Ide).Total_Final);

            Assert.False(MovimentoBLL.recalcularProdutosMovimento(MovimentoBLL.get(mov.Ide), true));
            MovimentoBLL.alteraTabelaRecalcula(mov, tabelaB, false, true);
            Assert.Equal(13.00m, MovimentoBLL.get(mov.Ide).Total_Final);
            MovimentoBLL.changeClienteMovimentoGourmetWithoutDesmembramentoAtivo(mov, cliente, true);
            Assert.Equal(13.00m, MovimentoBLL.get(mov.Ide).Total_Final);
        }

        /// <summary>
        /// PRATO 30.00 (not Combinado) with PARTE1 from the waiter app and BACON 4.00 on PARTE1 (PRATO 34.00), BEBIDA
        /// 6.50: PARTE1 removed at the Gourmet (removeCombinado) gives BACON back, PRATO 30.00, the bill 36.50.
        /// </summary>
        [Fact]
        public void a_part_removed_from_a_plain_dish_gives_its_extra_back()
        {
            var loja = new GourmetLoja();
            var mov = loja.abrirMesa(loja.mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            var prato = mov.ProdutosOnlyEntradaSaida.First();
            var movimento = MovimentoBLL.getAndValidMovimento(mov.Ide);
            var parte = Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(ProdutoBLL.getAndValidProduto(loja.produto("PARTE1", 7.00m).Codigo),
                Movimento_ProdutoBLL.getWithListAdicionaisECombinados(prato.Ide, mov.Ide), movimento, Login.get.Garcom, loja.Tabela);
            Movimento_ProdutoBLL.incluirCombinadoOuKit(movimento, Movimento_ProdutoBLL.getWithListAdicionaisECombinados(prato.Ide, mov.Ide), parte, validPermissionIfInBufferMode_Lancar: true);
            mov = MovimentoBLL.get(mov.Ide);
            parte = mov.Produtos.Single(i => i.Ide.Equals(parte.Ide));
            Movimento_ProdutoBLL.incluirAdicionalTransaction(mov, parte, Movimento_MesaBLL.criaMovimentoProdutoAdicional(loja.produto("BACON", 4.00m), parte.Ide,
                Adicional.TIPO_ADICIONAL.COM.toInt(), Login.get.Garcom, mov, loja.Tabela, 1, 0m, "", false, true, null, 0));
            Assert.Equal(40.50m, MovimentoBLL.get(mov.Ide).Total_Final);

            mov = MovimentoBLL.get(mov.Ide);
            Movimento_ProdutoBLL.removeCombinado(mov, mov.Produtos.Single(i => i.Ide.Equals(prato.Ide)), mov.Produtos.Single(i => i.Ide.Equals(parte.Ide)));

            var lido = MovimentoBLL.get(mov.Ide);
            Assert.Equal((30.00m, 36.50m), (lido.Produtos.Single(i => i.Ide.Equals(prato.Ide)).Valor_Unit, lido.Total_Final));
        }

        /// <summary>
        /// The customer's earlier COMBO 13.00 re-ordered ("Histórico de pedidos do cliente" -> Importar, the tile's
        /// item with its add-ons and parts as the list ticks them): COMBO 13.00 with BACON under PARTE1.
        /// </summary>
        [Fact]
        public void a_combination_re_ordered_keeps_its_parts_extras_and_price()
        {
            var loja = new GourmetLoja();
            var (mov, combo) = mesaComCombinacao(loja, loja.produto("COMBO", 20.00m, combinado: true), ("PARTE1", 7.00m), ("PARTE2", 9.00m));
            var historico = Movimento_ProdutoBLL.listMovProdHistoricoCliente(Login.get.Filial.Codigo, mov.Cli_For, loja.Operacao).Single(i => i.Ide.Equals(combo.Ide));
            historico.Movimento_Produto.Adicionais = historico.Relacionados.Where(i => i.Tipo.Equals(Movimento_Produto.TIPO.ADICIONAL.toStringDescription())).ToList();
            historico.Movimento_Produto.Combinacoes = historico.Relacionados.Where(i => i.Tipo.Equals(Movimento_Produto.TIPO.COMBINAÇÃO.toStringDescription())).ToList();

            var venda = new Movimento();
            MovimentoBLL.importPedidoClienteTransaction(venda, new List<Movimento_Produto> { historico.Movimento_Produto }, Login.get.Garcom, mov.Cli_For, new Mesa(), Login.get.Vendedor2);

            var copia = MovimentoBLL.get(venda.Ide).ProdutosOnlyEntradaSaida.Single();
            Assert.Equal((13.00m, "BACON"), (copia.Valor_Unit, copia.CombinacoesNaoCanceladas.Single(i => i.Produto.Nome == "PARTE1").AdicionaisNaoCancelados.Single().Produto.Nome));
        }

        /// <summary>
        /// The tab's COMBO (PARTE1 7.00 with BACON 4.00, PARTE2 9.00) repriced where no Gourmet config is loaded, as
        /// the PDV's automatic table switch runs it (Venda_RapidaUI.CancelamentoItem, "Gravar manual" off), by the branch's "Média dos valores": 12.00.
        /// </summary>
        [Fact]
        public void a_combination_is_repriced_by_the_branchs_setting_where_the_gourmet_config_is_not_loaded()
        {
            var loja = new GourmetLoja();
            var (mov, _) = mesaComCombinacao(loja, loja.produto("COMBO", 20.00m, combinado: true), ("PARTE1", 7.00m), ("PARTE2", 9.00m));
            var (gourmet, config) = (Login.get.Gourmet, new Configuracao { Filial = Login.get.Filial.Codigo, Tela = Gourmet_Config.TELA, Config = "Tipo_Calculo_Combinacoes",
                Valor = Gourmet_Config.TIPO_CALCULO_COMBINACOES.MEDIA.toInt().ToString() });
            try
            {
                ConfiguracaoBLL.save(config);
                Login.get.Gourmet = null;
                MovimentoBLL.alteraTabelaRecalcula(mov, loja.Tabela, false, true, false);
                Assert.Equal(12.00m, MovimentoBLL.get(mov.Ide).Total_Final);
            }
            finally
            {
                config.Valor = Gourmet_Config.TIPO_CALCULO_COMBINACOES.MAIOR.toInt().ToString();
                ConfiguracaoBLL.save(config);
                Login.get.Gourmet = gourmet;
            }
        }

        /// <summary>PIZZA 40.00 (Combinado) with two flavours priced 0.00 launched from its tiles keeps 40.00.</summary>
        [Fact]
        public void a_combination_of_unpriced_parts_keeps_its_own_price()
        {
            var loja = new GourmetLoja();
            var (mov, _) = mesaComCombinacao(loja, loja.produto("PIZZA", 40.00m, combinado: true), ("SABOR1", 0m), ("SABOR2", 0m));
            Assert.Equal(40.00m, MovimentoBLL.get(mov.Ide).Total_Final);
        }
    }
}
