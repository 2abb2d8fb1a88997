using System;
using System.Collections.ObjectModel;
using BLL;
using DAL;
using Entity;
using Tests.BLL.Mv;
using Xunit;

namespace Tests.BLL.Core
{
    /// <summary>
    /// A variable product of one kind of variation (colour) with one child, as ProdutoUIVariacao
    /// adds, saves and lists it: the child's second and third variations are the empty key, which
    /// the list joins inner to the rows Base.sql holds.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ProdutoVariacaoTests
    {
        [Fact]
        public void a_child_with_one_variation_is_listed_under_its_parent()
        {
            CoreLogin.entrar(true);
            int codigo = MovimentoDados.codigo();
            var cor = new TipoVariacao { Ide = Guid.NewGuid(), Codigo = codigo, Nome = "COR", DataAlteracao = DateTime.Now };
            new TipoVariacaoDAL().save(cor);
            var azul = new Variacao { Ide = Guid.NewGuid(), Codigo = codigo, Nome = "AZUL", TipoVariacao = cor, DataAlteracao = DateTime.Now };
            new VariacaoDAL().save(azul);
            Produto pai = MovimentoDados.produto("CAMISA"), filho = MovimentoDados.produto("CAMISA AZUL");
            pai.TipoVariacao1__Ide = cor.Ide;
            var estoque = Estoque_AtualBLL.get(Login.get.Filial.Codigo, filho);
            estoque.Qtde = 4;
            Estoque_AtualBLL.save(estoque);

            var linhas = new ObservableCollection<ProdutoVariacao>();
            var linha = ProdutoVariacaoBLL.addProduto(linhas, filho, pai);
            linha.Variacao1 = azul;
            linhas.Add(linha);
            ProdutoVariacaoBLL.saveProdutoVariacaoTransaction(linhas, pai);

            var lida = Assert.Single(ProdutoVariacaoBLL.listByVariante(pai.Ide));
            Assert.Equal((filho.Ide, azul.Ide, Guid.Empty), (lida.ProdutoFilho.Ide, lida.Variacao1__Ide, lida.Variacao2__Ide));
        }
    }
}
