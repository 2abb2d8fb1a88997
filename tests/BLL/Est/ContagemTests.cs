using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using DAL;
using Entity;
using Util.Exceptions;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Est
{
    /// <summary>
    /// Stock counts: a count reopened from its search (Contagem_EstoqueUI), or saved from a page of
    /// its grid, posts (and reverses) the lines saved on it; merging products (ProdutoMesclarUI)
    /// moves their stock onto the destination's own.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ContagemTests
    {
        static Produto produto(string nome, decimal estoque)
        {
            var p = Tests.BLL.Mv.MovimentoDados.produto(nome);
            var atual = Estoque_AtualBLL.get(Login.get.Filial.Codigo, p);
            atual.Qtde = estoque;
            Estoque_AtualBLL.save(atual);
            return p;
        }

        /// <summary>
        /// A login to branch 1 of the register (the merge counts in every active branch, a count
        /// reopened takes its branch from the register), naming the machine and version, which
        /// the posted lines record.
        /// </summary>
        static void entrar()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true, filial: 1);
            if (FilialBLL.get(1).Codigo == 0)
                FilialBLL.save(Login.get.Filial, create: true);
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
        }

        static decimal estoque(Produto p) => Estoque_AtualBLL.get(Login.get.Filial.Codigo, p).Qtde;

        /// <summary>
        /// A 1, B 2 and D 3 counted (stock 6 each); reopened from the search (without its lines),
        /// then Efetivar, which first checks (validEfetivar) that the count has lines: posted.
        /// </summary>
        [Fact]
        public void a_count_reopened_from_the_search_posts_its_lines()
        {
            entrar();
            Produto a = produto("A", 6m), b = produto("B", 6m), d = produto("D", 6m);

            var contagem = MovimentoBLL.newContagem(Movimento.TIPO_CONTAGEM.ATUALIZAR.toString());
            foreach (var (p, qtde) in new[] { (a, 1m), (b, 2m), (d, 3m) })
                MovimentoBLL.addInventoryItem(contagem, p, qtde, Movimento.TIPO_ATUALIZACAO_ITEM.ATUALIZAR, new TabelaPreco());
            var reaberta = MovimentoBLL.getMovimentoByContagemEstoque(contagem.Ide);
            Assert.NotEqual(0, Movimento_ProdutoBLL.getTotalLinhas(reaberta));
            MovimentoBLL.efetivarContagemTransaction(reaberta);

            Assert.Equal((1m, 2m, 3m), (estoque(a), estoque(b), estoque(d)));
            Assert.True(MovimentoBLL.getMovimentoByContagemEstoque(contagem.Ide).isEfetivado());
        }

        /// <summary>
        /// A 11 and B 12 counted and saved; reopened from the search with unit values shown (the
        /// lines with the chosen table's price), D 5 typed and B corrected to 13, then posted: each
        /// product once, at its counted quantity.
        /// </summary>
        [Fact]
        public void a_count_reopened_and_added_to_posts_each_product_once()
        {
            entrar();
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };
            new TabelaPrecoDAL().save(tabela);
            Produto a = produto("A", 4m), b = produto("B", 4m), d = produto("D", 4m);
            new ProdutoPrecoDAL().save(new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Ide = a.Ide, Produto__Codigo = a.Codigo, TabelaPreco = tabela, Preco = 4m });
            var atualizar = Movimento.TIPO_ATUALIZACAO_ITEM.ATUALIZAR;

            var contagem = MovimentoBLL.newContagem(Movimento.TIPO_CONTAGEM.ATUALIZAR.toString());
            MovimentoBLL.addInventoryItem(contagem, a, 11m, atualizar, tabela);
            MovimentoBLL.addInventoryItem(contagem, b, 12m, atualizar, tabela);
            var reaberta = MovimentoBLL.getMovimentoByContagemEstoque(contagem.Ide);
            var precos = Movimento_ProdutoBLL.listByMovimentoForContagem(reaberta.Ide, tabela.Ide).Select(i => i.Produto.Preco1);
            MovimentoBLL.addInventoryItem(reaberta, d, 5m, atualizar, tabela);
            MovimentoBLL.addInventoryItem(reaberta, b, 13m, atualizar, tabela);
            MovimentoBLL.efetivarContagemTransaction(reaberta);

            Assert.Equal(new[] { 4m, 0m }, precos);
            Assert.Equal((11m, 13m, 5m), (estoque(a), estoque(b), estoque(d)));
            Assert.Equal(3, Movimento_ProdutoBLL.listByMovimentoForContagem(contagem.Ide).Count);
        }

        /// <summary>
        /// A 3, B 4, D 5, E 9 and F 9 typed (each line saved as it is typed); twice, line 4 removed
        /// as Contagem_EstoqueUI removes a line and F typed 2 with "Incrementar" (E's line, F's moved
        /// up to 4 and counted 11; then F's line, F typed again counts 2); then Salvar while the
        /// grid's page holds A and B (as Contagem_EstoqueUI put that page into the count), then
        /// posted: A, B, D and F as counted, E as it was.
        /// </summary>
        [Fact]
        public void a_count_saved_from_a_page_of_its_grid_posts_all_its_lines()
        {
            entrar();
            Produto a = produto("A", 6m), b = produto("B", 6m), d = produto("D", 6m), e = produto("E", 6m), f = produto("F", 6m);
            var contagem = MovimentoBLL.newContagem(Movimento.TIPO_CONTAGEM.ATUALIZAR.toString());
            foreach (var (p, qtde) in new[] { (a, 3m), (b, 4m), (d, 5m), (e, 9m), (f, 9m) })
                MovimentoBLL.addInventoryItem(contagem, p, qtde, Movimento.TIPO_ATUALIZACAO_ITEM.ATUALIZAR, new TabelaPreco());
            foreach (int linha in new[] { 4, 4 })
            {
                var mp = Movimento_ProdutoBLL.getByMovimentoOnlyMovimento_Produto(contagem, linha);
                if (!mp.Ide.isEmpty() && mp.Tipo != Movimento_Produto.TIPO.ProdutoNaoCadastrado.toStringDescription())
                    MovimentoBLL.cancelaItemTransaction(contagem, mp, Login.get.copyUser, Tela.Contagem_Estoque, true);
                MovimentoBLL.addInventoryItem(contagem, f, 2m, Movimento.TIPO_ATUALIZACAO_ITEM.INCREMENTAR, new TabelaPreco());
            }
            contagem = MovimentoBLL.saveOnlyMovimentoWithGenSeq(contagem, false);
            contagem.Produtos = Movimento_ProdutoBLL.listByMovimentoForContagem(contagem.Ide, 0, 2);
            MovimentoBLL.efetivarContagemTransaction(contagem);

            Assert.Equal((3m, 4m, 5m, 6m, 2m), (estoque(a), estoque(b), estoque(d), estoque(e), estoque(f)));
        }

        /// <summary>
        /// Contagem_EstoqueUI's calls: addItem (addInventoryItem, the grid's list, callSalvar on the
        /// first line), callBuscar (fillForm), callRemoveProduto (a line, or 0 for all) and
        /// callEfetivarContagem.
        /// </summary>
        class ContagemUI
        {
            public Movimento selMov = MovimentoBLL.newContagem(Movimento.TIPO_CONTAGEM.ATUALIZAR.toString());
            public List<Movimento_Produto> listMP = new List<Movimento_Produto>();
            public bool autoRefreshList;

            public void addItem(Produto p, decimal qtde)
            {
                var selMP = MovimentoBLL.addInventoryItem(selMov, p, qtde, Movimento.TIPO_ATUALIZACAO_ITEM.ATUALIZAR, new TabelaPreco());
                listMP = Estoque_AtualBLL.addMovimentoProdutoToList(listMP, selMP, qtde);
                if (selMov.Sequencia == 0)
                {
                    selMov = MovimentoBLL.saveOnlyMovimentoWithGenSeq(selMov, false);
                    selMov.Produtos = Movimento_ProdutoBLL.listByMovimentoForContagem(selMov.Ide);
                }
            }

            public void remover(int linha)
            {
                if (linha == 0)
                    foreach (var mp in Movimento_ProdutoBLL.listByMovimentoForContagem(selMov.Ide))
                    {
                        MovimentoBLL.cancelaItemTransaction(selMov, selMov.Produtos.Find(i => i.Ide.Equals(mp.Ide)) ?? mp, Login.get.copyUser, Tela.Contagem_Estoque, true);
                        listMP.RemoveAll(i => i.Ide.Equals(mp.Ide));
                    }
                else
                {
                    var movProduto = Movimento_ProdutoBLL.getByMovimentoOnlyMovimento_Produto(selMov, linha);
                    if (!movProduto.Ide.isEmpty())
                        MovimentoBLL.cancelaItemTransaction(selMov, movProduto, Login.get.copyUser, Tela.Contagem_Estoque, true);
                    listMP.RemoveAll(i => i.Ide.Equals(movProduto.Ide));
                    if (autoRefreshList)
                        listMP.Where(i => i.Linha >= linha).ToList().ForEach(i => i.Linha -= 1);
                }
            }

            /// <summary>The count as its search gives it back (without its lines), the grid's list from the table.</summary>
            public void reabrir()
            {
                selMov = MovimentoBLL.getMovimentoByContagemEstoque(selMov.Ide);
                listMP = Movimento_ProdutoBLL.listByMovimentoForContagem(selMov.Ide);
            }

            public void efetivar()
            {
                if (Movimento_ProdutoBLL.getTotalLinhas(selMov) == 0) throw new ExceptionFP("Não existe nenhum produto lançado para esta contagem.");
                MovimentoBLL.efetivarContagemTransaction(selMov);
            }
        }

        /// <summary>
        /// A 1, B 2, D 3 and E 4 counted (stock 6 each), line 2 removed, then all (line 0); F 2
        /// typed and posted: only F counted.
        /// </summary>
        [Fact]
        public void removing_all_after_a_removal_removes_every_line()
        {
            entrar();
            Produto a = produto("A", 6m), b = produto("B", 6m), d = produto("D", 6m), e = produto("E", 6m), f = produto("F", 6m);
            var ui = new ContagemUI();
            foreach (var (p, qtde) in new[] { (a, 1m), (b, 2m), (d, 3m), (e, 4m) })
                ui.addItem(p, qtde);
            ui.remover(2);
            ui.remover(0);
            ui.addItem(f, 2m);
            ui.efetivar();

            Assert.Equal((6m, 6m, 6m, 6m, 2m), (estoque(a), estoque(b), estoque(d), estoque(e), estoque(f)));
        }

        /// <summary>
        /// "Atualizar lista automaticamente" on: A 2, B 5, D 8, E 4 and F 7 counted, D removed;
        /// the grid numbers the lines as saved, and F's number removes F.
        /// </summary>
        [Fact]
        public void with_the_auto_refreshed_list_the_number_shown_removes_that_line()
        {
            entrar();
            Produto a = produto("A", 6m), b = produto("B", 6m), d = produto("D", 6m), e = produto("E", 6m), f = produto("F", 6m);
            var ui = new ContagemUI { autoRefreshList = true };
            foreach (var (p, qtde) in new[] { (a, 2m), (b, 5m), (d, 8m), (e, 4m), (f, 7m) })
                ui.addItem(p, qtde);
            ui.remover(3);
            Assert.Equal(new[] { 1, 2, 3, 4 }, ui.listMP.Select(i => i.Linha));
            ui.remover(ui.listMP.Single(i => i.Produto.Ide.Equals(f.Ide)).Linha);
            ui.efetivar();

            Assert.Equal((2m, 5m, 6m, 4m, 6m), (estoque(a), estoque(b), estoque(d), estoque(e), estoque(f)));
        }

        /// <summary>
        /// "Atualizar lista automaticamente" on: A 1, B 2, D 3 and E 4 counted, the count reopened
        /// by Buscar, line 2 removed (the grid A 1, D 2, E 3), then "3", E on the grid: A and D
        /// counted, B and E as they were.
        /// </summary>
        [Fact]
        public void with_the_auto_refreshed_list_a_reopened_count_removes_the_line_shown()
        {
            entrar();
            Produto a = produto("A", 6m), b = produto("B", 6m), d = produto("D", 6m), e = produto("E", 6m);
            var ui = new ContagemUI { autoRefreshList = true };
            foreach (var (p, qtde) in new[] { (a, 1m), (b, 2m), (d, 3m), (e, 4m) })
                ui.addItem(p, qtde);
            ui.reabrir();
            ui.remover(2);
            Assert.Equal(new[] { 1, 2, 3 }, ui.listMP.Select(i => i.Linha));
            ui.remover(3);
            ui.efetivar();

            Assert.Equal((1m, 6m, 3m, 6m), (estoque(a), estoque(b), estoque(d), estoque(e)));
        }

        /// <summary>A code that finds no product ("99999991", quantity 0) is refused; A 5 then posts.</summary>
        [Fact]
        public void an_unknown_code_is_refused_and_the_count_posts()
        {
            entrar();
            Produto a = produto("A", 6m);
            var ui = new ContagemUI();
            Assert.Throws<ExceptionFP>(() => ui.addItem(ProdutoBLL.getAllCodigoForMovimento_OnlyProduto("99999991"), 0m));
            ui.addItem(a, 5m);
            ui.efetivar();

            Assert.Equal(5m, estoque(a));
        }

        /// <summary>
        /// Stock 1/1/1, a count of 6/7/8 posted, 2 of A taken out since, then reopened from the
        /// search (without its lines; the grid pages them) and reversed: the count's difference
        /// taken back, A -1 (what was taken since kept), B and D back to 1.
        /// </summary>
        [Fact]
        public void a_reversed_count_restores_all_its_products()
        {
            entrar();
            Produto a = produto("A", 1m), b = produto("B", 1m), d = produto("D", 1m);
            var contagem = MovimentoBLL.newContagem(Movimento.TIPO_CONTAGEM.ATUALIZAR.toString());
            foreach (var (p, qtde) in new[] { (a, 6m), (b, 7m), (d, 8m) })
                MovimentoBLL.addInventoryItem(contagem, p, qtde, Movimento.TIPO_ATUALIZACAO_ITEM.ATUALIZAR, new TabelaPreco());
            MovimentoBLL.efetivarContagemTransaction(contagem);
            var estoqueA = Estoque_AtualBLL.get(Login.get.Filial.Codigo, a);
            estoqueA.Qtde -= 2m;
            Estoque_AtualBLL.save(estoqueA);
            Estoque_AtualBLL.desefetivarContagemEstoqueTransaction(MovimentoBLL.getMovimentoByContagemEstoque(contagem.Ide));

            Assert.Equal((-1m, 1m, 1m), (estoque(a), estoque(b), estoque(d)));
        }

        /// <summary>
        /// Stock 6, a count of 4 posted today; the stock report's Modelo P7 for yesterday
        /// (EstoqueRelUI.callModeloP7: the logged branch, every tax class checked) shows the 6.
        /// </summary>
        [Fact]
        public void the_p7_book_for_yesterday_shows_the_stock_before_todays_count()
        {
            entrar();
            var lapis = produto("LAPIS", 6m);
            lapis.ClasseImposto = new ClasseImposto { Ide = Guid.NewGuid(), Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = "TRIBUTADO" };
            new ClasseImpostoDAL().save(lapis.ClasseImposto);
            new ProdutoDAL().save(lapis);
            var contagem = MovimentoBLL.newContagem(Movimento.TIPO_CONTAGEM.ATUALIZAR.toString());
            MovimentoBLL.addInventoryItem(contagem, lapis, 4m, Movimento.TIPO_ATUALIZACAO_ITEM.ATUALIZAR, new TabelaPreco());
            MovimentoBLL.efetivarContagemTransaction(contagem);

            var p7 = RelModeloP7BLL.list(new global::Entity.Parameters.Reports.Estoque.RelModeloP7Parameter(Login.get.copyFilial, DateTime.Today.AddDays(-1), new TabelaPreco(),
                ClasseImpostoBLL.listAll(false), false, false, 0, false));
            Assert.Equal(6m, p7.Single(i => i.Produto.Ide == lapis.Ide).Qtde);
        }

        [Fact]
        public void merged_products_add_their_stock_to_the_destination()
        {
            entrar();
            var pacote = produto("FEIJAO PACOTE", 2m);
            var destino = produto("FEIJAO", 5m);

            ProdutoBLL.mesclarProdutosTransaction(new List<Produto> { pacote }, ProdutoBLL.getAllCodigoForMovimento_OnlyProduto(destino.Codigo),
                false, true, true, true, Movimento.TIPO_CONTAGEM.SALVAR_SEM_CONFERIR.toString(), false);

            Assert.Equal((0m, 7m), (estoque(pacote), estoque(destino)));
            Assert.True(ProdutoBLL.get(pacote.Ide).Inativo);
        }
    }
}
