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

        /// <summary>
        /// The reprice after posting (EntradaUI.biReajustarPrecos -> EntradaUI_ReajustarPrecos) on
        /// the entry read back (after the payment window, or reopened): A 10 x 5.00, VAREJO 1.00 at
        /// 20% margin, lists its new price 6.00 and "Reajustar agora" stores it (it listed none).
        /// </summary>
        [Fact]
        public void an_entry_read_back_after_posting_is_repriced_from_its_cost_and_margin()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
            var custo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "CUSTO", Custo = true };
            var varejo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };
            new TabelaPrecoDAL().save(custo);
            new TabelaPrecoDAL().save(varejo);
            Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo = custo.Ide;
            var a = Tests.BLL.Mv.MovimentoDados.produto("A");
            var pp = ProdutoPrecoBLL.getOrCreate(a.Ide, varejo.Ide);
            pp.Preco = 1m;
            pp.Margem = 20m;
            ProdutoPrecoBLL.saveSemRelacionado(pp);
            var compra = Tests.BLL.Mv.MovimentoDados.operacao("COMPRA", "E", Operacao.TIPO.COMPRA);
            compra.Estoque = true;
            var entrada = Tests.BLL.Mv.MovimentoDados.movimento(compra);
            var configEntrada = new global::Entity.Configs.Entrada_Config();
            MovimentoBLL.addItemForEntrada(entrada, ProdutoBLL.getAllCodigoForMovimento(a.Codigo), entrada.Vendedor, configEntrada, 10m, 5m, 0m, "", entrada.TabelaPreco, 1m, false, false, Guid.Empty, entrada.Vendedor2);
            MovimentoBLL.saveTransaction(entrada, validarEstoque: false);
            MovimentoBLL.efetivarEntrada(entrada, false, false, configEntrada, "123");

            // The window's constructor on the entry read back, then "Reajustar agora".
            var obj = MovimentoBLL.get(entrada.Ide);
            var config = global::BLL.Configs.ReajustePrecoEntradaConfigBLL.get();
            Produto_RemarcaPrecoBLL.fillMovForReajustePreco(obj, ProdutoPreco.TIPO_CUSTO.PADRAO, configEntrada.IgnorarDescontoCusto, configEntrada.AdicionarDifalAntecipacaoIcmsCusto);
            global::BLL.Configs.ReajustePrecoEntradaConfigBLL.removeTabelaPrecoNaoPermitidas(obj.ProdutosOnlyEntradaSaida, config.TabelaPrecoExibicao);
            Produto_RemarcaPrecoBLL.fillMovForReajustePreco(obj, ProdutoPreco.TIPO_CUSTO.PADRAO, configEntrada.IgnorarDescontoCusto, configEntrada.AdicionarDifalAntecipacaoIcmsCusto);
            obj.ProdutosOnlyEntradaSaida.SelectMany(i => i.Produto.PrecosOnlyAtivo).ToList().ForEach(i => ProdutoPrecoBLL.recalculaPrecoComArredondamento(config, i));
            Assert.Equal(6m, obj.ProdutosOnlyEntradaSaida.Single().Produto__Precos.Single().PrecoNovo);

            Produto_RemarcaPrecoBLL.reajustarPrecosNowByEntradaTransaction(obj.ProdutosOnlyEntradaSaida, config.NaoReajustarPrecoCasoMarkupZerado);
            Assert.Equal(6m, ProdutoPrecoBLL.get(a.Ide, varejo.Ide).Preco);
        }
    }
}
