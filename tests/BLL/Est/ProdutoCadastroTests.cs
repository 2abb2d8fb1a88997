using System;
using System.Linq;
using BLL;
using BLL.Configs;
using DAL;
using Entity;
using Entity.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Est
{
    /// <summary>
    /// The product register (ProdutoUI): a new product shows a price row per permitted table,
    /// its save writes the prices, nutrition facts, validity dates, photos and iMendes record,
    /// reading it back for editing brings them all (a photo removed is gone after the next save),
    /// and a second product with the same code is refused with the text the screen recognises.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ProdutoCadastroTests
    {
        [Fact]
        public void a_product_is_saved_whole_with_a_price_row_per_table()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var config = ProdutoConfigBLL.get();
            var varejo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };
            new TabelaPrecoDAL().save(varejo);

            // clearForm and the form's fields, the price grid, a validity row and a photo.
            var obj = ProdutoBLL.createProdutoBaseParaCadastro();
            obj.Codigo = Tests.BLL.Mv.MovimentoDados.codigo().ToString();
            obj.Nome = "IOGURTE";
            new UnidadeMedidaDAL().save(obj.Unidade = new UnidadeMedida { Ide = Guid.NewGuid(), Codigo = "UN", Nome = "UNIDADE" });
            new ClasseImpostoDAL().save(obj.ClasseImposto = new ClasseImposto { Ide = Guid.NewGuid(), Nome = "TRIBUTADO" });
            obj.Validade_Dias = 30;
            obj.ProdutoImendes.TipoRefeicao = true;
            obj.InformacaoNutricional.Porcao = 170;
            obj.InformacaoNutricional.ValorCalorico = 120;
            var grid = obj.PrecosOnlyAtivo.Where(i => TabelaPrecoBLL.listOnlyTabelaPermitida(true, Login.get.User).Select(j => j.Ide).Contains(i.TabelaPreco__Ide)).ToList();
            grid.Single(i => i.TabelaPreco__Ide == varejo.Ide).Preco = 10.40m;
            obj.Precos = grid;
            obj.ProdutoValidade.Add(new ProdutoValidade { Ide = Guid.NewGuid(), Produto__Ide = obj.Ide, Produto__Codigo = obj.Codigo, Validade = DateTime.Today.AddDays(30), DataAlteracao = DateTime.Now });
            obj.Foto__RelacionadoIde = Guid.NewGuid();
            var foto = new Foto { Ide = Guid.NewGuid(), RelacionadoIde = obj.Foto__RelacionadoIde, Tabela__Ide = obj.Ide, Tabela = (int)TipoTabela.PRODUTO, Principal = true, FotoAtualizada = true };
            foto.setImagem(new byte[] { 1, 2, 3 });
            Foto.addOrUpdateFoto(obj.Fotos, foto);
            ProdutoBLL.saveForProdutoUITransaction(obj, config);

            // A table created after the save still gets its row when the product is opened.
            var atacado = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "ATACADO" };
            new TabelaPrecoDAL().save(atacado);
            var lido = ProdutoBLL.getFullProdutoAndMarcarPrecosComoNaoAlterados(obj.Codigo);
            Assert.Equal(10.40m, lido.PrecosOnlyAtivo.Single(i => i.TabelaPreco__Ide == varejo.Ide).Preco);
            Assert.Contains(lido.PrecosOnlyAtivo, i => i.TabelaPreco__Ide == atacado.Ide);
            Assert.Equal((170, 120), (lido.InformacaoNutricional.Porcao, lido.InformacaoNutricional.ValorCalorico));
            Assert.Equal(DateTime.Today.AddDays(30), Assert.Single(lido.ProdutoValidade).Validade);
            Assert.Equal(new byte[] { 1, 2, 3 }, Assert.Single(lido.Fotos).Imagem);
            Assert.True(lido.ProdutoImendes.TipoRefeicao);

            // btnRemoverImagemUrl_Click, then the save.
            Foto.removerFotoLista(lido.Fotos, lido.Fotos[0]);
            ProdutoBLL.saveForProdutoUITransaction(lido, config);
            Assert.Empty(ProdutoBLL.getFullProdutoAndMarcarPrecosComoNaoAlterados(obj.Codigo).Fotos);

            var outro = ProdutoBLL.createProdutoBaseParaCadastro();
            outro.Codigo = obj.Codigo;
            outro.Nome = "IOGURTE 2";
            outro.Unidade = obj.Unidade;
            outro.ClasseImposto = obj.ClasseImposto;
            var erro = Assert.Throws<ExceptionFP>(() => { ProdutoBLL.saveForProdutoUITransaction(outro, config); });
            Assert.Equal("Código principal já cadastrado para outro produto.", erro.Message);
        }

        /// <summary>The price history of a table (ProdutoPrecoHistoricoUI): the product's sale lines at that table.</summary>
        [Fact]
        public void the_price_history_lists_the_sale_lines_of_the_table()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var queijo = Tests.BLL.Mv.MovimentoDados.produto("QUEIJO");
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };
            new TabelaPrecoDAL().save(tabela);
            var venda = Tests.BLL.Mv.MovimentoDados.movimento(Tests.BLL.Mv.MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA), (queijo, 2.5m, 10.40m));
            venda.Produtos[0].Tabela_Preco = tabela;
            MovimentoBLL.saveTransaction(venda, validarEstoque: false);

            var linha = Assert.Single(ProdutoPrecoHistoricoBLL.list(queijo.Ide, tabela.Ide));
            Assert.Equal((venda.Ide, 10.40m, 2.5m), (linha.Movimento__Ide, linha.Preco, linha.Qtde));
        }

        /// <summary>
        /// The history tab (callVisualizarMovimento, the dates as its editors give them): each
        /// line's stock before and after it, from what was posted before the first day, newest first.
        /// </summary>
        [Fact]
        public void the_history_shows_the_stock_before_and_after_each_posted_line()
        {
            var loja = new Tests.BLL.Com.ComercialLoja();
            loja.Venda.Estoque = true;
            new OperacaoDAL().save(loja.Venda);
            var custo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "CUSTO", Custo = true };
            new TabelaPrecoDAL().save(custo);
            Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo = custo.Ide;
            var cadeira = loja.produto("CADEIRA");
            var operacao = Tests.BLL.Mv.MovimentoDados.operacao("COMPRA", "E", Operacao.TIPO.COMPRA);
            operacao.Estoque = true;
            var compra = Tests.BLL.Mv.MovimentoDados.movimento(operacao, (cadeira, 10m, 50m));
            (compra.Cli_For, compra.Data) = (loja.Cliente, DateTime.Now.AddDays(-1));
            MovimentoBLL.efetivarEntrada(MovimentoBLL.saveTransaction(compra, validarEstoque: false), false, false, new global::Entity.Configs.Entrada_Config(), "1");
            MovimentoBLL.efetivarSaidaTransaction(loja.venda((cadeira, 3m, 90m)), Movimento_Financeiro.TIPO.TROCO, false);

            (decimal, decimal)[] saldos(DateTime inicio) => Movimento_ProdutoBLL.listByProduto(inicio, DateTime.Today, cadeira, loja.Filial.Codigo, new System.Collections.Generic.List<LayoutImpressaoField>())
                .Select(i => (i.Saldo_Anterior, i.Saldo_Final)).ToArray();
            Assert.Equal(new[] { (10m, 7m) }, saldos(DateTime.Today));
            Assert.Equal(new[] { (10m, 7m), (0m, 10m) }, saldos(DateTime.Today.AddDays(-1)));
        }

        /// <summary>
        /// The history of a kit part: MESA bought 3 yesterday, two KIT MESA (one MESA each) sold at
        /// a Gourmet table and received today (MESA 1), 1 bought tomorrow: each balance moves as
        /// the stock moved, the kit part's line too, from the first day or from tomorrow.
        /// </summary>
        [Fact]
        public void the_history_of_a_kit_part_moves_as_its_stock()
        {
            var loja = new Tests.Gourmet.GourmetLoja();
            (loja.Operacao.Estoque, Login.get.AppVersion) = (true, "1.0.0");
            var custo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "CUSTO", Custo = true };
            new TabelaPrecoDAL().save(custo);
            Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo = custo.Ide;
            var mesa = loja.produto("MESA", 2.00m);
            var kit = loja.kit("KIT MESA", mesa);
            Tests.Gourmet.GourmetLoja.estocar(mesa, 0);
            var operacao = Tests.BLL.Mv.MovimentoDados.operacao("COMPRA", "E", Operacao.TIPO.COMPRA);
            operacao.Estoque = true;
            foreach (var (qtde, dias) in new[] { (3m, -1), (1m, 1) })
            {
                if (dias > 0) loja.receber(loja.mesaDeKits(kit, 2, mesa));
                var compra = Tests.BLL.Mv.MovimentoDados.movimento(operacao, (mesa, qtde, 50m));
                compra.Data = DateTime.Now.AddDays(dias);
                MovimentoBLL.efetivarEntrada(MovimentoBLL.saveTransaction(compra, validarEstoque: false), false, false, new global::Entity.Configs.Entrada_Config(), "1");
            }

            (decimal, decimal)[] saldos(DateTime inicio) => Movimento_ProdutoBLL.listByProduto(inicio, DateTime.Today.AddDays(1), mesa, Login.get.Filial.Codigo, new System.Collections.Generic.List<LayoutImpressaoField>())
                .Select(i => (i.Saldo_Anterior, i.Saldo_Final)).ToArray();
            Assert.Equal(2m, Estoque_AtualBLL.get(Login.get.Filial.Codigo, mesa).Qtde);
            Assert.Equal(new[] { (1m, 2m), (3m, 1m), (0m, 3m) }, saldos(DateTime.Today.AddDays(-1)));
            Assert.Equal(new[] { (1m, 2m) }, saldos(DateTime.Today.AddDays(1)));
        }
    }
}
