using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Entity;
using Util.Extensions;
using Xunit;
using Entity.Enumerators.MovimentoEnumerators;

namespace Tests.BLL.Mv
{
    /// <summary>
    /// The totals of a sale on SaidaUI: its items (SaidaUI_Itens with the unit price typed), the
    /// freight typed on SaidaUIFrete and the accessory expenses on SaidaUI_DespesasAcessorias,
    /// for a customer with no freight of their own; the branch an item's stock posts to.
    /// </summary>
    [Collection("ArqID.txt")]
    public class SaidaTotaisTests
    {
        Produto caderno, caneta;

        /// <summary>A new sale of qtde (2) x 8.50 (and, with caneta, 1 x 3.00).</summary>
        Movimento novaVenda(bool comCaneta, decimal qtde = 2)
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
            var venda = MovimentoDados.movimento(MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA));
            venda.Cli_For = new Cli_For { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "CLIENTE SEM FRETE" };
            new global::DAL.Cli_ForDAL().save(venda.Cli_For);
            caderno = MovimentoDados.produto("CADERNO");
            caneta = MovimentoDados.produto("CANETA");
            string novo = global::Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription();
            MovimentoBLL.addItemForSaida(venda, caderno, venda.Vendedor, qtde, venda.TabelaPreco, novo, valorCampanha: 8.50m);
            if (comCaneta) MovimentoBLL.addItemForSaida(venda, caneta, venda.Vendedor, 1, venda.TabelaPreco, novo, valorCampanha: 3.00m);
            return venda;
        }

        /// <summary>
        /// SaidaUIFrete confirmed on the open sale of 17.00 with the freight kind and 5.00 typed,
        /// then 3.00 of accessory expenses: both are spread over the items and the sale comes to
        /// 22.00, then 25.00.
        /// </summary>
        [Fact]
        public void a_typed_freight_and_accessory_expenses_reach_the_items_and_the_total()
        {
            var venda = novaVenda(comCaneta: false);
            Assert.Equal(17.00m, venda.Total_Final);

            venda.Pagamento_Frete = venda.Frete_Tipo = TipoFreteEnumerator.Emitente.toInt();
            venda.Valor_Frete = 5.00m;
            MovimentoBLL.calcFreteItens(venda, false, false, new List<Guid>());
            Assert.Equal(5.00m, venda.ProdutosOnlyEntradaSaida.Sum(i => i.Valor_Frete));
            Assert.Equal(22.00m, venda.Total_Final);

            venda.Valor_Outro = 3.00m;
            MovimentoBLL.aplicaDescontoVenda(venda, venda.Valor_Outro, 0, false);
            MovimentoBLL.calcFreteItens(venda, false, false, null);
            Assert.Equal(3.00m, venda.ProdutosOnlyEntradaSaida.Sum(i => i.Valor_Outro));
            Assert.Equal(5.00m, venda.Valor_Frete);
            Assert.Equal(25.00m, venda.Total_Final);
        }

        /// <summary>
        /// An item cancelled (cancelaItem, saved) on a saved sale of 20.00 with 5.00 of freight
        /// typed: the freight stays whole on the item left, 17.00 + 5.00.
        /// </summary>
        [Fact]
        public void cancelling_an_item_keeps_the_typed_freight_on_the_rest()
        {
            var venda = novaVenda(comCaneta: true);
            venda.Pagamento_Frete = venda.Frete_Tipo = TipoFreteEnumerator.Emitente.toInt();
            venda.Valor_Frete = 5.00m;
            MovimentoBLL.calcFreteItens(venda, false, false, new List<Guid>());
            MovimentoBLL.saveTransaction(venda, validarEstoque: false);

            MovimentoBLL.cancelaItem(venda, venda.ProdutosOnlyEntradaSaida.Single(i => i.Produto__Ide.Equals(caneta.Ide)), Login.get.User, Tela.Saida, true);

            Assert.Equal(5.00m, venda.Valor_Frete);
            Assert.Equal(22.00m, venda.Total_Final);
            Assert.Equal(22.00m, MovimentoBLL.get(venda.Ide).Total_Final);
        }

        /// <summary>
        /// A sale on an operation that pays commission, its seller at 10% and its second seller at 5%,
        /// saved and reopened (MovimentoBLL.get, as SaidaUI opens it): a discount's resetComissao keeps
        /// the line's 1.70 on 17.00, and a line added as SaidaUI adds it (the sale's second seller)
        /// takes the second seller's 0.15 on 3.00.
        /// </summary>
        [Fact]
        public void a_reopened_sale_keeps_its_sellers_commissions()
        {
            var venda = novaVenda(comCaneta: false);
            var vendedor = new Funcionario { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "VENDEDOR UM", ComissaoVenda = 10 };
            var vendedor2 = new Funcionario { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "VENDEDOR DOIS", ComissaoVendaVendedor2 = 5 };
            foreach (var f in new[] { vendedor, vendedor2 }) new global::DAL.FuncionarioDAL().save(f);
            venda.Operacao.Comissao = true;
            new global::DAL.OperacaoDAL().save(venda.Operacao);
            venda.Vendedor = vendedor;
            venda.Vendedor2 = FuncionarioBLL.getVendedorForComissao(vendedor2.Ide);
            venda.ProdutosOnlyEntradaSaida.Single().Vendedor = vendedor;
            venda.resetComissao();
            MovimentoBLL.saveTransaction(venda, validarEstoque: false);

            var lida = MovimentoBLL.get(venda.Ide);
            lida.resetComissao();
            Assert.Equal(1.70m, lida.Total_Comissao);
            string novo = global::Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription();
            var linha = MovimentoBLL.addItemForSaida(lida, caneta, lida.Vendedor, 1, lida.TabelaPreco, novo, valorCampanha: 3.00m, vendedor2: lida.Vendedor2);
            Assert.Equal(0.15m, linha.ComissaoVendedor2);
        }

        /// <summary>A customer whose required table ATACADO sells CADERNO at 9.00.</summary>
        Cli_For clienteAtacado()
        {
            var atacado = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "ATACADO" };
            new global::DAL.TabelaPrecoDAL().save(atacado);
            new global::DAL.ProdutoPrecoDAL().save(new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Ide = caderno.Ide, Produto__Codigo = caderno.Codigo, TabelaPreco = atacado, Preco = 9.00m });
            var cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "CLIENTE ATACADO", Tabela_Obrigatoria = atacado };
            new global::DAL.Cli_ForDAL().save(cliente);
            return cliente;
        }

        /// <summary>
        /// The sale saved and reopened (Saidas_View: MovimentoBLL.get), its customer changed
        /// (SaidaUI.changeCliente: changeClienteMovimento) to one whose required table sells
        /// CADERNO at 9.00: 2 x 9.00 = 18.00.
        /// </summary>
        [Fact]
        public void a_reopened_sale_takes_the_prices_of_the_customers_required_table()
        {
            var venda = novaVenda(comCaneta: false);
            MovimentoBLL.saveTransaction(venda, validarEstoque: false);
            var cliente = clienteAtacado();
            var config = new global::Entity.Configs.Saida_Config();

            var lida = MovimentoBLL.get(venda.Ide);
            MovimentoBLL.changeClienteMovimento(lida, cliente, config.VerificarEstoque, false, config.HabilitarClienteComissionado1, config.CalcularFreteAutomatico, config.TipoFretePadrao);

            Assert.Equal(18.00m, lida.Total_Final);
        }

        /// <summary>
        /// The stored sale of CADERNO 3 x 8.50 kept open with 2 in stock, the
        /// customer of ATACADO picked (SaidaUI.changeCliente: changeClienteMovimento) or ATACADO
        /// itself (SaidaUI's required table: alteraTabelaRecalcula) with the stock check: refused;
        /// the goods arrived, "Gravar" stores the sale as it was: its customer, its table, 25.50.
        /// The line the grid holds is still the sale's, at 3 x 8.50.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void a_refused_customer_or_table_change_leaves_the_sale_as_it_was(bool porCliente)
        {
            var venda = novaVenda(comCaneta: false, qtde: 3);
            MovimentoBLL.saveTransaction(venda, validarEstoque: false);
            var cliente = clienteAtacado();
            void estocar(decimal qtde) { var e = Estoque_AtualBLL.get(Login.get.Filial.Codigo, caderno); e.Qtde = qtde; Estoque_AtualBLL.save(e); }
            estocar(2);
            var (config, antes) = (new global::Entity.Configs.Saida_Config { VerificarEstoque = true }, (venda.Cli_For.Ide, venda.TabelaPreco.Ide, 25.50m));
            var linha = venda.ProdutosOnlyEntradaSaida.Single();

            Assert.Contains("estoque suficiente", Assert.Throws<global::Util.Exceptions.ExceptionFP>(() =>
            {
                if (porCliente) MovimentoBLL.changeClienteMovimento(venda, cliente, config.VerificarEstoque, false, config.HabilitarClienteComissionado1, config.CalcularFreteAutomatico, config.TipoFretePadrao);
                else MovimentoBLL.alteraTabelaRecalcula(venda, cliente.Tabela_Obrigatoria, config.VerificarEstoque, false);
            }).Message);
            Assert.Same(linha, venda.ProdutosOnlyEntradaSaida.Single());
            Assert.Equal((3m, 8.50m), (linha.Qtde, linha.Valor_Unit));
            estocar(10);
            MovimentoBLL.saveTransaction(venda, validarEstoque: config.VerificarEstoque);

            var gravada = MovimentoBLL.get(venda.Ide);
            Assert.Equal(antes, (gravada.Cli_For.Ide, gravada.TabelaPreco.Ide, gravada.Total_Final));
        }

        /// <summary>
        /// "Desmembrar item" (desmembrarItem) of 2 of the new sale's CADERNO x 5 with
        /// no seller is refused (the line the grid holds is still the sale's, at 5); the
        /// seller picked, the same split of that line stores 3 + 2.
        /// </summary>
        [Fact]
        public void a_refused_split_leaves_the_line_as_it_was()
        {
            var venda = novaVenda(comCaneta: false, qtde: 5);
            var (vendedor, linha) = (venda.Vendedor, venda.ProdutosOnlyEntradaSaida.Single());
            venda.Vendedor = new Funcionario();

            Assert.Throws<global::Util.Exceptions.ExceptionFP>(() => MovimentoBaixaParcialBLL.desmembrarItem(venda, linha, 2));
            Assert.Equal((linha, 5m), (venda.ProdutosOnlyEntradaSaida.Single(), linha.Qtde));
            venda.Vendedor = vendedor;
            MovimentoBaixaParcialBLL.desmembrarItem(venda, linha, 2);

            Assert.Equal(new[] { 3m, 2m }, MovimentoBLL.get(venda.Ide).ProdutosOnlyEntradaSaida.OrderBy(i => i.Linha).Select(i => i.Qtde));
        }

        /// <summary>
        /// "Importar produtos - movimento" (SaidaUI_ImportProdutos: the quote read back,
        /// importProdutosMovimentoAgrupado) of a quote of ARROZ 15.00 and BOLO 5.00 with 1.00 off
        /// into the sale of 17.00: each line keeps its own discount, 17.00 / 15.00 / 4.00.
        /// </summary>
        [Fact]
        public void importing_a_quotes_products_keeps_each_lines_discount()
        {
            var venda = novaVenda(comCaneta: false);
            var orcamento = MovimentoDados.movimento(MovimentoDados.operacao("ORCAMENTO", "S", Operacao.TIPO.ORCAMENTO), (MovimentoDados.produto("ARROZ"), 1m, 15m), (MovimentoDados.produto("BOLO"), 1m, 5m));
            orcamento.Produtos[1].Desc_Valor = 1m;
            orcamento.calcTotais();
            MovimentoBLL.saveTransaction(orcamento, validarEstoque: false);

            MovimentoBLL.importProdutosMovimentoAgrupado(MovimentoBLL.get(orcamento.Ide), venda, false);

            Assert.Equal(new[] { 17.00m, 15.00m, 4.00m }, venda.ProdutosOnlyEntradaSaida.Select(i => i.Valor_Final));
            Assert.Equal(36.00m, venda.Total_Final);
        }

        /// <summary>
        /// The open-quotes warning on a customer change (verificaOrcamentoCliente, the setting at 30
        /// days): true for the customer with a quote of today, false for another customer, and
        /// false once the quote is made a sale (changeOrcamentoToVenda) or deleted (apagarMovimento).
        /// </summary>
        [Fact]
        public void the_open_quotes_warning_finds_a_live_quote_of_the_customer()
        {
            var venda = novaVenda(comCaneta: false);
            Movimento orcamento()
            {
                var o = MovimentoDados.movimento(MovimentoDados.operacao("ORCAMENTO", "S", Operacao.TIPO.ORCAMENTO), (caderno, 1m, 8.50m));
                o.Cli_For = venda.Cli_For;
                return MovimentoBLL.saveTransaction(o, validarEstoque: false);
            }
            var convertido = orcamento();
            Assert.True(MovimentoBLL.verificaOrcamentoEmAbertoCliente(venda.CliFor__Ide, 30));
            Assert.False(MovimentoBLL.verificaOrcamentoEmAbertoCliente(Guid.NewGuid(), 30));

            MovimentoBLL.changeOrcamentoToVenda(convertido, venda.Operacao);
            MovimentoBLL.saveTransaction(convertido, validarEstoque: false);
            Assert.False(MovimentoBLL.verificaOrcamentoEmAbertoCliente(venda.CliFor__Ide, 30));
            MovimentoBLL.apagarMovimento(orcamento(), Tela.Saida);
            Assert.False(MovimentoBLL.verificaOrcamentoEmAbertoCliente(venda.CliFor__Ide, 30));
        }

        /// <summary>
        /// The branch an item's stock posts to (SaidaUI_Itens opens ProdutoSelecionarFilialEfetivaEstoqueUI):
        /// with "Carregar estoque", the branch searched by its code is listed as a row of the grid's
        /// element type with the product's stock there.
        /// </summary>
        [Fact]
        public void the_branch_chosen_for_an_items_stock_is_listed_with_the_products_stock_there()
        {
            novaVenda(comCaneta: false);
            if (FilialBLL.get(Login.get.Filial.Codigo).Codigo == 0) new global::DAL.FilialDAL().save(Login.get.Filial);
            new global::DAL.Estoque_AtualDAL().insert(new Estoque_Atual { Ide = Guid.NewGuid(), Filial = Login.get.Filial.Codigo, Produto = caderno.Codigo, Produto__Ide = caderno.Ide, Qtde = 7, Data_Alteracao = DateTime.Now });

            object linha = Assert.Single(Estoque_AtualBLL.listForEfetivarEstoqueProduto(caderno, true, Login.get.Filial.Codigo.ToString(), "", 0, 50));
            Assert.Equal(7m, Assert.IsType<global::Entity.Models.View.ProdutoViewModel.FilialProdutoEfetivarEstoqueViewModel>(linha).EstoqueAtual__Qtde);
        }

        /// <summary>
        /// CAMISA P/AZUL and M/AZUL with 5 each, 3 x M/AZUL sold (SaidaUI), read back
        /// (MovimentoBLL.get) and posted, read back and reversed (callDesefetivar): M/AZUL 2, then 5,
        /// P/AZUL 5 (the -3 went to a row without a combination); M/AZUL, sold, can't be removed.
        /// </summary>
        [Fact]
        public void a_sale_of_a_combination_read_back_posts_and_reverses_its_own_stock()
        {
            var venda = novaVenda(comCaneta: false);
            if (FilialBLL.get(Login.get.Filial.Codigo).Codigo == 0) new global::DAL.FilialDAL().save(Login.get.Filial);
            new global::DAL.FuncionarioDAL().save(Login.get.User);
            venda.Operacao.Estoque = true;
            new global::DAL.OperacaoDAL().save(venda.Operacao);
            var camisa = MovimentoDados.produto("CAMISA");
            camisa.Tipo = Produto.TIPO.GRADE.toStringDescription();
            new global::DAL.ProdutoDAL().save(camisa);
            ProdutoGrade grade(int codigo, string tamanho)
            {
                var g = new ProdutoGrade { Ide = Guid.NewGuid(), Filial = Login.get.Filial.Codigo, Produto__Codigo = camisa.Codigo, Produto__Ide = camisa.Ide,
                    Tamanho = new Tamanho { Ide = Guid.NewGuid(), Codigo = codigo, Nome = tamanho }, Cor = new Cor { Ide = Guid.NewGuid(), Codigo = 3, Nome = "AZUL" } };
                g.genCodigo();
                ProdutoGradeBLL.saveComInicializacaoEstoqueTransaction(ProdutoBLL.get(camisa.Ide), g);
                var estoque = Estoque_AtualBLL.get(Login.get.Filial.Codigo, camisa.Ide, g.Ide);
                estoque.Qtde = 5;
                Estoque_AtualBLL.save(estoque);
                return g;
            }
            var (p, m) = (grade(1, "P"), grade(2, "M"));
            MovimentoBLL.addItemForSaida(venda, ProdutoBLL.getAllCodigoForMovimento(m.Codigo), venda.Vendedor, 3, venda.TabelaPreco,
                global::Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(), valorCampanha: 50m);
            MovimentoBLL.saveTransaction(venda, validarEstoque: false);
            (decimal, decimal) estoques() => (Estoque_AtualBLL.get(Login.get.Filial.Codigo, camisa.Ide, p.Ide).Qtde, Estoque_AtualBLL.get(Login.get.Filial.Codigo, camisa.Ide, m.Ide).Qtde);

            MovimentoBLL.efetivarSaidaTransaction(MovimentoBLL.get(venda.Ide), Movimento_Financeiro.TIPO.TROCO, false);
            Assert.Equal((5m, 2m), estoques());
            MovimentoBLL.desefetivarSaidaTransaction(MovimentoBLL.get(venda.Ide), Tela.Desefetivar_Saida, true);
            Assert.Equal((5m, 5m), estoques());
            Assert.Throws<global::Util.Exceptions.ExceptionFP>(() => ProdutoGradeBLL.del(m));
        }

        /// <summary>
        /// R$ 10,00 of RACAO, sold by price at 5.00, typed in SaidaUI's quantity box and
        /// added as SaidaUI_Itens adds it (the box, the unit price, no label value): 2 x 5.00 = 10.00.
        /// </summary>
        [Fact]
        public void a_value_typed_for_a_product_sold_by_price_is_the_lines_total()
        {
            var venda = novaVenda(comCaneta: false);
            var racao = MovimentoDados.produto("RACAO");
            racao.Venda_Por_Preco = true;
            new global::DAL.ProdutoDAL().save(racao);

            var linha = MovimentoBLL.addItemForSaida(venda, ProdutoBLL.getAllCodigoForMovimento(racao.Codigo), venda.Vendedor, 10m, venda.TabelaPreco,
                global::Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(), valorCampanha: 5.00m, valorFinal: 0, quantidadeComoValor: true);

            Assert.Equal((2m, 10.00m), (linha.Qtde, linha.Valor_Total));
        }
    }
}
