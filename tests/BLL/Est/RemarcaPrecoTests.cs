using System;
using System.Linq;
using BLL;
using DAL;
using Entity;
using Xunit;

namespace Tests.BLL.Est
{
    /// <summary>
    /// Scheduled reprices: the entry's reprice screen (EntradaUI_ReajustarPrecos) schedules the
    /// new prices of its products, and the schedule screen (ProdutoUI_ReajusteSchedule) applies
    /// them with "Reajustar todos"; with nothing scheduled it does nothing.
    /// </summary>
    [Collection("ArqID.txt")]
    public class RemarcaPrecoTests
    {
        [Fact]
        public void prices_scheduled_from_an_entry_are_applied_by_reajustar_todos()
        {
            var usuario = Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            new FuncionarioDAL().save(usuario);
            var varejo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };
            new TabelaPrecoDAL().save(varejo);
            Produto produto(string nome, decimal preco)
            {
                var p = Tests.BLL.Mv.MovimentoDados.produto(nome);
                var pp = ProdutoPrecoBLL.getOrCreate(p.Ide, varejo.Ide);
                pp.Preco = preco;
                ProdutoPrecoBLL.updatePrecoAndDataAlteracao(pp);
                return ProdutoBLL.getAllCodigoForMovimento(p.Codigo);
            }
            var a = produto("A", 10m);
            var b = produto("B", 8m);
            var entrada = Tests.BLL.Mv.MovimentoDados.movimento(Tests.BLL.Mv.MovimentoDados.operacao("COMPRA", "E", Operacao.TIPO.COMPRA), (a, 1m, 4m), (b, 1m, 2m));
            MovimentoBLL.saveTransaction(entrada, validarEstoque: false);

            // The screen fills the costs, the new prices are typed in the grid, "Agendar".
            Produto_RemarcaPrecoBLL.fillMovForReajustePreco(entrada, ProdutoPreco.TIPO_CUSTO.PADRAO);
            entrada.Produtos[0].Produto__Precos[0].PrecoNovo = 20m;
            entrada.Produtos[1].Produto__Precos[0].PrecoNovo = 5m;
            Produto_RemarcaPrecoBLL.createReajustePrecosScheduleTransaction(entrada.ProdutosOnlyEntradaSaida, entrada.Ide, entrada.Vendedor.Ide, false);
            // The schedule's grid: 10.00 to 20.00 differs by 10.00, 50% of the new price.
            var linha = Produto_RemarcaPrecoBLL.listProduto_RemarcaPrecoWrapper(entrada.Vendedor.Ide, 0, Login.get.User.Linhas).Single(i => i.Produto.Ide == a.Ide);
            Assert.Equal((10m, 20m, 10m, 50m), (linha.Preco_Antigo, linha.RemarcaPrecoNovo, linha.RemarcaPrecoDifValor, linha.RemarcaPrecoDifPerc));

            Produto_RemarcaPrecoBLL.reajusteAllTransaction(entrada.Vendedor.Ide);
            Assert.Equal((20m, 5m), (ProdutoPrecoBLL.get(a.Ide, varejo.Ide).Preco, ProdutoPrecoBLL.get(b.Ide, varejo.Ide).Preco));
            Assert.Empty(Produto_RemarcaPrecoBLL.list(funcionarioIde: entrada.Vendedor.Ide));

            Produto_RemarcaPrecoBLL.reajusteAllTransaction(entrada.Vendedor.Ide);
        }
    }
}
