using System;
using System.Linq;
using BLL;
using Entity;
using Xunit;

namespace Tests.BLL.Mv
{
    /// <summary>
    /// "Efetivar estoque" / "Estornar estoque" of the selected lines of a saved sale (SaidaUI,
    /// OrdemServicoUI: ajustaEstoqueListProdutoTransaction on the window's movement).
    /// </summary>
    [Collection("ArqID.txt")]
    public class EstoqueItensTests
    {
        /// <summary>
        /// A x 3 (stock 10) and B (manufactured, no composition) refused together;
        /// then A alone posted (7) and reversed (10) on the same movement.
        /// </summary>
        [Fact]
        public void lines_refused_together_are_posted_and_reversed_alone_afterwards()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            new global::DAL.FilialDAL().save(Login.get.Filial);
            var (a, b) = (MovimentoDados.produto("A"), MovimentoDados.produto("B", fabricado: true));
            new global::DAL.Estoque_AtualDAL().insert(new Estoque_Atual { Ide = Guid.NewGuid(), Filial = Login.get.Filial.Codigo, Produto = a.Codigo, Produto__Ide = a.Ide, Qtde = 10, Data_Alteracao = DateTime.Now });
            var salva = MovimentoDados.movimento(MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA), (a, 3m, 5m), (b, 1m, 5m));
            MovimentoBLL.saveTransaction(salva, validarEstoque: false);
            var venda = MovimentoBLL.get(salva.Ide);
            var linhaA = venda.ProdutosOnlyEntradaSaida.Where(i => i.Produto.Ide == a.Ide).ToList();

            Assert.ThrowsAny<Exception>(() => Movimento_ProdutoBLL.ajustaEstoqueListProdutoTransaction(venda, venda.ProdutosOnlyEntradaSaida.ToList(), false, true, true));
            Movimento_ProdutoBLL.ajustaEstoqueListProdutoTransaction(venda, linhaA, false, true, true);
            Assert.Equal(7m, Estoque_AtualBLL.getEstoque__Qtde(Login.get.Filial.Codigo, a));
            Movimento_ProdutoBLL.ajustaEstoqueListProdutoTransaction(venda, linhaA, false, false, true, true);
            Assert.Equal(10m, Estoque_AtualBLL.getEstoque__Qtde(Login.get.Filial.Codigo, a));
        }
    }
}
