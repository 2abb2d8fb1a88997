/*
 * Builds a tax class whose sale rule (CFOP 5102, ICMS CST 00 at 18 %) is limited to the state SP.
 * It assigns that class to a product priced 12 in a table, then calls the products-by-tax-class
 * query and the catalogue query directly. Asked for SP, the tax-class query must return the
 * product with the rule's figures and the state; asked for RJ, it must return nothing. The
 * catalogue, filtered by the product and the table, must return the product with its table price.
 */
using System;
using System.Linq;
using BLL.Reports.EstoqueRelatorioBLL.ProdutoRelatorioBLL;
using DAL;
using Entity;
using Entity.Collections;
using Entity.Parameter.RelatorioParameter.EstoqueParameter.ProdutoParameter;
using Tests.BLL.Mv;
using Xunit;

namespace Tests.BLL.Rel
{
    /// <summary>
    /// The product report window (ProdutoRelUI, its Result's MakeFactory): the products by tax
    /// class and the catalogue, over a product of a tax class of its own (its sale operation in
    /// São Paulo) priced in a table.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ProdutoRelatorioTests
    {
        [Fact]
        public void each_product_report_lists_the_product_and_an_other_state_nothing()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var venda = MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            var classe = new ClasseImposto { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "TRIBUTADO" };
            new ClasseImpostoDAL().save(classe);
            var regra = new ClasseImpostoOperacao { Ide = Guid.NewGuid(), ClasseImposto__Ide = classe.Ide, Operacao = venda, Cfop__Codigo = 5102, IcmsCst = "00", IcmsPerc = 18m };
            new ClasseImpostoOperacaoDAL().save(regra);
            // The rule's only state line is SP, which is why the RJ query comes back empty.
            new ClasseImpostoOperacaoUfDAL().save(new ClasseImpostoOperacaoUf { Ide = Guid.NewGuid(), ClasseImpostoOperacao__Ide = regra.Ide, Uf = "SP" });
            var cafe = MovimentoDados.produto("CAFE");
            cafe.ClasseImposto = classe;
            new ProdutoDAL().save(cafe);
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };
            new TabelaPrecoDAL().save(tabela);
            new ProdutoPrecoDAL().save(new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Ide = cafe.Ide, Produto__Codigo = cafe.Codigo, TabelaPreco = tabela, Preco = 12m });

            // porClasse fills the product and classification filters with empty objects and keeps
            // the branch, the sale operation's code and the tax class fixed, so the two queries
            // differ only in the state.
            ProdutoClasseImpostoRelatorioParameter porClasse(string uf) =>
                new ProdutoClasseImpostoRelatorioParameter(Login.get.Filial, new Produto(), new ClassificacaoCollection(), new Classificacao_Mercadologica(), venda.Codigo, uf, classe);
            var sp = ProdutoClasseImpostoRelatorioBLL.list(porClasse("SP"));
            var rj = ProdutoClasseImpostoRelatorioBLL.list(porClasse("RJ"));
            // The catalogue gets an empty tax class and all four flags false; the product and the
            // price table are what set this query apart.
            var catalogo = CatalogoProdutoRelatorioBLL.list(new CatalogoProdutoRelatorioParameter(Login.get.Filial, cafe, new ClassificacaoCollection(), new Classificacao_Mercadologica(),
                new ClasseImposto(), tabela, false, false, false, false));

            Assert.Equal(new[] { (cafe.Codigo, venda.Nome, 5102, "00", 18m, "SP") }, sp.Select(i => (i.Produto.Codigo, i.ClasseImpostoOperacao.Operacao.Nome,
                i.ClasseImpostoOperacao.Cfop__Codigo, i.ClasseImpostoOperacao.IcmsCst, i.ClasseImpostoOperacao.IcmsPerc, i.ClasseImpostoOperacaoUf.Uf)));
            Assert.Empty(rj);
            Assert.Equal(new[] { (cafe.Codigo, 12m) }, catalogo.Select(i => (i.Produto.Codigo, i.ProdutoPreco.Preco)));
        }
    }
}
