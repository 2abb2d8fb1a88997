using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Entity;
using Entity.Parameter;
using Util.Exceptions;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Fin
{
    /// <summary>
    /// A customer's credits as CreditoUI_Lancar saves them: the credit available that the
    /// receiving and paying windows read, and the Credito_View grid. Under the shops' culture
    /// (pt-BR, as .ci/run runs the tests), which the sum's reading (text to decimal) takes for granted.
    /// </summary>
    [Collection("ArqID.txt")]
    public class CreditoClienteTests
    {
        [Fact]
        public void two_credits_add_up_to_the_credit_available_and_are_listed()
        {
            FinDados.abrirCaixa(0m);
            var cliente = FinDados.pessoa("CLIENTE CREDITO", Cli_For.TIPO.CLIENTE);
            foreach (var valor in new[] { 40m, 25.50m })
                lancar(cliente, valor);
            // A receivable of the customer is no credit.
            FinDados.receber(cliente, new Caixa { Codigo = 1 }, 99m, DateTime.Today);

            Assert.Equal(65.50m, Financeiro_ContaBLL.getTotalCreditoServer(cliente));

            var busca = new RecebiveisSuperBuscaParameter { Filial = Login.get.copyFilial, Cliente = cliente, Take = 50 };
            busca.DataVencimento.StartDate = DateTime.Today.AddYears(-1);
            busca.DataVencimento.EndDate = DateTime.Today;
            Assert.Equal(new[] { 25.50m, 40m }, Financeiro_ContaBLL.listByCredito(busca).Select(i => i.FC.Valor).OrderBy(i => i));
        }

        /// <summary>
        /// The expired-credit write-off at program start (Principal: ajustarCreditosVencidos), run twice,
        /// the option turned on (FilialUI: upLastDataAjusteCredito) today or 20 days ago, over a credit
        /// of 50.00 that expired 10 days ago: turned on today it stays; 20 days ago it is written off once.
        /// </summary>
        [Theory]
        [InlineData(0, 50)]
        [InlineData(20, 0)]
        public void the_expired_credit_write_off_runs_once_a_day_over_the_credits_expired_since_its_last_run(int diasLigada, int saldo)
        {
            FinDados.abrirCaixa(0m);
            var cliente = FinDados.pessoa("CLIENTE CREDITO VENCIDO", Cli_For.TIPO.CLIENTE);
            var dia = DateTime.Today.AddDays(-10);
            Financeiro_ContaBLL.saveTransaction(new Financeiro_Conta { Filial = Login.get.Filial, Cliente = cliente, Plano_Conta = new PlanoConta1 { Codigo = 10001 }, Descricao = "CREDITO",
                Pagar_Receber = "C", Tipo = "L", Tipo_Conta = "O", Situacao = "Q", Emissao = dia, Vencimento = dia, DataCompetencia = dia, Vencimento_Original = dia, Quitacao = dia,
                Quitacao_Original = dia, Valor = 50m, Valor_Final = 50m, Valor_Quitado = 50m });
            Financeiro_ContaBLL.upLastDataAjusteCredito(DateTime.Now.AddDays(-diasLigada));

            Financeiro_ContaBLL.ajustarCreditosVencidos();
            Financeiro_ContaBLL.ajustarCreditosVencidos();
            Assert.Equal(saldo, Financeiro_ContaBLL.getTotalCreditoServer(cliente));
        }

        static void lancar(Cli_For cliente, decimal valor) => Financeiro_ContaBLL.saveTransaction(new Financeiro_Conta
        {
            Filial = Login.get.Filial, Cliente = cliente, Plano_Conta = new PlanoConta1 { Codigo = 10001 }, Descricao = "CREDITO",
            Pagar_Receber = "C", Tipo = "L", Tipo_Conta = "O", Situacao = "Q", Emissao = DateTime.Today, Vencimento = DateTime.Today,
            Vencimento_Original = DateTime.Today, Quitacao = DateTime.Today, Quitacao_Original = DateTime.Today, Valor = valor, Valor_Final = valor, Valor_Quitado = valor
        });

        /// <summary>
        /// SaidaUIRecebimento's payment of a 12.00 sale with the customer's credit of 20.00: 99.00
        /// is refused, 12.00 is added and the sale posted (efetivaVenda), leaving 8.00, which
        /// deleting the sale's row or the credit it used would change.
        /// </summary>
        [Fact]
        public void a_sale_paid_with_credit_lowers_the_credit_and_its_rows_stay()
        {
            var sessao = FinDados.abrirCaixa(0m);
            Login.get.CaixaMov = sessao;
            var cliente = FinDados.pessoa("CLIENTE USA CREDITO", Cli_For.TIPO.CLIENTE);
            lancar(cliente, 20m);
            var operacao = Tests.BLL.Mv.MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            operacao.Financeiro = true;
            var venda = Tests.BLL.Mv.MovimentoDados.movimento(operacao, (Tests.BLL.Mv.MovimentoDados.produto("BOLO"), 1m, 12m));
            venda.Produtos[0].Valor_Final = 12m;
            venda.Cli_For = cliente;
            venda.Caixa = sessao.CaixaObj;
            MovimentoBLL.saveTransaction(venda);
            var credito = new FormaPagamento { Ide = Guid.NewGuid(), Descricao = "CREDITO", Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.CREDITO_CLIENTE.toInt() };
            var parcela = new FormaPagamentoParcela { Ide = Guid.NewGuid(), Parcela = 1 };

            Assert.Throws<ExceptionFP>(() => Financeiro_ContaBLL.isValidRecebimentoCreditoValor(venda, 99m, false, "", new List<string>(), false));
            Financeiro_ContaBLL.isValidRecebimentoCreditoValor(venda, 12m, false, "", new List<string>(), false);
            FormaPagamentoBLL.fillValorCondicao(new List<FormaPagamento> { credito }, 12m);
            var adicionar = FormaPagamentoBLL.createListMovimentoFinanceiroResumoFormaPagamento(venda, credito, parcela, null);
            Movimento_FinanceiroBLL.addMovimentoFinanceiroToMovimentoAndEfetivar(venda, adicionar, adicionar, new List<Movimento_Financeiro>(), credito, parcela,
                new FormaPagamento(), new FormaPagamentoParcela(), "", DateTime.Today, 0m, null, null, false);
            MovimentoBLL.createTroco(venda, venda.getTrocoValor(), true);
            MovimentoBLL.EfetivaSaidaPeloOutrosPdv(venda, Movimento_Financeiro.TIPO.PERDE_DIFERENCA, venda.getTrocoValor(), false, false);
            Assert.Equal(8m, Financeiro_ContaBLL.getTotalCreditoServer(cliente));

            // Credito_View's "Excluir": the sale's -12.00 row and the 20.00 credit it used refused, an unused 5.00 deleted.
            lancar(cliente, 5m);
            var busca = new RecebiveisSuperBuscaParameter { Filial = Login.get.copyFilial, Cliente = cliente, Take = 50 };
            (busca.DataVencimento.StartDate, busca.DataVencimento.EndDate) = (DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1));
            var linhas = Financeiro_ContaBLL.listByCredito(busca).ToDictionary(i => i.FC.Valor, i => i.Ide);
            Assert.Throws<ExceptionFP>(() => Financeiro_ContaBLL.del(linhas[-12m]));
            Assert.Throws<ExceptionFP>(() => Financeiro_ContaBLL.del(linhas[20m]));
            Financeiro_ContaBLL.del(linhas[5m]);
            Assert.Equal(8m, Financeiro_ContaBLL.getTotalCreditoServer(cliente));
        }

        /// <summary>
        /// Credito_View's "Excluir", logged in at another branch, of a branch's credits
        /// listed through "Busca avançada" (30 and 20, a receipt there paid with 20): judged by that
        /// branch's balance, the 30 deleted, then the 20 refused.
        /// </summary>
        [Fact]
        public void a_credit_of_another_branch_is_judged_by_that_branchs_balance()
        {
            var sessao = FinDados.abrirCaixa(0m);
            var (filial, cliente) = (Login.get.copyFilial, FinDados.pessoa("CLIENTE CREDITO FILIAL", Cli_For.TIPO.CLIENTE));
            lancar(cliente, 30m);
            lancar(cliente, 20m);
            var lista = new List<Financeiro_Conta> { Financeiro_ContaBLL.get(FinDados.receber(cliente, sessao.CaixaObj, 20m, DateTime.Today).Ide, true) };
            var recibo = new Financeiro_Caixa();
            Financeiro_ContaBLL.efetivaRecebimentoRecebiveisTransaction(ref lista, ref recibo, false, 20m, null, DateTime.Now, 0, 20m, null, null, null,
                cliente, new Funcionario(), new PlanoConta1(), sessao.CaixaObj, DateTime.Now, 0, 0, 0, null, new Movimento());

            FinDados.abrirCaixa(0m);
            var busca = new RecebiveisSuperBuscaParameter { Filial = filial, Cliente = cliente, Take = 50 };
            (busca.DataVencimento.StartDate, busca.DataVencimento.EndDate) = (DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1));
            var linhas = Financeiro_ContaBLL.listByCredito(busca).ToDictionary(i => i.FC.Valor, i => i.Ide);
            Financeiro_ContaBLL.del(linhas[30m]);
            Assert.Throws<ExceptionFP>(() => Financeiro_ContaBLL.del(linhas[20m]));
        }

        /// <summary>
        /// With "sum credit of all branches" on (SaidaUI_Config) at two branches, a
        /// credit of 30 made at the first and spent by a receipt at the second: Credito_View's
        /// "Excluir" refuses it from either branch.
        /// </summary>
        [Fact]
        public void a_credit_spent_at_another_branch_is_refused_from_either_while_credit_is_summed_over_all_branches()
        {
            FinDados.abrirCaixa(0m);
            (Login.get.PDV, Login.get.Gourmet) = (null, null); // MibeVio's screens
            var (filial, cliente) = (Login.get.copyFilial, FinDados.pessoa("CLIENTE CREDITO TODAS FILIAIS", Cli_For.TIPO.CLIENTE));
            void somarTodasFiliais() { var config = global::BLL.Configs.Saida_ConfigBLL.get(); config.SomaCreditoClienteDeTodasFiliais = true; global::BLL.Configs.Saida_ConfigBLL.save(config); }
            somarTodasFiliais();
            lancar(cliente, 30m);
            var sessao = FinDados.abrirCaixa(0m);
            somarTodasFiliais();
            var lista = new List<Financeiro_Conta> { Financeiro_ContaBLL.get(FinDados.receber(cliente, sessao.CaixaObj, 30m, DateTime.Today).Ide, true) };
            var recibo = new Financeiro_Caixa();
            Financeiro_ContaBLL.efetivaRecebimentoRecebiveisTransaction(ref lista, ref recibo, false, 30m, null, DateTime.Now, 0, Financeiro_ContaBLL.getTotalCreditoServer(cliente), null, null, null,
                cliente, new Funcionario(), new PlanoConta1(), sessao.CaixaObj, DateTime.Now, 0, 0, 0, null, new Movimento());

            var busca = new RecebiveisSuperBuscaParameter { Filial = filial, Cliente = cliente, Take = 50 };
            (busca.DataVencimento.StartDate, busca.DataVencimento.EndDate) = (DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1));
            var credito = Assert.Single(Financeiro_ContaBLL.listByCredito(busca)).Ide;
            Assert.Throws<ExceptionFP>(() => Financeiro_ContaBLL.del(credito));
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true, filial: filial.Codigo);
            Assert.Throws<ExceptionFP>(() => Financeiro_ContaBLL.del(credito));
        }

        /// <summary>
        /// SaidaUI_Recebimento's confirm (fechamentoVenda) of a 65.00 sale on a new database, 10.00
        /// in cash and 55.00 in a carnê of 3 monthly instalments as btnParcLancar splits it (naming
        /// no plan account): the instalments post under the instalment account (10004) and the
        /// sale's "Etiqueta Carnê" (preparaParaImpressaoCarne) holds them, not the cash paid.
        /// </summary>
        [Fact]
        public void a_sale_in_carne_instalments_posts_them_and_its_booklet_holds_only_them()
        {
            var sessao = FinDados.abrirCaixa(0m);
            Login.get.CaixaMov = sessao;
            var operacao = Tests.BLL.Mv.MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            (operacao.Financeiro, operacao.LayoutCarne__Ide, operacao.LayoutCarne.Report) = (true, Guid.NewGuid(), new byte[] { 1 });
            var venda = Tests.BLL.Mv.MovimentoDados.movimento(operacao, (Tests.BLL.Mv.MovimentoDados.produto("BOLO"), 1m, 65m));
            (venda.Produtos[0].Valor_Final, venda.Cli_For, venda.Caixa) = (65m, FinDados.pessoa("CLIENTE CARNE", Cli_For.TIPO.CLIENTE), sessao.CaixaObj);
            MovimentoBLL.saveTransaction(venda);
            venda.Financeiro.Add(new Movimento_Financeiro { Ide = Guid.NewGuid(), Movimento__Ide = venda.Ide, Tipo = "D", Linha = 1, Total_Linhas = 1, Vencimento = DateTime.Now.Date, Valor = 10m });
            for (int i = 1; i <= 3; i++)
                venda.Financeiro.Add(new Movimento_Financeiro { Ide = Guid.NewGuid(), Movimento__Ide = venda.Ide, Tipo = "P", Tipo_Parcelamento = "T", Linha = i, Total_Linhas = 3,
                    Vencimento = FeriadoBLL.proximoDiaUtil(DateTime.Today.AddMonths(i)), Valor = i == 1 ? 18.34m : 18.33m });
            MovimentoBLL.fechamentoVenda(venda, Movimento_Financeiro.TIPO.DINHEIRO, false, false, true);

            Assert.Equal(new[] { ("1/3", 18.34m, 10004), ("2/3", 18.33m, 10004), ("3/3", 18.33m, 10004) },
                EtiquetaBLL.preparaParaImpressaoCarne(venda).Select(i => (i.Parcela_Descricao, i.Valor, Financeiro_ContaBLL.get(i.Ide, true).Plano_Conta.Codigo)));
            Assert.Equal(10m, Financeiro_Caixa_MovBLL.getSaldo(sessao.Ide).Dinheiro);
        }

        /// <summary>
        /// The PDV's posting (fechamentoVenda) of sales paid in cash under an operation with 5 %
        /// cashback valid 3 months (OperacaoUI): 30.00 + 30.00 of a product "Não gera cashback"
        /// gives the customer 1.50 of credit (plan 10008, valid to today + 3 months), which pays the
        /// next sale (SaidaUIRecebimento) in full; a sale's cashback past its validity is written
        /// off by the daily expiry (ajustarCreditosVencidos).
        /// </summary>
        [Fact]
        public void a_sales_cashback_is_the_customers_credit_until_used_or_expired()
        {
            var sessao = FinDados.abrirCaixa(0m);
            Login.get.CaixaMov = sessao;
            var cliente = FinDados.pessoa("CLIENTE CASHBACK", Cli_For.TIPO.CLIENTE);
            var operacao = Tests.BLL.Mv.MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            (operacao.Financeiro, operacao.Cashback, operacao.ValidadeMesesCashback) = (true, 5m, 3);
            var (bolo, cafe) = (Tests.BLL.Mv.MovimentoDados.produto("BOLO"), Tests.BLL.Mv.MovimentoDados.produto("CAFE"));
            cafe.NaoGeraCashback = true;
            Movimento vender(decimal dinheiro, params (Produto produto, decimal qtde, decimal unitario)[] itens)
            {
                var venda = Tests.BLL.Mv.MovimentoDados.movimento(operacao, itens);
                venda.Produtos.ForEach(i => i.Valor_Final = i.Valor_Total);
                (venda.Cli_For, venda.Caixa) = (cliente, sessao.CaixaObj);
                MovimentoBLL.saveTransaction(venda);
                if (dinheiro > 0)
                {
                    venda.Financeiro.Add(new Movimento_Financeiro { Ide = Guid.NewGuid(), Movimento__Ide = venda.Ide, Tipo = "D", Linha = 1, Total_Linhas = 1, Vencimento = DateTime.Now.Date, Valor = dinheiro });
                    MovimentoBLL.fechamentoVenda(venda, Movimento_Financeiro.TIPO.TROCO, false, false, true);
                }
                return venda;
            }

            var primeira = vender(60m, (bolo, 1m, 30m), (cafe, 1m, 30m));
            var cashback = Assert.Single(Financeiro_ContaBLL.listFinanceiroContabyIdeOrigem(primeira.Ide), i => i.Pagar_Receber == "C");
            Assert.Equal((1.50m, 10008, DateTime.Today.AddMonths(3)), (cashback.Valor, Financeiro_ContaBLL.get(cashback.Ide, true).Plano_Conta.Codigo, cashback.DataCompetencia.Date));
            Assert.Equal(1.50m, Financeiro_ContaBLL.getTotalCreditoServer(cliente));

            var segunda = vender(0m, (cafe, 1m, 1.50m));
            var credito = new FormaPagamento { Ide = Guid.NewGuid(), Descricao = "CREDITO", Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.CREDITO_CLIENTE.toInt() };
            var parcela = new FormaPagamentoParcela { Ide = Guid.NewGuid(), Parcela = 1 };
            Financeiro_ContaBLL.isValidRecebimentoCreditoValor(segunda, 1.50m, false, "", new List<string>(), false);
            FormaPagamentoBLL.fillValorCondicao(new List<FormaPagamento> { credito }, 1.50m);
            var adicionar = FormaPagamentoBLL.createListMovimentoFinanceiroResumoFormaPagamento(segunda, credito, parcela, null);
            Movimento_FinanceiroBLL.addMovimentoFinanceiroToMovimentoAndEfetivar(segunda, adicionar, adicionar, new List<Movimento_Financeiro>(), credito, parcela,
                new FormaPagamento(), new FormaPagamentoParcela(), "", DateTime.Today, 0m, null, null, false);
            MovimentoBLL.EfetivaSaidaPeloOutrosPdv(segunda, Movimento_Financeiro.TIPO.PERDE_DIFERENCA, 0m, false, false);
            Assert.Equal(0m, Financeiro_ContaBLL.getTotalCreditoServer(cliente));

            // Another customer's 1.00, its validity 10 days past when the expiry (on for 20 days) runs.
            cliente = FinDados.pessoa("CLIENTE CASHBACK VENCIDO", Cli_For.TIPO.CLIENTE);
            var vencido = Assert.Single(Financeiro_ContaBLL.listFinanceiroContabyIdeOrigem(vender(20m, (bolo, 1m, 20m)).Ide), i => i.Pagar_Receber == "C");
            vencido.DataCompetencia = DateTime.Today.AddDays(-10);
            new global::DAL.Financeiro_ContaDAL().save(vencido);
            Financeiro_ContaBLL.upLastDataAjusteCredito(DateTime.Now.AddDays(-20));
            Financeiro_ContaBLL.ajustarCreditosVencidos();
            Assert.Equal(0m, Financeiro_ContaBLL.getTotalCreditoServer(cliente));
        }

        /// <summary>
        /// Recebiveis_ManutencaoUI's receipt of a 12.00 receivable of a customer with 20.00 of
        /// credit: with 12.00 of the credit (the credit available it reads), 8.00 is left and the
        /// till takes the 12.00 under Outros; with 20.00 in cash and the change taken as credit
        /// ("Deseja transformar o troco em crédito?" Yes), 28.00, the till keeping the 20.00 and
        /// giving the 8.00 as credit under Outros.
        /// </summary>
        [Theory]
        [InlineData(12, 0, 0, 8, 12)]
        [InlineData(0, 20, 8, 28, -8)]
        public void receivables_received_with_credit_or_change_as_credit_move_the_credit(decimal credito, decimal dinheiro, decimal troco, decimal restante, decimal outros)
        {
            var sessao = FinDados.abrirCaixa(0m);
            var cliente = FinDados.pessoa("CLIENTE QUITA COM CREDITO", Cli_For.TIPO.CLIENTE);
            lancar(cliente, 20m);
            var contas = new List<Financeiro_Conta> { Financeiro_ContaBLL.get(FinDados.receber(cliente, sessao.CaixaObj, 12m, DateTime.Today).Ide, true) };
            var recibo = new Financeiro_Caixa();
            Financeiro_ContaBLL.efetivaRecebimentoRecebiveisTransaction(ref contas, ref recibo, troco > 0, credito, null, DateTime.Now, 0, Financeiro_ContaBLL.getTotalCreditoServer(cliente),
                null, null, null, cliente, new Funcionario(), new PlanoConta1(), sessao.CaixaObj, DateTime.Now, dinheiro, troco, 0, null, new Movimento());
            Assert.Equal(restante, Financeiro_ContaBLL.getTotalCreditoServer(cliente));
            var saldo = Financeiro_Caixa_MovBLL.getSaldo(sessao.Ide);
            Assert.Equal((dinheiro, outros), (saldo.Dinheiro, saldo.Outros));
        }

        /// <summary>
        /// The carnê rápido's "Cartão" (F7, efetivaRapidoCartao) on a receivable of 50.00, with the
        /// card line as the window builds it and its card administrator (30 days, 3 % for one
        /// instalment): a card receivable of 50.00 of that administrator, due in 30 days (a
        /// business day), net 48.50 (it was 50.00: the administrator came without its fee ranges);
        /// the till's card column 50.00, the customer's credit untouched (it was an 'L' of -50.00,
        /// booked under Outros, with no card receivable).
        /// </summary>
        [Fact]
        public void an_instalment_received_by_card_at_the_carne_rapido_is_a_card_receivable_with_its_fee()
        {
            var sessao = FinDados.abrirCaixa(0m);
            var cliente = FinDados.pessoa("CLIENTE CARNE CARTAO", Cli_For.TIPO.CLIENTE);
            var adm = new AdministradoraCartao { Ide = Guid.NewGuid(), Codigo = Livre.codigo("AdministradoraCartao", 1000, 8999), Nome = "ADM CARNE", Tipo = "C", Dias = 30 };
            AdministradoraCartaoBLL.save(adm);
            AdministradoraCartaoParcelaBLL.save(new AdministradoraCartaoParcela { AdministradoraCartao__Ide = adm.Ide, ParcelaRange = new global::Util.Collections.IntRangeVr { StartInt = 1, EndInt = 1 }, Taxa = 3m });
            var contas = new List<Financeiro_Conta> { Financeiro_ContaBLL.get(FinDados.receber(cliente, sessao.CaixaObj, 50m, DateTime.Today).Ide, true) };
            var cartao = new Movimento_Financeiro { Filial = Login.get.Filial.Codigo, Linha = 1, Total_Linhas = 1, Vencimento = DateTime.Now.Date, Valor = 50m,
                Tipo = Financeiro_Conta.TIPO.Credito.toStringDescription(), AdministradoraCartao = AdministradoraCartaoBLL.get(adm.Codigo), Cartao_Qtde = 1 };
            var recibo = new Financeiro_Caixa();
            Financeiro_ContaBLL.efetivaRecebimentoRecebiveisTransaction(ref contas, ref recibo, false, 0, new ContaBancaria(), default, 0, 0, new List<Movimento_Financeiro>(),
                new List<Movimento_Financeiro> { cartao }, new List<Movimento_Financeiro>(), cliente, new Funcionario(), new PlanoConta1(), sessao.CaixaObj, DateTime.Now, 0, 0, 0, new Movimento_Financeiro(), new Movimento());

            // Recebiveis_View's search of the customer's open card receivables by due date.
            var receber = Assert.Single(Financeiro_ContaBLL.listRecebiveisByTipo(1, new global::Util.Collections.DateRangeVr(DateTime.Today, DateTime.Today.AddDays(40)), new List<string> { "T" }, cliente.Ide,
                Login.get.Filial.Codigo, new List<string> { "A" }, listIntSituacaoSpc: new List<int>(), tipoConta: new List<string> { "Fixa", "Variável" }));
            Assert.Equal(("T", 50m, 48.50m, adm.Ide, FeriadoBLL.proximoDiaUtil(DateTime.Today.AddDays(30))), (receber.Tipo, receber.Valor, receber.ValorLiquido, receber.AdministradoraCartao.Ide, receber.Vencimento));
            Assert.Equal((0m, 50m), (Financeiro_ContaBLL.getTotalCreditoServer(cliente), Financeiro_Caixa_MovBLL.getSaldo(sessao.Ide).Cartao));
        }

        /// <summary>
        /// EntradaUI_Pagamento's confirm of a 10.00 purchase paid with 10.00 of the supplier's
        /// credit of 20.00 ("Usar crédito"): 10.00 is left.
        /// </summary>
        [Fact]
        public void a_purchase_paid_with_the_suppliers_credit_lowers_it()
        {
            var sessao = FinDados.abrirCaixa(0m);
            var fornecedor = FinDados.pessoa("FORNECEDOR CREDITO", Cli_For.TIPO.FORNECEDOR);
            lancar(fornecedor, 20m);
            var compra = Tests.BLL.Mv.MovimentoDados.operacao("COMPRA", "E", Operacao.TIPO.COMPRA);
            compra.Financeiro = true;
            var entrada = Tests.BLL.Mv.MovimentoDados.movimento(compra, (Tests.BLL.Mv.MovimentoDados.produto("CAFE"), 1m, 10m));
            entrada.Produtos[0].Valor_Final = 10m;
            entrada.Cli_For = fornecedor;
            MovimentoBLL.saveTransaction(entrada, validarEstoque: false);
            var usar = Movimento_Financeiro.TIPO.CREDITO.toStringDescription();
            entrada.Financeiro.Add(new Movimento_Financeiro { Movimento__Ide = entrada.Ide, Tipo = usar, Tipo_Recebimento = usar, Situacao = "A", Linha = 1, Total_Linhas = 1,
                Vencimento = DateTime.Now.Date, Valor = 10m, Finalidade = Movimento_Financeiro.FINALIDADE.PEDIDO.toInt() });
            entrada.Caixa = sessao.CaixaObj;
            entrada.Caixa_MovIde = sessao.Ide;
            MovimentoBLL.efetivarEntrada(entrada, false, false, global::BLL.Configs.Entrada_ConfigBLL.get(), "");
            Assert.Equal(10m, Financeiro_ContaBLL.getTotalCreditoServer(fornecedor));
        }

        /// <summary>
        /// SaidaUI_Recebimento's confirm on two sales of 25.00 paid with 30.00 in cash: the change
        /// line is made, then the cashier's choice goes to the closing; credit gives the customer
        /// 5.00, cash (after that posting) gives 5.00 back from the register.
        /// </summary>
        [Fact]
        public void change_chosen_as_credit_is_a_credit_and_cash_stays_cash()
        {
            var sessao = FinDados.abrirCaixa(0m);
            Login.get.CaixaMov = sessao;
            var cliente = FinDados.pessoa("CLIENTE TROCO", Cli_For.TIPO.CLIENTE);
            var operacao = Tests.BLL.Mv.MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            operacao.Financeiro = true;
            foreach (var tipoTroco in new[] { Movimento_Financeiro.TIPO.GERAR_CREDITO, Movimento_Financeiro.TIPO.TROCO })
            {
                var venda = Tests.BLL.Mv.MovimentoDados.movimento(operacao, (Tests.BLL.Mv.MovimentoDados.produto("BOLO"), 1m, 25m));
                venda.Produtos[0].Valor_Final = 25m;
                venda.Cli_For = cliente;
                venda.Caixa = sessao.CaixaObj;
                MovimentoBLL.saveTransaction(venda);
                venda.Financeiro.Add(new Movimento_Financeiro { Ide = Guid.NewGuid(), Movimento__Ide = venda.Ide, Tipo = "D", Linha = 1, Total_Linhas = 1, Vencimento = DateTime.Now.Date, Valor = 30m,
                    Forma_Pagamento = new FormaPagamento { Ide = Guid.NewGuid(), Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.DINHEIRO.toInt() } });
                MovimentoBLL.createTroco(venda, venda.getTrocoValor(), true);
                MovimentoBLL.isValidTrocoMaiorQueDinheiro(venda, tipoTroco, 5m, 0m, null, false);
                MovimentoBLL.fechamentoVenda(venda, tipoTroco, false, false, true);
                Assert.Equal(5m, Financeiro_ContaBLL.getTotalCreditoServer(cliente));
            }
            Assert.Equal(55m, Financeiro_Caixa_MovBLL.getSaldo(sessao.Ide).Dinheiro);
        }

        /// <summary>
        /// An order of 40.00 paid 50.00 in cash with its change saved as credit (efetuaPagamento
        /// with GERAR_CREDITO), posted by the delivery monitor's "efetivar"
        /// (efetivaPedidoTransaction): the change stays credit and the till keeps the 50.00.
        /// </summary>
        [Fact]
        public void the_delivery_monitor_posts_an_orders_change_as_its_payment_saved_it()
        {
            var sessao = FinDados.abrirCaixa(100m);
            Login.get.CaixaMov = sessao;
            new global::DAL.FilialDAL().save(Login.get.Filial);
            new global::DAL.FuncionarioDAL().save(Login.get.User);
            var cliente = FinDados.pessoa("CLIENTE PEDIDO", Cli_For.TIPO.CLIENTE);
            var operacao = Tests.BLL.Mv.MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            operacao.Financeiro = true;
            new global::DAL.OperacaoDAL().save(operacao);
            var pedido = Tests.BLL.Mv.MovimentoDados.movimento(operacao, (Tests.BLL.Mv.MovimentoDados.produto("PIZZA"), 1m, 40m));
            pedido.Produtos[0].Valor_Final = 40m;
            pedido.Cli_For = cliente;
            MovimentoBLL.saveTransaction(pedido);
            var dinheiro = new FormaPagamento { Ide = Guid.NewGuid(), Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.DINHEIRO.toInt() };
            MovimentoBLL.efetuaPagamento(pedido, Movimento_Financeiro.TIPO.GERAR_CREDITO, false, false, false, dinheiro, 50m, true, 10m);

            MovimentoBLL.efetivaPedidoTransaction(new System.Collections.Generic.List<Movimento> { pedido }, false);

            Assert.Equal(10m, Financeiro_ContaBLL.getTotalCreditoServer(cliente));
            Assert.Equal(150m, Financeiro_Caixa_MovBLL.getSaldo(sessao.Ide).Dinheiro);
        }
    }
}
