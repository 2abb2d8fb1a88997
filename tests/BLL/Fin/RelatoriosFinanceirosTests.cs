/*
 * Checks the Financeiro reports end to end. Each test opens a register session through FinDados,
 * creates its own customers, suppliers and accounts, and moves them through the BLL's receipt,
 * payment and reversal transactions. It then builds the parameter object a report window would
 * build and asserts the rows or totals the report BLL returns. All tests share the database and
 * the logged-in branch (Login.get), and the xUnit collection keeps them from running in parallel
 * with other classes in "ArqID.txt". Many filters narrow rows to the customer, supplier, city or
 * group a test created. The static parcelamentos list and the pagar helper serve several tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL.Reports.FinanceiroRelatorioBLL.AnaliseFinanceiraRelatorioBLL;
using Entity.Parameter.RelatorioParameter.Financeiro.GraficoRelatorioParameter;
using BLL;
using BLL.Reports;
using BLL.Reports.FinanceiroRelatorioBLL.RecebivelRelatorioBLL;
using Entity;
using DAL;
using Entity.Parameters.Reports.Financeiro;
using Entity.Parameter.RelatorioParameter.Financeiro.RecebivelPagoRelatorioParameter;
using Entity.Enumerators.FinanceiroContaEnumerators;
using Util.Collections;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Fin
{
    /// <summary>
    /// The Financeiro reports as their windows ask for them, over accounts received (and
    /// reversed) through the receiving window's BLL call.
    /// </summary>
    [Collection("ArqID.txt")]
    public class RelatoriosFinanceirosTests
    {
        /// <summary>The receivables windows' installment kinds, all checked as they open.</summary>
        static readonly List<string> parcelamentos = EnumExtends<TipoContaEnumerator>.getRangeItemComboBoxByCharEnum(skipZero: true).Select(i => i.Value).ToList();

        /// <summary>
        /// A receivable saved with a second seller (Recebiveis_LancUI) is read back (Financeiro_ContaBLL.get,
        /// as the window opens it) with the second seller's code and name.
        /// </summary>
        [Fact]
        public void a_receivable_is_read_back_with_its_second_seller()
        {
            // The session opens with a zero balance, and its CaixaObj is the register every
            // receivable in this test is tied to.
            var sessao = FinDados.abrirCaixa(0);
            var vendedor2 = new Funcionario { Ide = Guid.NewGuid(), Codigo = FinDados.codigo(), Nome = "VENDEDOR DOIS" };
            new FuncionarioDAL().save(vendedor2);
            var conta = FinDados.receber(FinDados.pessoa("CLIENTE V2", Cli_For.TIPO.CLIENTE), sessao.CaixaObj, 50m, DateTime.Today);
            // Only the second seller's key is set, not a Funcionario object, so the stored account
            // carries just the foreign key.
            conta.Vendedor2__Ide = vendedor2.Ide;
            new Financeiro_ContaDAL().save(conta);

            // The read must resolve Vendedor2__Ide into a full Funcionario; the assertion on
            // Codigo and Nome shows the seller is loaded by that key rather than left as the empty
            // object the save had.
            var lida = Financeiro_ContaBLL.get(conta.Ide);
            Assert.Equal((vendedor2.Codigo, "VENDEDOR DOIS"), (lida.Vendedor2.Codigo, lida.Vendedor2.Nome));
        }

        /// <summary>
        /// A receivable of 50.00 of Ana (5 %) with Bia as second seller (1.5 % as second seller),
        /// received in cash: "Comissões por recebíveis efetivados" (callComissoesRecebiveisEfetivado,
        /// no seller chosen) gives Ana 2.50 and Bia 0.75; Bia chosen, her 0.75 as second seller
        /// alone; Ana chosen, her 2.50 alone.
        /// </summary>
        [Fact]
        public void the_settled_receivables_commissions_count_the_second_seller_at_his_rate()
        {
            var sessao = FinDados.abrirCaixa(0m);
            var cliente = FinDados.pessoa("CLIENTE COMISSAO", Cli_For.TIPO.CLIENTE);
            // Ana has only a seller rate and Bia only a second-seller rate, so each expected
            // commission can come from one rate alone: 50 x 5% = 2.50 and 50 x 1.5% = 0.75.
            var ana = new Funcionario { Ide = Guid.NewGuid(), Codigo = FinDados.codigo(), Nome = "VENDEDORA ANA", ComissaoVenda = 5m };
            var bia = new Funcionario { Ide = Guid.NewGuid(), Codigo = FinDados.codigo(), Nome = "VENDEDORA BIA", ComissaoVendaVendedor2 = 1.5m };
            new FuncionarioDAL().save(ana);
            new FuncionarioDAL().save(bia);
            // The receivable is created first and then saved again with both sellers attached, so
            // the account the receipt settles already carries them.
            var conta = FinDados.receber(cliente, sessao.CaixaObj, 50m, DateTime.Today);
            (conta.Vendedor, conta.Vendedor2__Ide) = (ana, bia.Ide);
            new Financeiro_ContaDAL().save(conta);
            // The fourth argument is deducted in the register balance, as the cash-flow test's 100
            // given with 30 back for a 70 account shows. Here it is zero, so the full 50 settles
            // the account.
            FinDados.receberEmDinheiro(sessao.CaixaObj, cliente, 50m, 0m, conta);

            // An empty Funcionario is what the window passes when no seller is chosen. QUITADA
            // restricts the report to settled accounts received today.
            var parametro = new RelAnaliseFinanceiraComissoesEfetivadosParameter(0, Login.get.Filial, new DateRangeVr(DateTime.Today, DateTime.Today))
            {
                Vendedor = new Funcionario(), Situacao = Financeiro_Conta.SITUACAO.QUITADA.toStringDescription()
            };
            // One settled account yields two rows, one per seller, and both carry the account's
            // full 50 as Recebido. The expected order is Ana, then Bia.
            Assert.Equal(new[] { ("VENDEDORA ANA", 50m, 2.50m), ("VENDEDORA BIA", 50m, 0.75m) },
                RelFluxoCaixaBLL.listComissoesEfetivados(parametro).Select(i => (i.Vendedor, i.Recebido, i.Comissao)));
            // With Bia chosen, her row still comes from her second-seller rate, so the filter
            // matches a seller in either role.
            parametro.Vendedor = bia;
            Assert.Equal(new[] { ("VENDEDORA BIA", 0.75m) }, RelFluxoCaixaBLL.listComissoesEfetivados(parametro).Select(i => (i.Vendedor, i.Comissao)));
            parametro.Vendedor = ana;
            Assert.Equal(new[] { ("VENDEDORA ANA", 2.50m) }, RelFluxoCaixaBLL.listComissoesEfetivados(parametro).Select(i => (i.Vendedor, i.Comissao)));
        }

        /// <summary>
        /// "Análise financeira"'s cash-flow kinds with a cost centre chosen
        /// (callFluxoCaixa*: CentroCusto = selCentroCusto) list its accounts only: LOJA's 200.00
        /// received, not ADMIN's 100.00; ADMIN's 80.00 open, not LOJA's 30.00.
        /// </summary>
        [Fact]
        public void the_cash_flow_with_a_cost_centre_chosen_lists_only_its_accounts()
        {
            var sessao = FinDados.abrirCaixa(0m);
            var cliente = FinDados.pessoa("CLIENTE CENTRO", Cli_For.TIPO.CLIENTE);
            // Each centre gets a fresh code from FinDados.codigo() and is saved before any account
            // refers to it.
            CentroCusto centro(string nome) { var c = new CentroCusto { Ide = Guid.NewGuid(), Codigo = FinDados.codigo(), Nome = nome }; CentroCustoBLL.save(c); return c; }
            CentroCusto loja = centro("LOJA"), admin = centro("ADMIN");
            // The account is created, then re-saved through the DAL with its cost centre, so the
            // centre is stored before the receipt or the report reads it.
            Financeiro_Conta conta(decimal valor, CentroCusto c) { var r = FinDados.receber(cliente, sessao.CaixaObj, valor, DateTime.Today); r.Centro_Custo = c; new Financeiro_ContaDAL().save(r); return r; }
            // One cash receipt of 300 with no change settles both the 200 LOJA account and the 100
            // ADMIN account together.
            FinDados.receberEmDinheiro(sessao.CaixaObj, cliente, 300m, 0m, conta(200m, loja), conta(100m, admin));
            // These two accounts are never received, so they stay open for the open-accounts kind
            // below.
            conta(30m, loja);
            conta(80m, admin);

            var hoje = new DateRangeVr(DateTime.Today, DateTime.Today);
            // An empty Cli_For and PlanoConta1 stand for no customer and no chart-of-accounts
            // filter, so the cost centre is the only narrowing besides branch, date and situation.
            var efetivado = new RelAnaliseFinanceiraCaixaEfetivadoDetalhadoParameter(0, Login.get.Filial, hoje)
            {
                Situacao = Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(), CentroCusto = loja, CliFor = new Cli_For(), PlanoConta = new PlanoConta1()
            };
            // ADMIN's 100 came in through the same receipt yet is left out: the centre filter
            // works per account, not per receipt.
            Assert.Equal(new[] { 200m }, RelFluxoCaixaBLL.listEfetivado(efetivado).Select(i => i.Valor_Quitado));
            var aberto = new RelAnaliseFinanceiraCaixaAbertoDetalhadoParameter(0, Login.get.Filial, hoje)
            {
                Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), CentroCusto = admin, CliFor = new Cli_For(), PlanoConta = new PlanoConta1()
            };
            // Only ADMIN's open 80 appears. LOJA's 30 is also open and due today, so this shows
            // the centre applies to the open kind too.
            Assert.Equal(new[] { 80m }, RelFluxoCaixaBLL.listAberto(aberto).Select(i => i.Valor));
        }

        /// <summary>
        /// Receipt a settles 60 exactly. Receipt b settles 70 from 100 given with 30 back, so the
        /// register holds 60 + 70 = 130. Reversing b must then drop it from the settled cash flow.
        /// </summary>
        [Fact]
        public void the_settled_cash_flow_leaves_out_a_reversed_receipt()
        {
            var sessao = FinDados.abrirCaixa(0m);
            var cliente = FinDados.pessoa("CLIENTE FLUXO", Cli_For.TIPO.CLIENTE);
            var a = FinDados.receber(cliente, sessao.CaixaObj, 60m, DateTime.Today);
            var b = FinDados.receber(cliente, sessao.CaixaObj, 70m, DateTime.Today);
            FinDados.receberEmDinheiro(sessao.CaixaObj, cliente, 60m, 0m, a);
            FinDados.receberEmDinheiro(sessao.CaixaObj, cliente, 100m, 30m, b);
            // This balance check, taken before the reversal, confirms that the change was deducted
            // and both receipts were booked.
            Assert.Equal(130m, Financeiro_Caixa_MovBLL.getSaldo(sessao.Ide).Dinheiro);
            // The account passed in is read again with get(…, true) after its receipt, not the
            // instance receber returned before it.
            Financeiro_ContaBLL.estornarFinanceiroContaTransaction(Financeiro_ContaBLL.get(b.Ide, true));

            // RelAnaliseFinanceiraUI.callFluxoCaixaEfetivadoDetalhado
            var parametro = new RelAnaliseFinanceiraCaixaEfetivadoDetalhadoParameter(0, Login.get.Filial, new DateRangeVr(DateTime.Today, DateTime.Today))
            {
                Situacao = Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(), CliFor = cliente, PlanoConta = new PlanoConta1()
            };
            // The filter is by this test's customer, so only a and b can appear; after b's
            // reversal the sum is a's 60 alone.
            Assert.Equal(60m, RelFluxoCaixaBLL.listEfetivado(parametro).Sum(i => i.Valor_Quitado));
        }

        [Fact]
        public void the_monthly_balance_chart_sums_what_was_received_and_paid_in_the_month()
        {
            // The session opens with 500 in the register, and the payable below is paid from this
            // same register.
            var sessao = FinDados.abrirCaixa(500m);
            var cliente = FinDados.pessoa("CLIENTE GRAFICO", Cli_For.TIPO.CLIENTE);
            var recebivel = FinDados.receber(cliente, sessao.CaixaObj, 60m, DateTime.Today);
            FinDados.receberEmDinheiro(sessao.CaixaObj, cliente, 60m, 0m, recebivel);
            var fornecedor = FinDados.pessoa("FORNECEDOR GRAFICO", Cli_For.TIPO.FORNECEDOR);
            var conta = new Financeiro_Conta
            {
                Ide = Guid.NewGuid(), Filial = Login.get.Filial, Pagar_Receber = Financeiro_Conta.PAGAR_RECEBER.PAGAR.toStringDescription(),
                Tipo = Financeiro_Conta.TIPO.CORRENTE.toStringDescription(), Tipo_Conta = Financeiro_Conta.TIPO_CONTA.MANUAL.toStringDescription(),
                Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), Cliente = fornecedor, Plano_Conta = new PlanoConta1 { Codigo = 1 }, Vendedor = Login.get.copyUser,
                Descricao = "LUZ", Emissao = DateTime.Now, Vencimento = DateTime.Today, Valor = 100m, ValorLiquido = 100m, Valor_Final = 100m
            };
            // The payable is saved first, and the payment call then takes the account re-read from
            // the database.
            Financeiro_ContaBLL.saveTransactionContaPagar(new List<Financeiro_Conta> { conta });
            Financeiro_ContaBLL.efetivaPagamentoContaPagarTransaction(new List<Financeiro_Conta> { Financeiro_ContaBLL.get(conta.Ide, true) }, new ContaBancaria(), 0, DateTime.Now,
                new List<Financeiro_Conta>(), new List<Movimento_Financeiro>(), fornecedor, Login.get.copyUser, new PlanoConta1 { Codigo = 1 }, sessao.CaixaObj, DateTime.Now, 100m, 0, 100m, 0, 0, 0);

            // GraficoFinanceiroUI.callGraficoBalancoMensal: the year up to this month.
            var mes = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // The range runs from the first day eleven months before the current month to the last
            // day of the current month: mes.AddMonths(1).AddDays(-1) is the day before the next
            // month's first. That makes twelve whole months ending with this one.
            var linhas = GraficoBalancoMensalRelatorioBLL.listMensal(new GraficoBalancoMensalRelatorioParameter(Login.get.Filial, new DateRangeVr(mes.AddMonths(-11), mes.AddMonths(1).AddDays(-1))));
            // Each row is one kind per month: "P" holds the 100 paid and "R" the 60 received.
            // Quitacao holds the month's first day, not the payment day. The exact sequence is
            // asserted, so P must come before R.
            Assert.Equal(new[] { ("P", mes, 100m), ("R", mes, 60m) }, linhas.Select(i => (i.Nome, i.Quitacao, i.Valor)));
        }

        [Fact]
        public void the_payables_report_takes_the_delivery_status_the_window_sets()
        {
            FinDados.abrirCaixa(0m);
            var fornecedor = FinDados.pessoa("FORNECEDOR ENTREGA", Cli_For.TIPO.FORNECEDOR);
            // One payable is built per delivery flag: the delivered one is worth 70 and the
            // undelivered one 30, so the value shows which one the report kept.
            var contas = new[] { true, false }.Select(entregue => new Financeiro_Conta
            {
                Ide = Guid.NewGuid(), Filial = Login.get.Filial, Pagar_Receber = Financeiro_Conta.PAGAR_RECEBER.PAGAR.toStringDescription(),
                Tipo = Financeiro_Conta.TIPO.CORRENTE.toStringDescription(), Tipo_Conta = Financeiro_Conta.TIPO_CONTA.MANUAL.toStringDescription(),
                Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), Cliente = fornecedor, Plano_Conta = new PlanoConta1 { Codigo = 1 }, Vendedor = Login.get.copyUser,
                Descricao = "MERCADORIA", Emissao = DateTime.Now, Vencimento = DateTime.Today, Valor = entregue ? 70m : 30m, ValorLiquido = entregue ? 70m : 30m, Valor_Final = entregue ? 70m : 30m, ConfirmacaoEntregue = entregue
            }).ToList();
            // Both payables are saved in one call and left open and due today.
            Financeiro_ContaBLL.saveTransactionContaPagar(contas);

            // ContaPagarRelUI.callPrintPorVencimento with "Não entregue".
            var parametro = new RelContaPagarPorVencimentoParameter(Login.get.Filial, new DateRangeVr(DateTime.Today, DateTime.Today), fornecedor, new PlanoConta1(), new CentroCusto())
            {
                TipoFiltroData = RelContaParameter.FILTRO_DATA.DTVENCIMENTO, Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(),
                SituacaoEntrega = RelContaParameter.EntregueNaoEntregue.NaoEntregue
            };
            // With NaoEntregue, only the 30 payable with ConfirmacaoEntregue false remains.
            Assert.Equal(30m, Assert.Single(RelContasPagarBLL.listContaRelatorio(parametro)).Valor);
        }

        [Fact]
        public void the_credit_statement_and_balance_list_the_customer_credits_and_not_its_receivables()
        {
            FinDados.abrirCaixa(0m);
            var cliente = FinDados.pessoa("CLIENTE EXTRATO", Cli_For.TIPO.CLIENTE);
            // Two credit entries of 40 and 25.50 are saved already settled, with Quitacao and
            // Valor_Quitado filled, through the generic saveTransaction rather than the payable or
            // receivable paths.
            foreach (var valor in new[] { 40m, 25.50m })
                Financeiro_ContaBLL.saveTransaction(new Financeiro_Conta
                {
                    Filial = Login.get.Filial, Cliente = cliente, Plano_Conta = new PlanoConta1 { Codigo = 10001 }, Descricao = "CREDITO",
                    Pagar_Receber = "C", Tipo = "L", Tipo_Conta = "O", Situacao = "Q", Emissao = DateTime.Today, Vencimento = DateTime.Today,
                    Vencimento_Original = DateTime.Today, Quitacao = DateTime.Today, Quitacao_Original = DateTime.Today, Valor = valor, Valor_Final = valor, Valor_Quitado = valor
                });
            // A 300 receivable for the same customer lets the test check that the credit reports
            // leave ordinary receivables out.
            FinDados.receber(cliente, new Caixa { Codigo = 1 }, 300m, DateTime.Today);

            // CreditoRelUI.callExtrato and callSaldo.
            var extrato = RelCreditosBLL.list(new RelCreditoExtratoParameter(Login.get.copyFilial, cliente) { Data = new DateRangeVr(DateTime.Today, DateTime.Today) });
            // The values are sorted before comparing, so the statement's own row order is not
            // asserted here.
            Assert.Equal(new[] { 25.50m, 40m }, extrato.Select(i => i.Valor).OrderBy(i => i));
            // The last statement row carries the running balance after both credits: 40 + 25.50 =
            // 65.50.
            Assert.Equal(65.50m, extrato.Last().Saldo_Final);
            // The balance report gives one row per customer holding the same 65.50.
            var saldo = RelCreditosBLL.listSaldos(new RelCreditoSaldoAtualParameter(Login.get.copyFilial, cliente) { Ordem = RelCreditoParameter.ORDEM.NOME });
            Assert.Equal(65.50m, Assert.Single(saldo).Saldo_Final);
        }

        /// <summary>
        /// Two payables are paid from the register and the 100 one is then reversed. With no
        /// situation chosen, the paid-by-settlement report still lists only the 70.
        /// </summary>
        [Fact]
        public void the_paid_payables_report_leaves_out_a_reversed_payment()
        {
            var sessao = FinDados.abrirCaixa(500m);
            var fornecedor = FinDados.pessoa("FORNECEDOR PAGAS", Cli_For.TIPO.FORNECEDOR);
            // The local helper saves an open payable due today and pays its full value at once
            // from the session's register.
            Financeiro_Conta pagar(decimal valor)
            {
                var conta = new Financeiro_Conta
                {
                    Ide = Guid.NewGuid(), Filial = Login.get.Filial, Pagar_Receber = Financeiro_Conta.PAGAR_RECEBER.PAGAR.toStringDescription(),
                    Tipo = Financeiro_Conta.TIPO.CORRENTE.toStringDescription(), Tipo_Conta = Financeiro_Conta.TIPO_CONTA.MANUAL.toStringDescription(),
                    Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), Cliente = fornecedor, Plano_Conta = new PlanoConta1 { Codigo = 1 }, Vendedor = Login.get.copyUser,
                    Descricao = "FRETE", Emissao = DateTime.Now, Vencimento = DateTime.Today, Valor = valor, ValorLiquido = valor, Valor_Final = valor
                };
                Financeiro_ContaBLL.saveTransactionContaPagar(new List<Financeiro_Conta> { conta });
                Financeiro_ContaBLL.efetivaPagamentoContaPagarTransaction(new List<Financeiro_Conta> { Financeiro_ContaBLL.get(conta.Ide, true) }, new ContaBancaria(), 0, DateTime.Now,
                    new List<Financeiro_Conta>(), new List<Movimento_Financeiro>(), fornecedor, Login.get.copyUser, new PlanoConta1 { Codigo = 1 }, sessao.CaixaObj, DateTime.Now, valor, 0, valor, 0, 0, 0);
                return conta;
            }
            pagar(70m);
            var estornada = pagar(100m);
            // The reversal takes the account re-read from the database after its payment.
            Financeiro_ContaBLL.estornarFinanceiroContaTransaction(Financeiro_ContaBLL.get(estornada.Ide, true));

            // ContaPagasRelUI.callPrintPorQuitacao: no situation.
            var parametro = new RelContaPagaQuitacaoParameter(Login.get.Filial, new DateRangeVr(DateTime.Today, DateTime.Today), fornecedor, new PlanoConta1(), new CentroCusto())
            {
                Situacao = Financeiro_Conta.SITUACAO.Nenhum.toStringDescription()
            };
            // Valor_Quitado is checked, not Valor, because the report lists payments.
            Assert.Equal(70m, Assert.Single(RelContasPagarBLL.listContaRelatorio(parametro)).Valor_Quitado);
        }

        /// <summary>A payable of the supplier due today (ContaPagarUI), paid today from the register when a session is given.</summary>
        static Financeiro_Conta pagar(Cli_For fornecedor, string descricao, decimal valor, DateTime competencia, Financeiro_Caixa_Mov sessao = null)
        {
            // The payable is open, due today, and carries the given competence date, which can
            // differ from both its due date and its payment date.
            var conta = new Financeiro_Conta
            {
                Ide = Guid.NewGuid(), Filial = Login.get.Filial, Pagar_Receber = Financeiro_Conta.PAGAR_RECEBER.PAGAR.toStringDescription(),
                Tipo = Financeiro_Conta.TIPO.CORRENTE.toStringDescription(), Tipo_Conta = Financeiro_Conta.TIPO_CONTA.MANUAL.toStringDescription(),
                Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), Cliente = fornecedor, Plano_Conta = new PlanoConta1 { Codigo = 1 }, Vendedor = Login.get.copyUser,
                Descricao = descricao, Emissao = DateTime.Now, Vencimento = DateTime.Today, DataCompetencia = competencia, Valor = valor, ValorLiquido = valor, Valor_Final = valor
            };
            Financeiro_ContaBLL.saveTransactionContaPagar(new List<Financeiro_Conta> { conta });
            // Without a session the payable stays open. With one it is paid in full from that
            // session's register on the current day.
            if (sessao != null)
                Financeiro_ContaBLL.efetivaPagamentoContaPagarTransaction(new List<Financeiro_Conta> { Financeiro_ContaBLL.get(conta.Ide, true) }, new ContaBancaria(), 0, DateTime.Now,
                    new List<Financeiro_Conta>(), new List<Movimento_Financeiro>(), fornecedor, Login.get.copyUser, new PlanoConta1 { Codigo = 1 }, sessao.CaixaObj, DateTime.Now, valor, 0, valor, 0, 0, 0);
            return conta;
        }

        /// <summary>
        /// ContaPagasRelUI "Por Data de Competência" (DATA_RENEGOCIADO, the dates from the editors' text)
        /// over LUZ, of competence four days ago, paid today: listed on its competence day, not today.
        /// </summary>
        [Fact]
        public void the_paid_payables_by_competence_filter_by_the_competence_day()
        {
            // The register opens with 100, from which the 40 payable is paid.
            var sessao = FinDados.abrirCaixa(100m);
            var fornecedor = FinDados.pessoa("FORNECEDOR LUZ", Cli_For.TIPO.FORNECEDOR);
            pagar(fornecedor, "LUZ", 40m, DateTime.Today.AddDays(-4), sessao);
            // The local function lists paid payables for one competence day, with no situation
            // filter and the date filter set to DATA_RENEGOCIADO.
            List<Financeiro_Conta> competencia(DateTime dia) => RelContasPagarBLL.listContaRelatorio(new RelContaPagaDataCompetenciaParameter(Login.get.Filial,
                new DateRangeVr(dia.ToShortDateString().toDateTime(), dia.ToShortDateString().toDateTime()), fornecedor, new PlanoConta1(), new CentroCusto())
                { TipoFiltroData = RelContaParameter.FILTRO_DATA.DATA_RENEGOCIADO, Situacao = Financeiro_Conta.SITUACAO.Nenhum.toStringDescription() });
            // The payment was made today, but the account appears only on its competence day, four
            // days ago.
            Assert.Equal("LUZ", Assert.Single(competencia(DateTime.Today.AddDays(-4))).Descricao);
            Assert.Empty(competencia(DateTime.Today));
        }

        /// <summary>
        /// ContaPagarRelUI "Fornecedor" (open ones by due date) with a group chosen: AGUA and ALUGUEL of
        /// the group's supplier, not FRETE B of a supplier outside it.
        /// </summary>
        [Fact]
        public void the_payables_by_supplier_keep_the_suppliers_of_the_group_chosen()
        {
            // No session is kept, because none of these payables is paid.
            FinDados.abrirCaixa(0m);
            var doGrupo = FinDados.pessoa("FORNECEDOR GRUPO", Cli_For.TIPO.FORNECEDOR);
            var grupo = new Grupo_Mala_Direta { Codigo = Grupo_Mala_DiretaBLL.nextCodigo(), Nome = "GRUPO FORNECEDORES" };
            Grupo_Mala_DiretaBLL.saveTransaction(grupo);
            // The supplier joins the group through a link row carrying both its key and its code.
            Cli_For_Grupo_Mala_DiretaBLL.save(new Cli_For_Grupo_Mala_Direta { Cli_For__Ide = doGrupo.Ide, Cli_For = doGrupo.Codigo, Grupo_Mala_DiretaObj = grupo });
            pagar(doGrupo, "AGUA", 25m, DateTime.Today);
            pagar(doGrupo, "ALUGUEL", 70m, DateTime.Today);
            // The supplier outside the group is created inline, and its FRETE B is due the same
            // day, so only the group filter can exclude it.
            pagar(FinDados.pessoa("FORNECEDOR FORA", Cli_For.TIPO.FORNECEDOR), "FRETE B", 33m, DateTime.Today);

            // An empty Cli_For means no single supplier is chosen, so the group alone narrows the
            // suppliers.
            var parametro = new RelContaPagarPorFornecedorParameter(Login.get.Filial, new DateRangeVr(DateTime.Today, DateTime.Today), new Cli_For(), new PlanoConta1(), new CentroCusto())
            {
                TipoFiltroData = RelContaParameter.FILTRO_DATA.DTVENCIMENTO, Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), GrupoCliente = grupo
            };
            // The descriptions are sorted first, so the report's row order is not part of the
            // check.
            Assert.Equal(new[] { "AGUA", "ALUGUEL" }, RelContasPagarBLL.listContaRelatorio(parametro).Select(i => i.Descricao).OrderBy(i => i));
        }

        /// <summary>
        /// Four open accounts due today differ by card kind, administrator, brand, city and
        /// installment kind. Each call below changes one filter and expects the values that filter
        /// alone keeps.
        /// </summary>
        [Fact]
        public void the_receivables_report_takes_the_card_city_and_installment_filters_the_window_sets()
        {
            var sessao = FinDados.abrirCaixa(0m);
            // The third argument to FinDados.pessoa is the customer's city, which the city filter
            // matches by name.
            var joinville = FinDados.pessoa("CLIENTE JOINVILLE", Cli_For.TIPO.CLIENTE, "JOINVILLE");
            var blumenau = FinDados.pessoa("CLIENTE BLUMENAU", Cli_For.TIPO.CLIENTE, "BLUMENAU");
            // Each administrator gets its own brand, so filtering by brand and filtering by
            // administrator single out the same card account.
            AdministradoraCartao administradora(string tipo)
            {
                var bandeira = new BandeiraCartao { Ide = Guid.NewGuid(), Codigo = FinDados.codigo(), Nome = "BANDEIRA " + tipo };
                new BandeiraCartaoDAL().save(bandeira);
                var a = new AdministradoraCartao { Ide = Guid.NewGuid(), Codigo = FinDados.codigo(), Nome = "ADM " + tipo, Tipo = tipo, BandeiraCartao = bandeira };
                new AdministradoraCartaoDAL().save(a);
                return a;
            }
            var credito = administradora("C");
            var debito = administradora("D");
            FinDados.receber(joinville, sessao.CaixaObj, 100m, DateTime.Today, null, Financeiro_Conta.TIPO.CARTAO, credito);
            FinDados.receber(blumenau, sessao.CaixaObj, 50m, DateTime.Today, null, Financeiro_Conta.TIPO.CARTAO, debito);
            FinDados.receber(joinville, sessao.CaixaObj, 30m, DateTime.Today);
            // The fourth account is a bank slip through a CNAB 240 wallet of bank 756, which gives
            // the installment kind filter a second kind to tell apart.
            FinDados.boleto(joinville, sessao.CaixaObj, FinDados.carteira(756, "3069", "12345", "19", global::Entity.Cnab.CnabRemessa.LayoutCnab.Cnab240), 20m);

            // RecebivelAbertoRelatorioUI.callPorVencimento, the card kind "T" or the installment kind "P".
            decimal[] aberto(string tipo = "T", AdministradoraCartao adm = null, List<string> parcelamentos = null,
                Financeiro_Conta.FILTRO_CARTAO tipoCartao = Financeiro_Conta.FILTRO_CARTAO.TODOS, Cidades cidade = null, BandeiraCartao bandeira = null) =>
                RelRecebiveisBLL.listAberto(new RecebivelAbertoPorVencimentoRelatorioParameter(Login.get.Filial, new DateRangeVr(DateTime.Today, DateTime.Today.AddDays(10)), new Funcionario(),
                    adm ?? new AdministradoraCartao(), Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), 0, tipo, parcelamentos ?? new List<string>(), (int)tipoCartao, false,
                    new PlanoConta1(), RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.NONE, cidade ?? new Cidades(), new Cli_For(), bandeira ?? new BandeiraCartao()))
                .Select(i => i.Valor).OrderBy(i => i).ToArray();

            // Kind "T" with every filter empty keeps just the two card accounts, 50 and 100, and
            // drops the plain 30 and the slip's 20.
            Assert.Equal(new[] { 50m, 100m }, aberto());
            // The CREDITO card filter keeps the 100 of the administrator whose Tipo is "C".
            Assert.Equal(new[] { 100m }, aberto(tipoCartao: Financeiro_Conta.FILTRO_CARTAO.CREDITO));
            // The ADMINISTRADORA card filter uses the administrator passed, here the debit one, so
            // only its 50 remains.
            Assert.Equal(new[] { 50m }, aberto(adm: debito, tipoCartao: Financeiro_Conta.FILTRO_CARTAO.ADMINISTRADORA));
            // The city is matched on the Cidade name alone, so only the Blumenau customer's 50
            // remains.
            Assert.Equal(new[] { 50m }, aberto(cidade: new Cidades { Cidade = "BLUMENAU" }));
            // The brand is the credit administrator's, so only the 100 remains.
            Assert.Equal(new[] { 100m }, aberto(bandeira: credito.BandeiraCartao));
            // Kind "P" with an empty installment list keeps both non-card accounts: the plain 30
            // and the slip's 20.
            Assert.Equal(new[] { 20m, 30m }, aberto("P"));
            // Limiting the installment kinds to {"B"} keeps only the slip's 20.
            Assert.Equal(new[] { 20m }, aberto("P", parcelamentos: new List<string> { "B" }));
        }

        [Fact]
        public void the_paid_receivables_kinds_list_their_own_accounts_and_the_resumido_one_line_per_customer()
        {
            var sessao = FinDados.abrirCaixa(0m);
            var cliente = FinDados.pessoa("CLIENTE QUITADOS", Cli_For.TIPO.CLIENTE);
            // The three receivables are due three days ago (100) and in five days (50 and 30).
            var contas = new[] { (100m, -3), (50m, 5), (30m, 5) }.Select(i => FinDados.receber(cliente, sessao.CaixaObj, i.Item1, DateTime.Today.AddDays(i.Item2))).ToArray();
            // One cash receipt of 180 with no change settles all three today.
            FinDados.receberEmDinheiro(sessao.CaixaObj, cliente, 180m, 0m, contas);

            // RecebivelPagoRelatorioUI.callRelRecebivelAposVencimento, callRelRecebivelClienteResumido (for the customer) and callRelatorioRecebiveisPagoRecebimento
            // with the window's defaults: the installment type and every installment kind checked.
            var aposVencimento = new RecebivelPagoAposVencimentoRelatorioParameter("P", Login.get.Filial, cliente, new Funcionario(), new DateRangeVr(DateTime.Today, DateTime.Today),
                Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(), new PlanoConta1(), new Cidades(), new BandeiraCartao()) { FiltrarVencidos = true, TiposParcelamento = parcelamentos };
            // FiltrarVencidos keeps only accounts settled after they fell due. The 100, due three
            // days ago, qualifies; the other two were paid early.
            Assert.Equal(100m, Assert.Single(RelRecebiveisBLL.listPago(aposVencimento)).Valor_Quitado);
            var resumido = new RecebivelPagoClienteRelatorioResumido("P", Login.get.Filial, cliente, new Funcionario(), new DateRangeVr(DateTime.Today, DateTime.Today),
                Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(), new PlanoConta1(), new Cidades(), new BandeiraCartao()) { TiposParcelamento = parcelamentos };
            // porCliente groups the rows by customer and sums the given selector, so the three
            // settled accounts become one line: a count of 3 and 180.
            var linha = Assert.Single(RelRecebiveisBLL.porCliente(RelRecebiveisBLL.listPago(resumido), i => i.Valor_Quitado));
            Assert.Equal(("CLIENTE QUITADOS", 3, 180m), (linha.Cliente, linha.Quantidade, linha.Valor));
            // The one cash receipt of the three accounts, once, for the branch chosen.
            var recebimento = new RecebivelPagoPlanoContaRecebimentoRelatorioParameter("P", Login.get.Filial, new Cli_For(), new Funcionario(), new DateRangeVr(DateTime.Today, DateTime.Today),
                Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(), new PlanoConta1(), new Cidades(), new BandeiraCartao()) { TiposParcelamento = parcelamentos };
            // The plan-of-accounts receipt kind reports the receipt rather than the accounts, so
            // the single cash payment shows once as 180 and not three times.
            Assert.Equal(180m, Assert.Single(RecebivelPagoPlanoContaRecebimentoRelatorioBLL.list(recebimento)).Dinheiro);
        }

        [Fact]
        public void the_open_receivables_kinds_order_by_their_key_then_by_the_window_order()
        {
            var sessao = FinDados.abrirCaixa(0m);
            Cli_For cliente(string nome, int diaBase, bool inativo = false)
            {
                // Every customer here shares the city "CIDADE ABERTOS", which the helper below
                // filters on to keep other tests' accounts out.
                var c = new Cli_For { Ide = Guid.NewGuid(), Codigo = FinDados.codigo(), Nome = nome, Tipo = Cli_For.TIPO.CLIENTE.toStringDescription(), Cidade = "CIDADE ABERTOS", Dia_Base = diaBase, Inativo = inativo };
                new Cli_ForDAL().save(c);
                return c;
            }
            var zeca = cliente("ZECA ABERTO", 10);
            var ana = cliente("ANA ABERTO", 20);
            FinDados.receber(zeca, sessao.CaixaObj, 40m, DateTime.Today.AddDays(2));
            FinDados.receber(zeca, sessao.CaixaObj, 60m, DateTime.Today.AddDays(1));
            FinDados.receber(ana, sessao.CaixaObj, 25m, DateTime.Today.AddDays(2));
            // An inactive customer's account, listed only with "Incluir inativos"; Ana in a mailing group.
            FinDados.receber(cliente("BETO INATIVO", 12, inativo: true), sessao.CaixaObj, 15m, DateTime.Today.AddDays(1));
            var grupo = new Grupo_Mala_Direta { Codigo = Grupo_Mala_DiretaBLL.nextCodigo(), Nome = "GRUPO ABERTOS" };
            Grupo_Mala_DiretaBLL.saveTransaction(grupo);
            Cli_For_Grupo_Mala_DiretaBLL.save(new Cli_For_Grupo_Mala_Direta { Cli_For__Ide = ana.Ide, Cli_For = ana.Codigo, Grupo_Mala_DiretaObj = grupo });

            // RecebivelAbertoRelatorioUI.callPorVencimento, callPorCliente (no group chosen, or the group), callPorDiaBase (today to today, the base days) and callPorClienteResumido,
            // for the customers' city, the window's type and installment kinds.
            List<Financeiro_Conta> aberto(Type tipo, RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO ordem, int dias = 10, bool inativos = false, Grupo_Mala_Direta grupoCliente = null)
            {
                // Activator.CreateInstance builds whichever report parameter type is passed with
                // the same constructor arguments: the due range runs from today to today plus
                // dias, the kind is "P" with all installment kinds, inactive customers are
                // included only when asked, and the city is filtered.
                var p = (RecebivelAbertoRelatorioParameter)Activator.CreateInstance(tipo, Login.get.Filial, new DateRangeVr(DateTime.Today, DateTime.Today.AddDays(dias)), new Funcionario(),
                    new AdministradoraCartao(), Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), 0, "P", parcelamentos, 0, inativos, new PlanoConta1(), ordem, new Cidades { Cidade = "CIDADE ABERTOS" }, new Cli_For(), new BandeiraCartao());
                // The base-day range is set for every kind, but the due-date and customer kinds
                // still list Ana, whose base day is 20, so only the base-day kind applies it.
                p.DiaBase = new IntRangeVr(5, 15);
                // The group filter is set only for the per-customer kind.
                if (tipo == typeof(RecebivelAbertoPorClienteRelatorioParameter)) p.GrupoCliente = grupoCliente;
                return RelRecebiveisBLL.listAberto(p);
            }
            // Ordered by due date first, then by name within a day: Zeca's 60 tomorrow, then Ana's
            // 25 and Zeca's 40 in two days.
            Assert.Equal(new[] { 60m, 25m, 40m }, aberto(typeof(RecebivelAbertoPorVencimentoRelatorioParameter), RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.NOME).Select(i => i.Valor));
            // Ordered by customer first, Ana before Zeca, then by due date within each customer,
            // so Zeca's 60 tomorrow comes before his 40.
            Assert.Equal(new[] { 25m, 60m, 40m }, aberto(typeof(RecebivelAbertoPorClienteRelatorioParameter), RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.DATA_VENCIMENTO).Select(i => i.Valor));
            // The due range is today only, yet Zeca's accounts due tomorrow and in two days are
            // listed. The base-day kind selects by base day 5 to 15, which keeps Zeca (10) and
            // excludes Ana (20).
            Assert.Equal(new[] { 60m, 40m }, aberto(typeof(RecebivelAbertoPorDiaBaseRelatorioParameter), RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.DATA_VENCIMENTO, 0).Select(i => i.Valor));
            // The summarised kind ordered by CODIGO is grouped per customer with Valor summed.
            var resumo = RelRecebiveisBLL.porCliente(aberto(typeof(RecebivelAbertoPorClienteResumidoRelatorioParameter), RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.CODIGO), i => i.Valor);
            // The expected rows are sorted by customer code, so the test does not assume which
            // customer got the lower code. Zeca's line is 2 accounts, 60 + 40 = 100.
            Assert.Equal(new[] { (ana, 1, 25m), (zeca, 2, 100m) }.OrderBy(i => i.Item1.Codigo).Select(i => (i.Item1.Nome, i.Item2, i.Item3)), resumo.Select(i => (i.Cliente, i.Quantidade, i.Valor)));
            // With inactive customers included, Beto's 15 due tomorrow sorts by name before Zeca's
            // 60 on the same day.
            Assert.Equal(new[] { 15m, 60m, 25m, 40m }, aberto(typeof(RecebivelAbertoPorVencimentoRelatorioParameter), RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.NOME, inativos: true).Select(i => i.Valor));
            // With the group chosen, only Ana, its one member, remains with her 25.
            Assert.Equal(new[] { 25m }, aberto(typeof(RecebivelAbertoPorClienteRelatorioParameter), RecebivelAbertoRelatorioParameter.ORDEM_RECEBIVEIS_ABERTO.NOME, grupoCliente: grupo).Select(i => i.Valor));
        }
    }
}
