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

        /// <summary>A photo chosen again for the same photo (ProdutoUI.Fotos) takes its place in the list.</summary>
        [Fact]
        public void a_photo_changed_replaces_the_one_in_the_list()
        {
            var fotos = new System.Collections.Generic.List<Foto>();
            var foto = new Foto { Ide = Guid.NewGuid(), Principal = true };
            foto.setImagem(new byte[] { 1, 2, 3 });
            Foto.addOrUpdateFoto(fotos, foto);

            var nova = new Foto { Ide = foto.Ide, Principal = true, FotoAtualizada = true };
            nova.setImagem(new byte[] { 4, 5 });
            Foto.addOrUpdateFoto(fotos, nova);

            Assert.Equal(new byte[] { 4, 5 }, Assert.Single(fotos).Imagem);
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
        /// CANETA sold x 3 at the branch from branch 2's stock (the line's
        /// FilialEfetivaEstoque, which the posting moves) is in branch 2's history, 0 -> -3, not in
        /// the selling branch's.
        /// </summary>
        [Fact]
        public void a_line_sold_from_another_branchs_stock_is_in_that_branchs_history()
        {
            var loja = new Tests.BLL.Com.ComercialLoja();
            loja.Venda.Estoque = true;
            new OperacaoDAL().save(loja.Venda);
            var caneta = loja.produto("CANETA");
            int filial2 = loja.Filial.Codigo + 1000;
            var venda = loja.venda((caneta, 3m, 2m));
            venda.Produtos[0].FilialEfetivaEstoque = filial2;
            MovimentoBLL.efetivarSaidaTransaction(MovimentoBLL.saveTransaction(venda, validarEstoque: false), Movimento_Financeiro.TIPO.TROCO, false);

            (decimal, decimal)[] saldos(int filial) => Movimento_ProdutoBLL.listByProduto(DateTime.Today, DateTime.Today, caneta, filial, new System.Collections.Generic.List<LayoutImpressaoField>())
                .Select(i => (i.Saldo_Anterior, i.Saldo_Final)).ToArray();
            Assert.Equal(new[] { (0m, -3m) }, saldos(filial2));
            Assert.Empty(saldos(loja.Filial.Codigo));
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

        /// <summary>A purchase posted to stock (efetivarEntrada), dias from today, its lines by the logged user.</summary>
        static void comprar(int dias, params (Produto produto, decimal qtde, decimal unitario)[] itens)
        {
            var custo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "CUSTO", Custo = true };
            new TabelaPrecoDAL().save(custo);
            Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo = custo.Ide;
            var operacao = Tests.BLL.Mv.MovimentoDados.operacao("COMPRA", "E", Operacao.TIPO.COMPRA);
            operacao.Estoque = true;
            var compra = Tests.BLL.Mv.MovimentoDados.movimento(operacao, itens);
            compra.Data = DateTime.Now.AddDays(dias);
            compra.Produtos.ForEach(i => i.Vendedor = compra.Vendedor);
            MovimentoBLL.efetivarEntrada(MovimentoBLL.saveTransaction(compra, validarEstoque: false), false, false, new global::Entity.Configs.Entrada_Config(), "1");
        }

        /// <summary>
        /// A sale of the shop to its customer, its line by the logged user at its final value (as
        /// the sale screen adds it), posted, and reversed (the sale list's "Desefetivar") when asked.
        /// </summary>
        static void vender(Tests.BLL.Com.ComercialLoja loja, Produto produto, decimal qtde, decimal unitario, bool estornar = false)
        {
            var venda = Tests.BLL.Mv.MovimentoDados.movimento(loja.Venda, (produto, qtde, unitario));
            (venda.Cli_For, venda.Produtos[0].Vendedor, venda.Produtos[0].Valor_Final) = (loja.Cliente, venda.Vendedor, venda.Produtos[0].Valor_Total);
            venda = MovimentoBLL.efetivarSaidaTransaction(MovimentoBLL.saveTransaction(venda, validarEstoque: false), Movimento_Financeiro.TIPO.TROCO, false);
            if (estornar) MovimentoBLL.desefetivarSaidaTransaction(MovimentoBLL.get(venda.Ide), Tela.Desefetivar_Saida, true);
        }

        /// <summary>
        /// Two KIT B sold at a Gourmet table move no stock of the kit's own (0 -> 0);
        /// FARINHA2 bought 10 yesterday, two BOLO2 (2 FARINHA2 each, split on the invoice) sold
        /// today, 1 bought tomorrow: the input line takes 4 (10 -> 6), then 6 -> 7, as the stock.
        /// </summary>
        [Fact]
        public void the_history_of_a_kit_and_of_a_split_input_moves_as_their_stock()
        {
            var loja = new Tests.Gourmet.GourmetLoja();
            (loja.Operacao.Estoque, Login.get.AppVersion) = (true, "1.0.0");
            var parte = loja.produto("PARTE B", 2.00m);
            var kit = loja.kit("KIT B", parte);
            var farinha = loja.produto("FARINHA2", 1.00m);
            var bolo = loja.produto("BOLO2", 4.00m, fabricado: true);
            Tests.Gourmet.GourmetLoja.compor(bolo, farinha, 2, desagrupar: true);
            Tests.Gourmet.GourmetLoja.estocar(farinha, 0);
            comprar(-1, (farinha, 10m, 1m));
            loja.receber(loja.mesaDeKits(kit, 2, parte));
            loja.receber(Movimento_MesaBLL.lancaPrimeiroItemTransaction(loja.mesa(), bolo, Login.get.Garcom, Login.get.Gourmet.ClientePadraoObj, Login.get.Gourmet.OperacaoPadraoObj,
                Login.get.Gourmet.TabelaPadraoObj, 2, 1, new Movimento_Mesa(), 0, new Cli_For_Contato(), false, 0, selVendedor2: Login.get.Vendedor2));
            comprar(1, (farinha, 1m, 1m));

            (decimal, decimal)[] saldos(Produto produto) => Movimento_ProdutoBLL.listByProduto(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), produto, Login.get.Filial.Codigo, new System.Collections.Generic.List<LayoutImpressaoField>())
                .Select(i => (i.Saldo_Anterior, i.Saldo_Final)).ToArray();
            Assert.Equal((0m, 7m), (Estoque_AtualBLL.get(Login.get.Filial.Codigo, kit).Qtde, Estoque_AtualBLL.get(Login.get.Filial.Codigo, farinha).Qtde));
            Assert.Equal(new[] { (0m, 0m) }, saldos(kit));
            Assert.Equal(new[] { (6m, 7m), (10m, 6m), (0m, 10m) }, saldos(farinha));
        }

        /// <summary>
        /// CAMISA M and G bought 5 each (no supplier), M sold 2 and G 1; M
        /// chosen in the grade picker and a layout with the seller's, customer's and operation's
        /// names: only M's lines (0 -> 5 -> 3, its stock), each with its names, the purchase's
        /// customer blank.
        /// </summary>
        [Fact]
        public void the_history_of_a_chosen_grade_lists_its_lines_with_their_named_columns()
        {
            var loja = new Tests.BLL.Com.ComercialLoja();
            loja.Venda.Estoque = true;
            new OperacaoDAL().save(loja.Venda);
            var camisa = loja.produto("CAMISA");
            var (m, g) = (grade(camisa, "M"), grade(camisa, "G"));
            comprar(-1, (m, 5m, 20m), (g, 5m, 20m));
            vender(loja, m, 2m, 50m);
            vender(loja, g, 1m, 50m);

            var obj = ProdutoBLL.get(camisa.Ide);
            obj.SelectedGrade = ProdutoGradeBLL.get(m.SelectedGrade.Ide);
            var campos = new[] { "Vendedor.Nome", "Cliente.Nome", "Operacao.Nome" }.Select(i => new LayoutImpressaoField { Nome = i }).ToList();
            var linhas = Movimento_ProdutoBLL.listByProduto(DateTime.Today.AddDays(-1), DateTime.Today, obj, loja.Filial.Codigo, campos)
                .Select(i => (i.Saldo_Anterior, i.Saldo_Final, i.Vendedor.Nome, i.Cliente.Nome ?? "", i.Movimento.Operacao.Nome));
            Assert.Equal(3m, Estoque_AtualBLL.get(loja.Filial.Codigo, m).Qtde);
            Assert.Equal(new[] { (5m, 3m, "USUARIO TESTE", loja.Cliente.Nome, "VENDA"), (0m, 5m, "USUARIO TESTE", "", "COMPRA") }, linhas);
        }

        /// <summary>
        /// A size (and colour) of the product, made a grade product, saved as ProdutosUI_Grade
        /// saves it, read back as the windows find it by its code.
        /// </summary>
        internal static Produto grade(Produto produto, string tamanho, Cor cor = null)
        {
            produto.Tipo = Produto.TIPO.GRADE.toStringDescription();
            new ProdutoDAL().save(produto);
            var g = new ProdutoGrade { Filial = Login.get.Filial.Codigo, Produto__Codigo = produto.Codigo, Produto__Ide = produto.Ide, Cor = cor ?? new Cor(),
                Tamanho = new Tamanho { Ide = Guid.NewGuid(), Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = tamanho } };
            new TamanhoDAL().save(g.Tamanho);
            g.genCodigo();
            g.Ide = Guid.NewGuid();
            ProdutoGradeBLL.saveComInicializacaoEstoqueTransaction(ProdutoBLL.get(produto.Ide), g);
            return ProdutoBLL.getAllCodigoForMovimento(g.Codigo);
        }

        /// <summary>
        /// CAMISA P and M in AZUL bought 5 and 3, no size or colour chosen in
        /// the window: each line names its own size and colour.
        /// </summary>
        [Fact]
        public void the_history_with_no_grade_chosen_names_each_lines_size_and_colour()
        {
            var loja = new Tests.BLL.Com.ComercialLoja();
            var camisa = loja.produto("CAMISA");
            var azul = new Cor { Ide = Guid.NewGuid(), Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = "AZUL" };
            new CorDAL().save(azul);
            comprar(0, (grade(camisa, "P", azul), 5m, 20m), (grade(camisa, "M", azul), 3m, 20m));

            var linhas = Movimento_ProdutoBLL.listByProduto(DateTime.Today, DateTime.Today, ProdutoBLL.get(camisa.Ide), loja.Filial.Codigo, new System.Collections.Generic.List<LayoutImpressaoField>());
            Assert.Equal(new[] { ("M", "AZUL", 3m), ("P", "AZUL", 5m) }, linhas.Select(i => (i.Tamanho.Nome, i.Cor.Nome, i.Movimento_Produto.Qtde)).OrderBy(i => i.Item1));
        }

        /// <summary>
        /// FARINHA3 bought 10 yesterday, three BOLO3 of 2 FARINHA3 "sem
        /// multiplicar" (split on the invoice) sold today, 1 bought tomorrow: the input line takes
        /// 2 (10 -> 8), then 8 -> 9, as the stock, from yesterday or from tomorrow.
        /// </summary>
        [Fact]
        public void the_history_of_an_input_sem_multiplicar_moves_as_its_stock()
        {
            var loja = new Tests.Gourmet.GourmetLoja();
            (loja.Operacao.Estoque, Login.get.AppVersion) = (true, "1.0.0");
            var farinha = loja.produto("FARINHA3", 1.00m);
            var bolo = loja.produto("BOLO3", 4.00m, fabricado: true);
            Tests.Gourmet.GourmetLoja.compor(bolo, farinha, 2, true, ProdutoComposicao.TIPO_BAIXA.NAO_MULTIPLICA_QUANTIDADE);
            Tests.Gourmet.GourmetLoja.estocar(farinha, 0);
            comprar(-1, (farinha, 10m, 1m));
            loja.receber(Movimento_MesaBLL.lancaPrimeiroItemTransaction(loja.mesa(), bolo, Login.get.Garcom, Login.get.Gourmet.ClientePadraoObj, Login.get.Gourmet.OperacaoPadraoObj,
                Login.get.Gourmet.TabelaPadraoObj, 3, 1, new Movimento_Mesa(), 0, new Cli_For_Contato(), false, 0, selVendedor2: Login.get.Vendedor2));
            comprar(1, (farinha, 1m, 1m));

            (decimal, decimal)[] saldos(int dias) => Movimento_ProdutoBLL.listByProduto(DateTime.Today.AddDays(dias), DateTime.Today.AddDays(1), farinha, Login.get.Filial.Codigo, new System.Collections.Generic.List<LayoutImpressaoField>())
                .Select(i => (i.Saldo_Anterior, i.Saldo_Final)).ToArray();
            Assert.Equal(9m, Estoque_AtualBLL.get(Login.get.Filial.Codigo, farinha).Qtde);
            Assert.Equal(new[] { (8m, 9m), (10m, 8m), (0m, 10m) }, saldos(-1));
            Assert.Equal(new[] { (8m, 9m) }, saldos(1));
        }

        /// <summary>
        /// BOLO5 of 2 FARINHA5 (split on the invoice) sold x 2 at a Gourmet
        /// table, FARINHA5's stock row here pointing at branch 2 (10): the posting takes 4 there
        /// (10 -> 6), and the input line is in branch 2's history (0 -> -4), not in this branch's.
        /// </summary>
        [Fact]
        public void an_input_taken_from_another_branchs_stock_is_in_that_branchs_history()
        {
            var loja = new Tests.Gourmet.GourmetLoja();
            (loja.Operacao.Estoque, Login.get.AppVersion) = (true, "1.0.0");
            var farinha = loja.produto("FARINHA5", 1.00m);
            var bolo = loja.produto("BOLO5", 4.00m, fabricado: true);
            Tests.Gourmet.GourmetLoja.compor(bolo, farinha, 2, desagrupar: true);
            int filial2 = Login.get.Filial.Codigo + 1000;
            var aqui = Estoque_AtualBLL.get(Login.get.Filial.Codigo, farinha);
            (aqui.Qtde, aqui.FilialEfetivaEstoque) = (0, filial2);
            Estoque_AtualBLL.save(aqui);
            var la = Estoque_AtualBLL.get(filial2, farinha);
            la.Qtde = 10;
            Estoque_AtualBLL.save(la);
            loja.receber(Movimento_MesaBLL.lancaPrimeiroItemTransaction(loja.mesa(), bolo, Login.get.Garcom, Login.get.Gourmet.ClientePadraoObj, Login.get.Gourmet.OperacaoPadraoObj,
                Login.get.Gourmet.TabelaPadraoObj, 2, 1, new Movimento_Mesa(), 0, new Cli_For_Contato(), false, 0, selVendedor2: Login.get.Vendedor2));

            (decimal, decimal)[] saldos(int filial) => Movimento_ProdutoBLL.listByProduto(DateTime.Today, DateTime.Today, farinha, filial, new System.Collections.Generic.List<LayoutImpressaoField>())
                .Select(i => (i.Saldo_Anterior, i.Saldo_Final)).ToArray();
            Assert.Equal(6m, Estoque_AtualBLL.get(filial2, farinha).Qtde);
            Assert.Equal(new[] { (0m, -4m) }, saldos(filial2));
            Assert.Empty(saldos(Login.get.Filial.Codigo));
        }

        /// <summary>
        /// BOLO4 with its composition, opened in the product window and saved
        /// with "Fabricado" unticked, is refused; a plain product is saved as before.
        /// </summary>
        [Fact]
        public void a_product_with_a_composition_saved_unmanufactured_is_refused()
        {
            var loja = new Tests.BLL.Com.ComercialLoja();
            var bolo = loja.produto("BOLO4", fabricado: true);
            Tests.Gourmet.GourmetLoja.compor(bolo, loja.produto("FARINHA4"), 2);
            var unidade = new UnidadeMedida { Ide = Guid.NewGuid(), Codigo = "UN", Nome = "UNIDADE" };
            new UnidadeMedidaDAL().save(unidade);
            Produto aberto(Produto produto)
            {
                var lido = ProdutoBLL.getFullProdutoAndMarcarPrecosComoNaoAlterados(produto.Codigo);
                lido.Unidade = unidade;
                return lido;
            }
            var obj = aberto(bolo);
            obj.Fabricado = false;

            var erro = Assert.Throws<ExceptionFP>(() => ProdutoBLL.saveForProdutoUITransaction(obj, ProdutoConfigBLL.get()));
            Assert.Equal("Já existe uma composição cadastrada para este produto. Ele precisa ser fabricado ou desagregado.", erro.Message);
            Assert.True(ProdutoBLL.get(bolo.Ide).Fabricado);
            ProdutoBLL.saveForProdutoUITransaction(aberto(loja.produto("SAL4")), ProdutoConfigBLL.get());
        }

        /// <summary>
        /// The charts of the last 90 days (fillGraphics: both dates at midnight)
        /// of a product sold 1 + 2 today: one day and 3 sold, in the daily and the hourly charts.
        /// </summary>
        [Fact]
        public void the_charts_of_the_last_90_days_show_todays_sales()
        {
            var loja = new Tests.BLL.Com.ComercialLoja();
            loja.Venda.Estoque = true;
            new OperacaoDAL().save(loja.Venda);
            var lapis = loja.produto("LAPIS");
            vender(loja, lapis, 1m, 3m);
            vender(loja, lapis, 2m, 3m);

            var periodo = new global::Util.Collections.DateRangeVr(DateTime.Now.AddDays(-90).Date, DateTime.Now.Date);
            Assert.Equal(new[] { (DateTime.Today, 3m) }, Movimento_ProdutoBLL.listGraficoDiarioVendaByProduto(periodo, lapis.Codigo).Select(i => (i.Data_Lancamento, i.Qtde)));
            Assert.Equal(3m, Movimento_ProdutoBLL.listGraficoVendaByHora(periodo, lapis.Codigo).Sum(i => i.Qtde));
        }

        /// <summary>
        /// The ranking card of PRODX (ticket 1,500,000) while PRODY sold at 500,000
        /// and at 9,500,000, that sale reversed: no product sells more per sale, rank 1.
        /// </summary>
        [Fact]
        public void the_ranking_card_leaves_reversed_sales_out()
        {
            var loja = new Tests.BLL.Com.ComercialLoja();
            var (x, y) = (loja.produto("PRODX"), loja.produto("PRODY"));
            vender(loja, x, 1m, 1500000m);
            vender(loja, y, 1m, 500000m);
            vender(loja, y, 1m, 9500000m, estornar: true);

            var posicao = ProdutoBLL.cardGraficoProduto(x.Codigo).Single(i => i.TipoCardView == global::Entity.Designer.InicioCardView.TIPO_CARD.Posicao.toInt());
            Assert.Equal("1", posicao.Value);
        }

        /// <summary>
        /// "Calcular estoque mínimo ideal" for CANETA as its window starts (today - 30
        /// to today), 10 and 20 days: sold 2 + 1 + 3 today, the 3 reversed: 3 over 31 days.
        /// </summary>
        [Fact]
        public void the_minimum_and_ideal_stock_come_from_the_sales_not_reversed()
        {
            var loja = new Tests.BLL.Com.ComercialLoja();
            loja.Venda.Estoque = true;
            new OperacaoDAL().save(loja.Venda);
            var caneta = loja.produto("CANETA");
            vender(loja, caneta, 2m, 3m);
            vender(loja, caneta, 1m, 3m);
            vender(loja, caneta, 3m, 3m, estornar: true);

            Estoque_AtualBLL.calcularEstoqueMinimoIdealTransaction(new global::Util.Collections.DateRangeVr(DateTime.Now.Date.AddDays(-30), DateTime.Now.Date), 10m, 20m, caneta);
            var estoque = Estoque_AtualBLL.get(loja.Filial.Codigo, caneta);
            Assert.Equal((0.9677m, 1.9355m), (estoque.Estoque_Minimo, estoque.Estoque_Ideal));
        }

        /// <summary>
        /// The same for LAPIS, sold 1 + 5 in one sale with the 5 cancelled
        /// (cancelaItem) before it was posted: 1 over 31 days.
        /// </summary>
        [Fact]
        public void the_minimum_and_ideal_stock_leave_a_cancelled_item_out()
        {
            var loja = new Tests.BLL.Com.ComercialLoja();
            loja.Venda.Estoque = true;
            new OperacaoDAL().save(loja.Venda);
            var lapis = loja.produto("LAPIS");
            var venda = Tests.BLL.Mv.MovimentoDados.movimento(loja.Venda, (lapis, 1m, 3m), (lapis, 5m, 3m));
            venda.Cli_For = loja.Cliente;
            venda.Produtos.ForEach(i => (i.Vendedor, i.Valor_Final) = (venda.Vendedor, i.Valor_Total));
            venda = MovimentoBLL.saveTransaction(venda, validarEstoque: false);
            MovimentoBLL.cancelaItemTransaction(venda, venda.Produtos[1], Login.get.User, Tela.Saida, true);
            MovimentoBLL.efetivarSaidaTransaction(venda, Movimento_Financeiro.TIPO.TROCO, false);

            Estoque_AtualBLL.calcularEstoqueMinimoIdealTransaction(new global::Util.Collections.DateRangeVr(DateTime.Now.Date.AddDays(-30), DateTime.Now.Date), 10m, 20m, lapis);
            var estoque = Estoque_AtualBLL.get(loja.Filial.Codigo, lapis);
            Assert.Equal((0.3226m, 0.6452m), (estoque.Estoque_Minimo, estoque.Estoque_Ideal));
        }
    }
}
