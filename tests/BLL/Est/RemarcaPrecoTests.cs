/*
 * Tests that drive the price-repricing business layer in the order its screens call it, against
 * the shared database, and read the stored prices back with ProdutoPrecoBLL.get. Each test logs in
 * as a superuser and saves its own price tables and products first. The helpers tabela, produto
 * and janela build tables, priced products and the repricing window's config, and janela returns
 * the table lists and reloaded config that addListProdutoReajuste and
 * reajustarPrecosNowTransaction then take. Being in the "ArqID.txt" xUnit collection, these tests
 * never run in parallel with other classes of that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using DAL;
using Entity;
using Entity.Enumerators.EstoqueEnumerators.TabelaPrecoEnumerators;
using Util.Enumerators;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Est
{
    /// <summary>
    /// Scheduled reprices: the entry's reprice screen (EntradaUI_ReajustarPrecos) schedules the
    /// new prices of its products, and the schedule screen (ProdutoUI_ReajusteSchedule) applies
    /// them with "Reajustar todos"; with nothing scheduled it does nothing. The repricing window
    /// (ProdutoUI_Reajuste) offers its tables, adds products (one by one or by classification and
    /// branch) and reprices them by a percentage or from a new cost typed in the grid.
    /// </summary>
    [Collection("ArqID.txt")]
    public class RemarcaPrecoTests
    {
        /// <summary>
        /// Two products priced 10 and 8 on VAREJO are bought in one entry, rescheduled to 20 and 5,
        /// and applied. B's drop to 5 shows decreases are applied as well as increases.
        /// </summary>
        [Fact]
        public void prices_scheduled_from_an_entry_are_applied_by_reajustar_todos()
        {
            var usuario = Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            new FuncionarioDAL().save(usuario);
            var varejo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };
            new TabelaPrecoDAL().save(varejo);
            // Local function that hides the class's static produto helper inside this test: it
            // stores the VAREJO price through getOrCreate and updatePrecoAndDataAlteracao, then
            // returns the product read back by code.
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
            // The indexes follow the order of the lines given to movimento, so 0 is A and 1 is B,
            // each with the one price set above.
            entrada.Produtos[0].Produto__Precos[0].PrecoNovo = 20m;
            entrada.Produtos[1].Produto__Precos[0].PrecoNovo = 5m;
            // The schedule is stored under the entry's salesperson, and the listing, the apply and
            // the emptiness check below all pass that same Vendedor.Ide.
            Produto_RemarcaPrecoBLL.createReajustePrecosScheduleTransaction(entrada.ProdutosOnlyEntradaSaida, entrada.Ide, entrada.Vendedor.Ide, false);
            // The schedule's grid: 10.00 to 20.00 differs by 10.00, 50% of the new price.
            var linha = Produto_RemarcaPrecoBLL.listProduto_RemarcaPrecoWrapper(entrada.Vendedor.Ide, 0, Login.get.User.Linhas).Single(i => i.Produto.Ide == a.Ide);
            Assert.Equal((10m, 20m, 10m, 50m), (linha.Preco_Antigo, linha.RemarcaPrecoNovo, linha.RemarcaPrecoDifValor, linha.RemarcaPrecoDifPerc));

            Produto_RemarcaPrecoBLL.reajusteAllTransaction(entrada.Vendedor.Ide);
            Assert.Equal((20m, 5m), (ProdutoPrecoBLL.get(a.Ide, varejo.Ide).Preco, ProdutoPrecoBLL.get(b.Ide, varejo.Ide).Preco));
            Assert.Empty(Produto_RemarcaPrecoBLL.list(funcionarioIde: entrada.Vendedor.Ide));

            // A second apply with an empty schedule has no assertion, so the test only requires
            // that it does not throw.
            Produto_RemarcaPrecoBLL.reajusteAllTransaction(entrada.Vendedor.Ide);
        }

        /// <summary>
        /// Saves a price table, a cost table when custo is set. With baseCalculada it becomes a
        /// calculated table on that base with the Manter variation, so the tests expect it to take
        /// the base's new price: 9.9 after ATACADO's 10% rise, 10.8 after its cost-driven reprice.
        /// </summary>
        static TabelaPreco tabela(string nome, TabelaPreco baseCalculada = null, bool custo = false)
        {
            var t = new TabelaPreco { Ide = Guid.NewGuid(), Nome = nome, Custo = custo };
            if (baseCalculada != null)
            {
                t.ModoTabela = ModoTabelaPrecoEnumerator.Calculado.toInt();
                t.TabelaBase__Ide = baseCalculada.Ide;
                t.TipoCalculo = TipoVariacaoPrecoEnumerator.Manter.toInt();
            }
            new TabelaPrecoDAL().save(t);
            return t;
        }

        /// <summary>
        /// Saves one ProdutoPreco row per tuple straight through the DAL, with the given price and
        /// margin, and returns the product without reloading it.
        /// </summary>
        static Produto produto(string nome, params (TabelaPreco tabela, decimal preco, decimal margem)[] precos)
        {
            var p = Tests.BLL.Mv.MovimentoDados.produto(nome);
            foreach (var (t, preco, margem) in precos)
                new ProdutoPrecoDAL().save(new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Ide = p.Ide, Produto__Codigo = p.Codigo, TabelaPreco__Ide = t.Ide, Preco = preco, Margem = margem });
            return p;
        }

        /// <summary>The window's tables (initializeWindow) and its slots saved ("Salvar tabelas").</summary>
        static (List<TabelaPreco> remarcacao, List<TabelaPreco> calculadas, global::Entity.Configs.ReajustePrecoConfig config) janela(params TabelaPreco[] slots)
        {
            // The two flags are true only when a default cost or average-cost table is configured,
            // which is why the tests set Login.get.TabelaPrecoConfig first.
            var tabelas = TabelaPrecoBLL.listByModoTabela(ModoTabelaPrecoEnumerator.GERENCIADOR, Login.get.TabelaPrecoConfig.Tabela_Padrao_Custo.isNotEmpty(), Login.get.TabelaPrecoConfig.TabelaPadraoCustoMedio.isNotEmpty());
            var remarcacao = tabelas.Where(i => i.isNotTabelaCalculada()).ToList();
            var config = global::BLL.Configs.ReajustePrecoConfigBLL.get();
            var combo = remarcacao.Where(i => !i.Custo).ToList();
            // Only non-cost, non-calculated tables can fill a slot; a slot given any other table
            // is stored as Guid.Empty. slots must hold at least one table, or slots[0] throws.
            config.Tabela1 = combo.FirstOrDefault(i => i.Ide == slots[0].Ide)?.Ide ?? Guid.Empty;
            config.Tabela2 = slots.Length > 1 ? combo.FirstOrDefault(i => i.Ide == slots[1].Ide)?.Ide ?? Guid.Empty : Guid.Empty;
            config.Tabela3 = config.Tabela4 = config.Tabela5 = config.Tabela6 = Guid.Empty;
            global::BLL.Configs.ReajustePrecoConfigBLL.save(config);
            // The config is read again after saving, so the caller gets what was stored rather
            // than the edited object.
            return (remarcacao, tabelas.Where(i => i.isTabelaCalculada()).ToList(), global::BLL.Configs.ReajustePrecoConfigBLL.get());
        }

        [Fact]
        public void the_repricing_window_offers_its_tables_and_stores_a_percentage_on_one()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            // A fresh config has no default cost table, so janela lists tables without the cost
            // entries.
            Login.get.TabelaPrecoConfig = new global::Entity.Configs.Tabela_Preco_Config();
            var varejo = tabela("VAREJO");
            var atacado = tabela("ATACADO");
            var calculada = tabela("CALCULADA", atacado);
            var a = produto("A", (varejo, 10m, 0m), (atacado, 9m, 0m), (calculada, 9m, 0m));
            var b = produto("B", (varejo, 8m, 0m), (atacado, 7.2m, 0m), (calculada, 7.2m, 0m));

            var (remarcacao, calculadas, config) = janela(atacado);
            Assert.Contains(varejo.Ide, remarcacao.Select(i => i.Ide));
            Assert.Equal(atacado.Ide, config.Tabela1);
            Assert.Contains(calculada.Ide, calculadas.Select(i => i.Ide));

            var lista = new List<Produto>();
            foreach (var p in new[] { a, b })
                ProdutoBLL.addListProdutoReajuste(lista, ProdutoBLL.getAllCodigoForMovimento(p.Codigo), config);
            // "Aplicar": same table ATACADO, Acréscimo, Percentual 10, "Não arredondar".
            foreach (var p in lista)
            {
                var preco = p.Precos.First(i => i.TabelaPreco__Ide == atacado.Ide);
                preco.PrecoNovoCalc = ProdutoPrecoBLL.calculaReajusteArredondamentoProdutoPreco(preco, 10m, TipoVariacaoPrecoEnumerator.Acrescimo, ProdutoPreco.TIPOVALOR.PERCENTUAL,
                    TipoArredondamento.Aritmetico, global::Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator._Nenhum);
            }
            Produto_RemarcaPrecoBLL.reajustarPrecosNowTransaction(lista, false, calculadas);
            // ATACADO grows 10%: 9 to 9.9 and 7.2 to 7.92; the calculated table on ATACADO follows
            // to 9.9; VAREJO, not chosen, stays at 10.
            Assert.Equal((9.9m, 7.92m, 9.9m, 10m), (ProdutoPrecoBLL.get(a.Ide, atacado.Ide).Preco, ProdutoPrecoBLL.get(b.Ide, atacado.Ide).Preco, ProdutoPrecoBLL.get(a.Ide, calculada.Ide).Preco, ProdutoPrecoBLL.get(a.Ide, varejo.Ide).Preco));
        }

        [Fact]
        public void a_new_cost_typed_in_the_repricing_window_reprices_each_table_at_its_margin()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var custo = tabela("CUSTO", custo: true);
            // Naming CUSTO as the default cost table makes janela list cost tables and gives each
            // added line a Custo price.
            Login.get.TabelaPrecoConfig = new global::Entity.Configs.Tabela_Preco_Config { Tabela_Padrao_Custo = custo.Ide };
            var varejo = tabela("VAREJO");
            var atacado = tabela("ATACADO");
            var calculada = tabela("CALCULADA", atacado);
            var a = produto("A", (custo, 5m, 0m), (varejo, 10m, 100m), (atacado, 9m, 80m), (calculada, 9m, 0m));

            // VAREJO fills slot 1 and ATACADO slot 2, which become Produto_Preco1 and
            // Produto_Preco2 of the added line.
            var (_, calculadas, config) = janela(varejo, atacado);
            var lista = new List<Produto>();
            ProdutoBLL.addListProdutoReajuste(lista, ProdutoBLL.getAllCodigoForMovimento(a.Codigo), config);
            // "Exibir custo padrão", 6 typed in "Custo novo" (tableProdutos_ValidateCell), F2.
            var linha = lista.Single();
            linha.Custo.PrecoNovo = 6m;
            foreach (var preco in new[] { linha.Produto_Preco1, linha.Produto_Preco2, linha.Produto_Preco3, linha.Produto_Preco4, linha.Produto_Preco5, linha.Produto_Preco6 })
                preco.calculeNovoPrecoAPartirCustoNovo(6m);
            // A new cost of 6 at each table's margin: VAREJO 100% gives 6 × 2 = 12, ATACADO 80%
            // gives 6 × 1.8 = 10.8.
            Assert.Equal((12m, 10.8m), (linha.Produto_Preco1.PrecoNovoCalc, linha.Produto_Preco2.PrecoNovoCalc));
            // Here the second argument is true, and the cost table is then stored at the typed 6;
            // the calculated table follows ATACADO to 10.8.
            Produto_RemarcaPrecoBLL.reajustarPrecosNowTransaction(lista, true, calculadas);
            Assert.Equal((6m, 12m, 10.8m, 10.8m), (ProdutoPrecoBLL.get(a.Ide, custo.Ide).Preco, ProdutoPrecoBLL.get(a.Ide, varejo.Ide).Preco, ProdutoPrecoBLL.get(a.Ide, atacado.Ide).Preco, ProdutoPrecoBLL.get(a.Ide, calculada.Ide).Preco));
        }

        [Fact]
        public void adicionar_itens_with_a_branch_chosen_adds_its_products_and_those_of_every_branch()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            Login.get.TabelaPrecoConfig = new global::Entity.Configs.Tabela_Preco_Config();
            var varejo = tabela("VAREJO");
            // The class is never saved; only its fresh code is used, on the products and as the
            // filter.
            var classe = new Classe { Codigo = Tests.BLL.Mv.MovimentoDados.codigo() };
            Produto daClasse(string nome, string filiais)
            {
                var p = produto(nome, (varejo, 10m, 0m));
                p.Classe = classe.Codigo;
                p.ProdutoFilialCodigo = filiais;
                new ProdutoDAL().save(p);
                return p;
            }
            // ProdutoFilialCodigo is a comma-separated list of branch codes; "0" stands for every
            // branch, as the test's name and result show.
            var daFilial = daClasse("DA FILIAL", Login.get.Filial.Codigo + ",5");
            var todas = daClasse("TODAS", "0");
            daClasse("OUTRA", "5");

            var (remarcacao, _, config) = janela(varejo);
            var lista = new List<Produto>();
            // "Adicionar itens": the class, "Não filtrar", the logged branch chosen in cbFilial.
            foreach (var p in ProdutoBLL.listProdutoByClassificacao(classe, new Subclasse(), new Grupo(), new Familia(), new Marca(), new Classificacao_Mercadologica(),
                         remarcacao.Where(i => i.Ide.isNotEmpty() && config.listTabelasReajustarWithCusto().Contains(i.Ide)).ToList(), new DateTime(1900, 1, 1), Produto.TIPO_DATA_REAJUSTE.TODOS, false, new List<int> { Login.get.Filial.Codigo }))
                ProdutoBLL.addListProdutoReajuste(lista, p, config);
            // Both sides are sorted because only membership is checked: the product limited to
            // branch 5 must be left out.
            Assert.Equal(new[] { daFilial.Codigo, todas.Codigo }.OrderBy(i => i), lista.Select(i => i.Codigo).OrderBy(i => i));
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
            // The default cost table is set so fillMovForReajustePreco takes the standard cost
            // from the entry's lines.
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
            // One line of quantity 10 at unit cost 5, so the standard cost filled later is 5.
            MovimentoBLL.addItemForEntrada(entrada, ProdutoBLL.getAllCodigoForMovimento(a.Codigo), entrada.Vendedor, configEntrada, 10m, 5m, 0m, "", entrada.TabelaPreco, 1m, false, false, Guid.Empty, entrada.Vendedor2);
            MovimentoBLL.saveTransaction(entrada, validarEstoque: false);
            MovimentoBLL.efetivarEntrada(entrada, false, false, configEntrada, "123");

            // The window's constructor on the entry read back, then "Reajustar agora".
            var obj = MovimentoBLL.get(entrada.Ide);
            var config = global::BLL.Configs.ReajustePrecoEntradaConfigBLL.get();
            // Same sequence as the window's constructor: fill, drop the tables the reprice config
            // does not display, then fill again on the reduced price lists.
            Produto_RemarcaPrecoBLL.fillMovForReajustePreco(obj, ProdutoPreco.TIPO_CUSTO.PADRAO, configEntrada.IgnorarDescontoCusto, configEntrada.AdicionarDifalAntecipacaoIcmsCusto);
            global::BLL.Configs.ReajustePrecoEntradaConfigBLL.removeTabelaPrecoNaoPermitidas(obj.ProdutosOnlyEntradaSaida, config.TabelaPrecoExibicao);
            Produto_RemarcaPrecoBLL.fillMovForReajustePreco(obj, ProdutoPreco.TIPO_CUSTO.PADRAO, configEntrada.IgnorarDescontoCusto, configEntrada.AdicionarDifalAntecipacaoIcmsCusto);
            // Each active price's new value is recalculated with the config's rounding: cost 5 at
            // margin 20% gives 5 × 1.2 = 6.
            obj.ProdutosOnlyEntradaSaida.SelectMany(i => i.Produto.PrecosOnlyAtivo).ToList().ForEach(i => ProdutoPrecoBLL.recalculaPrecoComArredondamento(config, i));
            // Single also requires that exactly one line and, after the filtering, exactly one
            // price remain.
            Assert.Equal(6m, obj.ProdutosOnlyEntradaSaida.Single().Produto__Precos.Single().PrecoNovo);

            // The margin is 20, not zero, so the flag to skip zero-markup prices does not hold the
            // price back, and the stored VAREJO price becomes 6.
            Produto_RemarcaPrecoBLL.reajustarPrecosNowByEntradaTransaction(obj.ProdutosOnlyEntradaSaida, config.NaoReajustarPrecoCasoMarkupZerado);
            Assert.Equal(6m, ProdutoPrecoBLL.get(a.Ide, varejo.Ide).Preco);
        }
    }
}
