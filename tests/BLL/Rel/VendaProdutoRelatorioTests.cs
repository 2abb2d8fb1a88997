/*
 * Logs in on a random branch and posts two sales of today, paid in cash at two registers. venda1
 * sells 2 CAFE at 10 with a discount of 2; venda2 sells BOLO with a surcharge of 3 under a
 * Scanntech promotion, plus a CAFE that is cancelled before posting. Each report of the
 * sales-by-product window is then run, some through their list queries and some through the result
 * window's dispatch or its printed output. Their figures are checked against these sales: 18 and
 * 33 for the two sales and 51 for the day. A customer return then lowers the average-ticket
 * figures, and every report asked for yesterday must come back empty. A second test checks how the
 * add-on switch changes the sales list.
 */
using System;
using System.Linq;
using BLL;
using BLL.Reports;
using DAL;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter;
using ComercialRel = BLL.Reports.ComercialRelatorioBLL.VendaPorProdutoRelatorioBLL;
using Entity.Reports;
using Tests.BLL.Mv;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Rel
{
    /// <summary>
    /// The sales by product report window (VendaProdutoRelatorioUI): each report kind that its
    /// result window (VendaProdutoRelatorioUIResult.MakeFactory) builds from a list, with the
    /// parameter the window's call method fills and the list call MakeFactory makes for it, on a
    /// branch of its own with two posted sales of today (one with a discounted item, one with a
    /// surcharged item sold under a Scanntech promotion and a cancelled item), paid in cash at two registers.
    /// </summary>
    [Collection("ArqID.txt")]
    public class VendaProdutoRelatorioTests
    {
        [Fact]
        public void each_report_kind_of_the_window_lists_the_two_posted_sales_and_a_day_without_sales_lists_nothing()
        {
            // The branch is 20000 plus 0 to 9998; the user is saved because the reports show it as
            // operator and as the one who cancelled the line.
            var usuario = Tests.BLL.Core.CoreLogin.entrar(superusuario: true, filial: 20000 + new Random().Next(9999));
            new FuncionarioDAL().save(usuario);
            var filial = Login.get.copyFilial;
            var venda = MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            var classe = new Classe { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "PADARIA" };
            new ClasseDAL().save(classe);
            var cafe = MovimentoDados.produto("CAFE");
            var bolo = MovimentoDados.produto("BOLO");
            // Both products share the class PADARIA, so the report by class merges them into one
            // row.
            cafe.Classe = bolo.Classe = classe.Codigo;
            new ProdutoDAL().save(cafe);
            new ProdutoDAL().save(bolo);
            var cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "CLIENTE ROMANEIO", Endereco = "RUA C", Numero = "7", Bairro = "CENTRO", Cidade = "JOINVILLE", UF = "SC", CEP = "89200-000" };
            new Cli_ForDAL().save(cliente);
            var caixa = new Caixa { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "CAIXA RELATORIO" };
            new CaixaDAL().save(caixa);
            var caixa2 = new Caixa { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "CAIXA DOIS" };
            new CaixaDAL().save(caixa2);
            // The cash payment's description carries the register code, and the payment-method
            // report is checked against this description.
            var dinheiro = new FormaPagamento { Ide = Guid.NewGuid(), Descricao = "DINHEIRO " + caixa.Codigo, Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.DINHEIRO.toInt() };
            new FormaPagamentoDAL().save(dinheiro);
            var motivo = new MotivoCancelamento { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "DESISTIU" };
            new MotivoCancelamentoDAL().save(motivo);
            // The promotion belongs to BOLO with Scanntech id 77; venda2's BOLO line points at it.
            var promocao = new ProdutoPromocao { Ide = Guid.NewGuid(), Produto__Ide = bolo.Ide, Produto__Codigo = bolo.Codigo, IdScanntech = 77, Descricao = "LEVE MAIS" };
            new ProdutoPromocaoDAL().save(promocao);

            // A sale as the sale screen saves it (the items' final values as its calculation leaves
            // them), paid in cash and posted.
            Movimento vender(Action<Movimento> ajustes, params (Produto produto, decimal qtde, decimal unitario)[] itens)
            {
                // ajustes runs before Valor_Final is set, so discounts and surcharges set there
                // count in the final value.
                var m = MovimentoDados.movimento(venda, itens);
                m.Caixa = caixa;
                ajustes(m);
                // Final value is total minus discount plus other: venda1's CAFE gives 2 × 10 − 2 =
                // 18 and venda2's BOLO 30 + 3 = 33.
                m.Produtos.ForEach(i => i.Valor_Final = i.Valor_Total - i.Desc_Valor + i.Valor_Outro);
                // calcTotais runs after the line values are final, so the sale's totals include
                // the discount and surcharge.
                m.calcTotais();
                m.Cli_For = cliente;
                m.Operador = Login.get.copyUser;
                m.Sequencia = MovimentoDados.codigo();
                return m;
            }
            Movimento postar(Movimento m)
            {
                // postar saves the sale, adds one cash instalment for its whole Total_Final, then
                // posts it with TROCO as the change type.
                m = MovimentoBLL.saveTransaction(m, validarEstoque: false);
                Movimento_FinanceiroBLL.saveAndAdd(new Movimento_Financeiro { Ide = Guid.NewGuid(), Movimento__Ide = m.Ide, Tipo = "D", Linha = 1, Total_Linhas = 1,
                    Vencimento = DateTime.Today, Valor = m.Total_Final, Forma_Pagamento = dinheiro }, m, true);
                return MovimentoBLL.efetivarSaidaTransaction(m, Movimento_Financeiro.TIPO.TROCO, false);
            }
            // venda1's CAFE line carries the discount of 2, the cancel reason the discount report
            // shows as its motive, and PIS/COFINS CST 01, which the CST filter below uses.
            var venda1 = postar(vender(m => { m.Produtos[0].Desc_Valor = 2m; m.Produtos[0].MotivoCancelamento__Ide = motivo.Ide; m.Produtos[0].PIS_CST = m.Produtos[0].COFINS_CST = "01"; }, (cafe, 2m, 10m)));
            // venda2 is only saved at first, on the second register, so its CAFE line can be
            // cancelled before posting.
            var venda2 = MovimentoBLL.saveTransaction(vender(m => { m.Produtos[0].Valor_Outro = 3m; m.Produtos[0].ProdutoPromocao__Ide = promocao.Ide; m.Caixa = caixa2; }, (bolo, 1m, 30m), (cafe, 1m, 10m)), validarEstoque: false);
            // Cancelling the CAFE line by the logged user with DESISTIU leaves venda2 counted as
            // 33 in the reports below, without the cancelled 10.
            MovimentoBLL.cancelaItemTransaction(venda2, venda2.Produtos[1], Login.get.copyUser, motivoIde: motivo.Ide);
            venda2 = postar(venda2);
            decimal final1 = venda1.Produtos[0].Valor_Final, final2 = venda2.Produtos[0].Valor_Final;
            // Confirms the final line values the later figures are built on: 18 and 33.
            Assert.Equal((18m, 33m), (final1, final2));

            var hoje = new DateRangeVr(DateTime.Today, DateTime.Today);
            var ontem = new DateRangeVr(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(-1));
            var operacoes = new System.Collections.Generic.List<Operacao> { venda };

            // Romaneio: each sale with its total and the customer's address, in sequence order.
            var romaneio = RelVendasRomaneioCompraBLL.list(new RelVendasRomaneioParameter(filial, hoje) { Operacao = operacoes });
            Assert.Equal(new[] { (venda1.Sequencia, 18m, "RUA C", "JOINVILLE"), (venda2.Sequencia, 33m, "RUA C", "JOINVILLE") }.OrderBy(i => i.Item1),
                romaneio.Select(i => (i.Sequencia, i.Total, i.Endereco, i.Cidade)));

            // Grouped by register, as the window sends it (no register or seller chosen): each register's day by kind of payment.
            var agrupado = VendasPostadas.impressas(VendasPostadas.report<MibeVio.Comercial.RelatorioUIs.VendaProdutoRelatorioUIResult>(new RelVendaPorRecebimentoAgrupadoParameter(filial, hoje) {
                Operacao = operacoes, Caixa = new Caixa(), Vendedor = new Funcionario(), TipoData = TipoData.Data }));
            // One row per register, named first: CAIXA DOIS with 33 in cash and in total, CAIXA
            // RELATORIO with 18.
            Assert.Equal(new[] { new object[] { "CAIXA DOIS", DateTime.Today, 33m, 0m, 0m, 0m, 0m, 0m, 0m, 33m }, new object[] { "CAIXA RELATORIO", DateTime.Today, 18m, 0m, 0m, 0m, 0m, 0m, 0m, 18m } }, agrupado.OrderBy(i => i[0]));
            // By day (the report's own layout, one line per day): the day's kinds of payment, its Sub Total, others and Total.
            var diario = VendasPostadas.grupos(VendasPostadas.report<MibeVio.Comercial.RelatorioUIs.VendaProdutoRelatorioUIResult>(new RelVendasPorRecebimentoDiarioParameter(filial, hoje) {
                Operacao = operacoes, Caixa = new Caixa(), Vendedor = new Funcionario(), TipoData = TipoData.Data }));
            // The day's cash is 18 + 33 = 51, and so are its Sub Total and Total, with nothing
            // under others.
            Assert.Equal(new[] { new object[] { DateTime.Today, 51m, 0m, 0m, 0m, 0m, 0m, 51m, 0m, 51m } }, diario);

            var totalizador = RelTotalizadorVendasBLL.list(new RelTotalizadorVendaParameter(filial, hoje) { Operacao = operacoes, TipoData = TipoData.Data, ExibirEstoque = true });
            // Per product, the cancelled CAFE is left out: CAFE 2 units for 18, BOLO 1 for 33.
            Assert.Equal(new[] { ("BOLO", 1m, 33m), ("CAFE", 2m, 18m) }, totalizador.Select(i => (i.Produto.Nome, i.Qtde, i.Total)).OrderBy(i => i.Item1));

            var descontoDiario = RelVendasPorDescontoBLL.listDiario(new RelVendasDiariasPorDescontoParameter(filial, hoje) { Operacao = operacoes });
            // Only venda1 had a discount: normal 20, discount 2, final 18, in one sale.
            Assert.Equal((1, 20m, 2m, 18m), descontoDiario.Select(i => (i.QtdeVendas, i.ValorNormal, i.ValorDesconto, i.ValorFinal)).Single());
            var descontoMensal = RelVendasPorDescontoBLL.listMensal(new RelVendasMensaisPorDescontoParameter(filial, hoje) { Operacao = operacoes });
            // The monthly kind dates its row on the first day of the current month.
            Assert.Equal((new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), 2m), descontoMensal.Select(i => (i.Data, i.ValorDesconto)).Single());
            var descontoProduto = RelVendasPorDescontoBLL.listPorProduto(new RelVendasPorProdutoComDescontoParameter(filial, hoje) { Operacao = operacoes, Motivo = motivo });
            // Filtered by the reason, the kind lists venda1's CAFE with its discount of 2.
            Assert.Equal((venda1.Sequencia, "CAFE", 2m, "DESISTIU"), descontoProduto.Select(i => (i.Sequencia, i.Produto.Nome, i.ValorDesconto, i.Motivo.Nome)).Single());
            var acrescimo = RelVendasPorDescontoBLL.listPorProdutoComAcrescimo(new RelVendasPorProdutoComAcrescimoParameter(filial, hoje) { Operacao = operacoes });
            // The surcharge kind lists venda2's BOLO with its 3 and final 33.
            Assert.Equal((venda2.Sequencia, "BOLO", 3m, 33m), acrescimo.Select(i => (i.Sequencia, i.Produto.Nome, i.ValorAcrescimo, i.ValorFinal)).Single());

            var produtoDiario = RelVendasPorProdutoDiarioBLL.list(new RelVendasPorProdutoDiarioParameter(filial, hoje) { Operacao = operacoes, Ordem = RelVendaParameter.ORDEM_REL_VENDA.VALOR });
            // Ordered by value, BOLO's 33 comes before CAFE's 18.
            Assert.Equal(new[] { ("BOLO", 1m, 33m), ("CAFE", 2m, 18m) }, produtoDiario.Select(i => (i.Produto.Nome, i.Qtde, i.Valor)));
            var semanal = RelVendasPorProdutoSemanalBLL.list(new RelVendasPorProdutoSemanalParameter(filial, hoje) { Operacao = operacoes, Ordem = RelVendaParameter.ORDEM_REL_VENDA.NOME });
            // DiaSemana is expected as DayOfWeek + 1, so Sunday is 1 and Saturday 7; a Wednesday
            // (3) gives 4.
            Assert.Equal(new[] { ("BOLO", (int)DateTime.Today.DayOfWeek + 1, 1m), ("CAFE", (int)DateTime.Today.DayOfWeek + 1, 2m) }, semanal.Select(i => (i.Produto.Nome, i.DiaSemana, i.Qtde)));

            var cancelados = RelVendasProdutosCanceladosBLL.list(new RelVendasProdutosCanceladosParameter(filial, hoje) { Operacao = operacoes, TipoData = TipoData.Data, Motivo = motivo });
            // Only venda2's cancelled CAFE appears, with its reason and the name of the user who
            // cancelled it.
            Assert.Equal((venda2.Sequencia, "CAFE", 1m, "DESISTIU", usuario.Nome), cancelados.Select(i => (i.Sequencia, i.Produto.Nome, i.Qtde, i.Motivo__Nome, i.Cancelado_Funcionario__Nome)).Single());

            var abc = RelVendaProdutoAbcBLL.list(new RelVendaPorProdutoAbcParameter(filial, hoje) { Operacao = operacoes, ClasseA = 70, ClasseB = 90, Ordem = RelVendaParameter.ORDEM_REL_VENDA.VALOR });
            // BOLO's 33 is 64.7 % of 51, within ClasseA's 70, so A; adding CAFE reaches 100 %,
            // past ClasseB's 90, so C.
            Assert.Equal(new[] { ("BOLO", 33m, "A"), ("CAFE", 18m, "C") }, abc.Select(i => (i.Produto.Nome, i.ValorTotal, i.Classificacao)));

            var classificacao = RelVendaPorClassificacaoBLL.list(new RelVendaPorClassificacaoParameter(filial, hoje, RelVendaPorClassificacao.AGRUPAMENTO.CLASSE));
            // By class, both products make one row: 1 + 2 = 3 units for 51.
            Assert.Equal((classe.Codigo, "PADARIA", 3m, 51m), classificacao.Select(i => (i.Codigo, i.Nome, i.Qtde, i.Valor)).Single());

            var formaPagamento = RelVendasPorFormaPagamentoBLL.list(new RelVendasPorFormaPagamentoParameter(filial, hoje));
            // The single cash method covers both sales for 51.
            Assert.Equal((dinheiro.Descricao, 2, 51m), formaPagamento.Select(i => (i.FormaPagamento, i.QtdeVendas, i.Valor)).Single());

            var diaSemana = RelVendasDiaSemanaBLL.list(new RelVendaDiaSemanaDetalhadoParameter(filial, hoje));
            // The day-of-week detail has one row for today: 3 units for 51.
            Assert.Equal((DateTime.Today, 3m, 51m), diaSemana.Select(i => (i.Data, i.Qtde, i.Valor)).Single());

            var scanntech = RelPromocaoScanntechBLL.list(new RelPromocaoScanntechParameter(filial, hoje));
            // Only venda2's BOLO line sold under promotion 77.
            Assert.Equal((77, "LEVE MAIS", "BOLO", 1m), scanntech.Select(i => (i.IdScanntech, i.Descricao, i.Produto.Nome, i.Qtde)).Single());

            // Sales by platform, top products and by tax situation, as the window builds them (its
            // order combo re-filled with no item chosen, every weekday, the whole day's hours),
            // through the result window's dispatch.
            System.Collections.Generic.IEnumerable<T> rel<T>(object parameter) => VendasPostadas.relatorio<MibeVio.Comercial.RelatorioUIs.VendaProdutoRelatorioUIResult>(parameter).Cast<T>();
            // All 51 is local; iFood, CCM and delivery add up to 0.
            var plataforma = rel<global::Entity.Reports.ComercialRelatorio.VendaPorPlataformaRelatorio.VendaProdutoPorPlataformaRelatorio>(new VendaProdutoPorPlataformaRelatorioParameter(filial, hoje));
            Assert.Equal((DateTime.Today, 51m, 0m), plataforma.Select(i => (i.DataMovimento, i.ValorLocal, i.ValoriFood + i.ValorCcm + i.ValorDelivery)).Single());
            // The second range runs from the default date-time to its end of day, every weekday 1
            // to 7 is sent, and the order cast from −1 is the combo with nothing chosen.
            var topParametro = new VendaTopProdutosRelatorioParameter(filial, hoje, new DateRangeVr(global::Util.Tool.getDefaultDateTime(), global::Util.Tool.getDefaultDateTime().endOfDay()),
                1, null, Enumerable.Range(1, 7).ToList()) { Classificacao = new global::Entity.Collections.ClassificacaoCollection(), OperadorCaixa = new Funcionario(), Operacao = new System.Collections.Generic.List<Operacao>(),
                Fornecedor = new Cli_For(), Produto = new Produto(), OrdemRelatorioTopProduto = (VendaTopProdutosRelatorioParameter.OrdemTopProduto)(-1) };
            var top = rel<global::Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio.VendaTopProdutosRelatorio>(topParametro);
            // The expected single row is venda1's CAFE: 2 units for 18.
            Assert.Equal(("CAFE", 2m, 18m), top.Select(i => (i.Produto.Nome, i.Quantidade, i.ValorTotal)).Single());
            // "Top produtos" prints the figures its query fills: code, name, quantity, unit price, total, unit cost, cost, profit, profit %, current price.
            Assert.Equal(new object[] { top.Single().Produto.Codigo, "CAFE", 2m, 9m, 18m, 0m, 0m, 18m, 100m, 0m }, VendasPostadas.impressas(VendasPostadas.report<MibeVio.Comercial.RelatorioUIs.VendaProdutoRelatorioUIResult>(topParametro)).Single());
            var tributaria = rel<global::Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio.VendaSituacaoTributariaRelatorio>(new VendaSituacaoTributariaRelatorioParameter(filial, hoje) { Classificacao = new global::Entity.Collections.ClassificacaoCollection(),
                Produto = new Produto(), Ordem = (RelVendaParameter.ORDEM_REL_VENDA)(-1) });
            // Sorted by name, the tax-situation kind gives one row per product with the same
            // figures.
            Assert.Equal(new[] { ("BOLO", 1m, 33m), ("CAFE", 2m, 18m) }, tributaria.Select(i => (i.Produto.Nome, i.Quantidade, i.ValorTotal)).OrderBy(i => i.Item1));
            // "Vendas" with PIS/COFINS CST 01 ticked (its checked list sends 1): the first sale's line only, the other's CST blank.
            var cst01 = RelVendasBLL.list(new RelVendaProdutoParameter(filial, hoje) { Classificacao = new global::Entity.Collections.ClassificacaoCollection(), Produto = new Produto(), PisCofinsCst = new System.Collections.Generic.List<int> { 1 } });
            // Only venda1's lines carry CST 01, so the list holds its CAFE, 2 units.
            Assert.Equal(new[] { ("CAFE", 2m) }, cst01.Select(i => (i.Produto.Nome, i.Qtde)));
            // "Ticket médio" (also the start page's cards): each cash sale counted once, under cash only.
            var ticket = rel<RelTicketMedio>(new RelVendasTicketMedioParameter(filial, hoje));
            // Two cash sales for 51.
            Assert.Equal(new[] { (RelTicketMedio.TIPO_RECEBIMENTO.DINHEIRO, 51m, 2) }, ticket.Select(i => (i.TipoRecebimento, i.ValorFinal, i.Qtde)));
            // A café returned by a customer and refunded in cash takes its value and one sale off the day.
            var devolucao = MovimentoBLL.saveTransaction(MovimentoDados.movimento(MovimentoDados.operacao("DEVOLUCAO", "E", Operacao.TIPO.DEVOLUCAO_CLIENTE), (cafe, 1m, 9m)), validarEstoque: false);
            Movimento_FinanceiroBLL.saveAndAdd(new Movimento_Financeiro { Ide = Guid.NewGuid(), Movimento__Ide = devolucao.Ide, Tipo = "D", Linha = 1, Total_Linhas = 1, Vencimento = DateTime.Today, Valor = 9m, Forma_Pagamento = dinheiro }, devolucao, true);
            MovimentoBLL.efetivarEntrada(devolucao, false, false, new global::Entity.Configs.Entrada_Config(), "123");
            // The return takes 51 − 9 = 42 and 2 − 1 = 1 sale.
            Assert.Equal(new[] { (RelTicketMedio.TIPO_RECEBIMENTO.DINHEIRO, 42m, 1) }, rel<RelTicketMedio>(new RelVendasTicketMedioParameter(filial, hoje)).Select(i => (i.TipoRecebimento, i.ValorFinal, i.Qtde)));

            // A day without sales gives every report empty.
            Assert.Empty(RelVendasRomaneioCompraBLL.list(new RelVendasRomaneioParameter(filial, ontem)));
            Assert.Empty(RelTotalizadorVendasBLL.list(new RelTotalizadorVendaParameter(filial, ontem) { TipoData = TipoData.Data }));
            Assert.Empty(RelVendasPorDescontoBLL.listMensal(new RelVendasMensaisPorDescontoParameter(filial, ontem)));
            Assert.Empty(RelVendasProdutosCanceladosBLL.list(new RelVendasProdutosCanceladosParameter(filial, ontem) { TipoData = TipoData.Data }));
            Assert.Empty(RelVendaPorClassificacaoBLL.list(new RelVendaPorClassificacaoParameter(filial, ontem, RelVendaPorClassificacao.AGRUPAMENTO.CLASSE)));
            Assert.Empty(RelVendasPorFormaPagamentoBLL.list(new RelVendasPorFormaPagamentoParameter(filial, ontem)));
            Assert.Empty(RelPromocaoScanntechBLL.list(new RelPromocaoScanntechParameter(filial, ontem)));
            // The platform and tax-situation lists are called directly on their BLL classes
            // through the ComercialRel alias.
            Assert.Empty(ComercialRel.VendaPorPlataformaRelatorioBLL.list(new VendaProdutoPorPlataformaRelatorioParameter(filial, ontem)));
            Assert.Empty(ComercialRel.VendaSituacaoTributariaRelatorioBLL.list(new VendaSituacaoTributariaRelatorioParameter(filial, ontem)));
        }

        /// <summary>
        /// "Vendas" with "Incluir adicionais" ticked (the window's IncluirAdicionais)
        /// lists a posted sale's line and its charged add-on; unticked, the line alone.
        /// </summary>
        [Fact]
        public void the_sales_report_with_add_ons_lists_the_line_and_its_add_on()
        {
            // This test logs in on a fresh branch of its own, in the same code range as the test
            // above.
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true, filial: 20000 + new Random().Next(9999));
            var filial = Login.get.copyFilial;
            var m = MovimentoDados.movimento(MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA), (MovimentoDados.produto("LANCHE"), 1m, 10m), (MovimentoDados.produto("BACON"), 1m, 2m));
            // The second line becomes an add-on of the LANCHE line, linked through
            // Relacionado__Ide, of the charged kind (COM).
            m.Produtos[1].Tipo = Movimento_Produto.TIPO.ADICIONAL.toStringDescription();
            m.Produtos[1].Relacionado__Ide = m.Produtos[0].Ide;
            m.Produtos[1].Adicional__Tipo = Adicional.TIPO_ADICIONAL.COM.toInt();
            // No discount here, so each final value is the line total: 10 and 2.
            m.Produtos.ForEach(i => i.Valor_Final = i.Valor_Total);
            m.calcTotais();
            m = MovimentoBLL.saveTransaction(m, validarEstoque: false);
            // The sale is posted with no financial row added.
            MovimentoBLL.efetivarSaidaTransaction(m, Movimento_Financeiro.TIPO.TROCO, false);

            System.Collections.Generic.IEnumerable<string> vendas(bool adicionais) => RelVendasBLL.list(new RelVendaProdutoParameter(filial, new DateRangeVr(DateTime.Today, DateTime.Today)) {
                Classificacao = new global::Entity.Collections.ClassificacaoCollection(), Produto = new Produto(), IncluirAdicionais = adicionais }).Select(i => i.Produto.Nome).OrderBy(i => i);
            // Without add-ons only LANCHE is listed; with them BACON joins, in name order.
            Assert.Equal(new[] { "LANCHE" }, vendas(false));
            Assert.Equal(new[] { "BACON", "LANCHE" }, vendas(true));
        }
    }
}
