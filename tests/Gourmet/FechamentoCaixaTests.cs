/*
 * A closing ticket is built from one till that is set up, used and closed once, then laid out
 * again for each test with other sections ticked. The Caixa fixture runs the sales, cancellation,
 * supply, withdrawal and closing, and xUnit shares one instance across the class's tests. ticket
 * reads the closing's inputs, puts them into the ticket handler's input object by reflection, and
 * runs the handler on a bitmap page in ENUMERATOR mode. It collects the lines with their spaces
 * collapsed, and secao then cuts out one titled section.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using BLL;
using DAL;
using Entity;
using Util.Extensions;
using Xunit;

namespace Tests.Gourmet
{
    /// <summary>
    /// The closing ticket of the Gourmet's and the PDV's "Fechar caixa" (FechamentoCaixaUI, then
    /// TicketBLL.printTermica_FechamentoCaixa) on a till opened with 50.00: a table of 36.50 paid
    /// 50.00 in cash (13.50 change), a table of 30.00 by card whose drink was cancelled before,
    /// a supply of 20.00 and a withdrawal of 30.00 to the destination register (the movement
    /// window, "Imprimir" unticked), closed with the counted amounts. No printer here: the
    /// closing's inputs are read as printTermica_FechamentoCaixa reads them and its page is laid
    /// out by its own handler (MODO.ENUMERATOR), each case with the register's section ticked.
    /// </summary>
    [Collection("ArqID.txt")]
    public class FechamentoCaixaTests : IClassFixture<FechamentoCaixaTests.Caixa>
    {
        /// <summary>
        /// Its constructor leaves the till closed, so every test reads the same finished session.
        /// </summary>
        public class Caixa
        {
            internal readonly GourmetLoja Loja = new GourmetLoja();

            public Caixa()
            {
                // Starts the Gourmet as the till type.
                Login.get.Gourmet.Tipo = global::Entity.Configs.Gourmet_Config.TIPO_INICIA_GOURMET.CAIXA.toInt();
                new FuncionarioDAL().save(Login.get.User);
                new FormaPagamentoDAL().save(Loja.Dinheiro);
                // Code falls in 900–998, since Next(99) yields 0–98.
                var adm = new AdministradoraCartao { Ide = Guid.NewGuid(), Codigo = 900 + new Random().Next(99), Nome = "ADM FECHAMENTO", Tipo = "C" };
                new AdministradoraCartaoDAL().save(adm);
                var cartao = new FormaPagamento { Ide = Guid.NewGuid(), Codigo = "C" + new Random().Next(99), Descricao = "CARTAO " + adm.Ide.ToString("N").Substring(0, 8), Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.CARTAO.toInt(), AdministradoraCartao = adm };
                new FormaPagamentoDAL().save(cartao);
                // Code falls in 100000–999998.
                var cofre = new global::Entity.Caixa { Ide = Guid.NewGuid(), Codigo = 100000 + new Random().Next(899999), Nome = "COFRE" };
                new CaixaDAL().save(cofre);
                // Gives the till a destination register, where the withdrawal's amount goes.
                Loja.CaixaMov.CaixaObj.Caixa_Destino = cofre.Codigo;
                Loja.CaixaMov.CaixaObj.CaixaDestino__Ide = cofre.Ide;
                new CaixaDAL().save(Loja.CaixaMov.CaixaObj);

                // RecebimentoUI: 50.00 in cash for 36.50, its change made again at the conclusion (ajustaTroco).
                var mov = Loja.abrirMesa(Loja.mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
                // The change for 50.00 over the table's 36.50 (dish 30.00 plus drink 6.50), that
                // is 13.50.
                decimal troco = FormaPagamentoBLL.getTrocoAndValidPagamento(mov, Loja.Dinheiro, 50.00m);
                MovimentoBLL.efetuaPagamento(mov, Movimento_Financeiro.TIPO.RECEBIMENTO_TROCO_CREDITO, false, false, false, Loja.Dinheiro, 50.00m, true, troco, false, false);
                // Records the same 13.50 change again as the conclusion does, which the
                // cash-by-payment-form section may take off the 50.00.
                MovimentoBLL.createTroco(mov, 50.00m - mov.Total_Final, true);
                var movDesmembrado = new Movimento();
                MovimentoBLL.concluiRecebimentoGourmetTransaction(mov, ref movDesmembrado, ref mov, new List<Guid>(), false, false, Login.get.Gourmet.VerificarEstoque);

                // The drink cancelled on the table (Venda_RapidaUI.cancelaItem), the dish paid by card.
                var mesa = Loja.abrirMesa(Loja.mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
                // Cancelling the drink leaves this table at 30.00, the dish only.
                MovimentoBLL.cancelaItemTransaction(mesa, mesa.ProdutosOnlyEntradaSaida.Single(i => i.Produto__Ide.Equals(Loja.Bebida.Ide)), Login.get.User, Tela.Cancelar_Qualquer_Item_Gourmet_Mesa, true);
                Loja.receber(mesa, cartao, 30.00m);

                Financeiro_CaixaBLL.aplicarMovimentacaoTransaction(20.00m, Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.ENTRADA, Login.get.User, Loja.CaixaMov, false, "REFORCO");
                Financeiro_CaixaBLL.aplicarMovimentacaoTransaction(30.00m, Financeiro_CaixaWrapper.TipoMovimentacaoCaixa.RETIRADA, Login.get.User, Loja.CaixaMov, false, "SANGRIA");
                // The closing is given the counted amounts equal to the session's own cash and
                // card balances, with every other form at zero.
                var saldo = Financeiro_Caixa_MovBLL.getSaldo(Loja.CaixaMov.Ide);
                Financeiro_Caixa_MovBLL.fechamentoCaixaTransaction(Loja.CaixaMov, saldo.Dinheiro, 0, saldo.Cartao_Credito, saldo.Cartao_Debito, 0, 0, 0, 0, 0, 0, 0, "fechamento");
            }
        }

        readonly Caixa caixa;

        /// <summary>
        /// xUnit passes in the shared fixture instance.
        /// </summary>
        public FechamentoCaixaTests(Caixa caixa) => this.caixa = caixa;

        /// <summary>
        /// Covers private and static members, which the reflection below needs.
        /// </summary>
        static readonly BindingFlags todos = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        /// <summary>
        /// The ticket's lines with the register's sections ticked by marcar: its handler's captured
        /// inputs read as printTermica_FechamentoCaixa reads them (its counts and totals, which only
        /// RESUMO DE CAIXA prints, left at zero), the page laid out in MODO.ENUMERATOR.
        /// </summary>
        List<string> ticket(Action<global::Entity.Caixa> marcar)
        {
            // The only till session in play, as the list the ticket's queries take.
            var ides = new List<Guid> { caixa.Loja.CaixaMov.Ide };
            // Finds the single non-public nested method of TicketBLL that is named after
            // printTermica_FechamentoCaixa and takes PrintPageEventArgs. Single throws if the
            // count is not exactly one.
            var handler = typeof(TicketBLL).GetNestedTypes(BindingFlags.NonPublic).SelectMany(t => t.GetMethods(todos))
                .Single(m => m.Name.StartsWith("<printTermica_FechamentoCaixa>") && m.GetParameters().Any(p => p.ParameterType == typeof(PrintPageEventArgs)));
            // The handler is an instance method, so it needs an instance of its declaring type to
            // hold the inputs.
            var entradas = Activator.CreateInstance(handler.DeclaringType);
            void campo(object o, string nome, object valor) => o.GetType().GetField(nome, todos).SetValue(o, valor);

            var caixasMov = Financeiro_Caixa_MovBLL.listAndFillMovimentos(ides);
            // Ticks the requested sections on each session's register object before the handler
            // reads them.
            caixasMov.ForEach(i => marcar(i.CaixaObj));
            var vendas = Financeiro_CaixaBLL.listDetalhamentoCampoOutrosVendaByCaixaMov(ides).ToList();
            var recebimentos = Financeiro_CaixaBLL.listDetalhamentoCampoOutrosRecebimentos(ides);
            campo(entradas, "caixasMov", caixasMov);
            campo(entradas, "detailOutrosVendasAndDevolucao", vendas);
            campo(entradas, "detailOutrosRecebimentos", recebimentos);
            // The combined "outros" detail is made the way TicketBLL makes it, by its own static
            // join of sales and receipts.
            campo(entradas, "detalhamentoCampoOutrosComputado", typeof(TicketBLL).GetMethod("juntaListasDeVendaAndRecebimento", todos).Invoke(null, new object[] { vendas, recebimentos }));
            // The one public field whose type has idesCaixaMov is created fresh and given the ids,
            // so it is not null when the handler runs.
            var externo = handler.DeclaringType.GetFields().Single(f => f.FieldType.GetField("idesCaixaMov") != null);
            externo.SetValue(entradas, Activator.CreateInstance(externo.FieldType));
            campo(externo.GetValue(entradas), "idesCaixaMov", ides);

            var modo = typeof(TicketBLL).GetField("Mode", todos);
            // listLinhas is static, so it is reset to an empty list so that no earlier test's
            // lines remain.
            typeof(TicketBLL).GetField("listLinhas", todos).SetValue(null, new List<Linha>());
            // ENUMERATOR makes the handler collect lines into listLinhas. The finally block
            // restores IMPRESSAO because Mode is static and shared with every test.
            modo.SetValue(null, Enum.Parse(modo.FieldType, "ENUMERATOR"));
            try
            {
                // A 290 by 2000 page, long enough for the ticket. A failure inside Invoke comes
                // back wrapped, so the catch rethrows the inner exception.
                using (var pagina = new Bitmap(290, 2000))
                    handler.Invoke(entradas, new object[] { null, new PrintPageEventArgs(Graphics.FromImage(pagina), new Rectangle(0, 0, 290, 2000), new Rectangle(0, 0, 290, 2000), null) });
            }
            catch (TargetInvocationException e) { throw e.InnerException; }
            finally { modo.SetValue(null, Enum.Parse(modo.FieldType, "IMPRESSAO")); }
            // Null content becomes an empty line. Splitting on spaces and rejoining turns the
            // padding between columns into single spaces, so the tests can compare plain strings.
            return ((List<Linha>)typeof(TicketBLL).GetField("listLinhas", todos).GetValue(null)).Select(i => string.Join(" ", (i.Conteudo ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))).ToList();
        }

        /// <summary>The lines of the section titled titulo, up to the next dotted rule.</summary>
        static List<string> secao(List<string> linhas, string titulo) =>
            linhas.SkipWhile(i => i != titulo).Skip(1).TakeWhile(i => !i.StartsWith("....")).ToList();

        /// <summary>
        /// The standard "n" format in the current culture, two decimals with group separators, used
        /// to build the expected amounts.
        /// </summary>
        static string n(decimal v) => v.ToString("n");

        [Fact]
        public void the_sellers_summary_lists_the_waiters_sales()
        {
            var linhas = secao(ticket(c => c.Resumo_Vendedor = true), "RESUMO POR VENDEDOR");
            // 66.50 is 36.50 from the cash table plus 30.00 from the card table.
            Assert.Equal($"GARCOM {n(66.50m)} {n(0)}", linhas.Last());
        }

        [Fact]
        public void the_products_summary_lists_each_product_sold_with_its_quantity_and_value()
        {
            var linhas = secao(ticket(c => c.Resumo_Produtos_Vendidos = true), "RESUMO DE PRODUTOS VENDIDOS");
            // The first two lines of the section are skipped. BEBIDA counts once (6.50) because
            // its second sale was cancelled, and PRATO counts twice (2 × 30.00 = 60.00).
            Assert.Equal(new[] { $"BEBIDA {n(1)} {n(6.50m)}", $"PRATO {n(2)} {n(60)}" }, linhas.Skip(2).Take(2));
        }

        [Fact]
        public void the_change_fund_is_the_opening_amount()
        {
            // The opening amount of 50.00.
            Assert.Equal($"Fundo total: {n(50)}", secao(ticket(c => c.Fundo_Troco = true), "FUNDO DE TROCO")[0]);
        }

        [Fact]
        public void the_supply_prints_as_an_entry_and_is_computed()
        {
            // Both flags are set to true in one chained assignment.
            var linhas = ticket(c => c.Resumo_Vendas = c.Computado = true);
            Assert.Equal($"Total: {n(20)}", secao(linhas, "ENTRADA")[0]);
            // 50.00 of fund, 66.50 of sales and the 20.00 supply.
            Assert.Equal($"Total: {n(136.50m)}", secao(linhas, "COMPUTADO (FT+VND+ENT+RCBT)")[0]);
        }

        [Fact]
        public void the_withdrawal_prints_as_a_withdrawal_and_in_its_detail()
        {
            var linhas = ticket(c => c.Resumo_Vendas = c.DetalhamentoRetiradas = true);
            // Withdrawals print as a negative amount.
            Assert.Equal($"Total: {n(-30)}", secao(linhas, "RETIRADA")[0]);
            // Line [1] of the detail ends with the withdrawal's note and its amount.
            Assert.EndsWith($" SANGRIA: {n(-30)}", secao(linhas, "DETALHAMENTO DE RETIRADA")[1]);
        }

        /// <summary>Cash by payment form: the 50.00 received, less the 13.50 change when the register says so.</summary>
        [Theory]
        [InlineData(true, 36.50)]
        [InlineData(false, 50.00)]
        public void the_cash_by_payment_form_is_what_was_paid_in_cash_less_the_change_when_asked(bool trocoAbateDinheiro, decimal dinheiro)
        {
            // With the change taken off, cash is 50.00 − 13.50 = 36.50; without it, cash is 50.00.
            var linhas = ticket(c => { c.ResumoFormaPagamento = true; c.ResumoFormaPagamentoTrocoAbateDinheiro = trocoAbateDinheiro; });
            Assert.Equal($"- {caixa.Loja.Dinheiro.Descricao}: {n(dinheiro)}", linhas.Single(i => i.Contains(caixa.Loja.Dinheiro.Descricao)));
            // The first Total after the cash line adds the card's 30.00, giving 66.50 or 80.00.
            Assert.Equal($"Total: {n(dinheiro + 30)}", linhas.SkipWhile(i => !i.Contains(caixa.Loja.Dinheiro.Descricao)).First(i => i.StartsWith("Total:")));
        }

        [Fact]
        public void the_item_cancelled_before_the_closing_is_listed()
        {
            var linhas = secao(ticket(c => c.Detalhamento_Cancelamento_Item = true), "DETALHAMENTO CANCELAMENTO DE ITENS");
            // Line [3] holds the waiter and the cancelled drink's 6.50, and line [4] holds the
            // product's code and name.
            Assert.EndsWith($" GARCOM {n(6.50m)}", linhas[3]);
            Assert.Equal($"{caixa.Loja.Bebida.Codigo} BEBIDA", linhas[4]);
        }
    }
}
