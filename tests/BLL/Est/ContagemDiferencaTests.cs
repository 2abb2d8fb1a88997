/*
 * Checks the stock count differences report and the exit built from a count's shortfalls. The
 * first test sets stock and counted quantities for three products on a count and checks which
 * products the report returns for each difference kind. The second test saves a count and builds
 * an exit from its lines whose quantity is below zero. It then saves and posts that exit, and
 * checks the exit's lines and the stock left. Both tests first log in through entrar, and each
 * makes its products with a local helper that sets the current stock before adding the counted
 * line.
 */
using System;
using System.Linq;
using BLL;
using BLL.Reports;
using Entity;
using Entity.Reports;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Est
{
    /// <summary>
    /// The count differences report of an open count (Contagem_EstoqueUI's "Imprimir diferença",
    /// positive and negative): a short product, an equal one and a surplus; and the exit its
    /// "Gerar movimento" makes of the short products.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ContagemDiferencaTests
    {
        /// <summary>A login naming the machine and version, which the posted lines record.</summary>
        static void entrar()
        {
            // The machine, MAC and version are written onto the login that this call has just set
            // up, so they must follow it.
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
        }

        [Fact]
        public void the_differences_report_lists_the_short_and_the_surplus_products()
        {
            entrar();
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };
            var contagem = MovimentoBLL.newContagem(Movimento.TIPO_CONTAGEM.ATUALIZAR.toString());
            Produto contar(string nome, decimal estoque, decimal contado)
            {
                var p = Tests.BLL.Mv.MovimentoDados.produto(nome);
                var atual = Estoque_AtualBLL.get(Login.get.Filial.Codigo, p);
                atual.Qtde = estoque;
                Estoque_AtualBLL.save(atual);
                MovimentoBLL.addInventoryItem(contagem, p, contado, Movimento.TIPO_ATUALIZACAO_ITEM.ATUALIZAR, tabela);
                return p;
            }
            // FALTA has stock 10 and is counted 7, a shortfall of 3. IGUAL has no difference.
            // SOBRA has stock 2 and is counted 4, a surplus of 2.
            var falta = contar("FALTA", 10m, 7m);
            contar("IGUAL", 5m, 5m);
            var sobra = contar("SOBRA", 2m, 4m);

            // OrderBy on a bool puts false before true, so any product other than SOBRA comes
            // first and SOBRA last, which gives a fixed order to compare.
            Guid[] listados(RelEntradas.TipoDiferencaContagem tipo) =>
                RelEntradasBLL.getContagemComDiferenca(contagem, tabela, tipo).Select(i => i.Produto.Ide).OrderBy(i => i == sobra.Ide).ToArray();
            // IGUAL is expected in no list. Normal lists both directions, Positiva only the
            // surplus and Negativa only the shortfall.
            Assert.Equal(new[] { falta.Ide, sobra.Ide }, listados(RelEntradas.TipoDiferencaContagem.Normal));
            Assert.Equal(new[] { sobra.Ide }, listados(RelEntradas.TipoDiferencaContagem.Positiva));
            Assert.Equal(new[] { falta.Ide }, listados(RelEntradas.TipoDiferencaContagem.Negativa));
        }

        /// <summary>
        /// Gerar movimento (Contagem_EstoqueUI.gerarMovimento) to an exit operation: stock 6, A
        /// counted 3 and B 5 on a saved count; the exit takes what is missing at the table's
        /// prices, and SaidaUI saves and posts it.
        /// </summary>
        [Fact]
        public void gerar_movimento_to_an_exit_saves_and_posts_what_is_missing()
        {
            entrar();
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };
            // The table is saved here because the product prices below refer to it, and the exit
            // loop reads those prices back by table.
            new global::DAL.TabelaPrecoDAL().save(tabela);
            var contagem = MovimentoBLL.newContagem(Movimento.TIPO_CONTAGEM.ATUALIZAR.toString());
            Produto contar(string nome, decimal preco, decimal contado)
            {
                var p = Tests.BLL.Mv.MovimentoDados.produto(nome);
                new global::DAL.ProdutoPrecoDAL().save(new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Ide = p.Ide, Produto__Codigo = p.Codigo, TabelaPreco = tabela, Preco = preco });
                var atual = Estoque_AtualBLL.get(Login.get.Filial.Codigo, p);
                // Both products have stock 6, so A counted 3 is 3 short and B counted 5 is 1
                // short.
                atual.Qtde = 6m;
                Estoque_AtualBLL.save(atual);
                MovimentoBLL.addInventoryItem(contagem, p, contado, Movimento.TIPO_ATUALIZACAO_ITEM.ATUALIZAR, tabela);
                return p;
            }
            Produto a = contar("A", 10m, 3m), b = contar("B", 3m, 5m);
            // The count is saved and its lines are read back, so the loop below works on the saved
            // lines.
            contagem = MovimentoBLL.saveOnlyMovimentoWithGenSeq(contagem, false);
            contagem.Produtos = Movimento_ProdutoBLL.listByMovimentoForContagem(contagem.Ide);

            var operacao = new Operacao { Ide = Guid.NewGuid(), Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = "AJUSTE SAIDA", Entrada_Saida = "S",
                Tipo = Operacao.TIPO.AjusteEstoqueSaida.toStringDescription(), Estoque = true };
            new global::DAL.OperacaoDAL().save(operacao);
            var cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = "CLIENTE", Tipo = Cli_For.TIPO.CLIENTE.toStringDescription() };
            new global::DAL.Cli_ForDAL().save(cliente);
            Estoque_AtualBLL.validForm(operacao, cliente);
            var saida = new Movimento { Tipo = Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription(), Operacao = operacao, Cli_For = cliente,
                Vendedor = Login.get.User, Filial = Login.get.Filial, TabelaPreco = tabela, Data = DateTime.Now };
            // Only the shortfall lines, whose quantity is below zero, become exit items, and their
            // quantity is passed as it stands.
            foreach (var item in contagem.ProdutosOnlyEntradaSaida.Where(i => i.Qtde.isLessThanZero()).ToList())
            {
                item.Produto.ClasseImposto = ClasseImpostoBLL.getLight(item.Produto.ClasseImposto.Ide);
                item.Produto.Unidade = UnidadeMedidaBLL.get(item.Produto.Unidade_Venda__Ide);
                item.Produto.Promocao = ProdutoPromocaoBLL.listByProduto(item.Produto.Ide);
                // The table price replaces Preco1 only when Preco1 is above zero. A at 10 and B at
                // 3 give totals of 3 x 10 = 30 and 1 x 3 = 3.
                if (item.Produto.Preco1.isGreaterThanZero()) item.Produto.Preco1 = ProdutoPrecoBLL.get(item.Produto.Ide, tabela.Ide).Preco;
                MovimentoBLL.addOutgoingItem(saida, item.Produto, saida.Vendedor, item.Qtde, tabela, global::Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.Quantidade.toStringDescription(),
                    0, true, true, false, item.Produto.Preco1, Movimento_Produto.TIPO.MovDEstoqueSaida, null, string.Empty, false, 0, null,
                    true, false, false, false, false, true, 0, 0, 0, 0, Guid.Empty, null, Login.get.Filial.Codigo, Guid.Empty, true);
            }
            saida.Tipo_Operacao = operacao.Tipo;
            // The same stock check setting is passed to both the save and the posting.
            var verificarEstoque = global::BLL.Configs.Saida_ConfigBLL.get().VerificarEstoque;
            saida = MovimentoBLL.saveTransaction(saida, true, false, true, Movimento.LIBERAR_MOVIMENTO.none, verificarEstoque, false, true, new System.Collections.Generic.List<Guid>());
            MovimentoBLL.efetivarSaidaTransaction(saida, Movimento_Financeiro.TIPO.SAIDA, verificarEstoque, true);

            // The expected exit lines follow the count's order: A 3 at 30.00 and B 1 at 3.00.
            // After posting, stock is 6 - 3 = 3 for A and 6 - 1 = 5 for B, the counted amounts.
            Assert.Equal(new[] { (3m, 30m), (1m, 3m) }, saida.Produtos.Select(i => (i.Qtde, i.Valor_Total)));
            Assert.Equal((3m, 5m), (Estoque_AtualBLL.get(Login.get.Filial.Codigo, a).Qtde, Estoque_AtualBLL.get(Login.get.Filial.Codigo, b).Qtde));
        }
    }
}
