using System;
using System.Linq;
using BLL;
using Entity;
using Util.Exceptions;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Mv
{
    /// <summary>
    /// The simplified exchange (TrocaSimplificadaUI): a returned item goes on the exchange as an
    /// entry line at the price paid in the sale when given, else at the price typed; no quantity
    /// is refused; the exchange is saved only against a sale and with a price table.
    /// </summary>
    [Collection("ArqID.txt")]
    public class TrocaSimplificadaTests
    {
        [Fact]
        public void a_returned_item_enters_at_the_price_paid_and_the_exchange_needs_its_sale_and_table()
        {
            var vendedor = Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var caneta = MovimentoDados.produto("CANETA");
            var troca = new Movimento();
            troca.initMovimentoForTroca(Login.get.copyFilial, MovimentoDados.operacao("DEVOLUCAO", "E", Operacao.TIPO.DEVOLUCAO_CLIENTE), new Cli_For(), vendedor,
                new global::Entity.Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel());
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };

            Assert.Throws<ExceptionFP>(() => MovimentoBLL.addTradeItem(troca, caneta, vendedor, 0, 5m, tabela, null, 0, null));
            var digitado = MovimentoBLL.addTradeItem(troca, caneta, vendedor, 2m, 5m, tabela, null, 0, null);
            var daVenda = MovimentoBLL.addTradeItem(troca, caneta, vendedor, 1m, 5m, tabela, null, 4.5m, null);
            troca.calcTotais();

            Assert.Equal(Movimento_Produto.TIPO.ENTRADA.toStringDescription(), digitado.Tipo);
            Assert.Equal(10m, digitado.Valor_Total);
            Assert.Equal(4.5m, daVenda.Valor_Total);
            Assert.Equal(2, troca.ProdutosOnlyEntradaSaida.Count);
            Assert.Equal(14.5m, troca.Total_Final);
            // callRemoveProduto, line 1: the line is cancelled and leaves the total.
            MovimentoBLL.cancelaItem(troca, digitado, vendedor, Tela.Saida, false, Movimento_Produto.TIPO.TROCA, new Guid(), true);
            Assert.Equal(4.5m, Assert.Single(troca.ProdutosOnlyEntradaSaida).Valor_Total);
            Assert.Equal(4.5m, troca.Total_Final);

            var venda = new Movimento { Ide = Guid.NewGuid() };
            Assert.Throws<ExceptionFP>(() => MovimentoBLL.validSaveTroca(new Movimento(), tabela));
            Assert.Throws<ExceptionFP>(() => MovimentoBLL.validSaveTroca(venda, null));
            MovimentoBLL.validSaveTroca(venda, tabela);
        }

        /// <summary>
        /// BOLO of 2 FARINHA per unit (each kind) sold x 3 and posted (FARINHA
        /// 10 -> 4 or 8); its line, read back with the sale, returned on a simple exchange
        /// (addItemTrocaAvulsaByMovimento) that is posted (efetivarEntrada of the sale's exchange):
        /// FARINHA back to 10.
        /// </summary>
        [Theory]
        [InlineData(ProdutoComposicao.TIPO_BAIXA.MULTIPLICA_QUANTIDADE, 4)]
        [InlineData(ProdutoComposicao.TIPO_BAIXA.NAO_MULTIPLICA_QUANTIDADE, 8)]
        public void a_composed_product_read_back_from_its_sale_returns_its_inputs(ProdutoComposicao.TIPO_BAIXA tipo, decimal vendida)
        {
            var loja = new Tests.BLL.Com.ComercialLoja();
            loja.Venda.Estoque = true;
            new global::DAL.OperacaoDAL().save(loja.Venda);
            var farinha = loja.produto("FARINHA");
            Tests.Gourmet.GourmetLoja.estocar(farinha, 10);
            var bolo = loja.produto("BOLO", fabricado: true);
            Tests.Gourmet.GourmetLoja.compor(bolo, farinha, 2, false, tipo);
            var venda = MovimentoDados.movimento(loja.Venda, (bolo, 3m, 20m));
            (venda.Cli_For, venda.Produtos[0].Vendedor, venda.Produtos[0].Valor_Final) = (loja.Cliente, venda.Vendedor, 60m);
            MovimentoBLL.efetivarSaidaTransaction(MovimentoBLL.get(MovimentoBLL.saveTransaction(venda, validarEstoque: false).Ide), Movimento_Financeiro.TIPO.TROCO, false);
            Assert.Equal(vendida, Estoque_AtualBLL.get(Login.get.Filial.Codigo, farinha).Qtde);

            var devolucao = MovimentoDados.operacao("DEVOLUCAO", "E", Operacao.TIPO.DEVOLUCAO_CLIENTE);
            devolucao.Estoque = true;
            var troca = new Movimento();
            troca.initMovimentoForTroca(Login.get.copyFilial, devolucao, loja.Cliente, Login.get.copyUser, new global::Entity.Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel());
            var linha = MovimentoBLL.get(venda.Ide).ProdutosOnlyEntradaSaida.Single();
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };
            MovimentoBLL.addTradeItem(troca, linha.Produto, linha.Vendedor, linha.Qtde, linha.getValorUnitFinal, tabela, linha.Produto.ProdutosComposicao, linha.getValorUnitFinal, linha.Vendedor2);
            troca.TabelaPreco = tabela;
            MovimentoBLL.efetivarEntrada(MovimentoBLL.saveTransaction(troca, true, false, true, Movimento.LIBERAR_MOVIMENTO.VENDA_OK, false, false, true));

            Assert.Equal(10m, Estoque_AtualBLL.get(Login.get.Filial.Codigo, farinha).Qtde);
        }

        /// <summary>
        /// SaidaUI's Troca on an open sale of CAFE 1 x 10.00: the window opens, ARROZ 2 x 30.00
        /// comes back and is saved; SaidaUIRecebimento's closing (no payment, the exchange is
        /// larger; TrocoMomento SO_COM_TROCA asks TrocaSimplificadaPagamentoUI) posts the sale,
        /// its exchange as an entry (ARROZ back to stock) and the 50.00 left over as the
        /// customer's credit ("Crédito"), or as cash paid back out of the cashier's till
        /// ("Dinheiro"), also when the sale was saved on another register X (X stays 100.00; it
        /// paid the 50.00).
        /// </summary>
        [Theory]
        [InlineData(Movimento_Financeiro.TIPO.GERAR_CREDITO, 50, 0, false)]
        [InlineData(Movimento_Financeiro.TIPO.TROCO, 0, 50, false)]
        [InlineData(Movimento_Financeiro.TIPO.TROCO, 0, 50, true)]
        public void the_sales_posting_posts_its_exchange_and_gives_the_excess_back_from_the_cashiers_till(Movimento_Financeiro.TIPO tipoTroco, decimal credito, decimal dinheiro, bool outroCaixa)
        {
            var sessao = Tests.BLL.Fin.FinDados.abrirCaixa(100m);
            Login.get.CaixaMov = sessao;
            var sessaoX = outroCaixa ? Tests.BLL.Fin.FinDados.abrirOutroCaixa(100m) : null;
            Operacao operacao(string nome, string es, Operacao.TIPO tipo)
            {
                var o = MovimentoDados.operacao(nome, es, tipo);
                o.Estoque = o.Financeiro = true;
                new global::DAL.OperacaoDAL().save(o);
                return o;
            }
            var devolucao = operacao("DEVOLUCAO", "E", Operacao.TIPO.DEVOLUCAO_CLIENTE);
            var cliente = Tests.BLL.Fin.FinDados.pessoa("CLIENTE TROCA", Cli_For.TIPO.CLIENTE);
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };
            new global::DAL.TabelaPrecoDAL().save(tabela);
            var cafe = MovimentoDados.produto("CAFE");
            // The save after the exchange (SaidaUI's, verificarEstoque true) checks the sale's stock.
            Tests.Gourmet.GourmetLoja.estocar(cafe, 1);
            var arroz = MovimentoDados.produto("ARROZ");
            var venda = MovimentoDados.movimento(operacao("VENDA", "S", Operacao.TIPO.VENDA), (cafe, 1m, 10m));
            venda.Produtos[0].Valor_Final = 10m;
            venda.Cli_For = cliente;
            venda.TabelaPreco = tabela;
            venda.Caixa = sessaoX?.CaixaObj ?? new Caixa();
            MovimentoBLL.saveTransaction(venda);

            // biTrocaSimplificada: the window's constructor and fillForm, addItem, saveForm.
            MovimentoBLL.isValidTroca(venda);
            MovimentoBLL.isValidOpenTroca(venda, devolucao, false);
            var troca = new Movimento();
            troca.initMovimentoForTroca(Login.get.copyFilial, devolucao, venda.Cli_For, Login.get.copyUser, new global::Entity.Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel());
            venda.isEfetivadoThrow();
            MovimentoBLL.addTradeItem(troca, arroz, troca.Vendedor, 2m, 30m, tabela, new ProdutoComposicao(), 0, troca.Vendedor2);
            troca.calcTotais();
            MovimentoBLL.changeClienteMovimento(troca, cliente, false, false, false, false, 9);
            MovimentoBLL.validSaveTroca(venda, tabela);
            troca.TabelaPreco = tabela;
            troca.Data = DateTime.Now;
            troca.Tipo_Operacao = troca.Operacao.Tipo;
            troca = MovimentoBLL.saveTransaction(troca, true, false, true, Movimento.LIBERAR_MOVIMENTO.VENDA_OK, false, false, venda.Efetivado);
            Assert.Equal(60m, troca.Total_Final);
            venda.Troca__Ide = troca.Ide;
            venda.Troca = troca;
            venda.Tipo_Operacao = venda.Operacao.Tipo;
            MovimentoBLL.saveTransaction(venda, true, false, true, Movimento.LIBERAR_MOVIMENTO.NORMAL, true, false, true);

            // SaidaUIRecebimento.efetivaVenda: the change line (none, the exchange is larger), the question, the posting.
            Assert.True(new global::Entity.Configs.Saida_Config { PermiteCredito = true, TrocoEmCredito = true,
                TrocoMomento = global::Entity.Configs.Saida_Config.TROCO_MOMENTO.SO_COM_TROCA.toInt() }.perguntarGerarCreditoDoTroco(venda));
            Assert.True(MovimentoBLL.createTroco(venda, venda.getTrocoValor(), true).Ide.isEmpty());
            MovimentoBLL.EfetivaSaidaPeloOutrosPdv(venda, tipoTroco, venda.getTrocoValor(), false, true);

            Assert.True(MovimentoBLL.isEfetivadoEstoqueDb(troca));
            Assert.Equal(2m, Estoque_AtualBLL.get(Login.get.Filial.Codigo, arroz).Qtde);
            Assert.Equal(0m, Estoque_AtualBLL.get(Login.get.Filial.Codigo, cafe).Qtde);
            Assert.Equal(credito, Financeiro_ContaBLL.getTotalCreditoServer(cliente));
            Assert.Equal(dinheiro, Movimento_FinanceiroBLL.listByMovimento(troca.Ide).Where(i => i.isDevolveDinheiroDeTrocaMaior()).Sum(i => i.Valor));
            Assert.Equal(100m - dinheiro, Financeiro_Caixa_MovBLL.getSaldo(sessao.Ide).Dinheiro);
            if (outroCaixa) Assert.Equal(100m, Financeiro_Caixa_MovBLL.getSaldo(sessaoX.Ide).Dinheiro);
        }
    }
}
