/*
 * Sets up a branch and a second branch coded one above it, a cost table and a retail table, and
 * two products. Milk is stocked 5 and 3 with a minimum of 8, priced 4 and 6, and expires in ten
 * days in the first branch. Bread has zero stock in the first branch. Each stock report is then
 * run and its rows checked. The helpers save straight through the DAL classes and
 * Estoque_AtualBLL. Every report takes the first branch, and the inventory kinds share the tables,
 * final branch and zero flag that filtros sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using BLL.Reports;
using BLL.Reports.EstoqueRelatorioBLL.ProdutoRelatorioBLL;
using DAL;
using Entity;
using Entity.Collections;
using Entity.Parameter.RelatorioParameter.EstoqueParameter.ProdutoParameter;
using Entity.Parameters.Reports.Estoque;
using Tests.BLL.Mv;
using Util.Collections;
using Xunit;

namespace Tests.BLL.Rel
{
    /// <summary>
    /// The stock report window (EstoqueRelUI, its Result's MakeFactory), each kind over two
    /// branches' stock of milk (5 and 3, below its minimum of 8 in the first, priced 4 and 6 in two
    /// tables, expiring in ten days) and of bread without stock.
    /// </summary>
    [Collection("ArqID.txt")]
    public class EstoqueRelatorioTests
    {
        [Fact]
        public void each_stock_report_lists_the_branch_products_and_an_empty_period_nothing()
        {
            // Next(499) gives 0 to 498, so the branch code is an even number from 7000 to 7996.
            // The second branch, one above, is then always odd and can never be another run's
            // first branch.
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true, filial: 7000 + 2 * new Random().Next(499));
            var filial = Login.get.Filial;
            var outra = new Filial { Codigo = filial.Codigo + 1, Nome = "LOJA 2" };
            // Both branches are saved before any stock is written against their codes.
            new FilialDAL().save(filial);
            new FilialDAL().save(outra);
            TabelaPreco tabela(string nome)
            {
                var t = new TabelaPreco { Ide = Guid.NewGuid(), Nome = nome };
                new TabelaPrecoDAL().save(t);
                return t;
            }
            TabelaPreco custo = tabela("CUSTO"), varejo = tabela("VAREJO");
            // Sets each listed branch's current stock to the given quantity with a minimum of 8,
            // then saves it.
            Produto produto(string nome, params (int filial, decimal qtde)[] estoques)
            {
                var p = MovimentoDados.produto(nome);
                foreach (var e in estoques)
                {
                    var atual = Estoque_AtualBLL.get(e.filial, p);
                    atual.Qtde = e.qtde;
                    atual.Estoque_Minimo = 8m;
                    Estoque_AtualBLL.save(atual);
                }
                return p;
            }
            var leite = produto("LEITE", (filial.Codigo, 5m), (outra.Codigo, 3m));
            // Bread is stocked at 0 in the first branch only.
            produto("PAO", (filial.Codigo, 0m));
            // Milk costs 4 in the cost table and sells for 6 in the retail table.
            foreach (var (t, preco) in new[] { (custo, 4m), (varejo, 6m) })
                new ProdutoPrecoDAL().save(new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Ide = leite.Ide, Produto__Codigo = leite.Codigo, TabelaPreco = t, Preco = preco });
            // The expiry belongs to the first branch and falls ten days from today.
            new ProdutoValidadeDAL().save(new ProdutoValidade { Ide = Guid.NewGuid(), Produto__Ide = leite.Ide, Produto__Codigo = leite.Codigo, Validade = DateTime.Today.AddDays(10), Filial = filial.Codigo });

            // Empty date edits, as the window reads them.
            var semData = new DateRangeVr(global::Util.Tool.getDefaultDateTime(), global::Util.Tool.getDefaultDateTime());
            // Fills the tables, the final branch and Zerado = false, and hands back the same
            // parameter so that it can wrap the constructor call.
            T filtros<T>(T p) where T : RelEstoqueParameter { p.TabelaPreco = custo; p.TabelaPreco2 = varejo; p.FilialFinal = outra; p.Zerado = false; return p; }
            var inventario = RelRegistroInventarioBLL.list(filtros(new RelEstoqueInventarioParameter(filial, new ClassificacaoCollection(), false, new Classificacao_Mercadologica())));
            var duasTabelas = RelRegistroInventarioBLL.list(filtros(new RelEstoqueInventarioDuasTabelasParameter(filial, new ClassificacaoCollection(), false, new Classificacao_Mercadologica())));
            var porFilial = RelRegistroInventarioBLL.list(filtros(new RelEstoqueInventarioPorFilialParameter(filial, new ClassificacaoCollection(), false, new Classificacao_Mercadologica())));
            // Built without filtros, so Zerado is not set to false; the assertion below expects
            // the bread with 0 stock to be listed.
            var comZerados = RelRegistroInventarioBLL.list(new RelEstoqueInventarioParameter(filial, new ClassificacaoCollection(), false, new Classificacao_Mercadologica()) { TabelaPreco = custo });
            // The next 30 days include the milk's expiry at day 10, while the 30 days before today
            // exclude it.
            var vencer = RelEstoqueProdutoVencerBLL.list(new RelEstoqueProdutoVencerParameter(filial, new ClassificacaoCollection(), false, new Classificacao_Mercadologica())
                { DataSemVenda = new DateRangeVr(DateTime.Today, DateTime.Today.AddDays(30)) });
            var nenhumVencer = RelEstoqueProdutoVencerBLL.list(new RelEstoqueProdutoVencerParameter(filial, new ClassificacaoCollection(), false, new Classificacao_Mercadologica())
                { DataSemVenda = new DateRangeVr(DateTime.Today.AddDays(-30), DateTime.Today) });
            var comprar = RelProdutosComprarBLL.list(new RelEstoqueProdutoComprarParameter(filial, new ClassificacaoCollection(), false, new Classificacao_Mercadologica()) { TabelaPreco = custo });
            var p7 = RelModeloP7BLL.list(new RelModeloP7Parameter(filial, DateTime.Today, custo, new List<ClasseImposto>(), false, false, 2, false));
            var ncmInvalido = ProdutoBLL.listByNcmInvalido(new RelEstoqueNcmInvalidoParameter(DateTime.Today));
            // Both branches are listed, with empty date edits as the window sends them.
            var multiplas = InventarioProdutoPorMultiplasFiliaisBLL.list(new InventarioProdutoPorMultiplasFiliaisParameter(new ClassificacaoCollection(), new Classificacao_Mercadologica(), false)
                { Filiais = new List<Filial> { filial, outra }, Zerado = false, DataSemVenda = semData, DataCadastro = semData });

            // Total 20 is 5 units at the cost price of 4; the bread's zero stock is left out.
            Assert.Equal(new[] { (leite.Codigo, 5m, 4m, 20m) }, inventario.Select(i => (i.Produto.Codigo, i.Qtde, i.Preco, i.Total)));
            // Total2 30 is the same 5 units at the retail price of 6.
            Assert.Equal(new[] { (5m, 4m, 6m, 30m) }, duasTabelas.Select(i => (i.Qtde, i.Preco, i.Preco2, i.Total2)));
            // One row per branch, from the first branch to the final branch set by filtros.
            Assert.Equal(new[] { (filial.Codigo, 5m), (outra.Codigo, 3m) }, porFilial.Select(i => (i.Filial.Codigo, i.Qtde)));
            Assert.Equal(new[] { "LEITE", "PAO" }, comZerados.Select(i => i.Produto.Nome).OrderBy(i => i));
            Assert.Equal(new[] { (leite.Codigo, DateTime.Today.AddDays(10), 5m) }, vencer.Where(i => i.ProdutoValidade.Filial == filial.Codigo).Select(i => (i.Produto.Codigo, i.ProdutoValidade.Validade, i.Estoque)));
            // (a date of branch 0, of other runs' products, is every branch's)
            Assert.Empty(nenhumVencer.Where(i => i.ProdutoValidade.Filial == filial.Codigo));
            // The default order, by the stock, least first.
            Assert.Equal(new[] { ("PAO", 0m), ("LEITE", 5m) }, comprar.Select(i => (i.Produto.Nome, i.Estoque.Qtde)));
            Assert.Equal(new[] { (leite.Codigo, 5m) }, p7.Select(i => (i.Produto.Codigo, i.Qtde)));
            Assert.Contains(ncmInvalido, i => i.Codigo == leite.Codigo);
            // The milk rows of both branches, sorted because the report's own order is not
            // checked.
            Assert.Equal(new[] { 3m, 5m }, multiplas.Where(i => i.Produto.Codigo == leite.Codigo).Select(i => i.QtdeEstoque).OrderBy(i => i));
        }
    }
}
